// Stand-in for the engine's PlayerPrefs: typed values (int or string) kept in PlayerPrefs.json in
// Application.persistentDataPath. A value read as the other type gives the default (0 or "").
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly PrefsFile file = new PrefsFile("PlayerPrefs.json");

        public static bool HasKey(string key)
        {
            return file.Get(key) != null;
        }

        public static string GetString(string key)
        {
            string raw = file.Get(key);
            return raw != null && raw.StartsWith("s:") ? raw.Substring(2) : "";
        }

        public static int GetInt(string key)
        {
            string raw = file.Get(key);
            return raw != null && raw.StartsWith("i:") ? int.Parse(raw.Substring(2)) : 0;
        }

        public static void SetString(string key, string value)
        {
            file.Set(key, "s:" + value);
        }

        public static void SetInt(string key, int value)
        {
            file.Set(key, "i:" + value);
        }
    }

    // A file of key/value pairs in the data folder, read once and written at every change.
    internal sealed class PrefsFile
    {
        private readonly string fileName;
        private Dictionary<string, string> values;

        internal PrefsFile(string fileName)
        {
            this.fileName = fileName;
        }

        private string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, fileName); }
        }

        internal string Get(string key)
        {
            if (values == null)
            {
                values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
            }
            return values.TryGetValue(key, out string raw) ? raw : null;
        }

        internal void Set(string key, string raw)
        {
            Get(key);
            values[key] = raw;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }
}
