/*
 * Loads a named bundle from StreamingAssets asynchronously at start, logs the name of each
 * GameObject in it and then unloads it. A missing or unreadable bundle is logged and ends the
 * coroutine.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace PrideRel
{
    public class LoadAssetLocal : MonoBehaviour {

        public string assetBundleName;

        IEnumerator Start() {
            AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync(Path.Combine(Application.streamingAssetsPath, assetBundleName));
            yield return bundleLoadRequest;
            AssetBundle loadedAssetBundle = bundleLoadRequest.assetBundle;
            if (loadedAssetBundle == null)
            {
                Debug.LogError("Failed to load " + assetBundleName + "Asset bunle!");
                yield break;
            }
            GameObject[] loadedAssets = loadedAssetBundle.LoadAllAssets<GameObject>();
            // Yielding the array only waits one frame.
            yield return loadedAssets;
            foreach (var asset in loadedAssets) {
                Debug.Log("Asset name: " + asset.name);
            }
            // Passing false frees the bundle's data while keeping the GameObjects already loaded
            // from it.
            loadedAssetBundle.Unload(false);
            yield break;
        }
    }
}
