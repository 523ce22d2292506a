/*
 * Downloads an asset bundle from bundleURL at start, logs the name of each GameObject it holds and
 * then unloads the bundle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace PrideRel
{
    public class LoadAssetWeb : MonoBehaviour {

        public int version;
        public string assetBundleName;
        public string bundleURL = "http://www.my-server.com/myData.unity3d";

        IEnumerator Start() {
            UnityWebRequest www = UnityWebRequest.GetAssetBundle(bundleURL);
            // The coroutine resumes once the request completes, whether it succeeded or failed.
            yield return www.Send();
            AssetBundle loadedAssetBundle = DownloadHandlerAssetBundle.GetContent(www);
            // A failed download gives null; log it and end the coroutine.
            if (loadedAssetBundle == null)
            {
                Debug.LogError("Failed to download " + bundleURL + ": " + www.error);
                yield break;
            }

            GameObject[] loadedAssets = loadedAssetBundle.LoadAllAssets<GameObject>();
            yield return loadedAssets;
            foreach (var asset in loadedAssets)
            {
                Debug.Log("Asset name: " + asset.name);
            }
            // Passing false releases the bundle while the GameObjects already loaded from it
            // remain.
            loadedAssetBundle.Unload(false);
            yield break;
        }
    }
}
