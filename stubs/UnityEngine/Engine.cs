/*
 * Stands in for the Unity engine (a plain stand-in, not a rebuild): the player loop, scenes,
 * Resources, timers and the static services the scripts call. The host (example/, tests/)
 * registers the scenes and Resources, feeds input and runs frames through Engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host calls to do the engine's part.</summary>
    public static class Engine
    {
        /// <summary>Scene builders by name, as the build settings list the scenes.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>The loaded scene.</summary>
        public static string scene;
        /// <summary>What the scripts threw; as in Unity, it is logged and the frame goes on.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static int frame;
        internal static string levelToLoad;
        internal static event Action resets;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> sleeping = new List<MonoBehaviour>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<KeyValuePair<GameObject, double>> doomed = new List<KeyValuePair<GameObject, double>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int loading;

        class Timer
        {
            public MonoBehaviour owner;
            public double due;
            public float repeat;
            public string method;
            public IEnumerator routine;
        }

        internal static double time { get { return frame * (double)Time.deltaTime; } }

        /// <summary>Forgets every object, scene, resource, timer, input and preference.</summary>
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear(); kept.Clear(); behaviours.Clear(); sleeping.Clear(); timers.Clear(); doomed.Clear();
            errors.Clear(); resources.Clear(); scenes.Clear();
            frame = 0; loading = 0; levelToLoad = null; scene = null;
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Application.platform = RuntimePlatform.LinuxPlayer;
            AudioListener.volume = 1;
            resets?.Invoke();
        }

        /// <summary>Puts an asset where Resources.Load finds it.</summary>
        public static void Register(string path, Object asset) { resources[path] = asset; }

        /// <summary>Registers a prefab under its path; Instantiate builds a copy with build.</summary>
        public static GameObject Prefab(string path, Func<GameObject> build)
        {
            var prefab = new GameObject(path.Split('/').Last(), false) { build = build };
            resources[path] = prefab;
            return prefab;
        }

        /// <summary>Destroys what is not kept across loads and builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            foreach (var go in objects.Where(o => o.transform.parent == null && !kept.Contains(o)).ToList())
            {
                Kill(go);
            }
            scene = name;
            AI.NavMesh.areas.Clear();
            Load(scenes[name]);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        /// <summary>One frame: Start, FixedUpdate and physics, Update, timers, LateUpdate, then destroys and loads.</summary>
        public static void Frame()
        {
            frame++;
            Input.NextFrame();
            foreach (var b in behaviours.ToList())
            {
                if (!b.started && b.awoken && b.born < frame && Live(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Each("FixedUpdate");
            // FixedUpdate and this physics step run exactly once a frame here; Unity repeats them
            // as often as its fixed timestep fits the elapsed time. Bodies only fall and drift
            // here, and nothing collides, unlike Unity's physics.
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.Step();
            }
            Each("Update");
            foreach (var t in timers.Where(t => t.due <= time + 1e-6).OrderBy(t => t.due).ToList())
            {
                timers.Remove(t);
                // Only destruction cancels a timer or coroutine here; Unity also stops an object's
                // coroutines when the object is deactivated.
                if (t.owner.destroyed)
                {
                    continue;
                }
                if (t.routine != null)
                {
                    Step(t.owner, t.routine);
                    continue;
                }
                if (t.repeat >= 0)
                {
                    t.due += t.repeat;
                    timers.Add(t);
                }
                Send(t.owner, t.method);
            }
            Each("LateUpdate");
            foreach (var d in doomed.Where(d => d.Value <= time + 1e-6).ToList())
            {
                doomed.Remove(d);
                Kill(d.Key);
            }
            if (levelToLoad != null)
            {
                string level = levelToLoad;
                levelToLoad = null;
                LoadScene(level);
            }
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.gameObject.activeInHierarchy; }

        static void Each(string message)
        {
            foreach (var b in behaviours.ToList())
            {
                if (b.started && Live(b))
                {
                    Send(b, message);
                }
            }
        }

        /// <summary>Calls a message or invoked method by name, public or private.</summary>
        static void Send(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = m;
            }
            if (m != null)
            {
                Call(b, m, null);
            }
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Debug.Log(e.InnerException);
            }
        }

        internal static Object Instantiate(Object original, Vector3 position)
        {
            var prefab = (GameObject)original;
            GameObject go = null;
            Load(() =>
            {
                go = prefab.build();
                go.name = prefab.name + "(Clone)";
                go.transform.position = position;
            });
            return go;
        }

        /// <summary>Awake waits until a scene or prefab is built, as Unity wakes what it loads.</summary>
        static void Load(Action build)
        {
            loading++;
            build();
            loading--;
            Wake();
        }

        internal static void Added(MonoBehaviour b)
        {
            b.born = frame;
            behaviours.Add(b);
            sleeping.Add(b);
            Wake();
        }

        /// <summary>Awakes each behaviour once its object is active.</summary>
        internal static void Wake()
        {
            if (loading > 0)
            {
                return;
            }
            foreach (var b in sleeping.ToList())
            {
                if (!b.awoken && Live(b))
                {
                    sleeping.Remove(b);
                    b.awoken = true;
                    Send(b, "Awake");
                }
            }
        }

        internal static void Schedule(MonoBehaviour owner, float delay, float repeat, string method, IEnumerator routine)
        {
            timers.Add(new Timer { owner = owner, due = time + delay, repeat = repeat, method = method, routine = routine });
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                var wait = routine.Current as WaitForSeconds;
                // Any yielded value other than WaitForSeconds waits one frame here; Unity gives
                // values such as WaitForEndOfFrame or a nested coroutine their own waits.
                Schedule(owner, wait == null ? Time.deltaTime : wait.seconds, -1, null, routine);
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null)
            {
                // Only a GameObject can be destroyed here, because a component fails the cast;
                // Unity would remove just that component.
                doomed.Add(new KeyValuePair<GameObject, double>((GameObject)obj, time + delay));
            }
        }

        /// <summary>OnDestroy for the object and its children, then they equal null.</summary>
        static void Kill(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (var b in all.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
            {
                Send(b, "OnDestroy");
            }
            go.transform.parent?.children.Remove(go.transform);
            foreach (var g in all)
            {
                g.destroyed = true;
                objects.Remove(g);
                foreach (var c in g.components)
                {
                    c.destroyed = true;
                    behaviours.Remove(c as MonoBehaviour);
                    sleeping.Remove(c as MonoBehaviour);
                }
            }
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.transform.children)
            {
                Collect(child.gameObject, all);
            }
        }
    }

    public static class Time
    {
        /// <summary>Every frame is a fixed 0.02 s.</summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>The desktop player unless the host sets another.</summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.levelToLoad = name; }
        /// <summary>There is no browser here: prints what would open.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        /// <summary>There is no web page here: prints what would be called.</summary>
        public static void ExternalCall(string functionName, params object[] args)
        {
            Debug.Log("ExternalCall " + functionName + "(" + string.Join(", ", args) + ")");
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.resources.TryGetValue(path, out Object o) ? o : null; }
    }

    /// <summary>Held in memory.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>
    /// Only these two keys exist, unlike Unity's full KeyCode list.
    /// </summary>
    public enum KeyCode { Space, F }
    public enum TouchPhase { Began }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>Set by the host: the held axes, the held left button and the pointer in screen pixels.</summary>
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool mouseHeld;
        public static Vector3 mousePosition;
        /// <summary>Set by the host: keys and touches that begin in the next frame, for that frame only.</summary>
        public static readonly List<KeyCode> nextKeys = new List<KeyCode>();
        public static readonly List<Vector2> nextTouches = new List<Vector2>();
        static List<KeyCode> keys = new List<KeyCode>();
        static List<Vector2> touches = new List<Vector2>();

        internal static void NextFrame()
        {
            keys = nextKeys.ToList();
            touches = nextTouches.ToList();
            nextKeys.Clear();
            nextTouches.Clear();
        }
        internal static void Reset()
        {
            axes.Clear();
            mouseHeld = false;
            NextFrame();
            NextFrame();
        }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        /// <summary>
        /// Only button 0 can read as held; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static int touchCount { get { return touches.Count; } }
        /// <summary>
        /// Every touch lasts one frame and is always Began; Unity also reports the Moved,
        /// Stationary and Ended phases.
        /// </summary>
        public static Touch GetTouch(int index) { return new Touch { position = touches[index], phase = TouchPhase.Began }; }
    }
}
