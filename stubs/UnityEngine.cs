// Stand-in for the Unity engine (UnityEngine), which can't be had here: a scene of GameObjects, a frame
// loop that the host drives, coroutines, prefabs, PlayerPrefs, input, audio and rigidbodies, with only the
// members the game's scripts call. No rendering, gravity or collision detection: the host delivers contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SocialPlatforms
{
}

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public float sqrMagnitude => x * x + y * y + z * z;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    /// <summary>Euler angles in degrees.</summary>
    public struct Quaternion
    {
        /// <summary>
        /// Holds Euler angles in degrees and nothing else; Unity's Quaternion stores x, y, z and w
        /// and computes eulerAngles normalised to 0–360, so angles here can go negative or past
        /// 360.
        /// </summary>
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b;
        public static Color white => new Color { r = 1, g = 1, b = 1 };
        public static Color gray => new Color { r = 0.5f, g = 0.5f, b = 0.5f };
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
    }

    public static class Random
    {
        private static readonly System.Random _Random = new System.Random();
        public static float Range(float min, float max) => min + (float)_Random.NextDouble() * (max - min);
    }

    /// <summary>A destroyed object tests false and equals null, as in Unity.</summary>
#pragma warning disable CS0660, CS0661
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy((GameObject)original, null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (MonoBehaviour b in Engine.Tree(copy).Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()))
            {
                Engine.Wake(b);
            }
            return copy;
        }

        /// <summary>The object and its children leave the scene at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Takes only GameObjects and throws InvalidCastException for a component, whereas
            // Unity's Destroy also removes a single component.
            Engine.doomed.Add((GameObject)obj);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal object Copy() => MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string method) => Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, method, null), method);
        public void StopCoroutine(string method) => Engine.coroutines.RemoveAll(c => c.owner == this && c.name == method);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal object wait;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame
    {
    }

    /// <summary>A child keeps its offset under its parent; rotations are not inherited.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation;
        private Transform _Parent;
        private readonly List<Transform> _Children = new List<Transform>();

        public Vector3 position
        {
            get => _Parent == null ? localPosition : _Parent.position + localPosition;
            set => localPosition = _Parent == null ? value : value - _Parent.position;
        }

        public Transform parent
        {
            get => _Parent;
            set
            {
                Vector3 keep = position;
                _Parent?._Children.Remove(this);
                _Parent = value;
                value?._Children.Add(this);
                position = keep;
            }
        }

        public Transform root => _Parent == null ? this : _Parent.root;
        public int childCount => _Children.Count;
        public Transform GetChild(int index) => _Children[index];
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        private bool _Active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf => _Active;
        public bool activeInHierarchy => _Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Collider collider => GetComponent<Collider>();
        /// <summary>
        /// Only flips the flag. Unity also calls OnEnable or OnDisable; here a first activation
        /// wakes scripts only on the next Engine.Frame, and later activations call nothing.
        /// </summary>
        public void SetActive(bool value) => _Active = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Awake does not run here but waits for the next Engine.Frame, whereas Unity calls Awake
        /// on an active object inside AddComponent.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>Calls the named method, private or public, on each script of the object.</summary>
        public void SendMessage(string method, object value = null)
        {
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
            {
                Engine.Call(b, method, value);
            }
        }

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// Gives null for a tag no object uses, where Unity throws for a tag that is not defined;
        /// both skip inactive objects.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;

        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
            {
                velocity = velocity + force * (Time.deltaTime / mass);
            }
        }
    }

    public class Camera : Component
    {
        public float nearClipPlane = 0.3f;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        private float _Volume = 1;

        public float volume
        {
            get => _Volume;
            set => _Volume = Math.Clamp(value, 0f, 1f);
        }

        /// <summary>
        /// Prints the clip name instead of playing it and ignores the source's own volume, so only
        /// a listener volume of zero silences it, unlike Unity, where a source at volume 0 is
        /// silent.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (AudioListener.volume > 0)
            {
                Console.WriteLine("sound: " + clip.name);
            }
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        UpArrow, DownArrow, LeftArrow, RightArrow, R, Escape
    }

    /// <summary>The host sets what happens in the next frame; it is cleared after that frame.</summary>
    public static class Input
    {
        public static bool mouseButtonDown;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        /// <summary>
        /// Only button 0 can report a press; in Unity other buttons can too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        internal static void Clear()
        {
            mouseButtonDown = false;
            keysDown.Clear();
            keysUp.Clear();
        }
    }

    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        /// <summary>
        /// Does nothing: values live only in memory and are lost when the process ends, unlike
        /// Unity's PlayerPrefs, which writes them to storage.
        /// </summary>
        public static void Save() { }
        public static int GetInt(string key, int defaultValue = 0) => values.GetValueOrDefault(key, defaultValue) is int i ? i : defaultValue;
        public static float GetFloat(string key) => values.GetValueOrDefault(key) is float f ? f : 0;
        public static string GetString(string key) => values.GetValueOrDefault(key) as string ?? "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Resources
    {
        public static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        public static Object Load(string path) => prefabs.GetValueOrDefault(path);
    }

    public static class Application
    {
        /// <summary>
        /// Prints the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>The host's side of the stand-in: the scene, prefabs and the frame loop.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        private static int _FrameCount;

        /// <summary>Empties the scene and the stored prefs for a new run.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Kill);
            doomed.Clear();
            coroutines.Clear();
            nextFrame.Clear();
            PlayerPrefs.values.Clear();
            Input.Clear();
            Time.timeScale = 1;
            AudioListener.volume = 1;
            AdMobAndroid.Reset();
        }

        /// <summary>Takes the object and its children out of the scene, to be a prefab.</summary>
        public static GameObject Prefab(GameObject root)
        {
            objects.RemoveAll(Tree(root).Contains);
            return root;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 50); i++)
            {
                Frame(0.02f);
            }
        }

        public static void Frame(float dt)
        {
            _FrameCount++;
            Time.deltaTime = dt * Time.timeScale;
            List<Action> actions = nextFrame.ToList();
            nextFrame.Clear();
            actions.ForEach(a => a());
            Behaviours().ForEach(Wake);
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start", null);
            }
            // FixedUpdate runs exactly once per frame with the frame's deltaTime, unlike Unity's
            // fixed timestep. Bodies then move by velocity alone, with no gravity or collisions.
            Message("FixedUpdate");
            foreach (Rigidbody r in Live().SelectMany(g => g.GetComponents<Rigidbody>()).Where(r => !r.isKinematic).ToList())
            {
                r.transform.position = r.transform.position + r.velocity * Time.deltaTime;
                r.transform.rotation.eulerAngles = r.transform.rotation.eulerAngles + r.angularVelocity * (Time.deltaTime * 57.29578f);
            }
            Message("Update");
            Resume(false);
            Message("LateUpdate");
            Resume(true);
            foreach (GameObject g in doomed.ToList())
            {
                g.transform.parent = null;
                Kill(g);
            }
            doomed.Clear();
            coroutines.RemoveAll(c => c.owner.destroyed);
            Input.Clear();
        }

        internal static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(Enumerable.Range(0, g.transform.childCount).SelectMany(i => Tree(g.transform.GetChild(i).gameObject)));

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        private static List<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

        private static void Message(string method) => Behaviours().Where(b => b.started).ToList().ForEach(b => Call(b, method, null));

        private static void Kill(GameObject root)
        {
            foreach (GameObject g in Tree(root))
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                objects.Remove(g);
            }
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject g = new GameObject(original.name) { tag = original.tag };
            g.SetActive(original.activeSelf);
            g.transform.parent = parent;
            g.transform.localPosition = original.transform.localPosition;
            g.transform.rotation = original.transform.rotation;
            foreach (Component c in original.components)
            {
                Component copy = (Component)c.Copy();
                copy.gameObject = g;
                g.components.Add(copy);
            }
            for (int i = 0; i < original.transform.childCount; i++)
            {
                Copy(original.transform.GetChild(i).gameObject, g.transform);
            }
            return g;
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null);
                Call(b, "OnEnable", null);
            }
        }

        /// <summary>Calls a method by name, private or public, as Unity's messages do; absent ones are skipped.</summary>
        internal static object Call(MonoBehaviour b, string method, object value)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
            {
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>
        /// null resumes on the next frame, WaitForSeconds after that much scaled time, WaitForEndOfFrame
        /// at the end of this one.
        /// </summary>
        private static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!coroutines.Contains(c) || (c.wait is WaitForEndOfFrame) != endOfFrame || !endOfFrame && c.frame == _FrameCount)
                {
                    continue;
                }
                if (c.wait is WaitForSeconds w && (w.seconds -= Time.deltaTime) > 0)
                {
                    continue;
                }
                Step(c);
            }
        }

        private static void Step(Coroutine c)
        {
            c.frame = _FrameCount;
            if (c.routine.MoveNext())
            {
                c.wait = c.routine.Current;
            }
            else
            {
                coroutines.Remove(c);
            }
        }
    }
}
