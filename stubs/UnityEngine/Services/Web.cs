// Stand-in for Unity's UnityEngine.WWW, Ping, AssetBundle, AssetBundleCreateRequest and
// UnityEngine.Networking's UnityWebRequest and DownloadHandlerAssetBundle (engine stand-in, see README).
// Requests read file:// URLs and http(s) URLs on the loopback host (127.0.0.1, ::1, localhost); any other
// host is refused with an error text. Ping sends a real ICMP echo. An asset bundle file is plain text:
// each line names a prefab or resource the host registered, which the bundle then holds (no Unity
// bundle format is read).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    // One fetch of a URL, finished on a worker thread.
    internal sealed class WebFetch
    {
        private static readonly HttpClient client = new HttpClient();
        private volatile bool m_Done;

        public readonly string url;
        public byte[] bytes = new byte[0];
        public string error;

        public bool done
        {
            get { return m_Done; }
        }

        public WebFetch(string url)
        {
            this.url = url;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                Finish("Malformed URL: " + url);
            }
            else if (uri.IsFile)
            {
                Task.Run(() => ReadFile(uri.LocalPath));
            }
            else if ((uri.Scheme == "http" || uri.Scheme == "https") && uri.IsLoopback)
            {
                Task.Run(() => Download(uri));
            }
            else
            {
                Finish("Refused: only file:// and loopback (127.0.0.1, localhost) URLs are reachable here: " + url);
            }
        }

        private void ReadFile(string path)
        {
            try
            {
                bytes = File.ReadAllBytes(path);
                Finish(null);
            }
            catch (Exception e)
            {
                Finish("Couldn't open file " + path + ": " + e.Message);
            }
        }

        private async Task Download(Uri uri)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(uri))
                {
                    bytes = await response.Content.ReadAsByteArrayAsync();
                    Finish(response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                Finish(e.Message);
            }
        }

        private void Finish(string error)
        {
            this.error = error;
            m_Done = true;
        }

        public string Text()
        {
            string s = Encoding.UTF8.GetString(bytes);
            return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
        }
    }

    public class WWW : CustomYieldInstruction
    {
        private readonly WebFetch m_Fetch;

        public WWW(string url)
        {
            m_Fetch = new WebFetch(url);
        }

        public bool isDone
        {
            get { return m_Fetch.done; }
        }

        public float progress
        {
            get { return m_Fetch.done ? 1f : 0f; }
        }

        public override bool keepWaiting
        {
            get { return !m_Fetch.done; }
        }

        // Null when the request succeeded (or is still running).
        public string error
        {
            get { return m_Fetch.done ? m_Fetch.error : null; }
        }

        public byte[] bytes
        {
            get { return m_Fetch.done ? m_Fetch.bytes : new byte[0]; }
        }

        public string text
        {
            get { return m_Fetch.done ? m_Fetch.Text() : ""; }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                LoadImageIntoTexture(tex);
                return tex;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.LoadEncoded(bytes);
        }
    }

    // isDone becomes true when an echo reply arrives, with time in milliseconds; without a reply
    // isDone stays false and time stays -1.
    public sealed class Ping
    {
        private volatile bool m_Done;
        private volatile int m_Time = -1;

        public Ping(string address)
        {
            ip = address;
            Task.Run(async () =>
            {
                try
                {
                    using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                    {
                        System.Net.NetworkInformation.PingReply reply = await ping.SendPingAsync(address, 4000);
                        if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                        {
                            m_Time = (int)reply.RoundtripTime;
                            m_Done = true;
                        }
                    }
                }
                catch (Exception)
                {
                    // No answer: stays not done, time -1.
                }
            });
        }

        public string ip { get; private set; }

        public bool isDone
        {
            get { return m_Done; }
        }

        public int time
        {
            get { return m_Time; }
        }
    }

    public class AssetBundle : Object
    {
        private List<Object> m_Assets = new List<Object>();

        // The bundle in this file, or null if the file can't be read.
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return FromBytes(path, File.ReadAllBytes(path));
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            request.assetBundle = LoadFromFile(path);
            request.Complete();
            return request;
        }

        // Each non-empty line of the bundle's text names a registered prefab or resource.
        internal static AssetBundle FromBytes(string name, byte[] bytes)
        {
            AssetBundle bundle = new AssetBundle();
            bundle.name = name;
            foreach (string line in Encoding.UTF8.GetString(bytes).Split('\n'))
            {
                Object asset = line.Trim().Length > 0 ? Resources.Load(line.Trim()) : null;
                if (asset != null)
                {
                    bundle.m_Assets.Add(asset);
                }
            }
            return bundle;
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object o in m_Assets)
            {
                T t = o as T;
                if (t != null)
                {
                    result.Add(t);
                }
            }
            return result.ToArray();
        }

        // The bundle's data is released; with true its loaded assets are destroyed too.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in m_Assets)
                {
                    Object.Destroy(o);
                }
            }
            m_Assets.Clear();
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private readonly string m_Url;
        internal WebFetch m_Fetch;

        private UnityWebRequest(string url)
        {
            m_Url = url;
        }

        public static UnityWebRequest GetAssetBundle(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public string url
        {
            get { return m_Url; }
        }

        public bool isDone
        {
            get { return m_Fetch != null && m_Fetch.done; }
        }

        public string error
        {
            get { return isDone ? m_Fetch.error : null; }
        }

        // Starts the request; yield the result to wait for it.
        public AsyncOperation Send()
        {
            if (m_Fetch == null)
            {
                m_Fetch = new WebFetch(m_Url);
            }
            return new WebRequestOperation(this);
        }

        private sealed class WebRequestOperation : AsyncOperation
        {
            private readonly UnityWebRequest m_Request;

            public WebRequestOperation(UnityWebRequest request)
            {
                m_Request = request;
            }

            internal override bool CheckDone()
            {
                return m_Request.isDone;
            }
        }
    }

    public static class DownloadHandlerAssetBundle
    {
        // The downloaded bundle, or null if the request failed or has not finished.
        public static AssetBundle GetContent(UnityWebRequest www)
        {
            if (!www.isDone || www.error != null)
            {
                return null;
            }
            return AssetBundle.FromBytes(www.url, www.m_Fetch.bytes);
        }
    }
}
