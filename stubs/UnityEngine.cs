// Stand-in for the Unity engine (UnityEngine): the members the game's scripts call, and the engine
// loop they rest on (Awake, Start, Update, Invoke, coroutines, Destroy), driven by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine
{
    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        // As in Unity, a destroyed object counts as null.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) { bool x = a, y = b; return x && y ? ReferenceEquals(a, b) : x == y; }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object o) { if (o) Engine.dying.Add(o); }
        /// <summary>
        /// This does nothing here, since there is only one scene and nothing loads another. In
        /// Unity it keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }
        public static Object FindObjectOfType(Type type) => Engine.Live(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live(typeof(T)).Cast<T>().ToArray();

        /// <summary>
        /// Rotation is ignored here and position goes into localPosition, while Unity applies both
        /// as the clone's world position and rotation.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var go = Instantiate(original) as GameObject;
            go.transform.localPosition = position;
            return go;
        }

        /// <summary>Copies a prefab into the scene as "NAME(Clone)"; references inside it point to the copies.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy((GameObject)(Object)original, null, map);
            copy.name += "(Clone)";
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var m)) f.SetValue(c, m);
                        else if (f.GetValue(c) is Object[] a)
                        {
                            var b = (Object[])a.Clone();
                            for (int i = 0; i < b.Length; i++) if (b[i] is not null && map.TryGetValue(b[i], out m)) b[i] = m;
                            f.SetValue(c, b);
                        }
            Engine.Wake(copy);
            return (T)(Object)copy;
        }

        static GameObject Copy(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var g = (GameObject)o.MemberwiseClone();
            g.isPrefab = false;
            g.components = new List<Component>();
            map[o] = g;
            foreach (var c in o.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = g;
                g.components.Add(k);
                map[c] = k;
            }
            g.transform.children = new List<Transform>();
            g.transform.parent = null;
            g.transform.SetParent(parent);
            Engine.objects.Add(g);
            foreach (var child in o.transform.children) Copy(child.gameObject, g.transform, map);
            return g;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();
        internal bool isPrefab;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Each object gets a RectTransform here, whereas Unity gives a plain new GameObject a
            // Transform. Code that casts transform to RectTransform relies on this.
            components.Add(new RectTransform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool inScene => !destroyed && (transform.parent == null ? !isPrefab : transform.parent.gameObject.inScene);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public static GameObject Find(string name) => Engine.Scene().FirstOrDefault(g => g.name == name);
        public static GameObject FindWithTag(string tag) => Engine.Scene().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.Schedule(this, time, () => Call(methodName));
        /// <summary>
        /// This returns nothing here, while Unity returns a Coroutine that can later be stopped.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);

        /// <summary>Calls a method of this script by name, private ones and those of base classes too.</summary>
        internal void Call(string method)
        {
            for (var t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(method, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    Engine.Guard(() => m.Invoke(this, null));
                    return;
                }
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localPosition;
        public Transform parent { get; internal set; }
        internal List<Transform> children = new List<Transform>();

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only a direct child's name matches here, whereas Unity also accepts a path such as
        /// "a/b".
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public enum HideFlags { None = 0, HideAndDontSave = 61 }
    public enum KeyCode { None = 0, Escape = 27 }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("Debug.Log: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Both values are fixed here, while Unity reads them from the built application's
        /// settings.
        /// </summary>
        public static string version = "1.0";
        public static string identifier = "com.studio.streetfighters";
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) => assets.TryGetValue(path, out var o) ? o : null;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class Input
    {
        internal static KeyCode up;
        public static bool GetKeyUp(KeyCode key) => up == key;
    }

    /// <summary>Saved values, kept in a file in the working folder.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept as key=value lines in a text file in the working folder and are written
        /// only by Save. Unity uses a platform store and also writes on quit.
        /// </summary>
        const string path = "PlayerPrefs.txt";
        internal static Dictionary<string, int> values;
        static Dictionary<string, int> Values => values ??= File.Exists(path)
            ? File.ReadLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Material : Object { public Texture mainTexture; }
    public class Renderer : Component { public Material material = new Material(); }
    public class CanvasGroup : Component { public float alpha = 1; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => Console.WriteLine("Audio plays: " + clip.name);
        public void Stop() => Console.WriteLine("Audio stops: " + clip.name);
    }

    /// <summary>
    /// Plays the engine's part for the start: frames in game time, Start and Update, timers and
    /// coroutines, destruction at the end of the frame.
    /// </summary>
    public static class Engine
    {
        public const float frameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> dying = new List<Object>();
        static List<(float at, MonoBehaviour owner, Action act)> timers = new List<(float, MonoBehaviour, Action)>();
        static float now;

        internal static List<GameObject> Scene() => objects.Where(g => g.inScene && g.activeInHierarchy).ToList();
        internal static List<Component> Live(Type type) => Scene().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToList();

        /// <summary>The scene's top objects that a player can see, hidden singletons left out.</summary>
        public static IEnumerable<GameObject> Roots() => objects.Where(g => g.inScene && g.transform.parent == null && g.hideFlags == HideFlags.None).ToList();

        /// <summary>A new prefab that Resources.Load finds by name; it is not in the scene.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name) { isPrefab = true };
            Resources.assets[name] = go;
            return go;
        }

        public static void Frame()
        {
            // Each frame lasts a fixed 0.02 seconds of game time scaled by timeScale, while Unity
            // measures how long the last frame took.
            Time.deltaTime = frameTime * Time.timeScale;
            foreach (MonoBehaviour m in Live(typeof(MonoBehaviour)))
                if (m.enabled && !m.started) { m.started = true; m.Call("Start"); }
            foreach (MonoBehaviour m in Live(typeof(MonoBehaviour)))
                if (m.enabled && m.started) m.Call("Update");
            now += Time.deltaTime;
            foreach (var t in timers.Where(t => t.at <= now).ToList())
            {
                timers.Remove(t);
                if (t.owner is null || t.owner) Guard(t.act);
            }
            foreach (var o in dying.ToList()) Kill(o);
            dying.Clear();
        }

        public static void Run(float seconds)
        {
            for (float end = now + seconds - frameTime / 2; now < end;) Frame();
        }

        public static void KeyUp(KeyCode key)
        {
            Input.up = key;
            Frame();
            Input.up = KeyCode.None;
        }

        /// <summary>A new launch: an empty scene, no timers, prefs read again from their file.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) Kill(g);
            timers.Clear();
            dying.Clear();
            Resources.assets.Clear();
            PlayerPrefs.values = null;
            now = 0;
        }

        /// <summary>Prints an exception the way Unity's console would, and goes on.</summary>
        public static void Guard(Action act)
        {
            try { act(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException t) e = t.InnerException;
                Console.WriteLine($"Exception: {e.GetType().Name}: {e.Message}");
            }
        }

        internal static void Schedule(MonoBehaviour owner, float delay, Action act) => timers.Add((now + delay, owner, act));

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner && owner.gameObject.activeInHierarchy)
                Guard(() =>
                {
                    // Any yield other than WaitForSeconds waits zero seconds. A coroutine started
                    // in Start or Update therefore resumes later in the same frame, whereas
                    // Unity's yield null waits for the next frame.
                    if (routine.MoveNext()) Schedule(owner, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => Step(owner, routine));
                });
        }

        /// <summary>Awake for each script of an active scene object that has not woken yet.</summary>
        internal static void Wake(GameObject g)
        {
            if (!g.inScene || !g.activeInHierarchy) return;
            foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
                if (!m.awoken) { m.awoken = true; m.Call("Awake"); }
            foreach (var c in g.transform.children.ToList()) Wake(c.gameObject);
        }

        static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
            if (o is GameObject g)
            {
                g.components.ForEach(k => k.destroyed = true);
                foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
                g.transform.SetParent(null);
                objects.Remove(g);
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}

namespace UnityEngine.Events
{
    public class UnityEvent { }
}
