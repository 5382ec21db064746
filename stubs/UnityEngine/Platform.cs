// Engine stand-in (UnityEngine): time, screen, input, camera, platform, prefs and resources. Setters marked
// host-side are how the host (examples/Play) and the tests play the device; the engine has no such members.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27, Space = 32 }
    public enum SystemLanguage { Chinese = 6, English = 10, Unknown = 42, ChineseSimplified = 40, ChineseTraditional = 41 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum HideFlags { None = 0 }

    public static class Time
    {
        public static float time => (float)(EngineLoop.s_Frame * (double)EngineLoop.FrameTime);
        public static float deltaTime => EngineLoop.FrameTime;
        /// <summary>
        /// Tied to the frame step in this stub and read-only; in Unity fixedDeltaTime is its own
        /// setting, 0.02 seconds by default, and can be set.
        /// </summary>
        public static float fixedDeltaTime => EngineLoop.FrameTime;
        public static int frameCount => (int)EngineLoop.s_Frame;
    }

    public static class Screen
    {
        /// <summary>Host-side setters: the device's screen.</summary>
        public static int width = 1920, height = 1080;
        public static Rect safeArea = new Rect(0, 0, 1920, 1080);
    }

    public static class Input
    {
        static bool s_Pressed, s_Released, s_Down, s_Up;
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysPressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static bool anyKeyDown => s_Down || s_KeysDown.Count > 0;
        public static bool GetKey(KeyCode key) => s_Keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);
        /// <summary>
        /// The button number is ignored here, so every button reports the one simulated touch;
        /// Unity tracks each mouse button separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => s_Down;
        public static bool GetMouseButtonUp(int button) => s_Up;

        /// <summary>Host-side: a finger touches the screen at this point, from the next frame.</summary>
        public static void Touch(Vector2 screenPoint) { mousePosition = screenPoint; s_Pressed = true; }
        /// <summary>Host-side: the finger leaves the screen, from the next frame.</summary>
        public static void Release() { s_Released = true; }
        /// <summary>Host-side: a key goes down (or up) from the next frame.</summary>
        public static void Key(KeyCode key, bool down)
        {
            if (down) { s_Keys.Add(key); s_KeysPressed.Add(key); } else s_Keys.Remove(key);
        }

        internal static void BeginFrame()
        {
            s_Down = s_Pressed; s_Up = s_Released; s_Pressed = s_Released = false;
            s_KeysDown.Clear(); s_KeysDown.UnionWith(s_KeysPressed); s_KeysPressed.Clear();
        }
        internal static void Clear() { s_Pressed = s_Released = s_Down = s_Up = false; s_Keys.Clear(); s_KeysPressed.Clear(); s_KeysDown.Clear(); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => EngineLoop.s_Objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x - Screen.width / 2f) * UnitsPerPixel, c.y + (s.y - Screen.height / 2f) * UnitsPerPixel, c.z + s.z);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static SystemLanguage? s_Language;
        static NetworkReachability? s_Reachability;
        /// <summary>Host-side: every address opened, in order.</summary>
        public static readonly List<string> openedURLs = new List<string>();
        /// <summary>Host-side: set once Quit is called.</summary>
        public static bool quitRequested;

        public static bool isPlaying => true;
        public static bool isEditor => false;

        public static SystemLanguage systemLanguage
        {
            get { return s_Language ?? FromCulture(CultureInfo.CurrentUICulture); }
            set { s_Language = value; }
        }
        static SystemLanguage FromCulture(CultureInfo c)
        {
            if (c.TwoLetterISOLanguageName == "zh")
                return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            return c.TwoLetterISOLanguageName == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
        }

        public static NetworkReachability internetReachability
        {
            get
            {
                return s_Reachability ?? (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable()
                    ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
            }
            set { s_Reachability = value; }
        }

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            quitRequested = true;
            Debug.Log("Quit");
        }

        internal static void Report(string line, LogType type) => logMessageReceived?.Invoke(line, "", type);
        internal static void Clear() { s_Language = null; s_Reachability = null; openedURLs.Clear(); quitRequested = false; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints, kept in this static dictionary until DeleteAll; Unity's PlayerPrefs also
        /// store floats and strings and are written to storage that outlasts the process.
        /// </summary>
        static readonly Dictionary<string, int> s_Ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => s_Ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => s_Ints[key] = value;
        public static void DeleteAll() => s_Ints.Clear();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        /// <summary>Host-side: what the asset files hold under this path. A registered object leaves the scene
        /// and becomes an asset, as a prefab is.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) MakeAsset(go);
            s_Assets[path] = asset;
        }
        static void MakeAsset(GameObject go)
        {
            go.m_Asset = true;
            EngineLoop.s_Objects.Remove(go);
            foreach (Transform child in go.transform) MakeAsset(child.gameObject);
        }

        public static Object Load(string path) => Load<Object>(path);
        public static T Load<T>(string path) where T : Object
        {
            if (s_Assets.TryGetValue(path, out Object o)) return o as T;
            // Missing art is a blank placeholder: a silent clip of one second.
            if (typeof(T) == typeof(AudioClip)) return (T)(Object)(s_Assets[path] = new AudioClip(path.Substring(path.LastIndexOf('/') + 1), 1));
            return null;
        }
        /// <summary>
        /// Done at once here; in Unity the unload goes on over later frames, and isDone becomes
        /// true only when it finishes.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        static void Write(object message, LogType type)
        {
            string line = message?.ToString() ?? "Null";
            lock (EngineLoop.Log) EngineLoop.Log.Add(line);
            Application.Report(line, type);
        }
    }

    public static class Gizmos
    {
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
