// Stand-in for the Unity engine, not Unity's code: time, input, the platform, saved preferences and
// resources, as the scripts call them. Host sets the parts that the player would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
    /// <summary>
    /// Static settings for time, input and the platform that Host and the tests set, with
    /// preferences in a JSON file and resources read as JSON text beside the assembly.
    /// </summary>
    public enum SystemLanguage {
        English,
        French
    }

    public static class Application {
        public static int targetFrameRate { get; set; } = -1;

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-stand-in");
    }

    public static class Time {
        public static float deltaTime { get; internal set; }

        public static float time => (float)Host.now;
    }

    public enum TouchPhase {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input {
        public static Touch[] touches { get; internal set; } = new Touch[0];

        public static int touchCount => touches.Length;
    }

    /// <summary>Kept in a plain file in Application.persistentDataPath, so that they outlive a restart.</summary>
    public static class PlayerPrefs {
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        public static int GetInt(string key, int defaultValue = 0) {
            return Read().TryGetValue(key, out string value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : defaultValue;
        }

        public static void SetInt(string key, int value) {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value) {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            // Each set rewrites the file at once; Unity keeps preferences in memory until
            // PlayerPrefs.Save or quit.
            Write(prefs);
        }

        public static void DeleteAll() {
            Write(new Dictionary<string, string>());
        }

        private static Dictionary<string, string> Read() {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        }

        private static void Write(Dictionary<string, string> prefs) {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
    }

    public static class Resources {
        /// <summary>The text of Resources/&lt;path&gt;.json beside the assembly; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) as T : null;
        }
    }
}
