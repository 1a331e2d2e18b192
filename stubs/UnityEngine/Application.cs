// Stand-in for Unity's UnityEngine.Application, SystemInfo and their enums (the engine is not here): an Android player on this machine.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42,
        Hungarian = 18
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum ApplicationInstallMode
    {
        Unknown = 0,
        Store = 1,
        DeveloperBuild = 2,
        Adhoc = 3,
        Enterprise = 4,
        Editor = 5
    }

    public enum OperatingSystemFamily
    {
        Other = 0,
        MacOSX = 1,
        Windows = 2,
        Linux = 3
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath
        {
            get { return Engine.PersistentDataPath; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(Engine.ResourcesPath, "StreamingAssets"); }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory; }
        }

        public static RuntimePlatform platform
        {
            // Always Android, whatever machine this runs on; Unity reports the platform that is
            // actually running.
            get { return RuntimePlatform.Android; }
        }

        // UNITY_APP_VERSION in the environment, else "1.0.0".
        public static string version
        {
            get { return Setting("UNITY_APP_VERSION", "1.0.0"); }
        }

        // UNITY_APP_IDENTIFIER in the environment, else the game's store id.
        public static string identifier
        {
            get { return Setting("UNITY_APP_IDENTIFIER", "com.welnevan.beepbeepvroom"); }
        }

        public static string productName
        {
            get { return "Welnevan"; }
        }

        public static string unityVersion
        {
            get { return "2017.4.0f1"; }
        }

        public static ApplicationInstallMode installMode
        {
            get { return ApplicationInstallMode.DeveloperBuild; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isMobilePlatform
        {
            get { return true; }
        }

        public static SystemLanguage systemLanguage
        {
            // Always English; Unity reports the device's language.
            get { return SystemLanguage.English; }
        }

        public static int targetFrameRate
        {
            get { return frameRate; }
            set { frameRate = value; }
        }

        private static int frameRate = -1;

        public static bool runInBackground { get; set; }

        public static NetworkReachability internetReachability
        {
            // Always LAN reachability, with no check of the network; Unity reports the current
            // connection.
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void OpenURL(string url)
        {
            // Only writes the address to standard output; Unity hands it to the system to open.
            Console.Out.WriteLine("[Application.OpenURL] " + url);
        }

        // As on a device: the application ends once the frame it was called in is over (see Engine.Frame); no frame runs after.
        public static void Quit()
        {
            Console.Out.WriteLine("[Application.Quit]");
            quitRequested = true;
        }

        internal static bool quitRequested;

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }

        internal static void Reset()
        {
            logMessageReceived = null;
            frameRate = -1;
            quitRequested = false;
        }

        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // A fixed id, the same in every run, where Unity gives one per device; the other
            // SystemInfo values here are fixed too rather than read from the machine.
            get { return "standin-device-0001"; }
        }

        public static string deviceModel
        {
            get { return "Stand-in Device"; }
        }

        public static string deviceName
        {
            get { return "standin"; }
        }

        public static string operatingSystem
        {
            get { return "Android OS 8.0.0 / API-26 (stand-in)"; }
        }

        public static OperatingSystemFamily operatingSystemFamily
        {
            get { return OperatingSystemFamily.Other; }
        }

        public static int systemMemorySize
        {
            get { return 4096; }
        }
    }
}
