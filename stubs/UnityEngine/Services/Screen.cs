// Stand-in for Unity's UnityEngine.Screen, SleepTimeout, Cursor, CursorMode, SystemInfo, RuntimePlatform
// and TouchScreenKeyboardType (engine stand-in, see README). Plain values; the screen is 1280 x 720.
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1280;
        public static int height { get; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum CursorMode
    {
        Auto, ForceSoftware
    }

    public static class Cursor
    {
        // The last cursor set, for the host to inspect.
        public static Texture2D currentTexture { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            currentTexture = texture;
        }
    }

    public static class SystemInfo
    {
        private static string deviceId;

        // Stable per machine and user, like Unity's.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (deviceId == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(System.Environment.MachineName + "/" + System.Environment.UserName));
                    deviceId = System.Convert.ToHexString(hash).ToLowerInvariant();
                }
                return deviceId;
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public enum TouchScreenKeyboardType
    {
        Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress
    }
}
