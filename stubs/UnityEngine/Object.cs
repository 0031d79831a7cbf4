// Stand-in for the Unity engine (not the engine itself): objects, game objects, components and the
// transform hierarchy, plain, as far as the game's scripts and the example's scene use them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string nameField = "";

        public virtual string name { get => nameField; set => nameField = value; }

        // A destroyed object compares equal to null and converts to false, as in the engine.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && !this);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go) return (T)(Object)PlayerLoop.copy(go);
            var c = (Component)(Object)original;
            GameObject copy = PlayerLoop.copy(c.gameObject);
            return (T)(Object)copy.components[c.gameObject.components.IndexOf(c)];
        }
        public static Object Instantiate(Object original) => Instantiate<Object>(original);

        // Removed at the end of the step; a game object takes its children with it.
        public static void Destroy(Object obj)
        {
            if (obj) PlayerLoop.pendingDestroys.Add(obj);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (obj) PlayerLoop.destroyNow(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeField = true;
        internal bool isAsset;

        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public static GameObject Find(string name) =>
            PlayerLoop.objects.Find(go => go.name == name && go.activeInHierarchy);

        public bool activeSelf => activeField;
        public bool activeInHierarchy
        {
            get
            {
                if (!activeField || destroyed) return false;
                Transform p = transform.parent;
                return p == null ? !isAsset : p.gameObject.activeInHierarchy;
            }
        }
        /// <summary>
        /// Only the flag changes here; in Unity, switching an object on or off also calls OnEnable
        /// or OnDisable on its scripts.
        /// </summary>
        public void SetActive(bool value) => activeField = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            PlayerLoop.added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)findComponent(typeof(T));
        internal Component findComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>() => (T)(object)findInChildren(typeof(T));
        Component findInChildren(Type type)
        {
            if (!activeField) return null;
            Component c = findComponent(type);
            if (c) return c;
            foreach (Transform child in transform.children)
            {
                c = child.gameObject.findInChildren(type);
                if (c) return c;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            collect(list);
            return list.ToArray();
        }
        void collect<T>(List<T> list)
        {
            foreach (Component c in components) if (!c.destroyed && c is T t) list.Add(t);
            foreach (Transform child in transform.children) if (child.gameObject.activeSelf) child.gameObject.collect(list);
        }
        /// <summary>
        /// Inactive objects are searched too here, whereas Unity's GetComponentInParent without
        /// arguments returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.findComponent(typeof(T));
                if (c) return (T)(object)c;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal long seq;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here; in Unity, enabled is a property whose change calls OnEnable
        /// or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => PlayerLoop.invoke(this, methodName, time);
        public void CancelInvoke() => PlayerLoop.invokes.RemoveAll(i => i.target == this);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionField;
        float localAngle;
        Vector3 localScaleField = Vector3.one;

        public Transform parent { get => parentField; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // The world position, rotation and scale stay as they were.
        public void SetParent(Transform newParent)
        {
            Vector3 pos = position, scale = lossyScale;
            float angle = worldAngle;
            if (parentField != null) parentField.children.Remove(this);
            parentField = newParent;
            if (newParent != null) newParent.children.Add(this);
            Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
            localScaleField = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            localAngle = angle - (newParent != null ? newParent.worldAngle : 0);
            position = pos;
        }

        internal float worldAngle
        {
            get => (parentField != null ? parentField.worldAngle : 0) + localAngle;
            set => localAngle = value - (parentField != null ? parentField.worldAngle : 0);
        }
        public Vector3 lossyScale
        {
            get
            {
                if (parentField == null) return localScaleField;
                return Vector3.Scale(parentField.lossyScale, localScaleField);
            }
        }

        public Vector3 localPosition { get => localPositionField; set => localPositionField = value; }
        public Vector3 localScale { get => localScaleField; set => localScaleField = value; }
        /// <summary>
        /// The angle comes back as stored, so it can be negative or above 360, while Unity gives
        /// local Euler angles between 0 and 360.
        /// </summary>
        public Vector3 localEulerAngles { get => new Vector3(0, 0, localAngle); set => localAngle = value.z; }

        public Vector3 position
        {
            get => parentField == null ? localPositionField : parentField.TransformPoint(localPositionField);
            set => localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 r = Quaternion.Euler(0, 0, worldAngle) * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
            return position + r;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 r = Quaternion.Euler(0, 0, -worldAngle) * (p - position);
            return new Vector3(r.x / s.x, r.y / s.y, r.z / s.z);
        }

        /// <summary>
        /// The x and y turns are dropped here, while Unity also rotates about those axes.
        /// </summary>
        public void Rotate(float x, float y, float z) => localAngle += z;
        public void Rotate(Vector3 euler) => localAngle += euler.z;
    }
}
