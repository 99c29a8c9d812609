// Stand-in for UnityEngine.PlayerPrefs: typed key/value pairs kept in a JSON file at the path the host chose.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // The file: {"key": {"int": 1}, "key2": {"float": 1.5}, "key3": {"string": "x"}}.
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        internal static void Open(string file)
        {
            values.Clear();
            path = file;
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
            using var doc = JsonDocument.Parse(File.ReadAllText(file));
            foreach (var p in doc.RootElement.EnumerateObject())
                foreach (var v in p.Value.EnumerateObject())
                    values[p.Name] = v.Name == "int" ? v.Value.GetInt32() : v.Name == "float" ? v.Value.GetSingle() : (object)v.Value.GetString();
        }

        public static void Save()
        {
            if (string.IsNullOrEmpty(path)) return;
            var doc = new Dictionary<string, Dictionary<string, object>>();
            foreach (var kv in values)
                doc[kv.Key] = new Dictionary<string, object> { [kv.Value is int ? "int" : kv.Value is float ? "float" : "string"] = kv.Value };
            File.WriteAllText(path, JsonSerializer.Serialize(doc, new JsonSerializerOptions { WriteIndented = true }));
        }

        static T Get<T>(string key, T def) => values.TryGetValue(key, out var v) && v is T t ? t : def;
        /// <summary>
        /// Unity also has GetFloat, SetFloat, HasKey and DeleteKey, which this stub lacks, so
        /// floats in the file are only kept and written back by Save.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
    }
}
