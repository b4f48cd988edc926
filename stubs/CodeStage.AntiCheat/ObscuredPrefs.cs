// Stand-in for CodeStage.AntiCheat.Storage.ObscuredPrefs: saved values that aren't plain to read in the file.
// Typed values (int or string) are kept in ObscuredPrefs.json in Application.persistentDataPath, each mixed
// with this machine's id and Base64-encoded. A value read as the other type, or not readable, gives the default.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.Storage
{
    public static class ObscuredPrefs
    {
        private static readonly PrefsFile file = new PrefsFile("ObscuredPrefs.json");

        public static bool HasKey(string key)
        {
            return file.Get(key) != null;
        }

        public static int GetInt(string key, int defaultValue)
        {
            string raw = Read(key);
            return raw != null && raw.StartsWith("i:") && int.TryParse(raw.Substring(2), out int value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            string raw = Read(key);
            return raw != null && raw.StartsWith("s:") ? raw.Substring(2) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            file.Set(key, Convert.ToBase64String(Mix(Encoding.UTF8.GetBytes("i:" + value))));
        }

        public static void SetString(string key, string value)
        {
            file.Set(key, Convert.ToBase64String(Mix(Encoding.UTF8.GetBytes("s:" + value))));
        }

        private static string Read(string key)
        {
            string stored = file.Get(key);
            try
            {
                return stored == null ? null : Encoding.UTF8.GetString(Mix(Convert.FromBase64String(stored)));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private static byte[] Mix(byte[] data)
        {
            string id = SystemInfo.deviceUniqueIdentifier;
            for (int i = 0; i < data.Length; i++)
            {
                data[i] ^= (byte)id[i % id.Length];
            }
            return data;
        }
    }
}
