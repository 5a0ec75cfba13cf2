// Stand-in for the Unity engine (UnityEngine): Screen, Input, SystemInfo, AudioSettings and their enums. A fixed 1920x1080 screen,
// no key, mouse button or touch ever pressed. Plain replacement, not the engine.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum ScreenOrientation { LandscapeLeft = 3 }
    public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }
    public enum FullScreenMode { Windowed = 3 }

    public struct Touch
    {
        public Vector2 position { get; }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        /// <summary>
        /// Always 96 here, whatever the display. Unity reports the real density, or 0 when it is
        /// unknown.
        /// </summary>
        public static float dpi { get { return 96f; } }
        public static ScreenOrientation orientation { get { return ScreenOrientation.LandscapeLeft; } }
        /// <summary>
        /// Setting these only stores the value. Unity would switch the window mode.
        /// </summary>
        public static bool fullScreen { get; set; }
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.Windowed;
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        public static string inputString { get { return ""; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static int touchCount { get { return 0; } }
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Unknown; } }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Plus = 43, Minus = 45, Period = 46,
        Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Equals = 61, A = 97, Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadPeriod = 266, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272
    }

    public static class AudioSettings
    {
        /// <summary>
        /// Fixed at 48000 here, while Unity reports the output device's actual rate.
        /// </summary>
        public static int outputSampleRate { get { return 48000; } }
    }

    public static class SystemInfo
    {
        static string s_id;
        // stable per machine: a hash of the machine id (or the host name)
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_id == null)
                {
                    string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                    s_id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
                }
                return s_id;
            }
        }
        /// <summary>
        /// These are fixed strings, while Unity reports the machine's model and the graphics API in
        /// use.
        /// </summary>
        public static string deviceModel { get { return "PC"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string graphicsDeviceVersion { get { return "none"; } }
    }
}
