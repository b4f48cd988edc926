// Stand-in for the engine's SystemInfo (a stable id of this machine) and GUIUtility (the clipboard; what is
// copied is written to the console).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        // SHA-1 (hex) of /etc/machine-id, or of the machine name where there is none.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string source = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
                if (source.Length == 0)
                {
                    source = Environment.MachineName;
                }
                return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(source))).ToLowerInvariant();
            }
        }
    }

    public static class GUIUtility
    {
        private static string copyBuffer = "";

        public static string systemCopyBuffer
        {
            get { return copyBuffer; }
            set
            {
                copyBuffer = value;
                Console.WriteLine("[Clipboard] " + value);
            }
        }
    }
}
