// The host's side of the engine stand-in (see README): scenes, prefabs, frames, log, reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<string> s_SceneNames = new List<string>();
        internal static readonly List<Action> s_SceneBuilders = new List<Action>();
        internal static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();

        public static string DataPath { get; set; } = Path.Combine(Path.GetTempPath(), "valnodex", "Data");

        public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "valnodex", "Persistent");

        // Where Resources.Load finds text assets: src/Resources, found upward from the current folder.
        public static string ResourcesFolder { get; set; } = FindResourcesFolder();

        public static bool IsEditor { get; set; } = true;

        public static RuntimePlatform Platform { get; set; } = DefaultPlatform();

        public static bool QuitRequested { get; internal set; }

        // Exceptions thrown by messages and coroutines are logged (as Unity does) and, if set, thrown on.
        public static bool RethrowExceptions { get; set; }

        public static bool LogToConsole { get; set; } = true;

        public static readonly List<string> LogLines = new List<string>();

        public static event Action<string> Log;

        // Scenes by name; the build index is the registration order.
        public static void RegisterScene(string name, Action build)
        {
            s_SceneNames.Add(name);
            s_SceneBuilders.Add(build);
        }

        // What Resources.Load(path) returns. The prefab becomes a template: out of the scene, never sent
        // messages, its root made active so that its clones come out active. path may be null (template only).
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            Runtime.MakeAsset(prefab);
            prefab.m_ActiveSelf = true;
            if (path != null)
            {
                RegisterResource(path, prefab);
            }
        }

        // Any other asset Resources.Load(path) returns (Sprite, Texture2D, Shader, ScriptableObject...).
        public static void RegisterResource(string path, Object asset)
        {
            s_Resources[path.Replace('\\', '/').Trim('/')] = asset;
        }

        // Runs build with Awake/OnEnable held back until it returns, as when Unity loads a scene.
        public static void Build(Action build)
        {
            Runtime.Build(build);
        }

        public static void Frame(float deltaTime = 1f / 60f)
        {
            Runtime.Frame(deltaTime);
        }

        public static void Frames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++)
            {
                Runtime.Frame(deltaTime);
            }
        }

        // Calls message(args) on every MonoBehaviour of every loaded, active object (as PUN's SendMessage does).
        public static void Broadcast(string message, params object[] args)
        {
            Runtime.Broadcast(message, args ?? new object[0]);
        }

        // Forgets every object, scene, prefab, resource, timer, pref and log line (for tests).
        public static void Reset()
        {
            Runtime.Reset();
            SceneManager.Reset();
            Time.Reset();
            s_SceneNames.Clear();
            s_SceneBuilders.Clear();
            s_Resources.Clear();
            LogLines.Clear();
            QuitRequested = false;
        }

        internal static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : message.ToString());
            lock (LogLines)
            {
                LogLines.Add(line);
            }
            if (LogToConsole)
            {
                Console.WriteLine(line);
            }
            if (Log != null)
            {
                Log(line);
            }
        }

        static string FindResourcesFolder()
        {
            for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "src", "Resources");
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
            }
            return null;
        }

        static RuntimePlatform DefaultPlatform()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return RuntimePlatform.WindowsEditor;
            }
            return RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXEditor : RuntimePlatform.LinuxEditor;
        }
    }
}
