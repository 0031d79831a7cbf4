// Stand-in for the Unity engine (not the engine itself): Resources that the host fills, PlayerPrefs
// kept in memory, Input fed by the host, Application, and a scene unload for the host's next scene.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // The host registers what the scripts load; a registered game object is an asset, outside the scene.
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject go) go.isAsset = true;
            assets[path] = asset;
        }
        public static Object Load(string path) => assets.TryGetValue(path, out Object o) && o ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static void UnloadUnusedAssets() { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static bool isPlaying => true;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // The host feeds touches and the mouse; a touch holds for one step.
    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static Vector3 mouse, mouseLast;
        static bool held, heldLast;

        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => held && !heldLast;
        public static bool GetMouseButtonUp(int button) => !held && heldLast;
        public static float GetAxis(string axis) =>
            axis == "Mouse X" ? (mouse.x - mouseLast.x) * 0.1f : axis == "Mouse Y" ? (mouse.y - mouseLast.y) * 0.1f : 0;

        public static void AddTouch(TouchPhase phase, Vector2 position) =>
            touches.Add(new Touch { phase = phase, position = position });
        public static void SetMouse(Vector3 position, bool buttonHeld)
        {
            mouse = position;
            held = buttonHeld;
        }

        internal static void endStep()
        {
            touches.Clear();
            mouseLast = mouse;
            heldLast = held;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host builds its scenes in code: loading one unloads every object, asset and pending
        // call of the last one, and resets the time.
        public static void LoadScene(string sceneName) => PlayerLoop.clear();
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}
