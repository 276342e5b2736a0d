// Stand-in for the Unity engine: the members the game's scripts call, run in one process. It holds one
// scene of GameObjects, runs frames as Unity's player loop does (PlayerLoop.RunFrame) and draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        // As in Unity, a destroyed object tests false and equals null.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (bool)a || (bool)b ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Removes at once and only GameObjects, ignoring a component; Unity waits until the frame
        /// ends and can destroy a single component.
        /// </summary>
        public static void Destroy(Object obj) => (obj as GameObject)?.Remove();
        /// <summary>
        /// A component throws InvalidCastException here; Unity accepts one and keeps its
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            PlayerLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        // The object's place in the scene, "a/b/c"; not Unity's, the start prints it.
        public string path => transform.parent == null ? name : transform.parent.gameObject.path + "/" + name;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = Attach(new Transform());
            PlayerLoop.objects.Add(this);
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            if (activeInHierarchy) PlayerLoop.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Only flips the flag; Unity also runs Awake on first activation and OnEnable or
        /// OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>An active object by name, or by the end of its path: "b/c" finds a/b/c.</summary>
        public static GameObject Find(string name) =>
            PlayerLoop.objects.FirstOrDefault(g => g.activeInHierarchy && ("/" + g.path).EndsWith("/" + name));

        /// <summary>
        /// An unknown tag gives an empty array here; Unity throws when the tag is not defined in
        /// the Tag Manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            PlayerLoop.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        /// <summary>Calls the method, private ones too, on every behaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                received |= PlayerLoop.Call(behaviour, methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        internal void Remove()
        {
            if (destroyed) return;
            destroyed = true;
            PlayerLoop.objects.Remove(this);
            foreach (Component component in components)
            {
                component.destroyed = true;
                PlayerLoop.Call(component, "OnDestroy");
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.Remove();
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        /// <summary>A child by its path below this one, active or not.</summary>
        public Transform Find(string n)
        {
            Transform found = this;
            foreach (string part in n.Split('/'))
                if ((found = found.children.FirstOrDefault(c => c.gameObject.name == part)) == null) return null;
            return found;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            if (coroutine.Step()) PlayerLoop.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready => !(waitingFor is AsyncOperation operation && !operation.isDone);

        // Runs to the next yield, a yielded IEnumerator nested; false once the routine has ended.
        internal bool Step()
        {
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                waitingFor = stack.Peek().Current;
                if (waitingFor is IEnumerator nested) stack.Push(nested);
                else return true;
            }
            return false;
        }
    }

    public class AsyncOperation
    {
        internal System.Threading.Tasks.Task task;
        public bool isDone => task.IsCompleted;
    }

    /// <summary>
    /// Unity's player loop, called by the start and the tests: each frame runs the replies that outside services
    /// sent since the last one, Start once for each new behaviour, Update, then resumes each coroutine.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Action> replies = new List<Action>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrame;

        /// <summary>True while a reply, a Start or a coroutine waits for a frame.</summary>
        public static bool Pending => replies.Count > 0 || coroutines.Count > 0 || Behaviours().Any(b => !b.started);

        internal static void Later(Action reply) => replies.Add(reply);

        public static void RunFrame()
        {
            // Capped as Unity caps it (Time.maximumDeltaTime), so a frame after a long wait counts a third of a second.
            Time.deltaTime = (float)Math.Min(clock.Elapsed.TotalSeconds - lastFrame, 1 / 3.0);
            lastFrame = clock.Elapsed.TotalSeconds;
            List<Coroutine> running = coroutines.ToList();
            List<Action> arrived = replies.ToList();
            replies.Clear();
            arrived.ForEach(reply => reply());
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours()) Call(behaviour, "Update");
            // Unity also stops a coroutine when its object is deactivated; this stub keeps running
            // it.
            foreach (Coroutine coroutine in running)
                if (coroutine.owner.destroyed || (coroutine.Ready && !coroutine.Step())) coroutines.Remove(coroutine);
        }

        /// <summary>Destroys every object and drops what was waiting, so a test starts from an empty scene.</summary>
        public static void Clear()
        {
            objects.ToList().ForEach(g => g.Remove());
            coroutines.Clear();
            replies.Clear();
            StandInLog.Entries.Clear();
            AppLovin.Reset();
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        internal static bool Call(Component target, string method, object value = null)
        {
            if (target.destroyed && method != "OnDestroy") return false;
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            ParameterInfo[] parameters = m.GetParameters();
            object[] args = parameters.Length == 0 ? null : new[] { Convert.ChangeType(value, parameters[0].ParameterType) };
            // Exceptions reach the caller here, so one failing Start or Update stops the frame;
            // Unity logs the exception and goes on with the other behaviours.
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Texture2D : Object
    {
        internal byte[] data = new byte[0];
        /// <summary>
        /// Width and height are ignored, so GetRawTextureData gives an empty array; Unity's holds
        /// the texture's pixel data.
        /// </summary>
        public Texture2D(int width, int height) { }
        public byte[] GetRawTextureData() => data;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Channels are not clamped here, while Unity clamps each to 0..1 before scaling.
        /// </summary>
        public static implicit operator Color32(Color c) =>
            new Color32((byte)Math.Round(c.r * 255), (byte)Math.Round(c.g * 255), (byte)Math.Round(c.b * 255), (byte)Math.Round(c.a * 255));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        /// <summary>The setting GAME_DATA_PATH, else a folder beside the program.</summary>
        public static string persistentDataPath => Directory.CreateDirectory(
            Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "PersistentData")).FullName;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    /// <summary>Kept in PlayerPrefs.txt under persistentDataPath, a "key=value" line each.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Values => values ??= !File.Exists(FilePath) ? new Dictionary<string, int>() :
            File.ReadAllLines(FilePath).Where(l => l.Contains('=')).Select(l => l.Split('=')).ToDictionary(p => p[0].Trim(), p => int.Parse(p[1]));

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Written to the file at every SetInt; Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Public properties are filled too and nested types need no [Serializable]; Unity's
        /// JsonUtility fills only serializable fields.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        /// <summary>Set by the start: builds the objects of the named scene, whose file is not part of this code.</summary>
        public static Action<string> sceneBuilder;

        public static Scene GetActiveScene() => active;

        /// <summary>Destroys what DontDestroyOnLoad did not keep, then has the start build the scene.</summary>
        public static void LoadScene(string sceneName)
        {
            // Unloads and builds at once; Unity finishes a LoadScene in the next frame, so the old
            // scene's objects live out the current one.
            foreach (GameObject g in PlayerLoop.objects.Where(g => g.transform.parent == null && !g.kept).ToList()) g.Remove();
            active.name = sceneName;
            sceneBuilder?.Invoke(sceneName);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        /// <summary>
        /// Only logs and returns nothing; Unity's ScreenVisit sends the event to Unity Analytics
        /// and returns an AnalyticsResult.
        /// </summary>
        public static void ScreenVisit(string screenName) => StandInLog.Add("Analytics screen visit: " + screenName);
    }
}
