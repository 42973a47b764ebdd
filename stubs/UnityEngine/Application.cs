// Stand-in for Unity's engine (not Unity's code): the application, its paths, screen and device.
using System;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage { English = 10, French = 14, German = 15, Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37 }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Application
    {
        /// <summary>The folder the game's files are read from: the build output, where src/Resources and src/StreamingAssets are copied.</summary>
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        /// <summary>Where PlayerPrefs and saved files live: STANDIN_DATA, else a folder beside the build output.</summary>
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("STANDIN_DATA");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(dataPath, "persistent");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// Always English here; Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static string version { get { return "1.0"; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Here the stack trace is always empty and removing a handler does nothing; Unity passes
        /// the trace and does remove the handler.
        /// </summary>
        public static event Action<string, string, LogType> logMessageReceived
        {
            add { Debug.Logged += (m, t) => value(m, "", t); }
            remove { }
        }

        public static void Quit() { StandIn.Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        [Obsolete] public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 here; Unity reports the real screen size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 160f; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public static class SystemInfo
    {
        public const string unsupportedIdentifier = "n/a";
        /// <summary>Stable for this machine and user, as a device id is.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                uint hash = 2166136261;
                foreach (char c in Environment.MachineName + "/" + Environment.UserName) hash = (hash ^ c) * 16777619;
                return hash.ToString("x8") + "standin";
            }
        }
        public static int systemMemorySize { get { return 4096; } }
    }
}
