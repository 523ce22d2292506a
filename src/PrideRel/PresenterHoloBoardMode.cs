/*
 * Shows a board of holo windows and toolbars above the actor's avatar. A selector button press
 * toggles the board, and level-editor selection events store the selected object. Both then call
 * CheckPanelsState, which walks the panel manager's frame panels and opens, closes or marks in use
 * each one by board state and selection. Snap-point calls instead publish WindowChangeStateEvent
 * messages, which OnWindowChangeState (subscribed in Start) applies to the panel tagged with the
 * target name.
 */
using UnityEngine;
using UniRx;
using LE_LevelEditor.Events;

namespace PrideRel
{
    public class PresenterHoloBoardMode : MonoBehaviour
    {

        public static PresenterHoloBoardMode Instance;

        /// <summary>
        /// True while the board is shown; flipped by Update, cleared by CloseAll and
        /// OnSnapPointCloseSelection, set by OnSnapPointOpenSelection.
        /// </summary>
        public bool HoloBoardActive;
        public GameObject actorObject;

        /// <summary>
        /// Null when nothing is selected; CheckPanelsState uses it to choose between the general
        /// tools and the selection tools.
        /// </summary>
        private GameObject m_selectedObject;
        public GameObject SelectedObject
        {
            get { return m_selectedObject; }
            set { m_selectedObject = value; }
        }

        [SerializeField]
        public float m_holoSize = 1.5f;
        public float HoloSize
        {
            get { return m_holoSize; }
            set { m_holoSize = value; }
        }


        private void Awake()
        {
            // A newer board takes over the static reference, and only the older component is
            // destroyed, not its GameObject.
            if (Instance != null)
            {
                Destroy(Instance);
            }
            Instance = this;
        }

        private void Start()
        {
            LE_EventInterface.OnObjectSelectedInScene += OnObjectSelectedInScene;
			SelectedObject = null;

			//Subscribe
			MessageBroker.Default.Receive<WindowChangeStateEvent> ().TakeUntilDestroy (this).Subscribe (OnWindowChangeState);
        }

        private void Update()
        {
            bool toggleHoloBoard = VALNODEXCanvasInputModule.Instance.IsAnySelectorButtonSel1LeftDown();

            // The toggle is ignored with no actor to place the board near, or while the 360 viewer
            // is showing.
            if (toggleHoloBoard && (actorObject != null) && (!VALNODEXPanelManager.Instance.Viewer360Active))
            {
                HoloBoardActive = !HoloBoardActive;
                CheckPanelsState();
            }

        }

		public void CheckPanelsState(){

            // Lifts the board 0.6 units above the avatar, when there is one; actorObject must
            // carry an VALNODEXActorController.
            if (actorObject != null)
            {
                this.transform.position = actorObject.GetComponent<VALNODEXActorController>().ActorAvatar.position + new Vector3(0, 0.6f, 0);
                // Only the avatar's yaw is kept, so the board stays upright; an avatar at (10, 0,
                // 4) facing 90 degrees gives a board at (10, 0.6, 4) turned 90 degrees about y.
                this.transform.rotation = Quaternion.AngleAxis(actorObject.GetComponent<VALNODEXActorController>().ActorAvatar.transform.rotation.eulerAngles.y, Vector3.up);
            }

            foreach (ValnodexFramePanel panel in VALNODEXPanelManager.Instance.FramePanelsList)
            {
                if (panel.Type == PanelType.HoloWindow)
                {
                    // Ordinary holo windows are in use only when the board is shown and nothing is
                    // selected.
                    if ((!panel.PanelName.Equals("ObjectLibraryWindow")) && (!panel.PanelName.Equals("MediaViewerWindow")) && (!panel.PanelName.Equals("InspectorWindow")))
                    {
                        panel.InUse = ((SelectedObject == null) && HoloBoardActive);
                    }
                    else
                    {
						// The library window is forced open each time but, like ordinary windows,
						// is in use only with no selection.
						if (panel.PanelName.Equals ("ObjectLibraryWindow")) {
							panel.State = PanelState.Opened;
							panel.InUse = ((SelectedObject == null) && HoloBoardActive);
						}else{
							// Media viewer and inspector stay in use whenever the board is shown,
							// whatever is selected.
							panel.InUse = HoloBoardActive;
						}
                    }//else

                }//if (panel.Type == PanelType.HoloWindow)
                else if (panel.Type == PanelType.HoloToolbar)
                {
                    // General and quick-access toolbars open with no selection and the two
                    // selection toolbars open with one; all four close when the board is hidden,
                    // and other names are left alone.
                    switch (panel.PanelName)
                    {
                        case "GeneralToolsToolBar":
                            panel.State = ((SelectedObject == null) && HoloBoardActive) ? PanelState.Opened : PanelState.Closed;
                            break;

                        case "QwickAccessToolBar":
                            panel.State = ((SelectedObject == null) && HoloBoardActive) ? PanelState.Opened : PanelState.Closed;
                            break;

                        case "SelectionEditModesToolBar":
                            panel.State = ((SelectedObject != null) && HoloBoardActive) ? PanelState.Opened : PanelState.Closed;
                            break;

                        case "SelectionActionsToolBar":
                            panel.State = ((SelectedObject != null) && HoloBoardActive) ? PanelState.Opened : PanelState.Closed;
                            break;

                        default:
                            break;
                    }
                }//else if (panel.Type == PanelType.HoloToolbar)
            }//foreach (ValnodexFramePanel panel in VALNODEXPanelManager.Instance.FramePanelsList)
		
		}


        public void CloseAll(){
            HoloBoardActive = false;
            CheckPanelsState();
        }

        private void OnDestroy()
        {
            LE_EventInterface.OnObjectSelectedInScene -= OnObjectSelectedInScene;
        }

        private void OnObjectSelectedInScene(object p_obj, LE_ObjectSelectedEvent p_args)
        {
            SelectedObject = p_args.SelectedObject;
            CheckPanelsState();
        }

        public void OnSnapPointOpenSelection(LE_LevelEditor.Core.LE_ObjectMap snapMap)
        {
            HoloBoardActive = true;

            this.transform.position = actorObject.GetComponent<VALNODEXActorController>().ActorAvatar.position + new Vector3(0, 0.6f, 0);
            // Unlike CheckPanelsState, this copies the avatar's full rotation and reads
            // actorObject without a null check, so an actor must be set first.
            this.transform.rotation = actorObject.GetComponent<VALNODEXActorController>().ActorAvatar.rotation;

            PanelState state = PanelState.Closed;

            foreach (ValnodexFramePanel panel in VALNODEXPanelManager.Instance.FramePanelsList)
            {
                if (panel.Type == PanelType.HoloWindow)
                {
                    // The library window is asked to open and each other holo window to close; the
                    // change lands in OnWindowChangeState and leaves InUse untouched.
                    if (panel.PanelName == "ObjectLibraryWindow")
                    {
                        state = PanelState.Opened;
                    }
                    else
                    {
                        state = PanelState.Closed;
                    }//else

                    //Publish
                    MessageBroker.Default.Publish(new WindowChangeStateEvent() { State = state, Target = panel.PanelName });

                }//if (panel.Type == PanelType.HoloWindow)

            }//foreach (ValnodexFramePanel panel in VALNODEXPanelManager.Instance.FramePanelsList)
        }

        /// <summary>
        /// Toolbars are not touched here; only holo windows are asked to close.
        /// </summary>
        public void OnSnapPointCloseSelection()
        {
            HoloBoardActive = false;

            foreach (ValnodexFramePanel panel in VALNODEXPanelManager.Instance.FramePanelsList)
            {
                if (panel.Type == PanelType.HoloWindow)
                {
                    //Publish
                    MessageBroker.Default.Publish(new WindowChangeStateEvent() { State = PanelState.Closed, Target = panel.PanelName });

                }//if (panel.Type == PanelType.HoloWindow)
            }//foreach (ValnodexFramePanel panel in VALNODEXPanelManager.Instance.FramePanelsList)
        }


		private void OnWindowChangeState(WindowChangeStateEvent evt){
			// The panel's name doubles as a tag; a missing object, or one with no
			// ValnodexFramePanel below it, is ignored.
			GameObject go = GameObject.FindGameObjectWithTag (evt.Target);
			if (go != null && go.GetComponentInChildren<ValnodexFramePanel>() != null){
				go.GetComponentInChildren<ValnodexFramePanel>().State = evt.State;
			}
		}

    }//public class PresenterHoloBoardMode : MonoBehaviour

}//namespace PrideRel
