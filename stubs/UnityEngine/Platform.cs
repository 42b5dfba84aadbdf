// Stand-in for Unity's player services that the scripts call: Time, Debug, Application,
// PlayerPrefs, Resources, WWW and the GUI Event.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// One frame is one fixed step of 0.02 s.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime
        {
            get { return fixedDeltaTime; }
        }

        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English,
        Unknown,
    }

    public static class Application
    {
        /// <summary>
        /// The StreamingAssets folder copied beside the program.
        /// </summary>
        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        /// <summary>
        /// Taken from the process's culture.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentCulture;
                if (culture.Name == "zh")
                {
                    return SystemLanguage.Chinese;
                }
                if (culture.Name.StartsWith("zh"))
                {
                    return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") || culture.Name.EndsWith("MO") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                return culture.TwoLetterISOLanguageName == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }
    }

    /// <summary>
    /// Keeps its ints in one file, "key=value" a line, which Save writes and the next run reads.
    /// The host names the file; with none named they live in memory only.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values = new Dictionary<string, int>();
        private static string file;

        internal static void Open(string path)
        {
            file = path;
            values.Clear();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] pair = line.Split('=');
                    values[pair[0]] = int.Parse(pair[1]);
                }
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            if (file != null)
            {
                List<string> lines = new List<string>();
                foreach (KeyValuePair<string, int> pair in values)
                {
                    lines.Add(pair.Key + "=" + pair.Value);
                }
                File.WriteAllLines(file, lines);
            }
        }
    }

    /// <summary>
    /// Returns the asset the host registered under a path, or null.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            return Engine.assets.TryGetValue(path, out asset) ? asset : null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }

    /// <summary>
    /// Reads a plain file path at once; a missing file gives empty text. Nothing stays open, so
    /// Dispose has nothing to release.
    /// </summary>
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            text = File.Exists(url) ? File.ReadAllText(url) : string.Empty;
        }

        public void Dispose()
        {
        }

        public bool isDone
        {
            get { return true; }
        }

        public string text { get; private set; }
    }

    public enum EventType
    {
        MouseDown,
        MouseDrag,
    }

    /// <summary>
    /// The input event being handled in OnGUI; the host posts them.
    /// </summary>
    public class Event
    {
        public static Event current { get; internal set; }

        public EventType type;
        public Vector2 mousePosition;
    }
}
