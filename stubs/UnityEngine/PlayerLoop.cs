// Stand-in for the Unity engine (not the engine itself): the player loop that the host calls one
// fixed step at a time, messages found by name, Invoke, Instantiate's copy and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float fixedDeltaTime = 0.02f;
        public static double time { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static long nextSeq;

        internal class Invocation { public MonoBehaviour target; public string method; public double due; public long seq; }

        internal static void added(Component c)
        {
            c.seq = nextSeq++;
            if (c is MonoBehaviour mb) scripts.Add(mb);
        }

        internal static bool runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        // One fixed step: Start, FixedUpdate, physics, animators, due Invoke calls, Start, Update, destroys.
        public static void Step()
        {
            destroyPending();
            time += fixedDeltaTime;
            startNew();
            foreach (MonoBehaviour mb in scripts.ToArray()) if (mb.started && runs(mb)) send(mb, "FixedUpdate");
            Physics2D.step(fixedDeltaTime);
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) if (c is Animator a && a.enabled) a.advance(fixedDeltaTime);
            invokes.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.due > time + 1e-6) break;
                if (!invokes.Remove(inv) || inv.target.destroyed) continue;
                send(inv.target, inv.method);
            }
            startNew();
            // Each fixed step sends exactly one Update, unlike Unity, where Update runs once per
            // rendered frame apart from FixedUpdate; no LateUpdate is sent at all.
            foreach (MonoBehaviour mb in scripts.ToArray()) if (mb.started && runs(mb)) send(mb, "Update");
            destroyPending();
            Input.endStep();
        }

        // What the host destroyed between two steps is gone before the next one, as after a frame;
        // so is what an OnDestroy destroys on the way.
        static void destroyPending()
        {
            for (int i = 0; i < pendingDestroys.Count; i++) destroyNow(pendingDestroys[i]);
            pendingDestroys.Clear();
        }

        // Start, once, for each new active script, also for those that the Start calls create.
        static void startNew()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour mb in scripts.ToArray())
                {
                    if (mb.started || !runs(mb)) continue;
                    mb.started = again = true;
                    send(mb, "Start");
                }
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / fixedDeltaTime); i > 0; i--) Step();
        }

        internal static void invoke(MonoBehaviour target, string method, float delay) =>
            invokes.Add(new Invocation { target = target, method = method, due = time + delay, seq = nextSeq++ });

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Messages are found by name on the script's class or a base class, public or not.
        internal static bool send(MonoBehaviour mb, string name, object arg = null)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
                methods[(type, name)] = m;
            }
            if (m == null) return false;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by a message is rethrown with its original stack and stops
                // the step, whereas Unity logs it and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        internal static void sendAll(GameObject go, string name, object arg = null)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && runs(mb)) send(mb, name, arg);
        }

        internal static void destroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) destroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) destroyNow(c);
                go.destroyed = true;
                if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    // Only a script whose Start has run gets OnDestroy, and no OnDisable comes
                    // before it; in Unity OnDisable precedes OnDestroy, and a script on an object
                    // that was once active gets OnDestroy even if its Start never ran.
                    if (mb.started) send(mb, "OnDestroy");
                    scripts.Remove(mb);
                    invokes.RemoveAll(i => i.target == mb);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // Unloads every object, asset and pending call; the host then builds the next scene.
        internal static void clear()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) destroyNow(go);
            pendingDestroys.Clear();
            invokes.Clear();
            Resources.assets.Clear();
            Physics2D.contacts.Clear();
            time = 0;
        }

        // Instantiate: a copy with all children and components; public fields of scripts are copied,
        // private ones keep their initialisers; references into the copied hierarchy point at the copies.
        internal static GameObject copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = copyTree(original, null, map);
            root.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) copyFields(c, (Component)pair.Value, map);
            return root;
        }

        static GameObject copyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { activeField = original.activeField };
            map[original] = go;
            map[original.transform] = go.transform;
            Transform t = go.transform, o = original.transform;
            if (parent != null) { t.parentField = parent; parent.children.Add(t); }
            t.localPosition = o.localPosition;
            t.localEulerAngles = o.localEulerAngles;
            t.localScale = o.localScale;
            foreach (Component c in original.components)
                if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());
            foreach (Transform child in o.children) copyTree(child.gameObject, t, map);
            return go;
        }

        static void copyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Object).Assembly;
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || (!engine && !f.IsPublic)) continue;
                    f.SetValue(to, copyValue(f.GetValue(from), map));
                }
        }

        static object copyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(copyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(copyValue(e, map));
                return n;
            }
            // Other reference values are shared with the original; Unity gives the copy its own
            // instance of a serializable class field, and also copies private fields marked
            // SerializeField, which copyFields skips.
            return v;
        }
    }
}
