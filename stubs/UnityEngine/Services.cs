// The engine's stand-in: saved settings, time, input, the application and the immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Kept in PlayerPrefs.txt in the program's build folder, one "key<TAB>kind<TAB>value" a line: read at
    /// first use, written on each change.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static readonly Dictionary<string, object> values = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t', 3)).Where(l => l.Length == 3).ToDictionary(l => l[0], l => l[1] == "int"
                ? int.Parse(l[2], CultureInfo.InvariantCulture) : l[1] == "float" ? float.Parse(l[2], CultureInfo.InvariantCulture) : (object)l[2])
            : new Dictionary<string, object>();

        /// <summary>
        /// Each change goes to disk at once; Unity keeps changes in memory until PlayerPrefs.Save
        /// or a normal quit.
        /// </summary>
        static void Set(string key, object value)
        {
            values[key] = value;
            Write();
        }

        static void Write() => File.WriteAllLines(file, values.Select(v => v.Key + "\t" + (v.Value is int ? "int" : v.Value is float ? "float" : "string")
            + "\t" + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0f;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static void DeleteAll()
        {
            values.Clear();
            Write();
        }
    }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        public static float timeScale = 1f;
        /// <summary>Each frame is 0.02 s of game time, scaled.</summary>
        public static float deltaTime => 0.02f * timeScale;
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, Space, Escape }

    public struct Touch
    {
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Fed by the running program for the next frame.</summary>
    public static class Input
    {
        static readonly List<Touch> nextTouches = new List<Touch>(), touches = new List<Touch>();
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static void PressKey(KeyCode key) => nextKeys.Add(key);
        public static void AddTouch(Touch touch) => nextTouches.Add(touch);

        internal static void BeginFrame()
        {
            touches.AddRange(nextTouches);
            keys.UnionWith(nextKeys);
            nextTouches.Clear();
            nextKeys.Clear();
        }

        internal static void EndFrame()
        {
            touches.Clear();
            keys.Clear();
        }
    }

    public enum SystemLanguage
    {
        Unknown, English, Japanese, Korean, Portuguese, Chinese, ChineseSimplified, ChineseTraditional, Russian,
        Ukrainian, Polish, Belarusian, German, Dutch, Indonesian, French, Turkish, Spanish, Italian
    }

    public static class Application
    {
        public static int loadedLevel => StandInEngine.SceneIndex;

        static readonly Dictionary<string, SystemLanguage> locales = new Dictionary<string, SystemLanguage>
        {
            ["en"] = SystemLanguage.English, ["ja"] = SystemLanguage.Japanese, ["ko"] = SystemLanguage.Korean,
            ["pt"] = SystemLanguage.Portuguese, ["zh"] = SystemLanguage.Chinese, ["zh_CN"] = SystemLanguage.ChineseSimplified,
            ["zh_SG"] = SystemLanguage.ChineseSimplified, ["zh_TW"] = SystemLanguage.ChineseTraditional,
            ["zh_HK"] = SystemLanguage.ChineseTraditional, ["ru"] = SystemLanguage.Russian, ["uk"] = SystemLanguage.Ukrainian,
            ["pl"] = SystemLanguage.Polish, ["be"] = SystemLanguage.Belarusian, ["de"] = SystemLanguage.German,
            ["nl"] = SystemLanguage.Dutch, ["id"] = SystemLanguage.Indonesian, ["fr"] = SystemLanguage.French,
            ["tr"] = SystemLanguage.Turkish, ["es"] = SystemLanguage.Spanish, ["it"] = SystemLanguage.Italian,
        };

        /// <summary>Follows the machine's locale (LANG, such as ru_RU.UTF-8); any other locale is Unknown.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string locale = (Environment.GetEnvironmentVariable("LANG") ?? "").Split('.', '@')[0];
                if (locales.TryGetValue(locale, out SystemLanguage language)) return language;
                return locales.TryGetValue(locale.Split('_')[0], out language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>The scene is replaced at the end of the frame.</summary>
        public static void LoadLevel(string name) { Console.WriteLine("level loaded: " + name); StandInEngine.LoadLater(name); }
        /// <summary>
        /// For either overload, a name or index with no registered scene throws when the frame
        /// ends; Unity only logs an error and keeps the current scene.
        /// </summary>
        public static void LoadLevel(int index) { Console.WriteLine("level loaded: " + index); StandInEngine.LoadLater(index); }
        public static void OpenURL(string url) => Console.WriteLine("URL opened: " + url);
    }

    public static class QualitySettings
    {
        public static int level { get; private set; }
        public static void SetQualityLevel(int index) { level = index; Console.WriteLine("quality level set: " + index); }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080; Unity reports the size of the actual window or display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum EventType { Repaint }

    public class Event
    {
        public static Event current { get; } = new Event();
        public EventType type;
    }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUILayout
    {
        public static void Label(string text, GUIStyle style) => StandInEngine.Drawn.Add("label \"" + text + "\" size " + style.fontSize + " colour " + style.normal.textColor);
    }

    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture) => DrawTexture(screenRect, texture, null);
        /// <summary>
        /// The material is ignored and nothing is drawn; the call only records a line in Drawn.
        /// </summary>
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) =>
            StandInEngine.Drawn.Add("texture " + (texture ? texture.name : "none") + " at " + screenRect);
    }
}
