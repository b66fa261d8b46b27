/*
 * Keeps JSON strings per key in memory and writes them to PlayerPrefs only when Save is called.
 * GetClass reads the cache first and PlayerPrefs second, and caches what it finds, so a later Save
 * writes that value back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cymemex.Switch
{
    /// <summary>
    /// キー毎のセーブデータ
    /// SetClass keeps a class as JSON under its key; Save writes every key through PlayerPrefs.
    /// </summary>
    public class SaveData
    {
        private readonly Dictionary<string, string> jsonList = new Dictionary<string, string>();

        public void Initialize(Account user_account)
        {
            jsonList.Clear();
        }

        public void SetClass<T>(string key, T data)
        {
            jsonList[key] = JsonUtility.ToJson(data);
        }

        /// <summary>
        /// 保存されていなければdefault_valueを返す
        /// </summary>
        public T GetClass<T>(string key, T default_value)
        {
            string json;
            if (!jsonList.TryGetValue(key, out json)) {
                json = PlayerPrefs.GetString(key, string.Empty);
            }
            // An absent or empty value gives default_value and is not cached.
            if (string.IsNullOrEmpty(json)) {
                return default_value;
            }
            jsonList[key] = json;
            return JsonUtility.FromJson<T>(json);
        }

        public void Save()
        {
            // Every cached key is written, including ones only read, and the prefs are then
            // flushed once.
            foreach (var pair in jsonList) {
                PlayerPrefs.SetString(pair.Key, pair.Value);
            }
            PlayerPrefs.Save();
        }
    }
}
