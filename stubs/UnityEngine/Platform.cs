// Stand-in for the engine's Screen (a fixed phone-sized screen), Time (follows the frames), Debug.Log and
// Application (data folder on this machine, open URL and quit written to the console).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return EngineLoop.time; }
        }

        public static float deltaTime
        {
            get { return EngineLoop.deltaTime; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        // The folder is named by LEVELLING_DATA, by default "Levelling" in the user's local data folder.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("LEVELLING_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Levelling");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // The app's version setting is not in the tree.
        public static string version
        {
            get { return "1.0"; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[OpenURL] " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("[Quit]");
            EngineLoop.QuitRequested = true;
        }
    }
}
