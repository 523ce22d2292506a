// Stand-in for Unity's UnityEngine.Resources, TextAsset and ScriptableObject (engine stand-in, see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt", ".resx" };

        // Registered assets first (prefabs, sprites...), then text files under EngineHost.ResourcesFolder.
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (EngineHost.s_Resources.TryGetValue(Normalize(path), out asset))
            {
                Object match = Match(asset, systemTypeInstance);
                if (match != null)
                {
                    return match;
                }
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return LoadText(path);
            }
            return null;
        }

        /// <summary>
        /// In this stub LoadAll searches only the registered assets, so text files under the
        /// resources folder on disk are never returned, while Unity's LoadAll also yields the
        /// TextAssets it finds in the folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Normalize(path);
            var list = new List<T>();
            foreach (var pair in EngineHost.s_Resources)
            {
                if (pair.Key == folder || pair.Key.StartsWith(folder.Length == 0 ? "" : folder + "/"))
                {
                    var match = Match(pair.Value, typeof(T)) as T;
                    if (match != null)
                    {
                        list.Add(match);
                    }
                }
            }
            return list.ToArray();
        }

        static Object Match(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (asset is GameObject && typeof(Component).IsAssignableFrom(type))
            {
                return ((GameObject)asset).GetComponent(type);
            }
            return null;
        }

        static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }

        static TextAsset LoadText(string path)
        {
            string folder = EngineHost.ResourcesFolder;
            if (folder == null)
            {
                return null;
            }
            foreach (string ext in s_TextExtensions)
            {
                string file = Path.Combine(folder, Normalize(path) + ext);
                if (File.Exists(file))
                {
                    var asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = Path.GetFileName(Normalize(path));
                    return asset;
                }
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text
        {
            get
            {
                var reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true);
                return reader.ReadToEnd();
            }
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Messages.Call(so, "Awake");
            Messages.Call(so, "OnEnable");
            return so;
        }
    }
}
