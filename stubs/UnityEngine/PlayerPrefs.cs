// Stand-in for UnityEngine.PlayerPrefs: values kept in a JSON file under
// Application.persistentDataPath, written on Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        internal static void Reload() { values = null; }

        static void Put<T>(string key, T value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        static T Get<T>(string key, T defaultValue, JsonValueKind kind)
        {
            return Values.TryGetValue(key, out var e) && e.ValueKind == kind ? e.Deserialize<T>() : defaultValue;
        }

        public static void SetString(string key, string value) { Put(key, value); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue, JsonValueKind.String); }
        /// <summary>
        /// This stub writes the file only here; Unity also writes preferences when the application
        /// quits.
        /// </summary>
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }
}
