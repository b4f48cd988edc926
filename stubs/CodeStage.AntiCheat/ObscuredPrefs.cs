// Stand-in for CodeStage.AntiCheat.Storage.ObscuredPrefs: saved values kept with their type (int or string) in
// ObscuredPrefs.json in Application.persistentDataPath. A value read as the other type gives the default.
namespace CodeStage.AntiCheat.Storage
{
    public static class ObscuredPrefs
    {
        private static readonly UnityEngine.PrefsFile file = new UnityEngine.PrefsFile("ObscuredPrefs.json");

        public static bool HasKey(string key)
        {
            return file.Get(key) != null;
        }

        public static int GetInt(string key, int defaultValue)
        {
            string raw = file.Get(key);
            return raw != null && raw.StartsWith("i:") && int.TryParse(raw.Substring(2), out int value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            string raw = file.Get(key);
            return raw != null && raw.StartsWith("s:") ? raw.Substring(2) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            file.Set(key, "i:" + value);
        }

        public static void SetString(string key, string value)
        {
            file.Set(key, "s:" + value);
        }
    }
}
