// Stand-in for UnityEngine.Application: paths and platform facts of the running player, Quit and OpenURL.
using System;
using System.IO;

namespace UnityEngine
{
    public static partial class Application
    {
        static string dataFolder;

        /// <summary>The folder for saved data: the settable value, else the GAME_DATA_PATH setting, else a folder under
        /// the user's local application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = dataFolder ?? Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZombieGame");
                Directory.CreateDirectory(path);
                return path;
            }
            set => dataFolder = value;
        }

        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string temporaryCachePath => Path.GetTempPath();
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static bool isConsolePlatform => false;
        public static bool isFocused => true;
        public static string version => "1.0";
        public static string unityVersion => "2019.4.0f1";
        public static string productName => "ZombieGame";
        public static string companyName => "ZombieGame";
        public static string identifier => "com.zombiegame";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; } = true;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The last URL the game asked to open (nothing is opened).</summary>
        public static string lastOpenedURL { get; private set; }
        public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL " + url); }

        /// <summary>Sends OnApplicationQuit to the running scripts, raises quitting and sets EngineLoop.QuitRequested,
        /// then ends every object (OnDisable, OnDestroy), at once or, when called within a frame, at its end, and
        /// writes PlayerPrefs; the host ends the program.</summary>
        public static void Quit() => Quit(0);

        public static void Quit(int exitCode)
        {
            if (EngineLoop.QuitRequested) return;
            EngineLoop.QuitRequested = true;
            EngineLoop.Broadcast("OnApplicationQuit", null);
            quitting?.Invoke();
            if (EngineLoop.phase == EngineLoop.Phase.None) EngineLoop.EndSession();
        }

        public static event Action quitting;
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string text, string stackTrace, LogType type) => logMessageReceived?.Invoke(text, stackTrace, type);
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, PS4 = 25, XboxOne = 27, Switch = 32 }

    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }
}
