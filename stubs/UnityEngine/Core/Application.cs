// Stand-in for Unity's UnityEngine.Application and Debug (engine stand-in, see README).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath
        {
            get { return EngineHost.DataPath; }
        }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineHost.PersistentDataPath);
                return EngineHost.PersistentDataPath;
            }
        }

        public static string streamingAssetsPath
        {
            get { return EngineHost.DataPath + "/StreamingAssets"; }
        }

        public static string absoluteURL
        {
            get { return ""; }
        }

        /// <summary>
        /// Always true in this stub, even when isEditor is true; Unity returns false in the Editor
        /// outside Play mode.
        /// </summary>
        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return EngineHost.IsEditor; }
        }

        public static bool isWebPlayer
        {
            get { return false; }
        }

        public static bool isMobilePlatform
        {
            get { return EngineHost.Platform == RuntimePlatform.Android || EngineHost.Platform == RuntimePlatform.IPhonePlayer; }
        }

        public static bool isConsolePlatform
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get { return EngineHost.Platform; }
        }

        public static int targetFrameRate { get; set; } = -1;

        // Sends OnApplicationQuit to the running behaviours; the host sees EngineHost.QuitRequested.
        public static void Quit()
        {
            // This stub quits in the Editor too, while Unity ignores Application.Quit in the
            // Editor.
            if (EngineHost.QuitRequested)
            {
                return;
            }
            EngineHost.QuitRequested = true;
            Runtime.Broadcast("OnApplicationQuit", new object[0]);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Write("", message);
        }

        public static void LogWarning(object message)
        {
            EngineHost.Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            EngineHost.Write("Error: ", message);
        }

        public static void LogException(Exception exception)
        {
            EngineHost.Write("Exception: ", exception);
        }
    }
}
