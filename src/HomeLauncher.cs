/*
 * Builds the local player's camera, input selectors, networked avatar and UI links according to
 * the actor and viewer types in VALNODEXConfigManager. At Start it creates a camera prefab and
 * registers selectors that read from that camera, so the home scene is usable before any room is
 * joined. When Photon reports a joined room whose name lacks "Home" and the client is online, it
 * spawns the avatar through PhotonNetwork, moves the camera under it, points the UI canvases at
 * the main camera and hides the home scene objects. _cameraInstance is shared by every step, and
 * the later steps expect it to exist.
 */
using PrideRel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.VR;

public class HomeLauncher : Photon.PunBehaviour{
	/// <summary>
	/// Both are found in Awake by name among the root's direct children, and Awake expects both to
	/// exist.
	/// </summary>
	GameObject homeObject;
	GameObject homePanelsObject;
	VALNODEXConfigManager Config;
	/// <summary>
	/// _actorInstance is set only in OnJoinedRoom. _cameraInstance is set in Start and stays null
	/// when the actor/viewer pair matches no branch of InstantiateCamera.
	/// </summary>
	GameObject _actorInstance;
	GameObject _cameraInstance;

	

	/// <summary>
	/// The first read of VALNODEXConfigManager.Instance runs its constructor, which reads or writes
	/// the ini file.
	/// </summary>
	public void Awake ()
	{
		homeObject = transform.root.FindChild( "ValnodexHome" ).gameObject;
		homePanelsObject = transform.root.FindChild( "HomePanels" ).gameObject;
		Config = VALNODEXConfigManager.Instance;
	}

	/// <summary>
	/// The camera must come first, because InstantiateSelectors looks up components under
	/// _cameraInstance.
	/// </summary>
	public void Start ()
	{
		InstantiateCamera ();
		InstantiateSelectors ();
	}

	public override void OnJoinedRoom ()
	{
		// Rooms whose name contains "Home" (case-sensitive), and any offline-mode session, keep
		// the home scene and spawn no avatar.
		if ( (!PhotonNetwork.room.Name.Contains("Home") ) && !PhotonNetwork.offlineMode )
		{
			InstantiateActor();
			InstantiateUI();

			// The home objects are hidden only after the actor and UI have been set up.
			homeObject.SetActive( false );
			homePanelsObject.SetActive( false );
		}
	}

	public override void OnPhotonPlayerConnected ( PhotonPlayer newPlayer )
	{
		Debug.Log( "OnPhotonPlayerConnected: " + newPlayer.NickName );
	}

	public override void OnPhotonPlayerDisconnected ( PhotonPlayer otherPlayer )
	{
		Debug.Log( "OnPhotonPlayerDisconnected: " + otherPlayer.name );
		// Only the third-person setup has these lists under the camera. They are refreshed after a
		// player leaves so they can rebuild their entries.
		if ( Config.actorType == ActorType.ThirdPerson )
		{
			Transform aRefreshable = _cameraInstance.transform.FindChild( "DummyRotation/Camera_middle/PresenterFlatMode" );

			if ( aRefreshable != null )
			{
				aRefreshable.gameObject.GetComponentInChildren<ActorsList>().Refresh();
				aRefreshable.gameObject.GetComponentInChildren<ViewsList>().Refresh();
			}
		}
	}

	/// <summary>
	/// Loads a camera prefab from Resources for one of these actor/viewer pairs: ThirdPerson with
	/// DesktopClassic or CastAR, or FirstPerson with MobileVR, Oculus, OculusMobile, Vive or
	/// DesktopClassic. Any other pair creates nothing.
	/// </summary>
	private void InstantiateCamera ()
	{
		if ( Config.actorType == ActorType.ThirdPerson )
		{
			if ( Config.viewerType == ViewerType.DesktopClassic )
			{
				Object thirdPersonCameraPrefab = Resources.Load( "Actors/ActorCamera3P" );

				_cameraInstance = (GameObject)Instantiate( thirdPersonCameraPrefab );

				Vector3 aNewCameraPos = new Vector3( 0.0f, 0.0f, 0.0f );

				_cameraInstance.transform.localPosition = aNewCameraPos;
			}
			else if ( Config.viewerType == ViewerType.CastAR )
			{
				Object castARCameraPrefab = Resources.Load( "Actors/ActorCameraCastAR" );

				_cameraInstance = (GameObject)Instantiate( castARCameraPrefab );
			}
		}
		else if ( Config.actorType == ActorType.FirstPerson )
		{
			if ( Config.viewerType == ViewerType.MobileVR )
			{
				Object firstPersonCameraPrefab = Resources.Load( "Actors/ActorCameraDive" );

				_cameraInstance = (GameObject)Instantiate( firstPersonCameraPrefab );

				Vector3 aNewCameraPos = new Vector3( 0.0f, 0.0f, 0.0f );

				_cameraInstance.transform.localPosition = aNewCameraPos;
			}
			else if ( Config.viewerType == ViewerType.Oculus || Config.viewerType == ViewerType.OculusMobile )
			{
				var firstPersonCameraPrefab = Resources.Load( "Actors/ActorCameraOculus" );

				_cameraInstance = (GameObject)Instantiate( firstPersonCameraPrefab );

				Vector3 aNewCameraPos = new Vector3( 0.0f, 0.0f, 0.0f );

				_cameraInstance.transform.localPosition = aNewCameraPos;
			}
			else if ( Config.viewerType == ViewerType.Vive )
			{
				Debug.Log( "VR enabled: " + VRSettings.enabled );
				Debug.Log( "VR active: " + VRSettings.isDeviceActive );
				Debug.Log( "VR Device: " + VRSettings.loadedDeviceName );
				Debug.Log( "VR active: " + VRSettings.isDeviceActive );

				// A render scale above 1 renders the VR eye textures larger than native. It is set
				// before the Vive camera prefab is instantiated.
				VRSettings.renderScale = 1.4F;

				Object firstPersonCameraPrefab = Resources.Load( "Actors/ActorCameraVive" );

				_cameraInstance = (GameObject)Instantiate( firstPersonCameraPrefab );

				Vector3 aNewCameraPos = new Vector3( 0.0f, -1.75f, 0.0f );

				_cameraInstance.transform.localPosition = aNewCameraPos;
			}
			else if ( Config.viewerType == ViewerType.DesktopClassic )
			{
				Object firstPersonCameraPrefab = Resources.Load( "Actors/ActorCamera1P" );

				_cameraInstance = (GameObject)Instantiate( firstPersonCameraPrefab );

				Vector3 aNewCameraPos = new Vector3( 0.0f, 0.0f, 0.0f );

				_cameraInstance.transform.localPosition = aNewCameraPos;
			}
		}

		// Passing false as worldPositionStays keeps the localPosition set above relative to
		// RootHome, so the Vive offset of -1.75 on y is measured from RootHome's origin.
		if ( _cameraInstance != null )
			_cameraInstance.transform.SetParent( GameObject.Find( "RootHome" ).transform, false );
	}

	/// <summary>
	/// Registers the selectors that drive canvas input. For Vive the left hand is registered before
	/// the right, so InputSelectors[0], which InstantiateActor reads later, is the left hand. Other
	/// first-person viewers get a gaze selector on the first Camera under the camera instance.
	/// Third-person desktop gets a mouse selector. CastAR registers none.
	/// </summary>
	private void InstantiateSelectors ()
	{
		if ( Config.actorType == ActorType.FirstPerson )
		{
			if ( Config.viewerType == ViewerType.Vive )
			{
				VALNODEXSelectorHand aLeftSelector = new VALNODEXSelectorHand();
				VALNODEXSelectorHand aRightSelector = new VALNODEXSelectorHand();

				var aCtrlManager = _cameraInstance.GetComponentInChildren<SteamVR_ControllerManager>();

				Debug.Log( aCtrlManager );
				Debug.Log( aCtrlManager.left );
				Debug.Log( aCtrlManager.right );

				aLeftSelector.SelectorGameObject = aCtrlManager.left;
				aLeftSelector.hand = aCtrlManager.left.GetComponent<NewtonVR.VALNODEXHand>();
				VALNODEXCanvasInputModule.Instance.RegisterSelector( aLeftSelector );

				aRightSelector.SelectorGameObject = aCtrlManager.right;
				aRightSelector.hand = aCtrlManager.right.GetComponent<NewtonVR.VALNODEXHand>();
				VALNODEXCanvasInputModule.Instance.RegisterSelector( aRightSelector );

				// UpdateModules makes the EventSystem re-scan its input modules after the new
				// selectors are registered.
				EventSystem.current.UpdateModules();
			}
			else
			{
				VALNODEXSelectorCameraLookAt aCameraSelector = new VALNODEXSelectorCameraLookAt();

				aCameraSelector.SelectorGameObject = _cameraInstance.GetComponentInChildren<Camera>().gameObject;
				VALNODEXCanvasInputModule.Instance.RegisterSelector( aCameraSelector );

				EventSystem.current.UpdateModules();
			}
		}
		else if ( Config.actorType == ActorType.ThirdPerson )
		{
			if ( Config.viewerType == ViewerType.DesktopClassic )
			{
				VALNODEXSelectorMouse aMouseSelector = new VALNODEXSelectorMouse();

				aMouseSelector.UseCursorSprite = false;
				aMouseSelector.SelectorGameObject = _cameraInstance.GetComponentInChildren<Camera>().gameObject;
				VALNODEXCanvasInputModule.Instance.RegisterSelector( aMouseSelector );

				EventSystem.current.UpdateModules();
			}
		}
	}

	/// <summary>
	/// Called from OnJoinedRoom. The first-person branch and the third-person desktop branch read
	/// InputSelectors[0], so a selector must have been registered by InstantiateSelectors in Start.
	/// </summary>
	private void InstantiateActor ()
	{
		if ( Config.actorType == ActorType.ThirdPerson )
		{
			if ( Config.viewerType == ViewerType.DesktopClassic )
			{
				Vector3 actorNextPos = new Vector3( -20, 0.0f, -17 );
				// PhotonNetwork.Instantiate creates the avatar on every client in the room. The
				// settings below apply only to the copy returned to this client.
				_actorInstance = PhotonNetwork.Instantiate( "Actors/ActorBase3P", actorNextPos, Quaternion.identity, 0 );
				_actorInstance.GetComponentInChildren<SelectorStateMachine>().SelectorController = VALNODEXCanvasInputModule.Instance.InputSelectors[0];
				Vector3 aNewCameraPos = new Vector3( 0, 0.0f, 0.0f );

				Vector3 aNewHeadCameraPos = new Vector3( 0.0f, 0.0f, -25.0f );
				Vector3 cameraLookAt = new Vector3( 0, -37, 0 );

				Vector3 aCameraRotate = new Vector3( 25.0f, 0.0f, 0.0f );

				// SetParent with false keeps local values, so the camera ends at the actor's
				// origin. The head camera is then pushed to local z -25 and the rotation pivot is
				// tilted 25 degrees about x.
				_cameraInstance.transform.SetParent( _actorInstance.gameObject.transform, false );
				_cameraInstance.transform.localPosition = aNewCameraPos;
				_cameraInstance.GetComponent<VALNODEXCamera3P>().SetTarget( _actorInstance );

				_cameraInstance.GetComponent<VALNODEXCamera3P>().dummyRotation.gameObject.transform.localRotation = Quaternion.Euler( aCameraRotate );
				_actorInstance.GetComponent<VALNODEXActorController3P>().ApplyCameraRotations( cameraLookAt );


				_cameraInstance.transform.FindChild( "DummyRotation/Camera_middle" ).localPosition = aNewHeadCameraPos;
			}
			else if ( Config.viewerType == ViewerType.CastAR )
			{
				Vector3 aNewCameraPos = new Vector3( 0.0f, -10.0f, 0.0f );

				Vector3 spawnpos = new Vector3( -5, 0, -10 );
				// The CastAR avatar spawns at (-5, 0, -10), turned 182 degrees about y, and its
				// camera sits 10 units below it in local space.
				_actorInstance = PhotonNetwork.Instantiate( "Actors/ActorBase3P", spawnpos, Quaternion.Euler( new Vector3( 0.0f, 182.0f, 0.0f ) ), 0 );
				_cameraInstance.transform.SetParent( _actorInstance.gameObject.transform, false );
				_cameraInstance.transform.localPosition = aNewCameraPos;
				_cameraInstance.GetComponentInChildren<VALNODEXCameraCastAR>().SetTarget( _actorInstance );
			}
		}
		else if ( Config.actorType == ActorType.FirstPerson )
		{
			// The first-person avatar spawns at the world origin. Gravity, non-kinematic physics
			// and its controller are switched on for this client's copy.
			_actorInstance = PhotonNetwork.Instantiate( "Actors/ActorBase1P", Vector3.zero, Quaternion.identity, 0 );
			_actorInstance.GetComponent<Rigidbody>().useGravity = true;
			_actorInstance.GetComponent<Rigidbody>().isKinematic = false;
			_actorInstance.GetComponent<VALNODEXActorController1P>().enabled = true;
			_actorInstance.GetComponentInChildren<SelectorStateMachine>().SelectorController = VALNODEXCanvasInputModule.Instance.InputSelectors[0];
			if ( Config.viewerType == ViewerType.MobileVR )
			{
				// Assigning transform.parent directly keeps the camera's world position, unlike
				// the SetParent(..., false) calls in the third-person branch.
				_cameraInstance.transform.parent = _actorInstance.gameObject.transform;
				if ( _cameraInstance.GetComponent<VALNODEXCameraDive>() != null )
				{
					_cameraInstance.GetComponent<VALNODEXCameraDive>().SetTarget( _actorInstance );
				}
			}
			else if ( Config.viewerType == ViewerType.Oculus || Config.viewerType == ViewerType.OculusMobile )
			{
				_cameraInstance.transform.parent = _actorInstance.gameObject.transform;
				_cameraInstance.GetComponent<VALNODEXCameraOculus>().SetTarget( _actorInstance );

			}
			else if ( Config.viewerType == ViewerType.Vive )
			{
				_cameraInstance.transform.parent = _actorInstance.gameObject.transform;
			}
			else if ( Config.viewerType == ViewerType.DesktopClassic )
			{
				_cameraInstance.transform.parent = _actorInstance.gameObject.transform;
				_cameraInstance.GetComponent<VALNODEXCamera1P>().SetTarget( _actorInstance );
			}
		}
	}

	/// <summary>
	/// Enables the button click sound, sets worldCamera on every Canvas under the panel manager to
	/// whatever Camera.main returns at this point, and then hands the spawned actor to the panel
	/// manager.
	/// </summary>
	private void InstantiateUI ()
	{
		GameObject.Find( "BtnClickSound" ).GetComponent<AudioSource>().enabled = true;

		Canvas[] aCanvasArray = VALNODEXPanelManager.Instance.GetComponentsInChildren<Canvas>();

		foreach ( Canvas aCanvas in aCanvasArray )
		{
			aCanvas.worldCamera = Camera.main;
		}

		VALNODEXPanelManager.Instance.SetActorObject( _actorInstance );
	}
}
