// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not available here): int/float/string values kept
// in <persistentDataPath>/PlayerPrefs.json, written on every change so they survive a restart. Also
// keeps the device id that SystemInfo.deviceUniqueIdentifier gives (stable per data folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store = new Store();
        static string File_ => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load() =>
            store = File.Exists(File_) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(File_)) : new Store();
        public static void Save() => File.WriteAllText(File_, JsonSerializer.Serialize(store));

        static void Set<T>(Dictionary<string, T> d, string key, T value)
        {
            store.ints.Remove(key); store.floats.Remove(key); store.strings.Remove(key);
            d[key] = value;
            Save();
        }
        public static void SetInt(string key, int value) => Set(store.ints, key, value);
        public static void SetFloat(string key, float value) => Set(store.floats, key, value);
        public static void SetString(string key, string value) => Set(store.strings, key, value);
        public static int GetInt(string key, int defaultValue) => store.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue) => store.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue) => store.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void DeleteKey(string key) { store.ints.Remove(key); store.floats.Remove(key); store.strings.Remove(key); Save(); }
        public static void DeleteAll() { store = new Store(); Save(); }

        internal static string DeviceId()
        {
            string f = Path.Combine(Application.persistentDataPath, "device_id");
            if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
            return File.ReadAllText(f).Trim();
        }
    }
}
