// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
    /// <summary>Values kept in one JSON file whose path the host gives (none: kept in memory only).</summary>
    public sealed class PlayerPrefs {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        /// <summary>The host's choice of file; its values are read at once.</summary>
        public static string path {
            get { return file; }
            set {
                file = value;
                values = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
            }
        }

        public static int GetInt(string key, int defaultValue) {
            string value;
            int result;
            return values.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : defaultValue;
        }

        public static string GetString(string key) {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue) {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) {
            values[key] = value.ToString();
        }

        public static void SetString(string key, string value) {
            values[key] = value;
        }

        public static void Save() {
            if (file != null) {
                File.WriteAllText(file, JsonSerializer.Serialize(values));
            }
        }
    }
}
