// Stand-in for the Unity engine: only the members that the game's scripts call, plus the host's
// player loop (Engine). Nothing renders; the host (example/) builds the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        bool destroyed;

        /// <summary>
        /// As in Unity, a destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            return a ? ReferenceEquals(a, b) : !b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        /// <summary>
        /// Clones a GameObject with the objects under it; fields that point inside it are pointed
        /// at the clones, then Awake runs on each copied component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be cloned here: a Component original fails the cast, while
            // Unity would clone its object and return the copied component.
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = Copy((GameObject)(Object)original, null, map);
            clone.name += "(Clone)";
            Component[] copies = map.Values.OfType<Component>().Where(c => !(c is Transform)).ToArray();
            foreach (Component copy in copies)
            {
                for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(copy, Remap(field.GetValue(copy), map));
                    }
                }
            }
            foreach (Component copy in copies)
            {
                // Awake runs on every copy, inactive ones too, unlike Unity; the copied started
                // flag means a clone of a started behaviour never gets Start.
                GameObject.Call(copy, "Awake", null);
            }
            return (T)(Object)clone;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            ((RectTransform)copy.transform).anchoredPosition3D = ((RectTransform)source.transform).anchoredPosition3D;
            copy.transform.SetParent(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                Component c = (Component)component.MemberwiseClone();
                c.gameObject = copy;
                copy.components.Add(c);
                map[component] = c;
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy))
            {
                return copy;
            }
            if (value is Array array)
            {
                Array a = (Array)array.Clone();
                for (int i = 0; i < a.Length; i++)
                {
                    a.SetValue(Remap(a.GetValue(i), map), i);
                }
                return a;
            }
            if (value is IList list)
            {
                IList l = (IList)Activator.CreateInstance(list.GetType());
                foreach (object item in list)
                {
                    l.Add(Remap(item, map));
                }
                return l;
            }
            return value;
        }

        public static void Destroy(Object obj)
        {
            // Destruction is immediate and takes only a GameObject; Unity defers it to the end of
            // the frame and can also destroy a single component.
            foreach (GameObject g in ((GameObject)obj).Tree())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                GameObject.scene.Remove(g);
            }
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            foreach (GameObject g in ((GameObject)obj).Tree())
            {
                g.kept = true;
            }
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform, where Unity gives a new GameObject a plain
            // Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            scene.Add(this);
        }

        public static GameObject Find(string name)
        {
            // Exact names only; Unity's Find also takes a path with slashes.
            return scene.Find(g => g.activeSelf && g.name == name);
        }

        public void SetActive(bool value)
        {
            // Only the flag changes: no OnEnable or OnDisable runs, unlike Unity.
            activeSelf = value;
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Call(c, "Awake", null);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the method, public or not, on each component that has it: with the value when it
        /// takes one parameter, else with none.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no component has is ignored silently; Unity's default options log an
            // error.
            foreach (Component c in components.ToArray())
            {
                Call(c, methodName, value);
            }
        }

        internal static void Call(Component c, string methodName, object value)
        {
            MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { value } : null, null);
            }
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
    }

    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Saved game, in memory, with Unity's defaults; a value saved as another type reads as the default.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; } = "";

        /// <summary>
        /// Destroys every scene object not kept by DontDestroyOnLoad; the host builds the new scene.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Debug.Log("Application: load scene " + name);
            // The old objects go at once, while Unity completes a scene change on the next frame.
            foreach (GameObject g in GameObject.scene.Where(g => !g.kept).ToArray())
            {
                Object.Destroy(g);
            }
            loadedLevelName = name;
        }

        public static void LoadLevelAdditive(string name)
        {
            // Only logs; unlike Unity, no objects are added.
            Debug.Log("Application: load scene " + name + " additively");
        }
    }

    public static class Resources
    {
        static Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

        /// <summary>
        /// The host's part (not Unity API): takes the object out of the scene as the asset at path.
        /// </summary>
        public static void Store(string path, GameObject asset)
        {
            asset.Tree().ToList().ForEach(g => GameObject.scene.Remove(g));
            assets[path] = asset;
        }

        /// <summary>
        /// Missing art loads as a blank placeholder named after its path.
        /// </summary>
        public static Object Load(string path)
        {
            // Unity returns null for a missing path.
            if (!assets.ContainsKey(path))
            {
                Store(path, new GameObject(path));
            }
            return assets[path];
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld: vibrate");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Stays true until Stop, since no clip plays out; in Unity it turns false when the
            // clip ends.
            isPlaying = true;
            Debug.Log("AudioSource: play on " + gameObject.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("AudioSource: stop on " + gameObject.name);
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// No physics runs: velocity never moves the object, unlike a Unity Rigidbody.
        /// </summary>
        public Vector3 velocity;
        public bool isKinematic;
    }

    /// <summary>
    /// The host's part (not Unity API): the player loop that every scene shares.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Counted in decimal, so that 0.1 s frames add up to exact times for delayed calls.
        /// </summary>
        static decimal clock;

        public static IReadOnlyList<GameObject> objects { get { return GameObject.scene; } }
        public static IReadOnlyDictionary<string, object> savedGame { get { return PlayerPrefs.values; } }

        /// <summary>
        /// Advances Time, calls Start once on each enabled MonoBehaviour of an active object that has
        /// not started, then Update on each.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            clock += (decimal)deltaTime;
            Time.time = (float)clock;
            Time.deltaTime = deltaTime;
            // Only Start and Update are called; FixedUpdate, LateUpdate and OnEnable never run
            // here as they would in Unity.
            MonoBehaviour[] behaviours = GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && !b.started))
            {
                b.started = true;
                GameObject.Call(b, "Start", null);
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b && b.enabled && b.started))
            {
                GameObject.Call(b, "Update", null);
            }
        }

        /// <summary>
        /// A fresh start of the game: every object goes, kept ones too, and time begins at zero.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject g in GameObject.scene.ToArray())
            {
                Object.Destroy(g);
            }
            clock = 0;
            Time.time = 0;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Toggle : Behaviour
    {
        /// <summary>
        /// A plain field: setting it fires no onValueChanged, unlike Unity's Toggle.
        /// </summary>
        public bool isOn = true;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }
}
