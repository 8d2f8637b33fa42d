// Plain stand-in for the rest of the Unity API the game calls: values (Vector3, Quaternion, Color, LayerMask),
// box physics, PlayerPrefs in memory, scenes and assets from the host's tables, and components that only
// hold state (UI, audio, camera, animator). Nothing is rendered or played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { float m = magnitude; return m > 0f ? this / m : zero; } }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
        public static Vector3 operator *(float f, Vector3 a) { return a * f; }
        public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
        public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Cross(u, v) * 2f;
            return v + t * q.w + Cross(u, t);
        }
        static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color white { get { return new Color { r = 1, g = 1, b = 1, a = 1 }; } }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    /// <summary>The engine's log goes to standard error, apart from what the host prints.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept only in memory for the life of the process, unlike Unity, which saves PlayerPrefs
        /// to disk.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: the host puts an asset in the table. A prefab leaves the scene: no
        /// messages, no Find, never unloaded.</summary>
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject go)
                foreach (var g in go.Subtree())
                {
                    g.asset = true;
                    Engine.objects.Remove(g);
                }
        }
        public static Object Load(string path) { return assets.TryGetValue(path, out var a) ? a : null; }
        public static Object Load(string path, Type type) { var a = Load(path); return type.IsInstanceOfType(a) ? a : null; }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get { return SceneManagement.SceneManager.buildScenes[loadedLevel].name; } }

        /// <summary>The load happens at the end of the frame; a scene not in the build list is logged and ignored.</summary>
        public static void LoadLevel(int index)
        {
            if (index >= 0 && index < SceneManagement.SceneManager.buildScenes.Count)
                Engine.sceneToLoad = index;
            else
                Debug.Log("Scene " + index + " is not in the build list");
        }
        public static void LoadLevel(string name) { LoadLevel(SceneManagement.SceneManager.buildScenes.FindIndex(s => s.name == name)); }
    }

    public static class QualitySettings { public static int vSyncCount = 1; }
    public static class Screen
    {
        public static int sleepTimeout;
        /// <summary>
        /// Fixed at 1280 by 720, unlike Unity, which reports the current screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { public float length; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets the flag: nothing sounds and isPlaying never turns false, unlike Unity, where
        /// it does once a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Does nothing, unlike Unity, which switches the animator to the given state.
        /// </summary>
        public void Play(int stateNameHash) { }
    }

    public class Canvas : Behaviour { }

    /// <summary>A plain, invertible mapping: the camera's position sits at the screen's centre.</summary>
    public class Camera : Behaviour
    {
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p - transform.position + new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p + transform.position - new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SerializeField : Attribute { }

    // Plain box physics: axis-aligned boxes, no rotation, no response; Rigidbodies move by their velocity.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override bool Bounds(out Vector3 min, out Vector3 max)
        {
            var s = transform.localScale;
            var half = new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) / 2f;
            min = transform.position + center - half;
            max = transform.position + center + half;
            return true;
        }
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Collider[] Colliders() { return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray(); }

        static bool Overlap(Collider a, Collider b)
        {
            a.Bounds(out var amin, out var amax);
            b.Bounds(out var bmin, out var bmax);
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        internal static void Step(float dt)
        {
            // No gravity or drag: a body keeps its velocity until code changes it, unlike Unity,
            // where gravity pulls a non-kinematic Rigidbody by default.
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
                if (!rb.isKinematic)
                    rb.transform.position += rb.velocity * dt;
            var all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    var a = all[i]; var b = all[j];
                    var ra = a.attachedRigidbody; var rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a, b))
                        continue;
                    now.Add((a, b));
                    // Only the enter message is sent, unlike Unity, which also sends Stay and Exit
                    // messages for pairs that keep touching or part.
                    if (!touching.Contains((a, b)))
                        Enter(a, b, ra, rb);
                }
            touching = now;
        }

        // Both colliders must still be on when the pair's turn comes: a pickup taken by one pair is gone for the next.
        static void Enter(Collider a, Collider b, Rigidbody ra, Rigidbody rb)
        {
            if (!a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                return;
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, ra, "OnTriggerEnter", b);
                Send(b, rb, "OnTriggerEnter", a);
                return;
            }
            var va = ra ? ra.velocity : Vector3.zero;
            var vb = rb ? rb.velocity : Vector3.zero;
            Send(a, ra, "OnCollisionEnter", new Collision { relativeVelocity = vb - va, gameObject = b.gameObject });
            Send(b, rb, "OnCollisionEnter", new Collision { relativeVelocity = va - vb, gameObject = a.gameObject });
        }

        static void Send(Collider c, Rigidbody body, string message, object arg)
        {
            c.gameObject.SendMessage(message, arg);
            if (body && body.gameObject != c.gameObject)
                body.gameObject.SendMessage(message, arg);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default(RaycastHit);
            var d = direction.normalized;
            float best = float.MaxValue;
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                c.Bounds(out var min, out var max);
                // near starts at 0, so a ray starting inside a box hits it at its start, unlike
                // Unity, which ignores colliders the ray starts inside.
                float near = 0f, far = maxDistance;
                if (Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far)
                    && Slab(origin.z, d.z, min.z, max.z, ref near, ref far) && near < best)
                {
                    best = near;
                    hit = new RaycastHit { collider = c };
                }
            }
            return hit.collider != null;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-8f)
                return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour { public float fillAmount = 1f; }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public class PointerEventData { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Stand-in only: the host lists the scenes in build order, each a name and its builder.</summary>
        public static readonly List<(string name, Action build)> buildScenes = new List<(string name, Action build)>();

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Application.LoadLevel(sceneBuildIndex);
            return Engine.loading = new AsyncOperation();
        }
    }
}

// Namespaces the scripts name in a using directive and call nothing from.
namespace UnityEngine.Events { public delegate void UnityAction(); }
namespace UnityEngine.Advertisements { public static class Advertisement { } }
