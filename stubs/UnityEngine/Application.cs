// Stand-in for the engine's Application (the host's folder instead of a player's data folder) and WWW
// (its type only: nothing here downloads).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // The folder that holds Resources/; the program's own folder unless the host sets another.
        public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, '/');
        public static bool isPlaying => true;
        public static bool isQuitRequested;
        public static string lastOpenedURL;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            isQuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
            lastOpenedURL = url;
        }
    }

    public class WWW
    {
        public WWW(string url) { this.url = url; }
        public string url { get; }
    }
}
