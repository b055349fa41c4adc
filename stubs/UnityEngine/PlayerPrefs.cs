// Stand-in for UnityEngine.PlayerPrefs: typed values by key, kept in a real JSON file, PlayerPrefs.json, in
// Application.persistentDataPath (written on every change and on Save; read again when that folder changes).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JValue> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JValue> Values
        {
            get
            {
                var path = FilePath;
                if (values != null && loadedFrom == path) return values;
                loadedFrom = path;
                values = new Dictionary<string, JValue>();
                if (File.Exists(path))
                    foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
                        if (p.Value is JValue v) values[p.Name] = v;
                return values;
            }
        }

        /// <summary>
        /// Writes the whole file on every change, unlike Unity, which keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, JValue value) { Values[key] = value; Save(); }

        static bool TryGet(string key, JTokenType type, out JValue v)
        {
            return Values.TryGetValue(key, out v) && v.Type == type;
        }

        public static void SetInt(string key, int value) => Set(key, new JValue(value));
        public static void SetFloat(string key, float value) => Set(key, new JValue((double)value));
        public static void SetString(string key, string value) => Set(key, new JValue(value ?? ""));
        public static int GetInt(string key, int defaultValue = 0) => TryGet(key, JTokenType.Integer, out var v) ? (int)(long)v.Value : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => TryGet(key, JTokenType.Float, out var v) ? (float)(double)v.Value : defaultValue;
        public static string GetString(string key, string defaultValue = "") => TryGet(key, JTokenType.String, out var v) ? (string)v.Value : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            if (values == null) return;
            var o = new JObject();
            foreach (var kv in values) o[kv.Key] = kv.Value;
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, o.ToString(Formatting.Indented));
        }

        /// <summary>Forgets what was read, so the next access reads the file again (EngineLoop.Reset).</summary>
        internal static void Unload() { values = null; loadedFrom = null; }
    }
}
