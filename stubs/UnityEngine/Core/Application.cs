// Stand-in for Unity's Application: the data path (UNITY_PERSISTENT_DATA_PATH, else ~/.config/unity3d/WitchThief),
// Quit (sends OnApplicationQuit, then the host stops), OpenURL only logs.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        internal static bool quitRequested;

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "WitchThief");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            foreach (MonoBehaviour b in Engine.LiveObjects(false).OfType<MonoBehaviour>().ToArray())
                Messages.Call(b, "OnApplicationQuit");
        }

        /// <summary>
        /// Only logs the address here, while Unity hands it to the system to open, such as in the
        /// default browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }
}
