// Stand-in for Unity's PlayerPrefs: int and float values kept in memory and written by Save
// to PlayerPrefs.json beside the program, where the next start reads them back.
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
            public Dictionary<string, int> @int { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> @float { get; set; } = new Dictionary<string, float>();
        }

        static Store s_Store;

        public static string FilePath => Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        static Store Values => s_Store ?? (s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store());

        public static int GetInt(string key, int defaultValue = 0) => Values.@int.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Values.@int[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) => Values.@float.TryGetValue(key, out float v) ? v : defaultValue;
        public static void SetFloat(string key, float value) { Values.@float[key] = value; }
        public static void DeleteAll() { s_Store = new Store(); }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }

        /// <summary>At quit: saved, then read from the file again at the next start.</summary>
        internal static void Unload()
        {
            Save();
            s_Store = null;
        }
    }
}
