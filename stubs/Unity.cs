// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Audio), which can't be had here.
// It holds only the members that the game's scripts call, and runs them as the engine would: a scene of
// tagged GameObjects, prefabs kept outside it, Instantiate and Destroy, and a frame loop (Engine.Frame, the
// stand-in's own entry) that sends Awake, OnEnable, Start, FixedUpdate, Update and Invoke'd calls.
// Nothing is drawn and no sound is heard: clips and sprites are named placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>The stand-in's own entry: the scene and the frame loop that the example and the tests drive.</summary>
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        static List<(MonoBehaviour behaviour, string method, float time)> s_Invokes = new List<(MonoBehaviour, string, float)>();
        internal static bool loaded;

        /// <summary>Empties the scene and the clock, for a new scene load.</summary>
        public static void Reset()
        {
            roots.Clear();
            s_Invokes.Clear();
            loaded = false;
            Time.time = 0;
            Input.Hold(0, false);
        }

        /// <summary>Takes an object and its children out of the scene: it becomes a prefab.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            roots.Remove(gameObject);
            return gameObject;
        }

        /// <summary>Runs frames of a given length until the seconds have passed.</summary>
        public static void Run(float seconds, float deltaTime)
        {
            for (float t = 0; t < seconds; t += deltaTime) Frame(deltaTime);
        }

        /// <summary>
        /// FixedUpdate runs exactly once per frame here, with the frame's own deltaTime; Unity runs
        /// it on a fixed timestep, zero or more times in a frame.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            loaded = true;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (GameObject root in roots.ToArray()) Wake(root, false);
            List<MonoBehaviour> unstarted;
            while ((unstarted = Behaviours().FindAll(b => !b.started && Live(b))).Count > 0)
            {
                foreach (MonoBehaviour b in unstarted)
                {
                    if (b.started || !Live(b)) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
            List<MonoBehaviour> running = Behaviours();
            foreach (MonoBehaviour b in running) if (Live(b)) Send(b, "FixedUpdate");
            foreach (MonoBehaviour b in running) if (Live(b)) Send(b, "Update");
            foreach (var call in s_Invokes.FindAll(i => i.time <= Time.time))
            {
                s_Invokes.Remove(call);
                if (!call.behaviour.destroyed) Send(call.behaviour, call.method);
            }
        }

        internal static void Invoke(MonoBehaviour behaviour, string method, float delay)
        {
            s_Invokes.Add((behaviour, method, Time.time + delay));
        }

        /// <summary>Awake and OnEnable for behaviours not yet awake; OnEnable for the others too when enabling.</summary>
        internal static void Wake(GameObject gameObject, bool enabling)
        {
            if (!loaded || !gameObject.activeInHierarchy) return;
            foreach (Component c in gameObject.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                if (!b.awake)
                {
                    b.awake = true;
                    Send(b, "Awake");
                    Send(b, "OnEnable");
                }
                else if (enabling) Send(b, "OnEnable");
            }
            foreach (Transform child in gameObject.transform.children.ToArray()) Wake(child.gameObject, enabling);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in roots) root.Collect(found, false);
            return found;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject g in SceneObjects()) found.AddRange(g.GetComponents<MonoBehaviour>());
            return found;
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void Send(MonoBehaviour b, string method)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                                                 null, Type.EmptyTypes, null);
            if (m != null) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = original.CopyHierarchy(copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Any public or SerializeField field is carried over whatever its type, so
                        // delegates and dictionaries end up shared with the original; Unity copies
                        // only serializable types and leaves other fields at their initial values.
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                            f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), copies));
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            Engine.roots.Add(copy);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy, false);
            return copy;
        }

        static object Copy(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o) return copies.TryGetValue(o, out Object c) ? c : o;
            if (value is Array a)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), copies), i);
                return n;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object e in list) n.Add(Copy(e, copies));
                return n;
            }
            return value;
        }

        /// <summary>Takes the game object out of the scene at once, with its children; null does nothing.</summary>
        public static void Destroy(Object obj)
        {
            // This stub destroys a GameObject at once and ignores any other object; Unity destroys
            // at the end of the frame and also removes a Component passed in.
            if (!(obj is GameObject g) || obj == null) return;
            g.transform.SetParent(null);
            List<GameObject> all = new List<GameObject>();
            g.Collect(all, true);
            foreach (GameObject o in all)
            {
                o.destroyed = true;
                foreach (Component c in o.components) c.destroyed = true;
            }
        }

        /// <summary>
        /// Does nothing here, and Engine.Reset empties every root; in Unity the object survives the
        /// next scene load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Unity's ToString adds the object's type in parentheses after the name; this stub gives
        /// the name alone.
        /// </summary>
        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        [SerializeField]
        private bool m_ActiveSelf = true;

        public GameObject(string name, params Type[] components) : this(name, components, true) { }

        GameObject(string name, Type[] types, bool inScene)
        {
            this.name = name;
            bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
            Attach(rect ? new RectTransform() : new Transform());
            foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            if (inScene) Engine.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// No OnDisable is sent when an object goes inactive, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            if (!wasActive && activeInHierarchy && InScene()) Engine.Wake(this, true);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (InScene()) Engine.Wake(this, false);
            return c;
        }

        Component Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            return c;
        }

        bool InScene()
        {
            Transform root = transform;
            while (root.parent != null) root = root.parent;
            return Engine.roots.Contains(root.gameObject);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components) if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<GameObject> all = new List<GameObject>();
            Collect(all, false);
            List<T> found = new List<T>();
            foreach (GameObject g in all) found.AddRange(g.GetComponents<T>());
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        internal void Collect(List<GameObject> found, bool inactiveToo)
        {
            if (!inactiveToo && !m_ActiveSelf) return;
            found.Add(this);
            foreach (Transform child in transform.children) child.gameObject.Collect(found, inactiveToo);
        }

        internal GameObject CopyHierarchy(Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(name, new Type[0], false);
            copy.components.Clear();
            foreach (Component c in components)
            {
                Component cc = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                copies[c] = cc;
            }
            copies[this] = copy;
            foreach (Transform child in transform.children)
                child.gameObject.CopyHierarchy(copies).transform.SetParent(copy.transform);
            return copy;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject g in Engine.SceneObjects()) if (g.tag == tag) return g;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.SceneObjects()) if (g.name == name) return g;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject g in Engine.SceneObjects()) if (g.tag == tag) found.Add(g);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it sends neither OnEnable nor OnDisable, which Unity's
        /// enabled property sends.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        [SerializeField]
        private Vector3 m_Position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        private Transform m_Parent;
        internal List<Transform> children = new List<Transform>();

        /// <summary>World position; the children move with it.</summary>
        public Vector3 position
        {
            get { return m_Position; }
            set
            {
                Vector3 moved = value - m_Position;
                m_Position = value;
                foreach (Transform child in children) child.position += moved;
            }
        }

        public Transform parent { get { return m_Parent; } }

        /// <summary>
        /// Only the parent's position is applied here; Unity's localPosition is also in the
        /// parent's rotated and scaled space.
        /// </summary>
        public Vector3 localPosition
        {
            get { return parent == null ? position : position - parent.position; }
            set { position = parent == null ? value : parent.position + value; }
        }

        public void SetParent(Transform newParent)
        {
            if (m_Parent != null) m_Parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            m_Parent = newParent;
            // Unparenting here leaves the object out of Engine.roots, so it drops out of the
            // scene; in Unity, SetParent(null) makes it a root object of the scene.
            if (newParent != null) newParent.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
        public Vector2 offsetMin;
    }

    public struct Rect
    {
        public float width, height;
        public Rect(float width, float height) { this.width = width; this.height = height; }
    }

    /// <summary>
    /// This Quaternion holds no values, so every instance is alike; Unity's has four components,
    /// with identity (0, 0, 0, 1).
    /// </summary>
    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return Distance(a, b) < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public override bool Equals(object other) { return other is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        static bool[] s_Held = new bool[3];
        public static bool GetMouseButton(int button) { return s_Held[button]; }
        /// <summary>The stand-in's own entry: presses or lets go of a mouse button.</summary>
        public static void Hold(int button, bool held) { s_Held[button] = held; }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();
        public static void InitState(int seed) { s_Random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
        public static float Range(float min, float max) { return min + (max - min) * s_Random.Next(0x1000001) / 0x1000000f; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        /// <summary>The folder that the environment variable PERSISTENT_DATA_PATH names, else ./data.</summary>
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "data").FullName; }
        }

        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private AudioClip m_LastPlayed;
        private bool m_Playing;
        private float m_EndTime;

        /// <summary>The stand-in's own entry: the clip last started, whether by Play or PlayOneShot.</summary>
        public AudioClip lastPlayed { get { return m_LastPlayed; } }
        public bool isPlaying { get { return m_Playing && (loop || Time.time < m_EndTime); } }

        public void Play() { PlayOneShot(clip); }

        public void PlayOneShot(AudioClip sound)
        {
            m_LastPlayed = sound;
            m_Playing = sound != null;
            m_EndTime = Time.time + (sound == null ? 0 : sound.length);
        }

        public void Stop() { m_Playing = false; }
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out object v) && (bool)v; }
        public int GetInteger(string name) { return m_Parameters.TryGetValue(name, out object v) ? (int)v : 0; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        /// <summary>
        /// A plain Action called by Click; Unity's Button.onClick is a UnityEvent whose listeners
        /// are added with AddListener.
        /// </summary>
        public Action onClick;

        /// <summary>The stand-in's own entry: a click, heard only while the button is interactable.</summary>
        public void Click() { if (interactable && onClick != null) onClick(); }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class LayoutElement : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private Dictionary<string, float> m_Values = new Dictionary<string, float>();
        /// <summary>
        /// Always stores the value and returns true; Unity's SetFloat returns false for a parameter
        /// the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { m_Values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return m_Values.TryGetValue(name, out value); }
    }
}
