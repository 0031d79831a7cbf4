// Stand-in for the Unity engine (not a renderer): an orthographic camera's mapping, renderers that
// only know whether they are in view, animators with clips and their events, meshes, and sound
// clips that make no sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        /// <summary>
        /// The new size applies at once; Unity applies a resolution change only after the current
        /// frame.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                // The first enabled camera on an active object is taken, whatever its tag; Unity's
                // Camera.main wants the MainCamera tag.
                foreach (GameObject go in PlayerLoop.objects)
                    if (go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        float halfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * halfWidth) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * halfWidth, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) =>
            ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    public class Material : Object { }
    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// material and sharedMaterial are two unrelated fields here; in Unity, reading material
        /// makes a per-renderer copy of sharedMaterial.
        /// </summary>
        public Material material;
        public Material sharedMaterial;

        // Enabled, active, and its unit square (times the scale) inside the main camera's view.
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (!enabled || !gameObject.activeInHierarchy || cam == null) return false;
                Vector3 s = transform.lossyScale;
                Vector3 lo = cam.WorldToViewportPoint(transform.position - new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y)) * 0.5f);
                Vector3 hi = cam.WorldToViewportPoint(transform.position + new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y)) * 0.5f);
                return hi.x >= 0 && lo.x <= 1 && hi.y >= 0 && lo.y <= 1;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public int numCapVertices;
        public float startWidth, endWidth;
        Vector3[] positions = new Vector3[0];
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPositions(Vector3[] p) => Array.Copy(p, positions, Math.Min(p.Length, positions.Length));
        public Vector3 GetPosition(int i) => positions[i];
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
        /// <summary>
        /// Both are empty, so normals and bounds stay as they were set; Unity computes them from
        /// the vertices and triangles.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length = 1;
        public float frameRate = 60;
        public bool isLooping;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        public bool IsName(string n) => name == n;
    }

    // Plays one clip at a time; events are sent by name to the object's scripts when play time passes them.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        [NonSerialized] AnimationClip clip;
        [NonSerialized] float playTime;
        [NonSerialized] bool fresh;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            clip = runtimeAnimatorController == null ? null
                : Array.Find(runtimeAnimatorController.animationClips, c => c.name == stateName);
            if (clip == null) return;
            playTime = normalizedTime * clip.length;
            fresh = true;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo
        {
            name = clip?.name, normalizedTime = clip == null ? 0 : playTime / clip.length
        };

        internal void advance(float dt)
        {
            if (clip == null || speed == 0) return;
            float t0 = playTime, t1 = playTime + dt * speed, len = clip.length;
            if (!clip.isLooping) t1 = Math.Min(t1, len);
            playTime = t1;
            int loops = clip.isLooping ? (int)Math.Floor(t1 / len) : 0;
            for (int k = clip.isLooping ? (int)Math.Floor(t0 / len) : 0; k <= loops; k++)
                foreach (AnimationEvent e in clip.events)
                {
                    float at = k * len + e.time;
                    if ((fresh ? at >= t0 : at > t0) && at <= t1) PlayerLoop.sendAll(gameObject, e.functionName);
                }
            fresh = false;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        // No sound is made.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }
}
