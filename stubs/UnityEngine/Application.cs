// Stand-in for the Unity engine (UnityEngine): Application, the program's folders, platform and Quit (which ends the
// host's frame loop). persistentDataPath is $BS_DATA_PATH, else ~/.local/share/bsapps. Plain replacement, not the engine.
using System;
using System.IO;
using UnityEngine.Internal;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stack, LogType type) { logMessageReceived?.Invoke(condition, stack, type); }

        static string s_persistent;
        public static string persistentDataPath
        {
            get
            {
                if (s_persistent == null)
                {
                    string p = Environment.GetEnvironmentVariable("BS_DATA_PATH");
                    if (string.IsNullOrEmpty(p))
                        p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "bsapps");
                    Directory.CreateDirectory(p);
                    s_persistent = p;
                }
                return s_persistent;
            }
        }
        /// <summary>
        /// Unity gives the player's data folder here, while this stub gives the program's own
        /// folder without a trailing separator, so streamingAssetsPath below sits beside the
        /// binaries.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Only logs the address, where Unity would open it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void Quit() { Engine.quitRequested = true; }
    }
}
