// Engine stand-in (not Unity): Time, Debug, Application, Screen, PlayerPrefs, SystemInfo, QualitySettings, Input and their enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Emulates the engine's static services in one process: Time and Input move forward only
    /// through their internal Advance and BeginFrame calls, Debug prints to the console and passes
    /// each message through Application.Raise to the log callback, and PlayerPrefs keeps its values
    /// in a text file.
    /// </summary>
    public static class Time
    {
        internal static float s_time, s_delta, s_unscaledTime, s_unscaledDelta, s_realtime;
        internal static int s_frame;
        public static float time { get { return s_time; } }
        public static float deltaTime { get { return s_delta; } }
        /// <summary>
        /// This is the raw scaled delta, with none of the smoothing Unity applies.
        /// </summary>
        public static float smoothDeltaTime { get { return s_delta; } }
        public static float unscaledTime { get { return s_unscaledTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDelta; } }
        public static float realtimeSinceStartup { get { return s_realtime; } }
        public static float timeSinceLevelLoad { get { return s_time; } }
        public static int frameCount { get { return s_frame; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        /// <summary>
        /// This equals time here, whereas in Unity it is the time of the latest fixed step.
        /// </summary>
        public static float fixedTime { get { return s_time; } }

        /// <summary>
        /// dt is never clamped to maximumDeltaTime here, unlike Unity, which caps deltaTime at that
        /// value.
        /// </summary>
        internal static void Advance(float dt)
        {
            s_frame++;
            s_unscaledDelta = dt;
            s_unscaledTime += dt;
            s_realtime += dt;
            s_delta = dt * timeScale;
            s_time += s_delta;
        }
        internal static void ResetAll() { s_time = s_delta = s_unscaledTime = s_unscaledDelta = s_realtime = 0; s_frame = 0; timeScale = 1f; }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>
        /// This is always true here, whereas Unity gives true only in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        /// <summary>
        /// Newlines become spaces, so a multi-line message prints as one console line, unlike
        /// Unity's log, which keeps the line breaks.
        /// </summary>
        static void Write(string prefix, object message)
        {
            var s = message == null ? "Null" : message.ToString();
            s = s.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
            Console.Out.WriteLine(prefix + s);
            Console.Out.Flush();
        }
        public static void Log(object message) { Write("", message); Application.Raise(message, "", LogType.Log); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); Application.Raise(message, "", LogType.Warning); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Write("Error: ", message); Application.Raise(message, "", LogType.Error); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        /// <summary>
        /// Console output keeps at most four stack frames, but the callback still receives the full
        /// trace.
        /// </summary>
        public static void LogException(Exception exception)
        {
            var frames = (exception.StackTrace ?? "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).Take(4);
            Write("Exception: ", exception.GetType().FullName + ": " + exception.Message + " " + string.Join(" ", frames));
            Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        /// <summary>
        /// A failed assertion is logged as LogType.Error here, whereas Unity reports it as
        /// LogType.Assert.
        /// </summary>
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
        /// <summary>
        /// Both DrawLine overloads do nothing here, whereas Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void Break() { }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, LinuxPlayer = 13, LinuxEditor = 16,
        WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, WP8Player = 21, PS4 = 25, XboxOne = 27
    }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        internal static string s_dataPath, s_persistentDataPath;
        static string Slash(string p) { return p.Replace('\\', '/').TrimEnd('/'); }

        public static string dataPath
        {
            get { return s_dataPath != null ? Slash(s_dataPath) : Slash(Path.GetFullPath("data")); }
        }
        public static string persistentDataPath
        {
            get
            {
                var p = s_persistentDataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".gamehall-player");
                Directory.CreateDirectory(p);
                return Slash(p);
            }
        }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string temporaryCachePath { get { var p = persistentDataPath + "/Temp"; Directory.CreateDirectory(p); return p; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isWebPlayer { get { return false; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "5.6.0f3"; } }
        public static string productName { get { return "GameHall"; } }
        public static string companyName { get { return "DefaultCompany"; } }
        public static string identifier { get { return "com.DefaultCompany.GameHall"; } }
        public static string bundleIdentifier { get { return identifier; } }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static void RegisterLogCallback(LogCallback handler) { logMessageReceived = handler; }
        [ThreadStatic] static bool s_raising;
        internal static void Raise(object message, string stack, LogType type)
        {
            var h = logMessageReceived;
            if (h == null || s_raising) return;
            s_raising = true;
            try { h(message == null ? "Null" : message.ToString(), stack, type); } catch { }
            finally { s_raising = false; }
        }

        /// <summary>
        /// This only logs the URL, whereas Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// This only sets a flag on EngineLoop, whereas Unity quits the application.
        /// </summary>
        public static void Quit() { EngineLoop.QuitRequested = true; }
        public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
        public static void CaptureScreenshot(string filename, int superSize)
        {
            int k = Math.Max(1, superSize);
            File.WriteAllBytes(Path.IsPathRooted(filename) ? filename : Path.GetFullPath(filename), Texture2D.Encode(Screen.width * k, Screen.height * k, null, System.Drawing.Imaging.ImageFormat.Png));
        }
        /// <summary>
        /// Both LoadLevel overloads do nothing here, whereas Unity loads the named or indexed
        /// scene.
        /// </summary>
        public static void LoadLevel(string name) { }
        public static void LoadLevel(int index) { }
        public static void ExternalCall(string functionName, params object[] args) { }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        static int s_w = 1280, s_h = 720;
        public static int width { get { return s_w; } }
        public static int height { get { return s_h; } }
        public static float dpi { get { return 96f; } }
        public static bool fullScreen { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Landscape;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static bool showCursor { get; set; } = true;
        /// <summary>
        /// This is fixed at 1920x1080 at 60 Hz, whatever SetResolution was given or the display
        /// really is, unlike Unity, which reports the monitor's current mode.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; } }
        public static Resolution[] resolutions { get { return new[] { new Resolution { width = 1280, height = 720, refreshRate = 60 }, currentResolution }; } }
        public static void SetResolution(int width, int height, bool fullscreen) { s_w = width; s_h = height; fullScreen = fullscreen; }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
    }

    /// <summary>
    /// Values are kept in PlayerPrefs.txt under persistentDataPath as one tab-separated key, type
    /// and value line each, not in Unity's per-platform store.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Unload() { s_values = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        var k = Unescape(p[0]); var v = Unescape(p[2]);
                        if (p[1] == "i") s_values[k] = int.Parse(v, CultureInfo.InvariantCulture);
                        else if (p[1] == "f") s_values[k] = float.Parse(v, CultureInfo.InvariantCulture);
                        else s_values[k] = v;
                    }
                return s_values;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(kv.Key)).Append('\t').Append(t).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }
        /// <summary>
        /// Every set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                // The identifier is the SHA-1 hex of the machine name alone, not derived from the
                // hardware as Unity does it.
                using (var sha = System.Security.Cryptography.SHA1.Create())
                    return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)).Select(b => b.ToString("x2")));
            }
        }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "PC"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string processorType { get { return "x86_64"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        /// <summary>
        /// Memory, graphics and texture figures are fixed numbers here, not queried from the
        /// machine.
        /// </summary>
        public static int systemMemorySize { get { return 8192; } }
        public static string graphicsDeviceName { get { return "Stand-in graphics"; } }
        public static string graphicsDeviceVendor { get { return "Stand-in"; } }
        public static string graphicsDeviceVersion { get { return "1.0"; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static int maxTextureSize { get { return 8192; } }
        public static bool supportsImageEffects { get { return true; } }
        public static bool supportsRenderTextures { get { return true; } }
    }

    public static class QualitySettings
    {
        static int s_level = 3;
        /// <summary>
        /// The six level names are fixed here, not read from the project's quality settings.
        /// </summary>
        public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
        public static int GetQualityLevel() { return s_level; }
        public static void SetQualityLevel(int index) { s_level = Mathf.Clamp(index, 0, 5); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
        public static void IncreaseLevel() { SetQualityLevel(s_level + 1); }
        public static void IncreaseLevel(bool applyExpensiveChanges) { IncreaseLevel(); }
        public static void DecreaseLevel() { SetQualityLevel(s_level - 1); }
        public static void DecreaseLevel(bool applyExpensiveChanges) { DecreaseLevel(); }
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; } = 1;
        public static int pixelLightCount { get; set; } = 1;
    }


    public static class Input
    {
        static readonly Queue<KeyCode> s_queued = new Queue<KeyCode>();
        static KeyCode s_down = KeyCode.None, s_up = KeyCode.None;
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return 0; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool mousePresent { get { return true; } }
        public static bool touchSupported { get { return false; } }
        public static bool anyKey { get { return s_down != KeyCode.None; } }
        public static bool anyKeyDown { get { return s_down != KeyCode.None; } }
        public static string inputString { get { return ""; } }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }

        internal static void Press(KeyCode k) { s_queued.Enqueue(k); }
        /// <summary>
        /// At most one queued key becomes the down key each frame, and it reads as released on the
        /// next frame.
        /// </summary>
        internal static void BeginFrame()
        {
            s_up = s_down;
            s_down = s_queued.Count > 0 ? s_queued.Dequeue() : KeyCode.None;
        }
        internal static void ResetAll() { s_queued.Clear(); s_down = s_up = KeyCode.None; mousePosition = Vector3.zero; }
        internal static Event CurrentEvent()
        {
            if (s_down != KeyCode.None) return new Event { type = EventType.KeyDown, keyCode = s_down };
            if (s_up != KeyCode.None) return new Event { type = EventType.KeyUp, keyCode = s_up };
            return new Event { type = EventType.Repaint };
        }

        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && s_down == key; }
        /// <summary>
        /// GetKey is true only on the frame the key is pressed here, whereas Unity's stays true as
        /// long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
        public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && s_up == key; }
        /// <summary>
        /// An unknown key name just gives false here, whereas Unity throws ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string name) { KeyCode k; return TryKey(name, out k) && GetKeyDown(k); }
        public static bool GetKey(string name) { KeyCode k; return TryKey(name, out k) && GetKey(k); }
        public static bool GetKeyUp(string name) { KeyCode k; return TryKey(name, out k) && GetKeyUp(k); }
        static bool TryKey(string name, out KeyCode k)
        {
            k = KeyCode.None;
            if (string.IsNullOrEmpty(name)) return false;
            if (name == "enter" || name == "return") { k = KeyCode.Return; return true; }
            if (name.Length == 1 && char.IsLetter(name[0])) { k = (KeyCode)char.ToLowerInvariant(name[0]); return true; }
            return Enum.TryParse(name.Replace(" ", ""), true, out k);
        }
        /// <summary>
        /// Mouse buttons, virtual buttons and axes always read false or zero here.
        /// </summary>
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }
        public static void ResetInputAxes() { }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313,
        Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
}
