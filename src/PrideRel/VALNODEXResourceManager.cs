using UnityEngine;
using System;
using System.Collections;
using System.IO;
using AssetBundles;

namespace PrideRel
{
	/// <summary>
	/// Persistent singleton that points AssetBundleManager at a local or remote bundle source and
	/// loads GameObjects from bundles.
	/// </summary>
	public class VALNODEXResourceManager : MonoBehaviour
	{
		// whether to use Local Asset Bundle or Download Asset Bundle
		public bool LocalAssetMode = false;

		//base downloading url 
		public string BaseDownloadingURL;

		//test asset bundle name, be sure this AssetBundle has been added into the ConfigData.cs and be marked
		public string assetBundleName;

		// AssetBundles
		private AssetBundleLoadAssetOperation LastLoadOperation;

		// Load
		private GameObject LastLoadResult;

		/// <summary>
		/// Assigned nowhere in this class.
		/// </summary>
		private string m_DownloadingError;

		// Instance
		private static VALNODEXResourceManager instance;
		public static VALNODEXResourceManager Instance
		{
			get
			{
				return instance;
			}
		}

		void Awake()
		{
			// Survives scene loads; a second instance only logs an error and then takes over the
			// static reference.
			DontDestroyOnLoad(transform.gameObject);
			if(instance != null)
				Debug.LogError("VALNODEXResourceManager: there is already an instance of VALNODEXResourceManager in this scene!");
			instance = this;
		}

		IEnumerator Start()
		{
			yield return StartCoroutine(Initialize());
		}

		// Update is called once per frame
		void Update()
		{
		}

		void OnApplicationQuit()
		{
			// Unloads only the bundle named in the inspector field, not bundles loaded by name
			// through LoadAsset.
			AssetBundleManager.UnloadAssetBundle(assetBundleName);
		}

		// Initialize the downloading url and AssetBundleManifest object.
		protected IEnumerator Initialize()
		{
			// Don't destroy this gameObject as we depend on it to run the loading script.
			DontDestroyOnLoad(gameObject);

			// LocalAssetMode reads bundles from StreamingAssets; otherwise BaseDownloadingURL must
			// be set, since it is passed as is.
			if(LocalAssetMode)
			{
				AssetBundleManager.SetSourceAssetBundleURL(GetStreamingAssetsPath());
			}
			else
			{
				AssetBundleManager.SetSourceAssetBundleURL(BaseDownloadingURL);
			}
			
			// Initialize AssetBundleManifest which loads the AssetBundleManifest object.
			var request = AssetBundleManager.Initialize();
			// Initialize can return null, in which case there is no manifest request to wait on.
			if (request != null)
				yield return StartCoroutine(request);
		}

		// Load asset
		public GameObject LoadAsset(string assetBundleName, string assetName)
		{
			// The coroutine only starts here, so the asset is returned once a completed load has
			// left it, and null until then.
			StartCoroutine(InstantiateGameObjectAsync(assetBundleName, assetName, DoLast));
			return LastLoadResult != null && LastLoadResult.name == assetName ? LastLoadResult : null;
		}

		void DoLast()
		{
			// Reads the shared operation field, which each load sets to its own operation before
			// calling this.
			LastLoadResult = LastLoadOperation.GetAsset<GameObject>();
		}

		protected IEnumerator InstantiateGameObjectAsync(string assetBundleName, string assetName, Action doLast)
		{
			// This is simply to get the elapsed time for this phase of AssetLoading.
			float startTime = Time.realtimeSinceStartup;

			// Load asset from assetBundle.
			AssetBundleLoadAssetOperation aOperation = AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(GameObject));

			// A null operation ends the coroutine without calling doLast, leaving LastLoadResult
			// unchanged.
			if (aOperation == null)
				yield break;

			// Wait for asset to be loaded
			yield return StartCoroutine(aOperation);
			
			LastLoadOperation = aOperation;
			doLast();
		}

		#region Utilities

		string GetStreamingAssetsPath()
		{
			if(Application.isEditor)
				return "file://" +  Application.streamingAssetsPath; //Use the build output folder directly.
			else if(Application.isWebPlayer)
				return System.IO.Path.GetDirectoryName(Application.absoluteURL).Replace("\\", "/") + "/StreamingAssets";
			else if(Application.isMobilePlatform || Application.isConsolePlatform)
				return Application.streamingAssetsPath;
			else // For standalone player.
				return "file://" +  Application.streamingAssetsPath;
		}

		#endregion
	}
}
