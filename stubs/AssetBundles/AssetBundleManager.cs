// Stand-in for Unity's AssetBundle Manager sample (namespace AssetBundles): bundles are the
// assets the host adds by bundle and asset name; nothing is downloaded.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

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
        public override bool IsDone()
        {
            return true;
        }
    }

    public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
    {
        private readonly UnityEngine.Object m_asset;

        public AssetBundleLoadAssetOperationFull(UnityEngine.Object p_asset)
        {
            m_asset = p_asset;
        }

        public override bool IsDone()
        {
            return true;
        }

        public override T GetAsset<T>()
        {
            return m_asset as T;
        }
    }

    public static class AssetBundleManager
    {
        private static readonly Dictionary<string, Dictionary<string, UnityEngine.Object>> s_bundles =
            new Dictionary<string, Dictionary<string, UnityEngine.Object>>();
        private static readonly HashSet<string> s_loadedBundles = new HashSet<string>();

        public static string BaseDownloadingURL { get; private set; }

        // Host-facing: puts an asset into a bundle.
        public static void AddAsset(string assetBundleName, string assetName, UnityEngine.Object asset)
        {
            Dictionary<string, UnityEngine.Object> bundle;
            if (!s_bundles.TryGetValue(assetBundleName, out bundle))
            {
                bundle = new Dictionary<string, UnityEngine.Object>();
                s_bundles[assetBundleName] = bundle;
            }
            bundle[assetName] = asset;
        }

        // Host-facing: the bundles loaded and not unloaded.
        public static bool IsBundleLoaded(string assetBundleName)
        {
            return s_loadedBundles.Contains(assetBundleName);
        }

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
            Dictionary<string, UnityEngine.Object> bundle;
            UnityEngine.Object asset = null;
            if (!s_bundles.TryGetValue(assetBundleName, out bundle))
            {
                Debug.LogError("AssetBundleManager: no asset bundle '" + assetBundleName + "' at " + BaseDownloadingURL);
            }
            else
            {
                s_loadedBundles.Add(assetBundleName);
                if (!bundle.TryGetValue(assetName, out asset) || !type.IsInstanceOfType(asset))
                {
                    Debug.LogError("AssetBundleManager: no " + type.Name + " '" + assetName + "' in bundle '" + assetBundleName + "'");
                    asset = null;
                }
            }
            return new AssetBundleLoadAssetOperationFull(asset);
        }

        public static void UnloadAssetBundle(string assetBundleName)
        {
            s_loadedBundles.Remove(assetBundleName);
        }
    }
}
