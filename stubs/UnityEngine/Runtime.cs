// Stand-in for UnityEngine's Time, Debug, Application, Screen, QualitySettings and Resources:
// values are kept and read back; Time advances 1/60 s a frame under the stand-in's Host.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public const float FrameSeconds = 1f / 60f;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This stub returns the frame clock, which gains 1/60 s each Advance; Unity's value is
        /// wall-clock time since startup.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = FrameSeconds;
            unscaledTime += FrameSeconds;
            deltaTime = FrameSeconds * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { timeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0f; frameCount = 0; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        void Log(object message);
        void Log(string tag, object message);
        void LogWarning(string tag, object message);
        void LogError(string tag, object message);
    }

    public static class Debug
    {
        class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
            public void Log(object message) { Write(LogType.Log, message); }
            public void Log(string tag, object message) { Write(LogType.Log, tag + ": " + message); }
            public void LogWarning(string tag, object message) { Write(LogType.Warning, tag + ": " + message); }
            public void LogError(string tag, object message) { Write(LogType.Error, tag + ": " + message); }
        }

        public static ILogger unityLogger { get; } = new Logger();

        static void Write(LogType type, object message)
        {
            if (!unityLogger.logEnabled) return;
            var text = type == LogType.Log ? Convert.ToString(message) : type + ": " + message;
            Console.WriteLine(text);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void Assert(bool condition, object message = null) { if (!condition) Write(LogType.Assert, message); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, Switch = 32 }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        static string persistent;
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Settable here and Japanese by default; in Unity this property is read-only and reports
        /// the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>A fresh temporary folder unless the host sets one.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (persistent == null) persistent = Directory.CreateTempSubdirectory("game-data-").FullName;
                return persistent;
            }
            // This stub lets the host set the folder, which also makes PlayerPrefs reload from it;
            // in Unity this path is read-only.
            set { persistent = value; Directory.CreateDirectory(value); PlayerPrefs.Reload(); }
        }
        public static void Quit()
        {
            Console.WriteLine("[Host] Application.Quit");
            Host.IsQuit = true;
        }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static void SetResolution(int w, int h, bool full)
        {
            // This stub applies the new size at once; in Unity the switch happens when the current
            // frame ends.
            width = w; height = h; fullScreen = full;
            fullScreenMode = full ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
        }
        public static void SetResolution(int w, int h, FullScreenMode mode) { SetResolution(w, h, mode != FullScreenMode.Windowed); fullScreenMode = mode; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Host.LoadResource(path); }
        public static T Load<T>(string path) where T : Object { return Host.LoadResource(path) as T; }
        /// <summary>
        /// This stub unloads nothing and returns an operation that is already done; Unity frees
        /// unreferenced assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }
}
