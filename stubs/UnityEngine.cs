// Plain stand-in for the Unity engine's core (objects, hierarchy, messages by name, frames, coroutines,
// plain box physics, scenes and assets). It renders nothing; it holds only what src/, stubs/ and
// example/ call. Stand-in-only entries for the host: Time.Run, SceneManager.buildScenes, Resources.Add.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return !a ? !b : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u && this == u; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, (Transform t) => { t.position = position; t.rotation = rotation; });
        }

        /// <summary>
        /// Destroy here takes effect at once, and the object drops out of every search straight
        /// away; Unity, with no delay given, finishes destroying only after the current Update
        /// loop, so until then the object still compares as alive.
        /// </summary>
        public static void Destroy(Object o, float t = 0f)
        {
            if (t > 0f)
                Engine.timers.Add(new Engine.Timer { at = Engine.now + t, run = () => Destroy(o) });
            else if (o is GameObject go)
                go.Remove();
            else if (o is Component c && o)
            {
                Engine.Disable(c as MonoBehaviour);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        public static Object FindObjectOfType(Type type) { return Engine.Live(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Live(typeof(T)).Cast<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, asset;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(typeof(Transform));
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && !asset && active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            foreach (var b in Subtree().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray())
                Engine.Sync(b);
        }

        internal IEnumerable<GameObject> Subtree()
        {
            return new[] { this }.Concat(transform.children.ToArray().SelectMany(c => c.gameObject.Subtree()));
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null)
                    AddComponent(r.type);
            var c = Attach(type);
            Engine.Sync(c as MonoBehaviour);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parentT)
                foreach (var c in t.gameObject.components.OfType<T>())
                    return c;
            return default(T);
        }

        /// <summary>
        /// A message that no script answers is dropped silently here; Unity's SendMessage requires
        /// a receiver by default and logs an error when there is none.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                Engine.Call(b, methodName, value);
        }

        public static GameObject Find(string name) { return Engine.Active().FirstOrDefault(g => g.name == name); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Active().Where(g => g.tag == tag).ToArray(); }

        internal void Remove()
        {
            if (destroyed)
                return;
            foreach (var g in Subtree().ToArray())
            {
                foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                    Engine.Disable(b);
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(g);
            }
            transform.SetParent(null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool enabledSelf = true;
        public bool enabled
        {
            get { return enabledSelf; }
            set { enabledSelf = value; Engine.Sync(this as MonoBehaviour); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, startDone;

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time)
        {
            Engine.timers.Add(new Engine.Timer { at = Engine.now + time, owner = this, method = methodName, run = () => Engine.Call(this, methodName, null) });
        }
        public void CancelInvoke(string methodName) { Engine.timers.RemoveAll(t => t.owner == (object)this && t.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.routines.Add(c);
            Engine.Step(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine((IEnumerator)Engine.Call(this, methodName, value)); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double waitUntil;
        internal AsyncOperation operation;
        internal int steppedFrame = -1;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        // The hierarchy carries position only: a child's world position is its parent's plus its own.
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }
        public Transform parent { get { return parentT; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void SetParent(Transform newParent)
        {
            var world = position;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            position = world;
        }
        public void SetAsFirstSibling()
        {
            parentT?.children.Remove(this);
            parentT?.children.Insert(0, this);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }

        /// <summary>Stand-in only: the host runs the game for some seconds, in frames of 1/60 s.
        /// A scene load asked for before the call is carried out first.</summary>
        public static void Run(float seconds)
        {
            Engine.EndFrame();
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
                Engine.Frame();
        }
    }

    internal static class Engine
    {
        internal class Timer { internal double at; internal object owner; internal string method; internal Action run; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static double now;
        internal static int frame;
        internal static bool building = true;
        internal static int sceneToLoad = -1;
        internal static AsyncOperation loading;
        static double fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> Active() { return objects.ToArray().Where(g => g.activeInHierarchy); }
        internal static IEnumerable<Component> Live(Type type)
        {
            return Active().SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c));
        }

        // Messages are looked up by name on the script's class and its bases, private ones too.
        internal static object Call(MonoBehaviour b, string name, object arg)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            if (m == null || b.destroyed)
                return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // Awake when the object first becomes active; OnEnable/OnDisable as the script goes live or not.
        internal static void Sync(MonoBehaviour b)
        {
            if (b is null || building || b.destroyed)
                return;
            if (!b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
            bool live = b.awoken && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed;
            if (live != b.live)
            {
                b.live = live;
                Call(b, live ? "OnEnable" : "OnDisable", null);
            }
        }

        internal static void Disable(MonoBehaviour b)
        {
            if (b is null || !b.live)
                return;
            b.live = false;
            Call(b, "OnDisable", null);
        }

        static MonoBehaviour[] Scripts() { return Active().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray(); }
        static void Broadcast(string message)
        {
            foreach (var b in Scripts())
                if (b.live)
                    Call(b, message, null);
        }

        internal static void Frame()
        {
            frame++;
            float dt = 1f / 60f * Time.timeScale;
            now += dt;
            foreach (var b in Scripts())
                if (b.live && !b.startDone)
                {
                    b.startDone = true;
                    Call(b, "Start", null);
                }
            fixedTime += dt;
            Time.deltaTime = Time.fixedDeltaTime;
            while (Time.timeScale > 0f && fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            Broadcast("Update");
            foreach (var t in timers.Where(t => t.at <= now + 1e-6).ToArray())
                if (timers.Remove(t) && (t.owner == null || !((Object)t.owner).destroyed))
                    t.run();
            foreach (var c in routines.ToArray())
                if (c.steppedFrame != frame && now + 1e-6 >= c.waitUntil && (c.operation == null || c.operation.isDone))
                    Step(c);
            Broadcast("LateUpdate");
            EndFrame();
        }

        internal static void Step(Coroutine c)
        {
            c.steppedFrame = frame;
            c.operation = null;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext())
            {
                routines.Remove(c);
                return;
            }
            if (c.routine.Current is WaitForSeconds w)
                c.waitUntil = now + w.seconds;
            c.operation = c.routine.Current as AsyncOperation;
        }

        // A scene load asked for during the frame happens at its end: every scene object goes, then
        // the scene's builder runs and its scripts are woken in the order they were made.
        internal static void EndFrame()
        {
            int index = sceneToLoad;
            if (index < 0)
                return;
            sceneToLoad = -1;
            foreach (var g in objects.Where(g => g.transform.parentT == null).ToArray())
                g.Remove();
            routines.RemoveAll(c => c.owner.destroyed);
            timers.RemoveAll(t => t.owner != null && ((Object)t.owner).destroyed);
            Application.loadedLevel = index;
            building = true;
            SceneManagement.SceneManager.buildScenes[index].build();
            building = false;
            foreach (var b in objects.ToArray().SelectMany(g => g.components).OfType<MonoBehaviour>())
                Sync(b);
            if (loading != null)
                loading.isDone = true;
            loading = null;
        }

        internal static Object Clone(Object original, Action<Transform> place)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            var root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            place?.Invoke(root.transform);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (var t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        {
                            var v = f.GetValue(pair.Key);
                            f.SetValue(pair.Value, v is Object o && map.TryGetValue(o, out var m) ? m : v);
                        }
            foreach (var pair in map.Where(p => p.Key is Behaviour))
                ((Behaviour)pair.Value).enabled = ((Behaviour)pair.Key).enabled;
            building = wasBuilding;
            foreach (var b in root.Subtree().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray())
                Sync(b);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParent(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.rotation = source.transform.rotation;
            foreach (var c in source.components.Where(c => !(c is Transform)))
                map[c] = go.Attach(c.GetType());
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }
    }
}
