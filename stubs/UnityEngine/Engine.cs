// Stand-in for the Unity engine (not Unity): time, input, prefs, application and screen, and the
// host's part of the engine (EngineHost) that the example and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static KeyCode key;
        internal static bool click;

        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKey { get { return key != KeyCode.None || click; } }
        public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && key == k; }
        /// <summary>
        /// Only button 0 can ever report a press in this stub, unlike Unity, which also reports
        /// buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && click; }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { values[key] = value; }
        /// <summary>
        /// Save does nothing in this stub, unlike Unity, which writes the prefs to disk.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() { values.Clear(); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// This is settable here and set to LAN by Reset, unlike Unity, where internetReachability
        /// is read-only and reports the device's actual connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; }
        public static string loadedLevelName { get; internal set; }

        // Destroys every object that DontDestroyOnLoad did not keep, then hands the name to the host's loader.
        public static void LoadLevel(string name)
        {
            foreach (GameObject g in EngineHost.objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) g.DestroyNow();
            loadedLevelName = name;
            if (EngineHost.SceneLoader != null) EngineHost.SceneLoader(name);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are settable here, unlike Unity, where they are read-only and give the
        /// real screen size in pixels.
        /// </summary>
        public static int width { get; set; }
        public static int height { get; set; }
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>The host's part: steps frames, queues input, loads scenes and resets for tests.</summary>
    public static class EngineHost
    {
        internal class Invocation { internal MonoBehaviour target; internal string method; internal float due; internal int frame; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> messages = new List<Action>();
        internal static int frame;
        static KeyCode queuedKey;
        static Vector3? queuedClick;

        /// <summary>Builds the scene that Application.LoadLevel names.</summary>
        public static Action<string> SceneLoader;

        /// <summary>Raised by Reset, for the other stand-ins to clear their own state.</summary>
        public static event Action Resetting;

        static EngineHost() { Reset(); }

        /// <summary>A click at a screen point (pixels, y up), seen by the next frame.</summary>
        public static void Click(Vector3 screenPoint) { queuedClick = screenPoint; }

        /// <summary>A key press, seen by the next frame.</summary>
        public static void PressKey(KeyCode key) { queuedKey = key; }

        /// <summary>A native plugin's message to the scripts, delivered on the next frame after Start.</summary>
        public static void NextFrame(Action message) { messages.Add(message); }

        static bool IsLive(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static MonoBehaviour[] Live() { return objects.ToArray().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(IsLive).ToArray(); }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Live())
                if (b.started && IsLive(b)) b.Call(message);
        }

        /// <summary>One frame: Start, plugin messages, input, Update, coroutines, due Invokes, render, OnGUI, then due destroys.</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            frame++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.key = queuedKey;
            Input.click = queuedClick.HasValue;
            // The pointer position changes only when a click is queued, unlike Unity, where
            // mousePosition follows the pointer every frame.
            if (queuedClick.HasValue) Input.mousePosition = queuedClick.Value;
            queuedKey = KeyCode.None;
            queuedClick = null;

            foreach (MonoBehaviour b in Live())
            {
                if (b.started || !IsLive(b)) continue;
                b.started = true;
                IEnumerator routine = b.Call("Start") as IEnumerator;
                if (routine != null) b.StartCoroutine(routine);
            }
            Action[] delivered = messages.ToArray();
            messages.Clear();
            foreach (Action message in delivered) message();
            RaycastHit hit;
            if (Input.click && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                hit.collider.gameObject.SendMessage("OnMouseDown");
            Send("Update");
            foreach (Coroutine c in routines.ToArray())
                if (routines.Contains(c) && c.frame < frame && Time.time >= c.until) c.Resume();
            foreach (Invocation i in invokes.Where(i => i.frame < frame && i.due <= Time.time).OrderBy(i => i.due).ToArray())
                if (invokes.Remove(i) && i.target) i.target.Call(i.method);
            Camera.current = Camera.main;
            Send("OnWillRenderObject");
            Camera.current = null;
            Send("OnGUI");
            foreach (KeyValuePair<Object, float> d in destroys.Where(d => d.Value <= Time.time).ToArray())
                if (destroys.Remove(d) && d.Key) d.Key.DestroyNow();
        }

        /// <summary>Steps frames of deltaTime until the given real seconds have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            for (int n = (int)Math.Ceiling(seconds / deltaTime - 1e-3); n > 0; n--) Step(deltaTime);
        }

        /// <summary>Destroys everything and clears prefs, time, input and the scene loader.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed) g.DestroyNow();
            invokes.Clear();
            routines.Clear();
            destroys.Clear();
            messages.Clear();
            frame = 0;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            queuedKey = Input.key = KeyCode.None;
            queuedClick = null;
            Input.click = false;
            Input.mousePosition = Vector3.zero;
            PlayerPrefs.DeleteAll();
            Application.loadedLevelName = "";
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            SceneLoader = null;
            Screen.width = 1280;
            Screen.height = 720;
            Random.InitState(0);
            GUI.color = Color.white;
            if (Resetting != null) Resetting();
        }
    }
}
