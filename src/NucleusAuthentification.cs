/*
 * Drives the startup login screen and the Photon connection. On first launch it spawns the
 * persistent managers and reads saved credentials from a two-line file under the persistent data
 * path; when the managers already exist, it shows the metaverse list directly. Update makes the
 * actual connection once AutoConnect and ConnectInUpdate allow it, either to Photon Cloud with
 * custom authentication parameters or to a self-hosted master at HotspotAddress. A master
 * connection loads a scene or the home list. A failed authentication sends CheckAndAuthentificate
 * back to manual entry, and OnConnect then saves the typed credentials and re-arms the flags.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SmartLocalization;
using ExitGames.Client.Photon;
using PrideRel;

public class NucleusAuthentification  : Photon.PunBehaviour
{
	/// <summary>
	/// Chooses which branch of Update connects: true targets the self-hosted master at
	/// HotspotAddress, false targets Photon Cloud with custom authentication.
	/// </summary>
	public bool ConnnectToLocalHotspot = true;
	public string HotspotAddress = "192.168.173.1";
	/// <summary>
	/// AutoConnect and ConnectInUpdate together gate the attempt in Update; the cloud branch clears
	/// ConnectInUpdate and the hotspot branch clears AutoConnect, so each path tries once until
	/// OnConnect or CheckAndAuthentificate sets both again.
	/// </summary>
	public bool AutoConnect = true;
	public Button ConnectButton;
	/// <summary>
	/// Set when custom authentication fails so CheckAndAuthentificate ignores the saved file and
	/// asks for manual entry; cleared on reaching the master.
	/// </summary>
	private bool autoConnectError;
	private FileInfo ConnectSettingFileInfo;
	private TextReader ConnectSettingFileReader;
	/// <summary>
	/// Open only between a manual-entry prompt and OnConnect, which closes it and sets it back to
	/// null.
	/// </summary>
	private TextWriter ConnectSettingFileWriter;
	private string PassWord;
	private StartingPanelController StartingPanel;
	private MetaverseList metaverseList;
	private MetaverseInfos metaverseInfo;
	private NucleusInfos nucleusInfo;
	private bool ConnectInUpdate = true;
	public byte Version = 1;
	/// <summary>
	/// Kept under Application.persistentDataPath; holds the user name on its first line and the
	/// password on its second.
	/// </summary>
	private string ConnectSettingFilename = "NuSet.con";
	/// <summary>
	/// Default name used until a saved or typed name replaces it.
	/// </summary>
	private string UserName = "guest";

	public virtual void Start()
	{
		StartingPanel = GetComponentInChildren<StartingPanelController>();
		metaverseList = transform.parent.GetComponentInChildren<MetaverseList>();
		metaverseInfo = transform.parent.GetComponentInChildren<MetaverseInfos>();
		metaverseList.SetMetaverseInfos(metaverseInfo);
		nucleusInfo = transform.parent.GetComponentInChildren<NucleusInfos>();
		
		
		// Both flags start on; CheckAndAuthentificate may turn them off later in this same call,
		// before the first Update runs.
		AutoConnect = true;
		ConnectInUpdate = true;
		// Connecting reaches only the master; the lobby is not joined automatically.
		PhotonNetwork.autoJoinLobby = false;

		if(GameObject.Find("Managers") == null) //premier lancement de nucleus
		{
			GameObject managers =  Instantiate(Resources.Load("Managers") as GameObject);
			// Renamed because Instantiate appends a clone suffix, which would make the Find above
			// miss it when this scene loads again.
			managers.name="Managers";
			LanguageManager.Instance.ChangeLanguage(VALNODEXConfigManager.Instance.CurrentLanguage);
			LanguageManager.SetDontDestroyOnLoad();
			
			// The list panels stay hidden until OnConnectedToMaster shows them.
			metaverseList.gameObject.SetActive(false);
			metaverseInfo.gameObject.SetActive(false);
			nucleusInfo.gameObject.SetActive(false);
			CheckAndAuthentificate();
		}
		else
		{
			metaverseInfo.gameObject.SetActive(false);
			StartingPanel.gameObject.SetActive(false);
			nucleusInfo.gameObject.SetActive(true);
			metaverseList.gameObject.SetActive(true);
			
			metaverseList.OnCreateList();
		}
		
	}
	
	public virtual void Update()
	{
		if(!ConnnectToLocalHotspot && AutoConnect && ConnectInUpdate && !PhotonNetwork.connected)
		{
			Debug.Log ("Try to connect to vr-cloud.example");
			// Cloud settings are rewritten on each attempt because the hotspot branch sets the
			// host type to self-hosted.
			PhotonNetwork.PhotonServerSettings.HostType = ServerSettings.HostingOption.PhotonCloud;
			PhotonNetwork.PhotonServerSettings.PreferredRegion = CloudRegionCode.eu;
			PhotonNetwork.PhotonServerSettings.AppID = "YOUR_PHOTON_APP_ID";			
			
			int platformId = 1;
			int typeId = 1;
			// Cleared before connecting so the next frame does not start a second attempt while
			// this one is pending.
			ConnectInUpdate = false;
			
			string deviceUniqueId = SystemInfo.deviceUniqueIdentifier.ToLower();
			PhotonNetwork.AuthValues = new AuthenticationValues();
			PhotonNetwork.AuthValues.AuthType = CustomAuthenticationType.Custom;
			// Custom authentication sends these key/value pairs to the authentication service
			// configured for the app, so the key names must match what that service reads.
			PhotonNetwork.AuthValues.AddAuthParameter("user_name", UserName);
			PhotonNetwork.AuthValues.AddAuthParameter("user_password", PassWord);
			PhotonNetwork.AuthValues.AddAuthParameter("appli_version", "0.01");
			PhotonNetwork.AuthValues.AddAuthParameter("plateform_unique_id", deviceUniqueId);
			PhotonNetwork.AuthValues.AddAuthParameter("device_plateform_id", platformId.ToString());
			PhotonNetwork.AuthValues.AddAuthParameter("device_type_id", typeId.ToString());
		
			// The argument is the game version string; Photon only matches clients that pass the
			// same value.
			PhotonNetwork.ConnectUsingSettings("1.0");
			ConnectInUpdate = false;
		}
		if(ConnnectToLocalHotspot && AutoConnect && ConnectInUpdate && !PhotonNetwork.connected)
		{
			Debug.Log ("Try to connect to local hotspot");
			PhotonNetwork.PhotonServerSettings.HostType = ServerSettings.HostingOption.SelfHosted;
			// No app ID is sent to the self-hosted master; the version string matches the cloud
			// branch.
			PhotonNetwork.ConnectToMaster(HotspotAddress, 5055, String.Empty, "1.0");
		 	// Clearing AutoConnect stops retries here; only OnConnect or a valid saved login sets
		 	// it again.
		 	AutoConnect = false;
		}
	}
	
	private void OnApplicationQuit()
	{
		Debug.Log("OnApplicationQuit");
		
		// Reports leaving through a web RPC with an empty name, then flushes outgoing commands so
		// the message goes out before the disconnect below.
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("Type", "LeftLobby");
		parameters.Add("Nickname", PhotonNetwork.player.name);
		PhotonNetwork.WebRpc(String.Empty,parameters);
		
		PhotonNetwork.networkingPeer.SendOutgoingCommands();
		while (PhotonNetwork.BackgroundTimeout < 0.005f)
		{
		}
		// Marks the app as quitting and stops the ack thread before disconnecting.
		PhotonHandler.AppQuits = true;
		PhotonHandler.StopFallbackSendAckThread();
		PhotonNetwork.Disconnect();
	}
	
	public override void OnConnectedToMaster()
	{
		// Clearing the flag lets a later CheckAndAuthentificate use the saved file again.
		autoConnectError = false;
		transform.GetChild(0).gameObject.SetActive(false);
		
		// The nickname sent in the JoinedLobby and LeftLobby web RPCs is taken from here.
		PhotonNetwork.player.name = UserName;
		// The CastAR viewer loads the first metaverse and build scene 1 unless an auto-load scene
		// is configured; other viewers go home and show the list instead.
		if(VALNODEXConfigManager.Instance.viewerType == ViewerType.CastAR)
		{
			if(VALNODEXConfigManager.Instance.autoLoadInfos.on)
			{
				VALNODEXMetaverseManager.Instance.SelectMetaverse(VALNODEXConfigManager.Instance.autoLoadInfos.SceneName);
				PhotonNetwork.LoadLevel(VALNODEXConfigManager.Instance.autoLoadInfos.SceneName);
			}
			else
			{
				VALNODEXMetaverseManager.Instance.SelectMetaverse(0);
				PhotonNetwork.LoadLevel(1);
			}
		}
		else
		{
			//charger le lobby
			if(VALNODEXConfigManager.Instance.autoLoadInfos.on)
			{
				VALNODEXMetaverseManager.Instance.SelectMetaverse(VALNODEXConfigManager.Instance.autoLoadInfos.SceneName);
				PhotonNetwork.LoadLevel(VALNODEXConfigManager.Instance.autoLoadInfos.SceneName);
			}
			else
			{
				VALNODEXMetaverseManager.Instance.ConnectToHome();
				StartingPanel.gameObject.SetActive(false);
				nucleusInfo.gameObject.SetActive(true);
				metaverseList.gameObject.SetActive(true);
			
				metaverseList.OnCreateList();
			}
		}
	}
	
	public override void OnJoinedLobby() 
	{
		// Same message shape as on quit, with Type JoinedLobby; any reply arrives in
		// OnWebRpcResponse.
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("Type", "JoinedLobby");
		parameters.Add("Nickname", PhotonNetwork.player.name);
		PhotonNetwork.WebRpc(String.Empty,parameters);
	}
	
	// When you leave the main lobby or create new room
	public override void OnLeftLobby ()
	{
	}
	
	public override void OnReceivedRoomListUpdate()
	{
		metaverseList.Refresh();
	}
	
	public override void OnWebRpcResponse(OperationResponse operationResponse)
	{
		Debug.Log("WebRpcResponse. Response: " + operationResponse.ToStringFull());

		// A nonzero operation code means the call itself failed; the result code carried inside is
		// checked separately below.
		if (operationResponse.ReturnCode != 0)
		{
			Debug.Log("WebRpcResponse. Response: " + operationResponse.ToStringFull());

			return;
		}

		WebRpcResponse webRpcResult = new WebRpcResponse(operationResponse);
		if (webRpcResult.ReturnCode != 0)
		{
			Debug.Log("WebRPC '" + webRpcResult.Name + "' WebRpcResponse Error: " + webRpcResult.ReturnCode + " Message: " + webRpcResult.DebugMessage);
			return;
		}

		Dictionary<string, object> results = webRpcResult.Parameters;
		if (results != null)
		{

			Debug.Log("Update userlist");
					
			// Replies must carry a Type key, since the dictionary indexer throws otherwise; only
			// UpdateRoomList is acted on.
			if(results["Type"].ToString() == "UpdateRoomList")
			{
				// A UserList that is not enumerable yields an empty list, which still activates
				// the info panel.
				IEnumerable userArray = results["UserList"] as IEnumerable;
				List<string> usersList = new List<string>();
				if (userArray != null)
				{
					foreach (object item in userArray)
					{
						usersList.Add(item.ToString());
						Debug.Log(item.ToString());
					}
				}
				metaverseInfo.gameObject.SetActive(true);
				metaverseInfo.SetUserList(usersList);
			}
			
			
		}
	}
	
	public override void OnCustomAuthenticationResponse(Dictionary<string, object> data)
	{
		Debug.Log("OnCusOnCustomAuthenticationResponse. data: " + data.ToStringFull());
		if(data.ContainsKey("AvatarLogo"))
		{
			// The avatar logo returned by the authentication service is kept in the local player's
			// custom properties.
			PhotonNetwork.player.customProperties.Add("AvatarLogo", data["AvatarLogo"]);
		}
	}
	
	public override void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		Debug.LogError("Cause: " + cause);
	}
	
	
	public override void OnCustomAuthenticationFailed(string debugMessage)
	{
		Debug.Log(debugMessage);
		// Setting the flag first makes CheckAndAuthentificate skip the saved file and reopen
		// manual entry.
		autoConnectError = true;
		CheckAndAuthentificate();
		// The manual login's texts above replace the error the panel may have shown first: show it again.
		StartingPanel.OnCustomAuthenticationFailed(debugMessage);
	}
	
	private void OnLanguageChanged(LanguageManager languageManager)
	{
	}
    
	private void CheckAndAuthentificate()
	{
		try
		{          
            string fullName = Path.Combine(Application.persistentDataPath, ConnectSettingFilename);
            ConnectSettingFileInfo = new FileInfo(fullName);
			// With no file, or after a failed login, manual entry is shown and the file is opened
			// for writing at once, which empties any saved credentials until OnConnect writes new
			// ones.
			if (!ConnectSettingFileInfo.Exists || autoConnectError)
			{
				Debug.Log("NUCLEUS First launch");
				StartingPanel.SetToManualConnexion(LanguageManager.Instance.GetTextValue("Home.ConTitleFirst"), LanguageManager.Instance.GetTextValue("Home.ConCommentFirst"));
				ConnectSettingFileWriter = ConnectSettingFileInfo.CreateText();
            }
            else
            {
            	Debug.Log("NUCLEUS auto identification");
				ConnectSettingFileReader = ConnectSettingFileInfo.OpenText();
				// ReadLine returns null at end of file, so a file with fewer than two lines takes
				// the null branch below.
				UserName = ConnectSettingFileReader.ReadLine();
				PassWord = ConnectSettingFileReader.ReadLine();
				ConnectSettingFileReader.Close();
				
				// Armed here and turned off again below when the saved values are unusable.
				ConnectInUpdate = true;
				AutoConnect = true;
				
				if(UserName == null || PassWord == null)
				{
					StartingPanel.SetToManualConnexion(LanguageManager.Instance.GetTextValue("Home.ConTitle"), LanguageManager.Instance.GetTextValue("Home.ConCommentError"));
					ConnectInUpdate = false;
					AutoConnect = false;
					
				}
				else if(UserName.Length < 3 || PassWord.Length < 5 )
				{
					// Same minimums as verifCanConnect: 3 characters for the name and 5 for the
					// password, so a saved name of "ab" falls back to manual entry.
					StartingPanel.SetToManualConnexion(LanguageManager.Instance.GetTextValue("Home.ConTitle"), LanguageManager.Instance.GetTextValue("Home.ConCommentError"));
					ConnectInUpdate = false;
					AutoConnect = false;
				}
				else
				{
					// The flags stay on, so the next Update connects with the saved credentials.
					StartingPanel.SetToAutoConnexion(LanguageManager.Instance.GetTextValue("Home.ConTitle"), LanguageManager.Instance.GetTextValue("Home.ConCommentConnecting"));
				}
            }
		}
		catch (Exception e)
		{
			// Any IO error is only written to the console, and the panel keeps whatever state it
			// had.
			Console.WriteLine("{0}\n", e.Message);
		}
	}

	public void OnSubmitUserName(string userName)
	{
		UserName = userName;
		Debug.Log("submitted: " + UserName);
		verifCanConnect();
	}
	public void OnSubmitPassWord(string passWord)
	{
		PassWord = passWord;
		Debug.Log("submitted: password");
		verifCanConnect();
	}
	
	private void verifCanConnect()
	{
		// For example, name "bob" (3) with password "abcd" (4) leaves the button disabled; one
		// more password character enables it.
		if (UserName != null && PassWord !=null && UserName.Length >= 3 && PassWord.Length >= 5)
		{
			ConnectButton.interactable = true;
		}
		else
		{
			ConnectButton.interactable = false;
		}
	}
	
	public void OnConnect()
	{
		Debug.Log("OnConnect clicked");
		// Credentials are saved only when both are non-empty, but the flags are re-armed either
		// way, so Update connects with whatever values are set.
		if (UserName != String.Empty && UserName!=null && PassWord != String.Empty && PassWord !=null)
		{
			if(ConnectSettingFileWriter == null)
			{
				// A writer already exists after a manual-entry prompt; otherwise the file is
				// created, and emptied, here.
				ConnectSettingFileWriter = ConnectSettingFileInfo.CreateText();
			}
			ConnectSettingFileWriter.WriteLine(UserName);
			ConnectSettingFileWriter.WriteLine(PassWord);
			ConnectSettingFileWriter.Close();
			// Nulled so a later OnConnect opens a fresh writer instead of reusing the closed one.
			ConnectSettingFileWriter = null;
		}
		
		ConnectInUpdate = true;
		AutoConnect = true;
	}

}
