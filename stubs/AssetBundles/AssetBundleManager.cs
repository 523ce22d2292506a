// Stand-in for Unity's AssetBundle Manager sample (namespace AssetBundles): a bundle is fetched
// from the source URL plus its name (file:// or loopback, through the engine's web request) and
// keeps its assets until it is unloaded.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace AssetBundles
{
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !IsDone();
        }

        public void Reset()
        {
        }

        public abstract bool IsDone();
    }

    public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        public abstract T GetAsset<T>() where T : UnityEngine.Object;
    }

    public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
    {
        /// <summary>
        /// This is always done at once here, so no manifest is fetched and no dependency is loaded.
        /// The sample's Initialize downloads the platform's manifest bundle first.
        /// </summary>
        public override bool IsDone()
        {
            return true;
        }
    }

    public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
    {
        private readonly UnityWebRequest m_request;
        private readonly string m_bundleName;
        private readonly string m_assetName;
        private readonly Type m_type;
        private UnityEngine.Object m_asset;

        public AssetBundleLoadAssetOperationFull(UnityWebRequest p_request, string p_bundleName, string p_assetName, Type p_type)
        {
            m_type = p_type;
            m_request = p_request;
            m_bundleName = p_bundleName;
            m_assetName = p_assetName;
            m_request.Send();
        }

        public override bool IsDone()
        {
            if (!m_request.isDone)
            {
                return false;
            }
            if (m_asset == null)
            {
                AssetBundle bundle = DownloadHandlerAssetBundle.GetContent(m_request);
                if (bundle == null)
                {
                    Debug.LogError("AssetBundleManager: can't load bundle " + m_request.url + ": " + m_request.error);
                    return true;
                }
                AssetBundleManager.s_loadedBundles[m_bundleName] = bundle;
                m_asset = Array.Find(bundle.LoadAllAssets<UnityEngine.Object>(), a => a.name == m_assetName && m_type.IsInstanceOfType(a));
            }
            return true;
        }

        public override T GetAsset<T>()
        {
            return m_asset as T;
        }
    }

    public static class AssetBundleManager
    {
        internal static readonly Dictionary<string, AssetBundle> s_loadedBundles = new Dictionary<string, AssetBundle>();

        public static string BaseDownloadingURL { get; private set; }

        public static void SetSourceAssetBundleURL(string absolutePath)
        {
            absolutePath = absolutePath ?? "";
            BaseDownloadingURL = absolutePath.EndsWith("/") ? absolutePath : absolutePath + "/";
        }

        public static AssetBundleLoadManifestOperation Initialize()
        {
            return new AssetBundleLoadManifestOperation();
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            return new AssetBundleLoadAssetOperationFull(UnityWebRequest.GetAssetBundle(BaseDownloadingURL + assetBundleName), assetBundleName, assetName, type);
        }

        public static void UnloadAssetBundle(string assetBundleName)
        {
            AssetBundle bundle;
            if (assetBundleName != null && s_loadedBundles.TryGetValue(assetBundleName, out bundle))
            {
                // This stub unloads at once. The sample counts references to a bundle and its
                // dependencies, and unloads only when that count falls to zero.
                bundle.Unload(false);
                s_loadedBundles.Remove(assetBundleName);
            }
        }
    }
}
