/*
 * Stand-in for the game engine (not the engine itself): the frame loop, messages, time, levels,
 * input, screen and stored values that the game's scripts use, written from what they call.
 * Engine is the stand-in's own host class, not an engine API: it holds the list of level builders,
 * runs frames and resets everything for a test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<Action> Levels = new List<Action>();
        public static bool HasQuit;
        public static int FrameCount;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Waking = new List<MonoBehaviour>();
        internal static readonly List<Object> Destroying = new List<Object>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static int? PendingLevel;

        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static float accumulator;

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !HasQuit; i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            FrameCount++;
            Time.time += Time.deltaTime;

            while (Waking.Count > 0)
            {
                var waking = Waking.ToList();
                Waking.Clear();
                waking.ForEach(b => { b.awoken = true; Send(b, "Awake", null); });
            }

            foreach (var b in Live<MonoBehaviour>().Where(b => b.awoken && !b.started && b.enabled))
            {
                b.started = true;
                Send(b, "Start", null);
            }

            for (accumulator += Time.deltaTime; accumulator >= Time.fixedDeltaTime; accumulator -= Time.fixedDeltaTime)
            {
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }

            Physics.MouseMessages();
            Broadcast("Update");

            foreach (var c in Coroutines.ToList())
            {
                if (c.Frame != FrameCount && !c.Done && Time.time >= c.WaitUntil && !c.Owner.destroyed)
                {
                    c.Advance();
                }
            }

            Broadcast("LateUpdate");
            EndFrame();
        }

        public static void Reset()
        {
            PendingLevel = null;
            Destroying.AddRange(Objects);
            EndFrame();
            Levels.Clear();
            Waking.Clear();
            Coroutines.Clear();
            HasQuit = false;
            FrameCount = 0;
            accumulator = 0;
            Application.loadedLevel = 0;
            Time.time = 0;
            Time.deltaTime = 1 / 60f;
            Time.fixedDeltaTime = 0.02f;
            Input.Held.Clear();
            Input.last.Clear();
            Input.mousePosition = Vector3.zero;
            Input.Wheel = 0;
            Screen.width = 1280;
            Screen.height = 720;
            Screen.fullScreen = false;
            Screen.currentResolution = new Resolution { width = 1920, height = 1080 };
            PlayerPrefs.DeleteAll();
            LayerMask.Layers.Clear();
            Physics.Clear();
            Random.Source = new System.Random(1);
        }

        // Every live component of a type, as a snapshot that the caller may change the scene under.
        internal static List<T> Live<T>() where T : class
        {
            return Objects.SelectMany(o => o.components).Where(c => !c.destroyed).OfType<T>().ToList();
        }

        private static void Broadcast(string message)
        {
            foreach (var b in Live<MonoBehaviour>().Where(b => b.started && b.enabled && !b.destroyed))
            {
                Send(b, message, null);
            }
        }

        // Messages are found by name on the script's class and its bases, at any access level.
        internal static void Send(MonoBehaviour behaviour, string message, object argument)
        {
            MethodInfo method;

            if (!messages.TryGetValue((behaviour.GetType(), message), out method))
            {
                for (var t = behaviour.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }

                messages[(behaviour.GetType(), message)] = method;
            }

            if (method != null)
            {
                var result = method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });

                if (result is IEnumerator)
                {
                    behaviour.StartCoroutine((IEnumerator)result);
                }
            }
        }

        private static void EndFrame()
        {
            while (Destroying.Count > 0)
            {
                var obj = Destroying[0];
                Destroying.RemoveAt(0);

                if (obj.destroyed)
                {
                    continue;
                }

                var go = obj as GameObject;

                if (go != null)
                {
                    Destroying.AddRange(go.components);
                    Destroying.AddRange(go.transform.children);
                    Objects.Remove(go);
                }
                else if (obj is Transform && !((Transform)obj).gameObject.destroyed)
                {
                    Destroying.Add(((Transform)obj).gameObject);
                    continue;
                }
                else if (obj is MonoBehaviour)
                {
                    Send((MonoBehaviour)obj, "OnDestroy", null);
                }

                obj.destroyed = true;
            }

            Coroutines.RemoveAll(c => c.Done || c.Owner.destroyed);
            Input.last = new HashSet<KeyCode>(Input.Held);
            Input.Wheel = 0;

            if (PendingLevel.HasValue)
            {
                int level = PendingLevel.Value;
                PendingLevel = null;
                Destroying.AddRange(Objects);
                EndFrame();
                Application.loadedLevel = level;
                Levels[level]();
            }
        }
    }

    public static class Time
    {
        public static float deltaTime = 1 / 60f;
        public static float time;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index)
        {
            Engine.PendingLevel = index;
        }

        public static void Quit()
        {
            // This only sets a flag, which stops Engine.Run. Unlike Unity's Quit in a built
            // player, nothing is closed.
            Engine.HasQuit = true;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Space = 32,
        F1 = 282,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        // Set by the host: the keys held this frame, the pointer and the wheel.
        public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static float Wheel;

        internal static HashSet<KeyCode> last = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Held.Contains(key) && !last.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !Held.Contains(key) && last.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        /// <summary>
        /// Every axis but "Mouse ScrollWheel" reads 0 in this stub. Unity reads the axes set in its
        /// input manager and throws on an unknown name.
        /// </summary>
        public static float GetAxisRaw(string axis) { return axis == "Mouse ScrollWheel" ? Wheel : 0; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static bool fullScreen;
        public static Resolution currentResolution = new Resolution { width = 1920, height = 1080 };

        public static void SetResolution(int width, int height, bool fullScreen)
        {
            // The new size applies at once in this stub, while Unity applies a resolution change
            // only after the current frame ends.
            Screen.width = width;
            Screen.height = height;
            Screen.fullScreen = fullScreen;
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static void SetString(string key, string value) { values[key] = value; }
        public static string GetString(string key) { string v; return values.TryGetValue(key, out v) ? v : string.Empty; }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message, Object context)
        {
            // The context is ignored, and the warning is written to standard output with a prefix
            // rather than to Unity's console.
            Console.WriteLine("Warning: " + message);
        }
    }
}
