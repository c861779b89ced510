// Stand-in for the game engine's runtime services: Time, Application, Screen, PlayerPrefs, Resources, TextAsset and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Time advances by one fixed engine frame per Advance call instead of being measured, and
    /// preferences live in a text file.
    /// </summary>
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, LinuxPlayer = 13 }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1;
        public static int frameCount { get; private set; }
        /// <summary>Time that passes whatever the time scale: sounds play in it.</summary>
        public static float realtimeSinceStartup { get; private set; }
        internal static void Advance()
        {
            frameCount++;
            // Each frame lasts Engine.FrameTime times timeScale, not the measured frame time that
            // Unity reports.
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
            realtimeSinceStartup += Engine.FrameTime;
        }
        internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
        public static string dataPath => AppContext.BaseDirectory;
        /// <summary>
        /// These answers are fixed, unlike Unity: isEditor stays true and platform stays
        /// LinuxPlayer wherever the code runs.
        /// </summary>
        public static bool isEditor => true;
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        public static void LoadLevel(int index) => Engine.RequestLoad(index);
        public static void Quit() => Engine.Quit();
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain fields that code may set, with fixed defaults; in Unity they are
        /// read-only and report the actual window.
        /// </summary>
        public static int width = 1024;
        public static int height = 768;
        public static float dpi = 132;
    }

    /// <summary>Preferences kept in a file under persistentDataPath, written at each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null && loadedFrom == FilePath) return prefs;
                loadedFrom = FilePath;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var parts = line.Split('\t', 3);
                        if (parts.Length < 3) continue;
                        var text = Uri.UnescapeDataString(parts[2]);
                        prefs[Uri.UnescapeDataString(parts[0])] = parts[1] switch
                        {
                            "int" => int.Parse(text, CultureInfo.InvariantCulture),
                            "float" => float.Parse(text, CultureInfo.InvariantCulture),
                            _ => text
                        };
                    }
                return prefs;
            }
        }

        /// <summary>
        /// Every change writes the file at once, where Unity's PlayerPrefs writes only on Save or
        /// quit.
        /// </summary>
        static void Set(string key, object value) { Prefs[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue) => Prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        /// <summary>Every key with its value, for the start to print.</summary>
        public static IEnumerable<KeyValuePair<string, object>> All => Prefs.OrderBy(p => p.Key, StringComparer.Ordinal);

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Prefs.Select(p => Uri.EscapeDataString(p.Key) + "\t" +
                (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" +
                Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>A text file NAME.txt under a Resources folder beside the game's code, else a prefab the scene registered under that name.</summary>
        public static Object Load(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            return Engine.Resources.TryGetValue(path, out var o) && o ? o : null;
        }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; standard output unless the start says otherwise.</summary>
        public static Action<string> Sink = Console.WriteLine;
        public static void Log(object message) => Sink(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Sink("Warning: " + message);
        public static void LogError(object message) => Sink("Error: " + message);
        public static void LogException(Exception e) => Sink("Exception: " + e);
    }
}
