// Stand-in for Unity's UnityEngine.SceneManagement (engine stand-in, see README): scenes are builders the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        SceneManager.Record Info
        {
            get { return SceneManager.Get(m_Handle); }
        }

        public string name
        {
            get { return Info == null ? null : Info.name; }
        }

        public int buildIndex
        {
            get { return Info == null ? -1 : Info.buildIndex; }
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.m_Handle == b.m_Handle;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a.m_Handle != b.m_Handle;
        }

        public override bool Equals(object other)
        {
            return other is Scene && ((Scene)other).m_Handle == m_Handle;
        }

        public override int GetHashCode()
        {
            return m_Handle;
        }
    }

    public static class SceneManager
    {
        internal sealed class Record
        {
            public int handle;
            public string name;
            public int buildIndex;
        }

        sealed class Pending
        {
            public int index;
            public LoadSceneMode mode;
            public AsyncOperation operation;
        }

        internal const int DontDestroyHandle = 1;
        const int DefaultHandle = 2;
        static readonly List<Record> s_Scenes = new List<Record>();
        static readonly List<Pending> s_Pending = new List<Pending>();
        static int s_NextHandle;
        static int s_ActiveHandle;
        static int s_LoadingHandle;

        static SceneManager()
        {
            Reset();
        }

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // The scene that new root objects join.
        internal static int TargetHandle
        {
            get { return s_LoadingHandle != 0 ? s_LoadingHandle : s_ActiveHandle; }
        }

        internal static Record Get(int handle)
        {
            return s_Scenes.Find(r => r.handle == handle);
        }

        internal static Scene GetSceneByHandle(int handle)
        {
            return new Scene(handle);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(s_ActiveHandle);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Queue(EngineHost.s_SceneNames.IndexOf(sceneName), sceneName, mode);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            Queue(sceneBuildIndex, sceneBuildIndex.ToString(), mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // The returned operation completes at the same end-of-frame point as a LoadScene call.
            // In Unity an async load runs over later frames and can be held back with
            // allowSceneActivation.
            return Queue(EngineHost.s_SceneNames.IndexOf(sceneName), sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            return Queue(sceneBuildIndex, sceneBuildIndex.ToString(), mode);
        }

        static AsyncOperation Queue(int index, string label, LoadSceneMode mode)
        {
            if (index < 0 || index >= EngineHost.s_SceneNames.Count)
            {
                Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings (EngineHost.RegisterScene).");
                return null;
            }
            var op = new AsyncOperation();
            s_Pending.Add(new Pending { index = index, mode = mode, operation = op });
            return op;
        }

        // End of frame: the queued loads, in order.
        internal static void ProcessPendingLoad()
        {
            var queued = new List<Pending>(s_Pending);
            s_Pending.Clear();
            foreach (Pending p in queued)
            {
                Load(p.index, p.mode);
                p.operation.Complete();
            }
        }

        static void Load(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                Runtime.DestroySceneObjects();
            }
            var record = new Record { handle = s_NextHandle++, name = EngineHost.s_SceneNames[index], buildIndex = index };
            s_Scenes.Add(record);
            if (mode == LoadSceneMode.Single)
            {
                // The active scene switches here with only sceneLoaded raised afterwards. Unity
                // also raises activeSceneChanged and sceneUnloaded when a Single load replaces the
                // active scene.
                s_ActiveHandle = record.handle;
                Time.LevelLoaded();
            }
            int previous = s_LoadingHandle;
            s_LoadingHandle = record.handle;
            try
            {
                Runtime.Build(EngineHost.s_SceneBuilders[index]);
            }
            finally
            {
                s_LoadingHandle = previous;
            }
            if (sceneLoaded != null)
            {
                sceneLoaded(new Scene(record.handle), mode);
            }
        }

        internal static void Reset()
        {
            s_Scenes.Clear();
            s_Pending.Clear();
            s_Scenes.Add(new Record { handle = DontDestroyHandle, name = "DontDestroyOnLoad", buildIndex = -1 });
            s_Scenes.Add(new Record { handle = DefaultHandle, name = "", buildIndex = -1 });
            s_NextHandle = DefaultHandle + 1;
            s_ActiveHandle = DefaultHandle;
            s_LoadingHandle = 0;
            sceneLoaded = null;
        }
    }
}
