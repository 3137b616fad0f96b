// Stand-in for the Unity engine's Time (simulated), Debug (to stdout), PlayerPrefs (in memory) and
// Application.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Here it comes from unscaledTime, which moves only when Advance runs. Unity's
    /// realtimeSinceStartup reads the real clock instead.
    /// </summary>
    public static class Time
    {
        static float scale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        internal static void Advance(float dt)
        {
            unscaledTime += dt;
            deltaTime = dt * scale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = 0f;
            frameCount = 0;
            scale = 1f;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>When false, Log lines are not printed (warnings and errors still are).</summary>
        public static bool StandInVerbose = true;

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Log && !StandInVerbose)
                return;
            Console.Out.WriteLine((type == LogType.Log ? "" : type.ToString().ToUpperInvariant() + ": ") + text);
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context argument is ignored in this stub. Unity uses it to link the message to that
        /// object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Does nothing in this stub: values live only in memory for the process. Unity writes them
        /// to persistent storage.
        /// </summary>
        public static void Save() { }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
    }

    public static class Application
    {
        /// <summary>The app's version; the host may set it.</summary>
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.example.game";

        /// <summary>Set when the game asked to quit; the host ends its run then.</summary>
        public static bool StandInQuitRequested { get; private set; }


        public static void Quit()
        {
            // This stub only sets a flag and logs the call. In a built Unity player, Quit ends the
            // application.
            StandInQuitRequested = true;
            Debug.Log("Application.Quit called");
        }

        /// <summary>The last page the game opened; Player.Reset clears it.</summary>
        public static string StandInOpenedUrl { get; internal set; }

        /// <summary>No browser here: prints the page and keeps it.</summary>
        public static void OpenURL(string url)
        {
            StandInOpenedUrl = url;
            Console.Out.WriteLine("Application.OpenURL: " + url);
        }
    }
}
