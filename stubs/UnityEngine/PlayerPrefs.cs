// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in the JSON file playerprefs.json under
// Application.persistentDataPath. Plain replacement, not the engine.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;
        static readonly object s_lock = new object();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                    s_values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>()
                        : new Dictionary<string, object>();
                return s_values;
            }
        }

        static void Set(string key, object value) { lock (s_lock) { Values[key] = value; Save(); } }
        static object Get(string key) { lock (s_lock) return Values.TryGetValue(key, out object v) ? v : null; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue) { object v = Get(key); return v is long || v is int ? System.Convert.ToInt32(v) : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { object v = Get(key); return v is double || v is float || v is long ? System.Convert.ToSingle(v) : defaultValue; }
        public static string GetString(string key, string defaultValue) { return Get(key) is string s ? s : defaultValue; }
        public static void Save() { lock (s_lock) File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented)); }
    }
}
