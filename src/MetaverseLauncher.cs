/*
 * Sets up a networked session in a metaverse scene. Start goes back to scene 0 if the metaverse
 * manager singleton is absent. Otherwise it gathers spawn spots and views from two named
 * containers, caches the config and asks the manager to connect. When Photon reports the room
 * joined, the camera, selectors, actor, UI and portals are built in that order, and then an
 * actor-spawned event is published. The camera and selector come first because the actor step
 * parents the camera to the actor and reads InputSelectors[0]. Prefab choice depends on the
 * configured actor and viewer types.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UnityEngine.VR;
using UnityStandardAssets.CrossPlatformInput;
using PrideRel;
using Photon;
using UniRx;

public class MetaverseLauncher : PunBehaviour {
    //PRIVATE MEMBERS -------------------------------------------------------
    private VALNODEXResourceManager ResourceMgr;
    /// <summary>
    /// Public, but Start rebuilds it from the children of LocationListContainer in child order, so
    /// values set in the inspector are replaced.
    /// </summary>
    public GameObject[] actorSpawnSpots;
    /// <summary>
    /// Filled in Start from ViewListContainer's children. InstantiateActor indexes it with the same
    /// index as the spawn spot.
    /// </summary>
    private GameObject[] MetaverseViews;
    private VALNODEXConfigManager Config;

    /// <summary>
    /// Spawned through PhotonNetwork in InstantiateActor. It stays null for third-person DesktopAR,
    /// where no actor is made.
    /// </summary>
    private GameObject _actorInstance = null;
    /// <summary>
    /// Camera rig loaded from Resources by InstantiateCamera and, in most branches, later parented
    /// to the actor.
    /// </summary>
    private GameObject _cameraInstance = null;

    private GameObject _editorInstance = null;

    private GameObject _oceanInstance = null;

	//METHODS--------------------------------------------------------------

	public void Awake () {
		//load editor
		_editorInstance = GameObject.Find("VALNODEXPanelManager");
	}

    public void Start () {

		// Without the metaverse manager singleton, loads build index 0 and returns, so nothing
		// below runs and no connection is attempted.
		if(VALNODEXMetaverseManager.Instance == null) {
			SceneManager.LoadScene(0);
			return;
		}

        ResourceMgr = VALNODEXResourceManager.Instance;

        GameObject LocationContainer = GameObject.Find("LocationListContainer");
        // The config's StartIndex and EndIndex index into this child order when InstantiateActor
        // picks a spot.
        actorSpawnSpots = new GameObject[LocationContainer.transform.childCount];
        for (int i = 0; i < LocationContainer.transform.childCount; i++)
        {
            actorSpawnSpots[i] = LocationContainer.transform.GetChild(i).gameObject;
        }
        if(actorSpawnSpots == null)
        {
            Debug.LogError("No Actor spawn location list !");
        }


        GameObject ViewlistContainer = GameObject.Find("ViewListContainer");
        MetaverseViews = new GameObject[ViewlistContainer.transform.childCount];
        for (int i = 0; i < ViewlistContainer.transform.childCount; i++)
        {
            MetaverseViews[i] = ViewlistContainer.transform.GetChild(i).gameObject;
        }
        if (MetaverseViews == null)
        {
            Debug.LogError("No Actor spawn view list !");
        }


        // Cached before the connect call; the Photon callbacks below all read it.
        Config = VALNODEXConfigManager.Instance;


		VALNODEXMetaverseManager.Instance.ConnectToSelectedMetaverse();
	}

	///////////////////////
	// PHOTON OVERRIDDEN //
	///////////////////////
	//======= ON JOINED ROOM =======//
	public override void OnJoinedRoom() {
		//Instanciate Prefabs

		//------------Nucleus Framework Objects----------------//
		InstantiateCamera();
		// Runs after the camera exists. The first-person selector targets the rig's child Camera,
		// and the third-person one targets Camera.main.
		InstantiateSelectors();
		
		//------------Local Display and Stuffs-----------------//
		//Instanciate Decor
		InstantiateDecor();
		//Instanciate Actor
		InstantiateActor();
		//Instanciate UI
		InstantiateUI();

		// Portal controllers are initialised after the actor and camera are in place.
		InstantiatePrimitives();

        // Goes through UniRx's MessageBroker, so any subscriber to ValnodexEventActorSpawned
        // receives the local player name once setup has run.
        MessageBroker.Default.Publish(new PrideRel.ValnodexEventActorSpawned() { ActorName = PhotonNetwork.playerName });

	}

	//COnnection Events
	public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer) {
		Debug.Log("OnPhotonPlayerConnected: " + newPlayer.NickName);

		if(Config.actorType == ActorType.ThirdPerson) {
			// The presenter panel is looked up by path under the camera rig. If it is absent, the
			// refresh below is skipped.
			Transform presenterPanel = _cameraInstance.transform.FindChild("DummyRotation/Camera_middle/PresenterFlatMode");

			Debug.Log("_cameraInstance: " + _cameraInstance);

			// Each list is first rebuilt with OnCreateList and then refreshed.
			if(presenterPanel != null) {
				Debug.Log("OnPhotonPlayerConnected(PhotonPlayer newPlayer): " + newPlayer);
				//Update Actor List
				presenterPanel.gameObject.GetComponentInChildren<ActorsList>().OnCreateList();
				//Update Views List
				presenterPanel.gameObject.GetComponentInChildren<ViewsList>().OnCreateList();
				//Update Actor List
				presenterPanel.gameObject.GetComponentInChildren<ActorsList>().Refresh();
				//Update Views List
				presenterPanel.gameObject.GetComponentInChildren<ViewsList>().Refresh();
			}

		}
	}

	public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
		Debug.Log("OnPhotonPlayerDisconnected: " + otherPlayer.NickName);
		// Compares nicknames only. On a match with the local player, sends a web RPC with an empty
		// name and a table holding Type LeftLobby and that nickname.
		if(otherPlayer.NickName == PhotonNetwork.player.NickName) {
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("Type", "LeftLobby");
			param.Add("Nickname", PhotonNetwork.player.NickName);
			PhotonNetwork.WebRpc(string.Empty, param);
		}


		// On disconnect the lists are only refreshed, not rebuilt as on connect.
		if(Config.actorType == ActorType.ThirdPerson) {
			Transform presenterPanel = _cameraInstance.transform.FindChild("DummyRotation/Camera_middle/PresenterFlatMode");
			if(presenterPanel != null) {
				//Update Actor List
				presenterPanel.gameObject.GetComponentInChildren<ActorsList>().Refresh();
				//Update Views List
				presenterPanel.gameObject.GetComponentInChildren<ViewsList>().Refresh();
			}
		}
	}

	public override void OnDisconnectedFromPhoton() {
		//Go offline
		Debug.Log("!!!DISCONNECTED!!!");
		// Switches Photon to offline mode and builds a new camera rig; _cameraInstance then refers
		// to the new rig.
		PhotonNetwork.offlineMode = true;
		InstantiateCamera();
	}

	#region Instantiate Objects
	private void InstantiateCamera() {
		// An actor and viewer pair that matches no branch leaves _cameraInstance unchanged. The
		// rig has no parent yet, so a zero localPosition puts it at the world origin.
		if(Config.actorType == ActorType.ThirdPerson) {
			if(Config.viewerType == ViewerType.DesktopClassic) {
				Object cameraPrefab = Resources.Load("Actors/ActorCamera3P");
				_cameraInstance =	(GameObject)Instantiate(cameraPrefab);
				Vector3 camerPos = new Vector3(0.0f, 0.0f, 0.0f);
				_cameraInstance.transform.localPosition = camerPos;
			} else if (Config.viewerType == ViewerType.CastAR) {
                Object castARCameraPrefab = Resources.Load("Actors/ActorCameraCastAR");
                _cameraInstance = (GameObject)Instantiate(castARCameraPrefab);
                Vector3 castPos = new Vector3(0.0f, 0.0f, 0.0f);
                _cameraInstance.transform.localPosition = castPos;
                Debug.Log("METAVERSE_LAUNCHER: " + _cameraInstance);
            } else if(Config.viewerType == ViewerType.DesktopAR) {
				// The AR rig keeps its prefab position, and VR rendering is turned off for this
				// viewer.
				Object arCameraPrefab = Resources.Load("Actors/ActorCameraAR");
				_cameraInstance =	(GameObject)Instantiate(arCameraPrefab);
				VRSettings.enabled = false;
				Debug.Log("INSTANCING CAMERA: ActorCameraAR");
			}
		} else if(Config.actorType == ActorType.FirstPerson) {
			if(Config.viewerType == ViewerType.MobileVR) {
				Object cameraPrefab = Resources.Load("Actors/ActorCameraDive");
				_cameraInstance =	(GameObject)Instantiate(cameraPrefab);
				Vector3 camerPos = new Vector3(0.0f, 0.0f, 0.0f);
				_cameraInstance.transform.localPosition = camerPos;
			} else
			if(Config.viewerType == ViewerType.Oculus ||
			   Config.viewerType == ViewerType.OculusMobile) {
				// Oculus and OculusMobile share one prefab.
				Object cameraPrefab = Resources.Load("Actors/ActorCameraOculus");
				_cameraInstance =	(GameObject)Instantiate(cameraPrefab);
				Vector3 camerPos = new Vector3(0.0f, 0.0f, 0.0f);
				_cameraInstance.transform.localPosition = camerPos;
			} else
			if(Config.viewerType == ViewerType.Vive) {
				Object cameraPrefab = Resources.Load("Actors/ActorCameraVive");
				_cameraInstance =	(GameObject)Instantiate(cameraPrefab);
				Vector3 camerPos = new Vector3(0.0f, 0.0f, 0.0f);
				_cameraInstance.transform.localPosition = camerPos;
			} else
			if(Config.viewerType == ViewerType.DesktopClassic) {
				Object cameraPrefab = Resources.Load("Actors/ActorCamera1P");
				_cameraInstance =	(GameObject)Instantiate(cameraPrefab);
				Vector3 camerPos = new Vector3(0.0f, 0.0f, 0.0f);
				_cameraInstance.transform.localPosition = camerPos;
			}
		}
	}
	private void InstantiateSelectors() {

		// Registers at most one selector with the canvas input module; InstantiateActor later
		// reads it back as InputSelectors[0]. Vive registers none here; its right hand selector is
		// registered while the actor is built.
		if(Config.actorType == ActorType.FirstPerson) {

			if(Config.viewerType == ViewerType.Vive) {
			} else {
				VALNODEXSelectorCameraLookAt newSelector = new VALNODEXSelectorCameraLookAt();
				newSelector.SelectorGameObject = _cameraInstance.GetComponentInChildren<Camera>().gameObject;
                VALNODEXCanvasInputModule.Instance.RegisterSelector(newSelector);

                // Asks the current EventSystem to refresh its list of input modules after the
                // selector is added.
                EventSystem.current.UpdateModules();
			}
		} else if(Config.actorType == ActorType.ThirdPerson) {
			//Option canceled if user connected on mobile
			if(Config.viewerType == ViewerType.DesktopClassic ||
			   Config.viewerType == ViewerType.DesktopAR) {
				// Other third-person viewers, CastAR among them, get no mouse selector.
				VALNODEXSelectorMouse newSelector = new VALNODEXSelectorMouse();
				newSelector.UseCursorSprite = false;
				// Uses Camera.main, the camera tagged MainCamera, rather than the _cameraInstance
				// field.
				newSelector.SelectorGameObject = Camera.main.gameObject;
                VALNODEXCanvasInputModule.Instance.RegisterSelector(newSelector);

                EventSystem.current.UpdateModules();
			}
		}
	}

	private void InstantiateDecor() {
	}
	
	private void InstantiateActor() {
		
		GameObject ConnectionView;
		GameObject SpawnView;
		// Picks the spawn spot (ConnectionView) and the view (SpawnView) according to the spawn
		// mode.
		if(VALNODEXConfigManager.Instance.spawnInfos.spawnMode == SpawnMode.Random) {
			// Random.Range with ints excludes the upper bound, so it is one past EndIndex, at most the
			// spot count; a StartIndex above the clamped end returns the start.
			ConnectionView = actorSpawnSpots[UnityEngine.Random.Range(Mathf.Max(0, VALNODEXConfigManager.Instance.spawnInfos.StartIndex), Mathf.Min(actorSpawnSpots.Length, VALNODEXConfigManager.Instance.spawnInfos.EndIndex + 1))];
			SpawnView = MetaverseViews[UnityEngine.Random.Range(Mathf.Max(0, VALNODEXConfigManager.Instance.spawnInfos.StartIndex), Mathf.Min(actorSpawnSpots.Length, VALNODEXConfigManager.Instance.spawnInfos.EndIndex + 1))];
		} else if(VALNODEXConfigManager.Instance.spawnInfos.spawnMode == SpawnMode.Point) {
			// Point mode clamps StartIndex to the last spot: with 5 spots and StartIndex 9, the
			// index is 4.
			ConnectionView = actorSpawnSpots[Mathf.Min(actorSpawnSpots.Length - 1, VALNODEXConfigManager.Instance.spawnInfos.StartIndex)];
			SpawnView = MetaverseViews[Mathf.Min(actorSpawnSpots.Length - 1, VALNODEXConfigManager.Instance.spawnInfos.StartIndex)];
		} else {
			// Any other spawn mode uses the first spot and the first view.
			ConnectionView = actorSpawnSpots[0];
			SpawnView = MetaverseViews[0];
		}




		if(Config.actorType == ActorType.ThirdPerson) {
			
			// DesktopAR creates no actor, so _actorInstance stays null and InstantiateUI passes
			// null on.
			if(Config.viewerType == ViewerType.DesktopAR) {
			} else {
				Vector3 spawnSpot = ConnectionView.transform.position;
				
				spawnSpot.y = 0.0f;
				
				if(Config.viewerType == ViewerType.DesktopClassic) {

					Vector3 camerPos = new Vector3(0.0f, 0.0f, 0.0f);

					//set Views
					ViewProperties viewProperties = SpawnView.GetComponent<ViewProperties>();
					// The view supplies three values: the local position of Camera_middle, the
					// up/down angle for the rig's dummy rotation, and the actor's left/right
					// rotation.
					Vector3 cam_height = viewProperties.GetSpotZoom();
					Vector3 objectRotation = viewProperties.GetSpotLeftRightRotation();
					Vector3 cam_angle = viewProperties.GetSpotUpDownRotation();

					// The actor is placed at the view's position, not the spawn spot's, in Photon
					// group 0.
					_actorInstance = PhotonNetwork.Instantiate(
						"Actors/ActorBase3P", 
						SpawnView.transform.position, 
						Quaternion.identity,
						0);
					
					// With worldPositionStays false, the rig keeps its local values under the
					// actor, and its local position is then set to zero.
					_cameraInstance.transform.SetParent(_actorInstance.gameObject.transform, false);

					_cameraInstance.transform.localPosition = camerPos;



					_cameraInstance.GetComponent<VALNODEXCamera3P>().SetTarget(_actorInstance);
					_cameraInstance.GetComponent<VALNODEXCamera3P>().dummyRotation.gameObject.transform.localEulerAngles = cam_angle;
					_cameraInstance.transform.FindChild("DummyRotation/Camera_middle").localPosition = cam_height;
					_actorInstance.transform.localEulerAngles = objectRotation;

					// Gives the actor's state machine the selector at index 0 of the input module;
					// for this viewer that is the mouse selector registered in
					// InstantiateSelectors.
					_actorInstance.GetComponentInChildren<SelectorStateMachine>().SelectorController = VALNODEXCanvasInputModule.Instance.InputSelectors[0];

				} else if(Config.viewerType == ViewerType.CastAR) {
                    Vector3 camerPos = new Vector3(0.0f, -10.0f, 0.0f);

                    Vector3 shared_left = new Vector3(-5.0f, 0.0f, -10.0f);
                    // CastAR ignores the chosen spot and view. The actor sits at (-5, 0, -10),
                    // turned 182 degrees about Y, with the rig 10 units below it.
                    _actorInstance = PhotonNetwork.Instantiate(
                        "Actors/ActorBase3P",
                        shared_left,
                        Quaternion.identity,
                        0);

                    _actorInstance.transform.position = shared_left;

                    _actorInstance.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 182.0f, 0.0f));

                    _cameraInstance.transform.SetParent(_actorInstance.gameObject.transform, false);

                    _cameraInstance.transform.localPosition = camerPos;
                    _cameraInstance.GetComponentInChildren<VALNODEXCameraCastAR>().SetTarget(_actorInstance);
                }
			}
		} else if(Config.actorType == ActorType.FirstPerson) {
			if(Config.viewerType == ViewerType.Vive) {

				//Position the controller on the controllerObject if you use it
				Vector3 headPos = InputTracking.GetLocalPosition(VRNode.Head);
				// Subtracts the tracked head's horizontal offset so the head, not the rig origin,
				// lands over the spawn spot. A head at (0.3, 1.7, -0.2) and a spot at (10, 0, 5)
				// give (9.7, 0, 5.2).
				Vector3 rightOffSet = new Vector3(headPos.x, 0.0f, headPos.z);
				Vector3 newPos = ConnectionView.transform.position - rightOffSet;
				
				//Instanciate the prefab
				_actorInstance = PhotonNetwork.Instantiate(
					"Actors/ActorBaseVive1P", 
					newPos,
					Quaternion.identity,
					0);
				_actorInstance.name = "ActorBaseVive1P";

				_actorInstance.GetComponent<Rigidbody>().useGravity = true;
				_actorInstance.GetComponent<Rigidbody>().isKinematic = false;
				_actorInstance.GetComponent<VALNODEXActorControllerVive>().enabled = true;

				VALNODEXSelectorHand leftHandSelector = new VALNODEXSelectorHand();
				leftHandSelector.UseCursorSprite = false;

				VALNODEXSelectorHand rightHandSelector = new VALNODEXSelectorHand();

				GameObject leftSelectorTarget = _actorInstance.transform.FindChild("ActorAvatar/LeftHandTarget").gameObject;
                
				leftHandSelector.SelectorGameObject = leftSelectorTarget;
				Debug.Log("LeftHandTarget: " + leftSelectorTarget);
				
				GameObject rightSelectorTarget = _actorInstance.transform.FindChild("ActorAvatar/RightHandTarget").gameObject;
				rightHandSelector.SelectorGameObject = rightSelectorTarget;

				// Only the owner of the PhotonView wires the SteamVR controllers to the hand and
				// head targets. The owner also registers the right hand selector, which the right
				// target's state machine then reads back as InputSelectors[0].
				if(_actorInstance.GetComponent<PhotonView>().isMine)
				{
					SteamVR_ControllerManager steamCM = _cameraInstance.GetComponentInChildren<SteamVR_ControllerManager>();

					leftHandSelector.hand = steamCM.left.GetComponent<NewtonVR.VALNODEXHand>();
					rightHandSelector.hand = steamCM.right.GetComponent<NewtonVR.VALNODEXHand>();

					leftSelectorTarget.GetComponent<DynamicPositionRotation>().ControllerObject = steamCM.left;
					rightSelectorTarget.GetComponent<DynamicPositionRotation>().ControllerObject = steamCM.right;

					GameObject headSelectorTarget = _actorInstance.transform.FindChild("ActorAvatar/HeadTarget").gameObject;
					headSelectorTarget.GetComponent<DynamicPositionRotation>().ControllerObject = NewtonVR.VALNODEXPlayer.Instance.Head.gameObject;
					
					VALNODEXCanvasInputModule.Instance.RegisterSelector(rightHandSelector);
				
					rightSelectorTarget.transform.FindChild("SelectorPlacer/InteractionSelectorRight").GetComponent<SelectorStateMachine>().SelectorController = VALNODEXCanvasInputModule.Instance.InputSelectors[0];

					EventSystem.current.UpdateModules();
				} 




                _cameraInstance.transform.SetParent(_actorInstance.gameObject.transform, false);
				// Set after parenting, so the rig sits 0.9 below the actor's origin.
				_cameraInstance.transform.localPosition = new Vector3(0.0f, -0.9f, 0.0f);
				
				if(_cameraInstance.GetComponent<VALNODEXCameraVive>() != null) {
					_cameraInstance.GetComponent<VALNODEXCameraVive>().SetTarget(_actorInstance);
				}

			} else {
				
				// Non-Vive first person spawns at the spawn spot itself, with gravity and the
				// first-person controller turned on.
				_actorInstance = PhotonNetwork.Instantiate(
					"Actors/ActorBase1P", 
					ConnectionView.transform.position,
					Quaternion.identity,
					0);
				

				_actorInstance.GetComponent<Rigidbody>().useGravity = true;
				_actorInstance.GetComponent<Rigidbody>().isKinematic = false;
				_actorInstance.GetComponent<VALNODEXActorController1P>().enabled = true;

				_actorInstance.GetComponentInChildren<SelectorStateMachine>().SelectorController = VALNODEXCanvasInputModule.Instance.InputSelectors[0];
			}
		

			// Parents the rig according to the viewer type. Vive was parented above and matches
			// none of these branches.
			if(Config.viewerType == ViewerType.MobileVR) {

				_cameraInstance.transform.SetParent(_actorInstance.gameObject.transform, false);
				
				if(_cameraInstance.GetComponent<VALNODEXCameraDive>() != null) {
					_cameraInstance.GetComponent<VALNODEXCameraDive>().SetTarget(_actorInstance);
				}

			} else if(Config.viewerType == ViewerType.Oculus ||
			          Config.viewerType == ViewerType.OculusMobile) {
				
				_cameraInstance.transform.SetParent(_actorInstance.gameObject.transform, false);
				
				_cameraInstance.GetComponent<VALNODEXCameraOculus>().SetTarget(_actorInstance);

			} else if(Config.viewerType == ViewerType.DesktopClassic) {
				
				_cameraInstance.transform.SetParent(_actorInstance.gameObject.transform, false);
				
				_cameraInstance.GetComponent<VALNODEXCamera1P>().SetTarget(_actorInstance);
			}

		}
	}

	private void InstantiateUI () {
		GameObject.Find("BtnClickSound").GetComponent<AudioSource>().enabled = true;
		
		
		// Points every active canvas at Camera.main, so they use the main camera present after the
		// rig was created.
		Canvas[] allCanvases = UnityEngine.Object.FindObjectsOfType<Canvas>();
		foreach(Canvas canvas in allCanvases)
			canvas.worldCamera = Camera.main;
		
		// Runs after InstantiateActor, so the panel manager receives the spawned actor, or null
		// for DesktopAR.
		VALNODEXPanelManager.Instance.SetActorObject(_actorInstance);
	}
	
	private void InstantiatePrimitives() {

		// Initialises every active portal controller found in the scene.
		LaZoneOcclusionPortalsController[] portalsControllers = UnityEngine.Object.FindObjectsOfType<LaZoneOcclusionPortalsController>();
		foreach(LaZoneOcclusionPortalsController portalsController in portalsControllers)
			portalsController.Init ();
	}
	#endregion
}
