// Engine stand-in (UnityEngine): Time, Input, Screen, Application, scenes, PlayerPrefs, Debug, SystemInfo, LayerMask.
// The clock is simulated by the frame loop; input and screen are set by Host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)Engine.time;
        public static float fixedTime => (float)Engine.fixedTime;
        public static float realtimeSinceStartup => (float)Engine.realtime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        static float scale = 1f;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool buttonDown, buttonUp;
        internal static Touch[] touchList = new Touch[0];
        internal static readonly HashSet<string> keysDown = new HashSet<string>();
        internal static Vector3 accel = Vector3.zero;

        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Only button 0 can ever report a press, so buttons 1 and 2 always give false here, unlike
        /// Unity, which reports the right and middle buttons as well.
        /// </summary>
        public static bool GetMouseButtonDown(int b) => b == 0 && buttonDown;
        public static bool GetMouseButtonUp(int b) => b == 0 && buttonUp;
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
        public static bool GetKeyDown(string name) => keysDown.Contains(name.ToLowerInvariant());
        // "Horizontal" from the keys down this frame: left/a -1, right/d 1.
        public static float GetAxis(string axisName) => axisName != "Horizontal" ? 0f
            : (Held("right") || Held("d") ? 1f : 0f) - (Held("left") || Held("a") ? 1f : 0f);
        static bool Held(string key) => keysDown.Contains(key);
        public static Vector3 acceleration => accel;

        internal static void Clear()
        {
            mouse = Vector3.zero;
            buttonDown = buttonUp = false;
            touchList = new Touch[0];
            keysDown.Clear();
            accel = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1024;
        public static int height { get; internal set; } = 768;
    }

    public enum RuntimePlatform { WindowsPlayer, WindowsEditor, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// The platform is fixed at LinuxPlayer whatever machine runs the code, whereas Unity
        /// reports the platform the player is actually running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath { get; internal set; } = ".";
        public static string streamingAssetsPath { get; internal set; } = "StreamingAssets";
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Nothing is opened here; the URL is only written to Host.Out, whereas Unity hands it to
        /// the system to open.
        /// </summary>
        public static void OpenURL(string url) => Host.Out.WriteLine("OpenURL: " + url);

        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static int loadedLevel => Engine.loadedScene;
        public static string loadedLevelName => Engine.loadedScene < 0 ? "" : Engine.scenes[Engine.loadedScene].name;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static bool dirty;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) { values[key] = value; dirty = true; }
        public static void SetFloat(string key, float value) { values[key] = value; dirty = true; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; dirty = true; }
        public static void DeleteAll() { values.Clear(); dirty = true; }

        // One line per key: type, key and value, tab-separated, with \ escapes.
        internal static void Flush()
        {
            if (!dirty) return;
            dirty = false;
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p =>
                (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t" +
                Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(FilePath, lines);
        }

        internal static void Load()
        {
            values.Clear();
            dirty = false;
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), v = Unescape(parts[2]);
                values[key] = parts[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                    : parts[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Out.WriteLine(message);
        public static void LogWarning(object message) => Host.Out.WriteLine("Warning: " + message);
        /// <summary>
        /// Besides writing to Host.Out, each error is kept in Host.Errors, which Unity's Debug does
        /// not do.
        /// </summary>
        public static void LogError(object message)
        {
            Host.Out.WriteLine("Error: " + message);
            Host.Errors.Add("" + message);
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The identifier is a fixed string, so every run and every machine see the same value,
        /// unlike Unity, which gives an identifier per device.
        /// </summary>
        public static string deviceUniqueIdentifier => "0f3c2b9a-stand-in-device-0001";
    }

    public struct LayerMask
    {
        // Unity's built-in layers plus the game's own.
        internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5, ["IgnoreInReplay"] = 9,
        };
        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int l) ? l : -1;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static void LoadScene(string sceneName)
        {
            int index = Engine.scenes.FindIndex(s => s.name == sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' is not registered");
            else Engine.pendingScene = index;
        }
    }
}
