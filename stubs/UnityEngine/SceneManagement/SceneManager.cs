// Stand-in for UnityEngine.SceneManagement.SceneManager: the scene asked for is kept for the host, which ends
// the run and names it (the scenes are not written).
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("[LoadScene] " + sceneName);
            EngineLoop.RequestedScene = sceneName;
        }
    }
}
