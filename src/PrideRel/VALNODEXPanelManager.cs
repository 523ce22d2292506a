/*
 * Builds and runs the editor's on-screen and spatial user interface for the current viewer and
 * account setup, and acts as a scene-wide singleton through Instance. Start picks a ViewerUIType
 * from VALNODEXConfigManager and loads the icon sprites. SetActorObject, which is called later
 * with the actor, then instantiates a presenter prefab and hands the named content children of
 * this object to RegisterFramePanel, which wraps each in a window, tab or toolbar container. It
 * then builds the scene graph tree and fills the list components. Selections from the level editor
 * event and from clicks in the scene graph tree both pass through SelectedObject to the inspector.
 * The 360 image viewer, the 360 video viewer and the barrel distortion calibration share one
 * active flag and one instance slot, so at most one of them is shown, and Hide360Viewer or a
 * selector button press in Update closes whichever is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Paroxe.PdfRenderer;
using LE_LevelEditor.Core;
using LE_LevelEditor.Events;

namespace PrideRel
{
    /// <summary>
    /// A second instance in the scene only logs an error in Awake and then replaces the first, so
    /// Instance always points at the manager whose Awake ran last.
    /// </summary>
    public class VALNODEXPanelManager : MonoBehaviour
    {
        /// <summary>
        /// Returns null until some manager's Awake has run, so other scripts should read it from
        /// Start or later.
        /// </summary>
        public static VALNODEXPanelManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Read in SetActorObject for its FlyMode value in the Holoboard branch. Start only logs
        /// when it is unassigned and carries on, so a missing asset shows up later as a null
        /// reference at that read.
        /// </summary>
        public ValnodexStartupConfig StartupConfig;

        /// <summary>
        /// Any inspector value is overwritten when SetActorObject instantiates the holoboard
        /// presenter prefab. It stays as assigned when the Flat branch runs or when the viewer type
        /// is None.
        /// </summary>
        public GameObject PresenterHoloBoardModeObject;
        public GameObject PresenterFlatModeObject;
        /// <summary>
        /// Set by SetActorObject. While it is null, Update, the holoboard path of ShowFPS,
        /// ToggleFlyMode and all three overlay methods do nothing.
        /// </summary>
        public GameObject m_actorObject;

        /// <summary>
        /// AllowLeafDrag is turned off when a snap point selection opens and turned back on when it
        /// closes, but only if the level editor's SetObjects delegate is set.
        /// </summary>
        public uMyGUI.uMyGUI_TreeBrowser TreeBrowser;

        [SerializeField]
        [Tooltip("Root object map shown in the Scene Graph tree browser.")]
        public Transform SceneGraphRoot;

        /// <summary>
        /// Cleared and rebuilt by the private SetSceneGraphObjects overload; when it is null that
        /// method only logs an error.
        /// </summary>
        public SceneGraphTreeBrowser SceneGraphBrowser;

        /// <summary>
        /// The SelectedObject setter and SetSceneGraphObjects both call into this, so it must be
        /// assigned before any selection happens or before SetActorObject runs.
        /// </summary>
        public ValnodexInspectorBrowser InspectorBrowser;

        [SerializeField]
        [Tooltip("Root object map shown in the Objects Library browser.")]
        public LE_ObjectMap ROOT_OBJECT_MAP;

        /// <summary>
        /// Picks which player component Show360VideoViewer enables on the video prefab:
        /// MovieStreamer for Online, MediaPlayerCtrl for any other value.
        /// </summary>
        public StreamingMode Viewer360StreamingMode = StreamingMode.Online;

        /// <summary>
        /// Returns the manager's own list object, so callers that add or remove entries change the
        /// registry that RegisterFramePanel and UnregisterFramePanel maintain.
        /// </summary>
        public List<ValnodexFramePanel> FramePanelsList
        {
            get { return m_FramePanels; }
        }

        /// <summary>
        /// True while any of the three overlays is shown, not only the 360 viewers, because
        /// ShowBarrelDistortionCalibration sets the same flag.
        /// </summary>
        public bool Viewer360Active
        {
            get
            {
                return m_360ViewerActive;
            }
        }

        /// <summary>
        /// Assigning a value pushes it straight to InspectorBrowser, including null, which happens
        /// when the level editor reports a selection with no object.
        /// </summary>
        public GameObject SelectedObject
        {
            get { return m_selectedObject; }
            set
            {
                m_selectedObject = value;
                InspectorBrowser.SetSelectedObject(m_selectedObject);
            }
        }

        /// <summary>
        /// Assigned only in Start and read by SetActorObject and the button handlers. If Start
        /// matches none of its cases, the field keeps its default enum value.
        /// </summary>
        ViewerUIType m_ViewerUIType;
        /// <summary>
        /// One slot shared by the 360 image viewer, the 360 video viewer and the calibration
        /// overlay. Hide360Viewer destroys whatever it holds.
        /// </summary>
        GameObject m_360ViewerInstance;
        /// <summary>
        /// Holds the presenter roots created by SetActorObject. ShowFPS and UpdateActorList read
        /// m_Panels[0] in Flat mode, which is the flat presenter added there.
        /// </summary>
        List<GameObject> m_Panels = new List<GameObject>();
        /// <summary>
        /// Every container registered by RegisterFramePanel. A Tab registration adds two entries,
        /// one for its floating window and one for its collapsible tab.
        /// </summary>
        List<ValnodexFramePanel> m_FramePanels = new List<ValnodexFramePanel>();
        GameObject m_CanvasKeyboard;
        static VALNODEXPanelManager instance;

        /// <summary>
        /// Guard shared by the show and hide methods: the show methods return early while it is
        /// true, and Hide360Viewer does nothing while it is false.
        /// </summary>
        bool m_360ViewerActive = false;

        private GameObject m_selectedObject;

        /// <summary>
        /// Layout and start state, keyed by the panelName passed to RegisterFramePanel; every
        /// registered name needs an entry or the indexer throws KeyNotFoundException. HoloPos is
        /// applied as Euler angles, so it rotates holo panels around their parent rather than
        /// moving them. FlatPos and Dim become anchoredPosition and sizeDelta of floating Window
        /// and Tab windows. IsActive sets the first state of tabs and toolbars. For example,
        /// ObjectLibraryWindow has IsActive true, so as a Tab it starts Opened, while
        /// SceneGraphWindow starts Closed.
        /// </summary>
        Dictionary<string, PanelConfig> m_HoloWindowsConfigs = new Dictionary<string, PanelConfig>()
        {
            { "LocationsWindow", new PanelConfig { IsActive = false, HoloPos = new Vector3(0f, -70f, 0f), FlatPos = new Vector2(150f, -50f), Dim = new Vector2(140f, 125f) } },
            { "MediaViewerWindow", new PanelConfig { IsActive = false, HoloPos = new Vector3(0f, -50f, 0f), FlatPos = new Vector2(325f, -180f), Dim = new Vector2(250f, 200f) } },
            { "SceneGraphWindow", new PanelConfig { IsActive = false, HoloPos = new Vector3(0f, -50f, 0f), FlatPos = new Vector2(150f, -50f), Dim = new Vector2(140f, 125f) } },
            { "ObjectLibraryWindow", new PanelConfig { IsActive = true, HoloPos = new Vector3(0f, 0f, 0f), FlatPos = new Vector2(150f, -50f), Dim = new Vector2(140f, 125f) } },
            { "SpreadSheetWindow", new PanelConfig { IsActive = false, HoloPos = new Vector3(0f, 0f, 0f), FlatPos = new Vector2(150f, -50f), Dim = new Vector2(140f, 125f) } },
            { "InspectorWindow", new PanelConfig { IsActive = false, HoloPos = new Vector3(0f, 50f, 0f), FlatPos = new Vector2(150f, -50f), Dim = new Vector2(140f, 125f) } },
            { "MediaViewer360Window", new PanelConfig { IsActive = false, HoloPos = new Vector3(0f, 70f, 0f), FlatPos = new Vector2(150f, -50f), Dim = new Vector2(140f, 125f) } },
            { "OptionsWindow", new PanelConfig { IsActive = false, HoloPos = new Vector3(30f, -70f, 0f), FlatPos = new Vector2(150f, -50f), Dim = new Vector2(140f, 125f) } },
            { "VoIPWindow", new PanelConfig { IsActive = false, HoloPos = new Vector3(30f, -70f, 0f), FlatPos = new Vector2(150f, -50f), Dim = new Vector2(140f, 125f) } },
            { "ActorsWindow", new PanelConfig { IsActive = false, HoloPos = new Vector3(30f, 70f, 0f), FlatPos = new Vector2(150f, -50f), Dim = new Vector2(140f, 125f) } },
            { "ViewsWindow", new PanelConfig { IsActive = false, HoloPos = new Vector3(30f, 70f, 0f), FlatPos = new Vector2(150f, -50f), Dim = new Vector2(140f, 125f) } },
            { "GeneralToolsToolBar", new PanelConfig { IsActive = true, HoloPos = new Vector3(54f, 0f, 0f), FlatPos = new Vector2(150f, -50f), Dim = Vector2.zero } },
            { "QwickAccessToolBar", new PanelConfig { IsActive = true, HoloPos = new Vector3(45f, 0f, 0f), FlatPos = new Vector2(150f, -50f), Dim = Vector2.zero } },
            { "SelectionEditModesToolBar", new PanelConfig { IsActive = true, HoloPos = new Vector3(45f, 0f, 0f), FlatPos = new Vector2(150f, -50f), Dim = Vector2.zero } },
            { "SelectionActionsToolBar", new PanelConfig { IsActive = true, HoloPos = new Vector3(54f, 0f, 0f), FlatPos = new Vector2(150f, -50f), Dim = Vector2.zero } }
        };

        /// <summary>
        /// Maps sprite names to sprites, filled once by InitSpriteFactory in Start.
        /// RegisterFramePanel looks icons up here by name, so that must happen after Start.
        /// </summary>
        Dictionary<string, Sprite> m_SpriteFactory = new Dictionary<string, Sprite>();


        /// <summary>
        /// Runs before any Start, so other components can use Instance in their own Start.
        /// </summary>
        void Awake()
        {
            if (instance != null)
            {
                Debug.LogError("VALNODEXPanelManager: there is already an instance of VALNODEXPanelManager in this scene!");
            }
            instance = this;
        }

        /// <summary>
        /// Start runs after every Awake, so VALNODEXConfigManager.Instance can be read here. It must
        /// already be set, or this method throws.
        /// </summary>
        void Start()
        {
            // Routes level editor selections to OnObjectSelectedInScene, which opens data sheets
            // and updates SelectedObject.
            LE_EventInterface.OnObjectSelectedInScene += OnObjectSelectedInScene;

            // Only logs. Start continues, and the missing asset fails later when SetActorObject
            // reads FlyMode.
            if (StartupConfig == null)
            {
                Debug.LogError("find MetaverseStartupConfig.asset file not assigned !");
            }

            if (SceneGraphRoot == null)
            {
                // GameObject.Find matches by name among active objects and returns the first one
                // found.
                GameObject rootObj = GameObject.Find("Root");
                if (rootObj != null)
                {
                    SceneGraphRoot = rootObj.transform;
                }
                else
                {
                    Debug.LogError("SceneGraph Root Object is missing in the scene !");
                }
            }

            // Loads the icons here so that RegisterFramePanel, run later from SetActorObject, can
            // look them up.
            InitSpriteFactory();

            //Check ViewerUIType
            if (VALNODEXConfigManager.Instance.viewerType == ViewerType.MobileARStereo ||
                VALNODEXConfigManager.Instance.autoLoadInfos.SceneName == "MetaverseQubes" && VALNODEXConfigManager.Instance.viewerType == ViewerType.MobileAR)
            {
                // Because && binds tighter than ||, this branch is taken for MobileARStereo or for
                // MobileAR in the scene named MetaverseQubes. The tests run in order, so a
                // ThirdPerson actor on MobileARStereo still gets None, and a ThirdPerson actor on
                // Vive gets Flat rather than Holoboard.
                m_ViewerUIType = ViewerUIType.None;
            }
            else if (VALNODEXConfigManager.Instance.actorType == ActorType.ThirdPerson)
            {
                m_ViewerUIType = ViewerUIType.Flat;
            }
            else if (VALNODEXConfigManager.Instance.viewerType == ViewerType.MobileVR ||
                VALNODEXConfigManager.Instance.viewerType == ViewerType.Vive ||
                VALNODEXConfigManager.Instance.viewerType == ViewerType.Oculus ||
                VALNODEXConfigManager.Instance.viewerType == ViewerType.OculusMobile ||
                VALNODEXConfigManager.Instance.actorType == ActorType.Presenter && VALNODEXConfigManager.Instance.viewerType == ViewerType.DesktopClassic)
            {
                // A Presenter on DesktopClassic counts as holoboard here, and so do the listed VR
                // viewers whenever the actor is not ThirdPerson.
                m_ViewerUIType = ViewerUIType.Holoboard;
            }
            else if (VALNODEXConfigManager.Instance.viewerType == ViewerType.CastAR)
            {
                // CastAR gets no panels; SetActorObject returns early for None.
                m_ViewerUIType = ViewerUIType.None;
            }
            else
            {
                // Only warns. m_ViewerUIType keeps its default value, and SetActorObject then
                // follows whichever branch that value and the actor type select.
                Debug.LogWarning("VALNODEX: Can't find ViewerUIType.");
            }

            m_CanvasKeyboard = GameObject.Find("CanvasKeyboard");
        }

        void Update()
        {
            // Pressing a selector button closes whichever overlay is open, because Hide360Viewer
            // checks only the shared flag.
            if (VALNODEXCanvasInputModule.Instance.IsAnySelectorButtonSel1LeftDown() && m_actorObject != null && m_360ViewerActive)
            {
                Hide360Viewer();
            }
        }

        #region OBJECT BROWSER SCENE GRAPH
        /// <summary>
        /// Builds the scene graph tree browser from the scene graph root and
        /// passes the selected object to the inspector.
        /// </summary>
        /// <param name="want">Defines, if the scene graph should be built.</param>
        public void SetSceneGraphObjects(bool want)
        {
            // False does nothing, so nothing is cleared and the inspector is not refreshed.
            if (want)
            {
                // Passing a Transform picks the private overload, which clears and rebuilds the
                // whole tree.
                SetSceneGraphObjects(SceneGraphRoot);

                // Pushes the current selection to the inspector again, so it stays in step after
                // the tree has been rebuilt.
                InspectorBrowser.SetSelectedObject(m_selectedObject);
            }
        }

        /// <summary>
        /// Clears the scene graph browser, registers its node events and builds
        /// the tree from the given root.
        /// </summary>
        /// <param name="p_root">Transform whose hierarchy will be set in the scene graph browser.</param>
        private void SetSceneGraphObjects(Transform p_root)
        {
            if (SceneGraphBrowser != null)
            {
                SceneGraphBrowser.Clear();
                // Both handlers are attached before BuildTree is called. The click handler turns a
                // leaf click into SelectedObject.
                SceneGraphBrowser.OnLeafNodePointerDown += OnLeafNodePointerDown;

                System.EventHandler<SceneGraphTreeBrowser.NodeInstantiateEventArgs> onNodeInstantiate = delegate (object p_object, SceneGraphTreeBrowser.NodeInstantiateEventArgs p_args)
                {
                    if (p_args.Node.Children == null || p_args.Node.Children.Length == 0) // leaf?
                    {
                        uMyGUI.uMyGUI_Draggable draggable = p_args.Instance.GetComponent<uMyGUI.uMyGUI_Draggable>();
                    }
                };
                SceneGraphBrowser.OnNodeInstantiate += onNodeInstantiate;

                // Starts the recursion at indent level 0 with the root's children. The root itself
                // only becomes a node when it has no children.
                SceneGraphBrowser.BuildTree(SetSceneGraphObjectsRecursive(p_root, 0));
            }
            else
            {
                // Logs when the browser reference is unset; the tree is not built.
                Debug.LogError("LE_GUIInterface_uGUIimplNucleus: SetObjects: OBJECT_BROWSER is not set in inspector!");
            }
        }

        /// <summary>
        /// Crawls through all hierarchy levels and registers the needed data
        /// in a new tree browser structure.
        /// </summary>
        /// <param name="p_root">In this transform the method will look at all its children and register those children as well.</param>
        /// <param name="p_indentLevel">How deep the transform is nested. Will be given as a parameter to SendMessageInitData</param>
        /// <returns>An array of nodes which equals one list level of objects.</returns>
        private SceneGraphTreeBrowser.Node[] SetSceneGraphObjectsRecursive(
            Transform p_root, int p_indentLevel)
        {
            // One call returns one level of the tree. For example, a root with children A (which
            // has children A1 and A2) and B (no children) gives [category A at indent 0 holding
            // [leaf A1, leaf A2] at indent 1, leaf B at indent 0].
            List<SceneGraphTreeBrowser.Node> browserNodes = new List<SceneGraphTreeBrowser.Node>();


            if (p_root.childCount > 0)
            {
                SceneGraphTreeBrowser.Node tmpParentNode;
                SceneGraphCategoryNode.SendMessageInitData catInitData;
               

                for (int i = 0; i < p_root.childCount; i++)
                {
                    if (p_root.GetChild(i) != null)
                    {
                        // A child with its own children becomes a category node that carries the
                        // array from the recursive call; a child without children becomes a leaf
                        // with null children.
                        if (p_root.GetChild(i).childCount > 0)
                        {
                            catInitData = new SceneGraphCategoryNode.SendMessageInitData(p_root.GetChild(i).gameObject, p_indentLevel);
                            // Each nested call adds one to the indent level, so the depth of the
                            // tree matches the depth of the Transform hierarchy.
                            tmpParentNode = new SceneGraphTreeBrowser.Node(catInitData, SetSceneGraphObjectsRecursive(p_root.GetChild(i), p_indentLevel + 1));
                            browserNodes.Add(tmpParentNode);
                        }
                        else
                        {
                            SceneGraphLeafNode.SendMessageInitData leafInitData = new SceneGraphLeafNode.SendMessageInitData(p_root.GetChild(i).gameObject, p_indentLevel);
                            SceneGraphTreeBrowser.Node leafNode = new SceneGraphTreeBrowser.Node(leafInitData, null);
                            browserNodes.Add(leafNode);
                        }
                    }
                    else
                    {
                        Debug.LogError("LE_GUIInterface_uGUIimplNucleus: SetObjectsRecursive: sub object map from map '" + p_root.name + "' at index '" + i + "' is null!");
                    }
                }
            }
            else
            {
                // Reached only by the first call, when the given root has no children. Recursive
                // calls are made only for children that have children, so they always take the
                // branch above.
                Debug.Log("leaf node: "+ p_root.name);
                SceneGraphLeafNode.SendMessageInitData leafInitData = new SceneGraphLeafNode.SendMessageInitData(p_root.gameObject, p_indentLevel);
                SceneGraphTreeBrowser.Node leafNode = new SceneGraphTreeBrowser.Node(leafInitData, null);
                browserNodes.Add(leafNode);
            }

            // Keeps child order, so the tree lists objects in the same order as the hierarchy.
            return browserNodes.ToArray();
        }

        /// <summary>
        /// Method callback, which occurs as soon, as the user clicked on a node in the browser.
        /// </summary>
        /// <param name="p_object"></param>
        /// <param name="p_args">The clicked node.</param>
        void OnLeafNodePointerDown(object p_object, SceneGraphTreeBrowser.NodeClickEventArgs p_args)
        {
            // Expects the clicked node to carry leaf init data; data of another type would make
            // this cast throw InvalidCastException. Assigning SelectedObject also pushes the
            // object to the inspector.
            SelectedObject = ((SceneGraphLeafNode.SendMessageInitData)p_args.ClickedNode.SendMessageData).m_SceneObject;
            // Compares each leaf's object with the selection by reference, showing the highlight
            // on the match and hiding it on every other leaf, so at most the clicked object stays
            // highlighted.
            foreach (SceneGraphLeafNode leaf in SceneGraphBrowser.GetComponentsInChildren<SceneGraphLeafNode>())
            {
                if (leaf.SceneObject == SelectedObject) leaf.ShowSelection(); else leaf.HideSelection();
            }
        }

        #endregion

        /// <summary>
        /// Stores the actor instance and builds the panels for the current viewer type.
        /// </summary>
        public void SetActorObject(GameObject actorInstance)
        {
            // Stored before the None check, so with no UI the actor is still known to Update,
            // ToggleFlyMode and the overlay methods.
            m_actorObject = actorInstance;

            // With None, the method returns before options, panels, the scene graph tree, the
            // lists and VoIP are set up.
            if (m_ViewerUIType == ViewerUIType.None)
            {
                Debug.Log("VALNODEXConfigManager.Instance.viewerType = " + VALNODEXConfigManager.Instance.viewerType);
                return;
            }

            //Account option
            if (VALNODEXConfigManager.Instance.accountType == AccountType.Supervisor)
            {
                // These paths start at this object, so they only resolve while ContentOptions is
                // still a child here. The Options wiring must therefore run before
                // RegisterFramePanel moves ContentOptions into its window further down.
                transform.Find("ContentOptions/OptionsGrid/LevelLoad").gameObject.SetActive(true);
                transform.Find("ContentOptions/OptionsGrid/LevelLoad").GetComponent<Button>().onClick.AddListener(LE_LevelEditor.UI.LE_GUIInterface.Instance.OnLevelLoadBtn);

                transform.Find("ContentOptions/OptionsGrid/LevelSave").gameObject.SetActive(true);
                transform.Find("ContentOptions/OptionsGrid/LevelSave").GetComponent<Button>().onClick.AddListener(LE_LevelEditor.UI.LE_GUIInterface.Instance.OnLevelSaveBtn);
            }
            else
            {
                transform.Find("ContentOptions/OptionsGrid/LevelLoad").gameObject.SetActive(false);
                transform.Find("ContentOptions/OptionsGrid/LevelSave").gameObject.SetActive(false);
            }
            // Wired for every viewer type except None; ShowFPS itself decides what to change for
            // Holoboard or Flat.
            transform.Find("ContentOptions/OptionsGrid/ShowFPS/ToggleFPS").GetComponentInChildren<Toggle>().onValueChanged.AddListener(ShowFPS);

            if (m_ViewerUIType == ViewerUIType.Holoboard)
            {

                Object prefabPresenter = Resources.Load("SpatialUI/PresenterHoloBoardModePrefab");
                // The as cast yields null when the loaded asset is not a GameObject, which the
                // check below catches.
                PresenterHoloBoardModeObject = Instantiate(prefabPresenter, Vector3.zero, Quaternion.identity) as GameObject;

                if (PresenterHoloBoardModeObject != null)
                {
                    PresenterHoloBoardModeObject.name = "PresenterHoloBoardMode";
                    m_Panels.Add(PresenterHoloBoardModeObject);

                    // The presenter gets the actor before any panel is registered under it.
                    PresenterHoloBoardModeObject.GetComponent<PresenterHoloBoardMode>().actorObject = m_actorObject;

                    if (VALNODEXConfigManager.Instance.viewerType == ViewerType.MobileVR && UnityEngine.VR.VRSettings.loadedDeviceName == "None")
                    {
                        // The barrel distortion calibration button is shown only for MobileVR when
                        // no VR device is loaded, that is when loadedDeviceName is "None".
                        transform.Find("ContentOptions/OptionsGrid/BarrelDistortion").gameObject.SetActive(true);
                        transform.Find("ContentOptions/OptionsGrid/BarrelDistortion").GetComponent<Button>().onClick.AddListener(ShowBarrelDistortionCalibration);
                    }

                    // The subscription is made before isOn is assigned, so changing the toggle to
                    // the configured fly mode reaches ToggleFlyMode and the actor.
                    transform.Find("ContentOptions/OptionsGrid/FlyMode/ToggleFlyMode").GetComponentInChildren<Toggle>().OnValueChangedAsObservable().Subscribe(x => ToggleFlyMode(x));
                    transform.Find("ContentOptions/OptionsGrid/FlyMode/ToggleFlyMode").GetComponentInChildren<Toggle>().isOn = StartupConfig.FlyMode.Value;

                    //Account option
                    if (VALNODEXConfigManager.Instance.accountType == AccountType.Supervisor)
                    {
                        Transform contentTools = this.transform.FindChild("ContentTools");
                        // Supervisors get four holo toolbars and eleven holo windows. Each call
                        // moves a content child out of this object, so each content can be
                        // registered only once.
                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "GeneralToolsToolBar", PanelType.HoloToolbar, PanelContent.Custom, contentTools);

                        Transform contentPanelsAccess = this.transform.FindChild("ContentPanelsAccess");
                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "QwickAccessToolBar", PanelType.HoloToolbar, PanelContent.Custom, contentPanelsAccess);

                        Transform contentSelectionEditModes = this.transform.FindChild("ContentSelectionEditModes");
                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "SelectionEditModesToolBar", PanelType.HoloToolbar, PanelContent.Custom, contentSelectionEditModes);

                        Transform contentSelectionActions = this.transform.FindChild("ContentSelectionActions");
                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "SelectionActionsToolBar", PanelType.HoloToolbar, PanelContent.Custom, contentSelectionActions);

                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "ObjectLibraryWindow", PanelType.HoloWindow, PanelContent.ObjectLibrary);
                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "SceneGraphWindow", PanelType.HoloWindow, PanelContent.SceneGraph);
                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "InspectorWindow", PanelType.HoloWindow, PanelContent.Inspector);
                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "SpreadSheetWindow", PanelType.HoloWindow, PanelContent.SpreadSheet);
                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "ViewsWindow", PanelType.HoloWindow, PanelContent.Views);
                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "LocationsWindow", PanelType.HoloWindow, PanelContent.Locations);
                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "MediaViewerWindow", PanelType.HoloWindow, PanelContent.MediaViewer);
                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "MediaViewer360Window", PanelType.HoloWindow, PanelContent.MediaViewer360);
                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "ActorsWindow", PanelType.HoloWindow, PanelContent.Actors);
                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "OptionsWindow", PanelType.HoloWindow, PanelContent.Options);
                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "VoIPWindow", PanelType.HoloWindow, PanelContent.VoIP);

                        // Moves the popup root into the presenter's popup area; passing false
                        // keeps its local layout instead of its world position.
                        this.transform.FindChild("Popup_Text_Root").SetParent(PresenterHoloBoardModeObject.transform.FindChild("Popups/CanvasPanel/PopupInfos"), false);

                    }
                    else
                    {
                        // Other accounts get only the selection edit modes toolbar and the object
                        // library window. The other content children stay under this object.
                        Transform contentSelectionEditModes = this.transform.FindChild("ContentSelectionEditModes");
                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "SelectionEditModesToolBar", PanelType.HoloToolbar, PanelContent.Custom, contentSelectionEditModes);

                        RegisterFramePanel(PresenterHoloBoardModeObject.transform, "ObjectLibraryWindow", PanelType.HoloWindow, PanelContent.ObjectLibrary);
                    }


                    // Runs after registration so the new presenter canvases are included. Every
                    // active Canvas gets the controller camera as its event camera; canvases
                    // created later are not updated here.
                    Canvas[] canvases = GameObject.FindObjectsOfType<Canvas>();
                    foreach (Canvas canvas in canvases)
                    {
                        canvas.worldCamera = VALNODEXCanvasInputModule.Instance.ControllerCamera;
                    }

                    // Called once every panel is registered under the presenter.
                    PresenterHoloBoardMode.Instance.CheckPanelsState();

                    if (VALNODEXConfigManager.Instance.viewerType == ViewerType.DesktopClassic)
                    {
                        // Published line height for holoboard UI: 30 on DesktopClassic, 24 on the
                        // VR viewers.
                        MessageBroker.Default.Publish(new UserInterfaceLineHeightEvent { Height = 30 });
                    }
                    else
                    {
                        MessageBroker.Default.Publish(new UserInterfaceLineHeightEvent { Height = 24 });
                    }
                }
            }
            else if (VALNODEXConfigManager.Instance.actorType == ActorType.ThirdPerson)
            {
                // Reached when the UI type is not Holoboard and the actor is ThirdPerson, which is
                // the case Start maps to Flat.
                Object prefabFlatMode = Resources.Load("SpatialUI/PresenterFlatModePrefab");
                PresenterFlatModeObject = Instantiate(prefabFlatMode, Vector3.zero, Quaternion.identity) as GameObject;

                if (PresenterFlatModeObject != null)
                {
                    PresenterFlatModeObject.name = "PresenterFlatMode";
                    m_Panels.Add(PresenterFlatModeObject);

                    Transform contentTools = this.transform.FindChild("ContentTools");
                    // In flat mode every account gets the four toolbars and all eleven windows as
                    // tabs; no account check is made here.
                    RegisterFramePanel(PresenterFlatModeObject.transform, "GeneralToolsToolBar", PanelType.Toolbar, PanelContent.Custom, contentTools);

                    Transform contentPanelsAccess = this.transform.FindChild("ContentPanelsAccess");
                    RegisterFramePanel(PresenterFlatModeObject.transform, "QwickAccessToolBar", PanelType.Toolbar, PanelContent.Custom, contentPanelsAccess);

                    Transform contentSelectionEditModes = this.transform.FindChild("ContentSelectionEditModes");
                    RegisterFramePanel(PresenterFlatModeObject.transform, "SelectionEditModesToolBar", PanelType.Toolbar, PanelContent.Custom, contentSelectionEditModes);

                    Transform contentSelectionActions = this.transform.FindChild("ContentSelectionActions");
                    RegisterFramePanel(PresenterFlatModeObject.transform, "SelectionActionsToolBar", PanelType.Toolbar, PanelContent.Custom, contentSelectionActions);

                    // Each Tab registration creates both a floating window and a collapsible tab,
                    // but the content is placed only in the tab.
                    RegisterFramePanel(PresenterFlatModeObject.transform, "ObjectLibraryWindow", PanelType.Tab, PanelContent.ObjectLibrary);
                    RegisterFramePanel(PresenterFlatModeObject.transform, "SceneGraphWindow", PanelType.Tab, PanelContent.SceneGraph);
                    RegisterFramePanel(PresenterFlatModeObject.transform, "InspectorWindow", PanelType.Tab, PanelContent.Inspector);
                    RegisterFramePanel(PresenterFlatModeObject.transform, "SpreadSheetWindow", PanelType.Tab, PanelContent.SpreadSheet);
                    RegisterFramePanel(PresenterFlatModeObject.transform, "ViewsWindow", PanelType.Tab, PanelContent.Views);
                    RegisterFramePanel(PresenterFlatModeObject.transform, "LocationsWindow", PanelType.Tab, PanelContent.Locations);
                    RegisterFramePanel(PresenterFlatModeObject.transform, "MediaViewerWindow", PanelType.Tab, PanelContent.MediaViewer);
                    RegisterFramePanel(PresenterFlatModeObject.transform, "MediaViewer360Window", PanelType.Tab, PanelContent.MediaViewer360);
                    RegisterFramePanel(PresenterFlatModeObject.transform, "ActorsWindow", PanelType.Tab, PanelContent.Actors);
                    RegisterFramePanel(PresenterFlatModeObject.transform, "OptionsWindow", PanelType.Tab, PanelContent.Options);
                    RegisterFramePanel(PresenterFlatModeObject.transform, "VoIPWindow", PanelType.Tab, PanelContent.VoIP);

                    // The flat presenter gets the actor, as the holoboard presenter does above.
                    PresenterFlatModeObject.GetComponent<PresenterFlatMode>().actorObject = m_actorObject;
                    // The presenter's actors list, the one joins, leaves and talk refresh, fills the
                    // Actors window's grid.
                    PresenterFlatModeObject.GetComponent<ActorsList>().grid = GetComponent<ActorsList>().grid;
                    // Parenting under the main camera with false keeps the presenter's local
                    // layout, so it follows the camera. It fails if no camera is tagged
                    // MainCamera.
                    PresenterFlatModeObject.transform.SetParent(Camera.main.transform, false);

                    // In flat mode the popup root goes under the presenter's PopupInfos child
                    // directly.
                    this.transform.FindChild("Popup_Text_Root").SetParent(PresenterFlatModeObject.transform.FindChild("PopupInfos"), false);
                }

                if (VALNODEXConfigManager.Instance.viewerType == ViewerType.MobileAR || VALNODEXConfigManager.Instance.viewerType == ViewerType.DesktopAR ||
                    VALNODEXConfigManager.Instance.viewerType == ViewerType.MobileARStereo)
                {
                    // Line height 14 for the AR viewers and 18 for other flat viewers.
                    MessageBroker.Default.Publish(new UserInterfaceLineHeightEvent { Height = 14 });
                }
                else
                {
                    MessageBroker.Default.Publish(new UserInterfaceLineHeightEvent { Height = 18 });
                }
            }

            // Runs for every type except None, after the panels exist, and fills the scene graph
            // tree from SceneGraphRoot.
            SetSceneGraphObjects(true);

            // Each list component must be on this same GameObject, or GetComponent returns null
            // and the call throws. In Flat mode the actors list is the presenter's.
            (PresenterFlatModeObject != null ? PresenterFlatModeObject : gameObject).GetComponent<ActorsList>().OnCreateList();
            // These lists are always taken from this GameObject, unlike the actors list above.
            gameObject.GetComponent<ViewsList>().OnCreateList();
            gameObject.GetComponent<Viewer360SpotsList>().OnCreateList();
            gameObject.GetComponent<LocationsList>().OnCreateList();
            gameObject.GetComponent<PrimitivesList>().OnCreateList();

            // VoIP starts on or off according to the config's StartWithVoIP value.
            gameObject.GetComponent<VoIPController>().EnableVoIP(VALNODEXConfigManager.Instance.StartWithVoIP);
        }

        #region UI BUTTON EVENT

        /// <summary>
        /// Called via delegate from LE_LevelEditor. Gets called if the user selects an interaction snap point.
        /// </summary>
        /// <param name="snapMap"></param>
        public void OnSnapPointOpenSelection(LE_ObjectMap snapMap)
        {
            // Leaf dragging is turned off before the null check, so it is disabled even when no
            // map is passed.
            TreeBrowser.AllowLeafDrag = false;
            if (snapMap != null)
            {
                // Only a map with prefabs, resource paths or sub maps is sent to the object
                // browser; an empty map leaves the current list as it is.
                if (snapMap.ObjectPrefabs.Length > 0 || snapMap.ObjectPrefabResourcePaths.Length > 0 || snapMap.SubObjectMaps.Length > 0)
                {
                    if (LE_LevelEditor.UI.LE_GUIInterface.Instance.delegates.SetObjects != null)
                    {
                        LE_LevelEditor.UI.LE_GUIInterface.Instance.delegates.SetObjects(snapMap);
                    }
                    else
                    {
                        Debug.LogError("LE_LogicObjects: you have not set the LE_GUIInterface.delegates.SetObjects, but the provided object map is not empty. You have to set this delegate to update your object UI.");
                    }
                }
            }

            if (m_ViewerUIType == ViewerUIType.Holoboard)
            {
                // In holoboard mode the presenter is told as well, including when snapMap is null.
                PresenterHoloBoardMode.Instance.OnSnapPointOpenSelection(snapMap);
            }
        }

        /// <summary>
        /// Called via a delegate from LE_LogicSnap. Gets called iff the user deselects a snap point, which he had
        /// selected previously.
        /// </summary>
        public void OnSnapPointCloseSelection()
        {
            if (LE_LevelEditor.UI.LE_GUIInterface.Instance.delegates.SetObjects != null)
            {
                // Dragging is turned back on only when the delegate exists; otherwise it stays off
                // after an open.
                TreeBrowser.AllowLeafDrag = true;
                LE_LevelEditor.UI.LE_GUIInterface.Instance.delegates.SetObjects(ROOT_OBJECT_MAP);
            }
            else
            {
                Debug.LogError("LE_LogicObjects: you have not set the LE_GUIInterface.delegates.SetObjects, but the provided object map is not empty. You have to set this delegate to update your object UI.");
            }

            if (m_ViewerUIType == ViewerUIType.Holoboard)
            {
                PresenterHoloBoardMode.Instance.OnSnapPointCloseSelection();
            }
        }

        #endregion

        #region ValnodexFramePanel register methods

        /// <summary>
        /// Creates a container from a Resources prefab, moves the named content child of this
        /// object into it, and registers the ValnodexFramePanel that results. Window, Tab and HoloWindow
        /// use the content lookup below. Toolbar and HoloToolbar use customContent instead.
        /// panelName is used as the GameObject name, the close-button target and the tag, so it
        /// must also be defined as a tag in the project.
        /// </summary>
        private void RegisterFramePanel(Transform parent, string panelName, PanelType panelType, PanelContent panelContent, Transform customContent = null)
        {
            //Get references
            Object prefabWindow = null;
            // Example: ("InspectorWindow", Tab, Inspector) creates a WindowContainer under
            // parent/FloatingWindows at FlatPos (150, -50) with size (140, 125), then a
            // CollapsibleTabContainer under parent/LeftTabPanel/Panels that starts Closed because
            // IsActive is false, and finally moves ContentInspector into the tab.
            GameObject windowObj = null;
            Object prefabTab = null;
            GameObject tabObj = null;


            // Window, Tab and HoloWindow share the content lookup below, while Toolbar and
            // HoloToolbar use customContent. Any other panel type creates nothing.
            switch (panelType)
            {
                // CreateWindow
                case PanelType.Window:
                case PanelType.Tab:
                case PanelType.HoloWindow:
                    //Get Title, Icon and Contents
                    string prefabContent = string.Empty;
                    string panelIcon = string.Empty;
                    string title = string.Empty;
                    switch (panelContent)
                    {
                        // Maps each content kind to the name of a child of this object, an icon
                        // sprite name and a title. Views and Locations share one icon, and both
                        // media viewers share another.
                        case PanelContent.ObjectLibrary:
                            prefabContent = "ContentObjectLibrary";
                            panelIcon = "ValnodexIconObjLib";
                            title = "Object Library";
                            break;
                        case PanelContent.SceneGraph:
                            prefabContent = "ContentSceneGraph";
                            panelIcon = "ValnodexIconSceneGraph";
                            title = "Scene Graph";
                            break;
                        case PanelContent.Inspector:
                            prefabContent = "ContentInspector";
                            panelIcon = "ValnodexIconSelectionInspector";
                            title = "Inspector";
                            break;
                        case PanelContent.SpreadSheet:
                            prefabContent = "ContentSpreadSheet";
                            panelIcon = "ValnodexIconSpreadSheet";
                            title = "SpreadSheet";
                            break;
                        case PanelContent.Views:
                            prefabContent = "ContentViews";
                            panelIcon = "ValnodexIconLocation";
                            title = "Views";
                            break;
                        case PanelContent.Locations:
                            prefabContent = "ContentLocations";
                            panelIcon = "ValnodexIconLocation";
                            title = "Locations";
                            break;
                        case PanelContent.MediaViewer:
                            prefabContent = "ContentMediaViewer";
                            panelIcon = "ValnodexIconMediaLib";
                            title = "Media Viewer";
                            break;
                        case PanelContent.MediaViewer360:
                            prefabContent = "ContentMediaViewer360";
                            panelIcon = "ValnodexIconMediaLib";
                            title = "Media Viewer 360";
                            break;
                        case PanelContent.Actors:
                            prefabContent = "ContentActors";
                            panelIcon = "ValnodexIconActors";
                            title = "Actors";
                            break;

                        case PanelContent.Options:
                            prefabContent = "ContentOptions";
                            panelIcon = "ValnodexIconOptions";
                            title = "Options";
                            break;
                        case PanelContent.VoIP:
                            prefabContent = "ContentVoIP";
                            panelIcon = "ValnodexIconVoIP";
                            title = "Voice Over IP";
                            break;
                    }

                    //Get Container
                    if (panelType == PanelType.Window || panelType == PanelType.Tab)
                    {
                        prefabWindow = Resources.Load("SpatialUI/Components/WindowContainer");
                        windowObj = Instantiate(prefabWindow) as GameObject;
                        windowObj.name = panelName;
                        windowObj.transform.SetParent(parent.Find("FloatingWindows"), false);
                        ValnodexFramePanel windowPanel = windowObj.GetComponentInChildren<ValnodexFramePanel>();
                        windowPanel.Content = panelContent;
                        // The indexer throws KeyNotFoundException if the icon sprite was not
                        // loaded by InitSpriteFactory.
                        windowPanel.PanelIcon = m_SpriteFactory[panelIcon];
                        windowPanel.PanelName = panelName;
                        windowPanel.Title = title;
                        windowPanel.transform.Find("Header/ButtonClose").GetComponent<ButtonCloseWindowAction>().target = panelName;
                        // The pin button targets the content kind, while the close button targets
                        // the panel name.
                        windowPanel.transform.Find("Header/ButtonPin").GetComponent<ButtonPinWindowAction>().target = panelContent;
                        windowPanel.Type = PanelType.Window;
                        m_FramePanels.Add(windowPanel);

                        // Position floating windows
                        windowObj.GetComponent<RectTransform>().anchoredPosition = m_HoloWindowsConfigs[panelName].FlatPos;
                        windowObj.GetComponent<RectTransform>().sizeDelta = m_HoloWindowsConfigs[panelName].Dim;
                    }
                    else if (panelType == PanelType.HoloWindow)
                    {
                        // Holo windows hide the pin button and always start Closed; their config
                        // IsActive value is not used.
                        prefabWindow = Resources.Load("SpatialUI/Components/HoloWindowContainer");
                        windowObj = Instantiate(prefabWindow) as GameObject;
                        windowObj.name = panelName;
                        windowObj.transform.SetParent(parent.Find("FloatingWindows"), false);
                        ValnodexFramePanel windowPanel = windowObj.GetComponentInChildren<ValnodexFramePanel>();
                        windowPanel.Content = panelContent;
                        windowPanel.PanelIcon = m_SpriteFactory[panelIcon];
                        windowPanel.PanelName = panelName;
                        windowPanel.Title = title;
                        windowPanel.transform.Find("Header/ButtonClose").GetComponent<ButtonCloseWindowAction>().target = panelName;
                        windowPanel.transform.Find("Header/ButtonPin").gameObject.SetActive(false);
                        windowPanel.Type = panelType;
                        m_FramePanels.Add(windowPanel);

                        // Position floating windows
                        windowObj.transform.eulerAngles = m_HoloWindowsConfigs[panelName].HoloPos;
                        windowPanel.State = PanelState.Closed;
                    }

                    //Get Collapsible Tab Container
                    if (panelType == PanelType.Tab)
                    {
                        // The collapsible tab goes into the left tab panel and gets an unpin
                        // button that targets the content kind.
                        prefabTab = Resources.Load("SpatialUI/Components/CollapsibleTabContainer");
                        tabObj = Instantiate(prefabTab) as GameObject;
                        tabObj.name = panelName;
                        tabObj.transform.SetParent(parent.Find("LeftTabPanel/Panels"), false);
                        ValnodexFramePanel tabPanel = tabObj.GetComponentInChildren<ValnodexFramePanel>();
                        tabPanel.Content = panelContent;
                        tabPanel.PanelIcon = m_SpriteFactory[panelIcon];
                        tabPanel.PanelName = panelName;
                        tabPanel.Title = title;
                        tabPanel.transform.Find("Header/ButtonClose").GetComponent<ButtonCloseWindowAction>().target = panelName;
                        tabPanel.transform.Find("Header/ButtonUnPin").GetComponent<ButtonUnPinWindowAction>().target = panelContent;
                        tabPanel.Type = panelType;
                        m_FramePanels.Add(tabPanel);

                        // Only tabs take their first open state from IsActive; the floating window
                        // built for the same panel keeps its prefab state.
                        tabPanel.State = m_HoloWindowsConfigs[panelName].IsActive ? PanelState.Opened : PanelState.Closed;

                    }

                    //Get Content View Transform
                    Transform content = transform.FindChild(prefabContent);

                    // Insert content in frame panel
                    if (panelType == PanelType.Window || panelType == PanelType.HoloWindow)
                    {
                        // Assigning a tag that is not defined in the project's tag list makes
                        // Unity throw, so each window panel name needs a matching tag.
                        windowObj.tag = panelName;
                        content.SetParent(windowObj.transform.FindChild("FramePanel/Content/"), false);
                    }
                    else if (panelType == PanelType.Tab)
                    {
                        tabObj.tag = panelName;
                        content.SetParent(tabObj.transform.FindChild("FramePanel/Content/"), false);
                    }

                    // Adjust content rect transform
                    content.GetComponent<RectTransform>().anchoredPosition = new Vector2(2.0f, 0);
                    content.GetComponent<RectTransform>().sizeDelta = new Vector2(-4.0f, -2.0f);

                    break;

                // CreateToolbar
                case PanelType.Toolbar:
                case PanelType.HoloToolbar:
                    Object prefabToolbar = null;
                    GameObject toolbarObj = null;

                    if (panelType == PanelType.Toolbar)
                    {
                        prefabToolbar = Resources.Load("SpatialUI/Components/ToolBarContainer");
                        toolbarObj = Instantiate(prefabToolbar) as GameObject;
                        // Both toolbar kinds are placed under the presenter's ToolBars child and
                        // named after the panel.
                        toolbarObj.transform.SetParent(parent.transform.FindChild("ToolBars"), false);
                        toolbarObj.name = panelName;

                        // Add tool panel associated if there is one
                        if (customContent != null)
                        {
                            customContent.SetParent(toolbarObj.transform.FindChild("FramePanel/Content/"), false);

                            // The controller is given the toolbar's RectTransform and recalculated
                            // after its content has been parented, so it measures the final
                            // layout.
                            customContent.GetComponent<IconToolbarController>().ToolbarPanel = toolbarObj.GetComponent<RectTransform>();
                            customContent.GetComponent<IconToolbarController>().Recalculate();
                        }
                        else
                        {
                            Debug.LogError("PanelContent = Custom but customContent Transform is null");
                        }
                    }
                    else if (panelType == PanelType.HoloToolbar)
                    {
                        prefabToolbar = Resources.Load("SpatialUI/Components/HoloToolBarContainer");
                        toolbarObj = Instantiate(prefabToolbar) as GameObject;
                        toolbarObj.transform.SetParent(parent.transform.FindChild("ToolBars"), false);
                        toolbarObj.name = panelName;

                        // Holo toolbars are rotated by HoloPos, and InUse follows IsActive, so all
                        // four configured holo toolbars start in use.
                        toolbarObj.transform.eulerAngles = m_HoloWindowsConfigs[panelName].HoloPos;
                        toolbarObj.GetComponentInChildren<ValnodexFramePanel>().InUse = m_HoloWindowsConfigs[panelName].IsActive;

                        // Add tool panel associated if there is one
                        if (customContent != null)
                        {
                            customContent.SetParent(toolbarObj.transform.FindChild("FramePanel/Content/"), false);

                            customContent.GetComponent<IconToolbarController>().ToolbarPanel = toolbarObj.GetComponentInChildren<RectTransform>();
                            customContent.GetComponent<IconToolbarController>().Recalculate();
                        }
                        else
                        {
                            Debug.LogError("PanelContent = Custom but customContent Transform is null");
                        }
                    }

                    // Shared setup for both toolbar kinds. The State set from IsActive opens all
                    // four configured toolbars.
                    ValnodexFramePanel framePanel = toolbarObj.GetComponentInChildren<ValnodexFramePanel>();
                    framePanel.Content = panelContent;
                    framePanel.PanelName = panelName;
                    framePanel.Type = panelType;
                    framePanel.State = m_HoloWindowsConfigs[panelName].IsActive ? PanelState.Opened : PanelState.Closed;
                    m_FramePanels.Add(framePanel);

                    if (panelType == PanelType.Toolbar)
                    {
                        // Flat toolbars are always marked in use, whatever the config says.
                        framePanel.InUse = true;
                    }

                    break;
            }
        }

        /// <summary>
        /// Loads every sprite in the skin folder once from Start. Dictionary.Add throws
        /// ArgumentException if two sprites share a name.
        /// </summary>
        private void InitSpriteFactory()
        {
            Sprite[] skinIcons = Resources.LoadAll<Sprite>("SpatialUI/Textures/NucleusSkin");
            foreach (Sprite icon in skinIcons)
            {
                m_SpriteFactory.Add(icon.name, icon);
            }
        }

        private void UnregisterFramePanel(ValnodexFramePanel framePanel)
        {
            // Removes by reference; a panel that was never registered only produces an error log.
            if (m_FramePanels.Contains(framePanel))
            {
                m_FramePanels.Remove(framePanel);
            }
            else
            {
                Debug.LogError("Try to unregister a non registered FramePanel: " + framePanel.PanelTypeProperty.Value.ToString());
            }
        }

        #endregion
       
        public void ShowSceneTree(bool visible)
        {
        }

        public void ShowFPS(bool visible)
        {
            // Holoboard changes the CanvasGroup on the object tagged FPS, which throws if no such
            // object exists. Flat toggles the ViewFPS text on the flat presenter. Any other type
            // does nothing.
            if (m_ViewerUIType == ViewerUIType.Holoboard && m_actorObject != null)
            {
                CanvasGroup fpsCg = GameObject.FindWithTag("FPS").GetComponent<CanvasGroup>();
                if (visible)
                {

                    // A visible FPS display gets full alpha and takes raycasts and input; hiding
                    // it turns all three off, so it no longer blocks clicks.
                    fpsCg.alpha = 1.0f;
                    fpsCg.blocksRaycasts = true;
                    fpsCg.interactable = true;
                }
                else
                {

                    fpsCg.alpha = 0.0f;
                    fpsCg.blocksRaycasts = false;
                    fpsCg.interactable = false;
                }
            }
            else if (m_ViewerUIType == ViewerUIType.Flat)
            {
                // m_Panels[0] exists only after SetActorObject has added the flat presenter.
                m_Panels[0].transform.Find("ViewFPS").GetComponent<Text>().enabled = visible;
            }
        }

        public void ToggleFlyMode(bool isOn)
        {
            // Only has an effect in holoboard mode once an actor is set; flat mode ignores the
            // toggle.
            if (m_ViewerUIType == ViewerUIType.Holoboard && m_actorObject != null)
            {
                m_actorObject.GetComponent<VALNODEXActorController>().FlyMode = isOn;
            }
        }

        public void UpdateActorList()
        {
            Debug.Log("VALNODEXPanelManager.UpdateActorList()");
            if (m_ViewerUIType == ViewerUIType.Flat)
            {
                // Refreshes the actors list on the flat presenter, the same component
                // SetActorObject linked to the Actors window grid; other types do nothing here.
                m_Panels[0].GetComponent<ActorsList>().Refresh();
            }
        }

        /// <summary>
        /// Calls SetCurrentDoc on the DocViewerController and
        /// opens the media viewer window if autoActive is true
        /// </summary>
        /// <param name="docName"></param>
        public void SetCurrentDoc(string docName, string videoStreamingPath, bool autoActive)
        {
            GetComponent<DocViewerController>().SetCurrentDoc(docName, videoStreamingPath);
            // The Target string must match the name the media viewer was registered under in
            // RegisterFramePanel, or no window reacts.
            if(autoActive) MessageBroker.Default.Publish<WindowChangeStateEvent>(new WindowChangeStateEvent { State = PanelState.Opened, Target = "MediaViewerWindow" });
        }

        public void SetCurrentDoc(string docName, Sprite docSprite, bool autoActive)
        {
            // Same as the streaming overload, but the document comes from a sprite.
            GetComponent<DocViewerController>().SetCurrentDoc(docName, docSprite);
            if (autoActive) MessageBroker.Default.Publish<WindowChangeStateEvent>(new WindowChangeStateEvent { State = PanelState.Opened, Target = "MediaViewerWindow" });
        }

        public void SetCurrentDoc(string docName, Paroxe.PdfRenderer.PDFAsset docPdf, float zoomFactor, bool autoActive)
        {
            // Same again for a PDF asset, with the zoom factor passed to the doc viewer.
            GetComponent<DocViewerController>().SetCurrentDoc(docName, docPdf, zoomFactor);
            if (autoActive) MessageBroker.Default.Publish<WindowChangeStateEvent>(new WindowChangeStateEvent { State = PanelState.Opened, Target = "MediaViewerWindow" });
        }

        public void Show360Viewer(Viewer360SpotsProperties SceneProperty)
        {
            if (m_actorObject != null && !m_360ViewerActive)
            {
                // Ignored while another overlay is open or no actor is set; a streaming spot opens
                // the video viewer, and any other spot opens the image viewer.
                if (SceneProperty.IsVideoStreaming)
                {
                    Show360VideoViewer(SceneProperty);
                }
                else
                {
                    Show360ImageViewer(SceneProperty);
                }
            }
        }

        public void Hide360Viewer()
        {
            if (m_actorObject != null && m_360ViewerActive)
            {
                // Resets the flag and frees the actor first. A culling mask of -1 sets every bit,
                // so each camera renders all layers again.
                m_360ViewerActive = false;
                m_actorObject.GetComponent<VALNODEXActorController>().CanMove = true;

                Camera.main.cullingMask = -1;
                // The left and right eye cameras are optional siblings of the main camera and are
                // reset only when found.
                if (Camera.main.transform.parent.Find("Camera_left")) Camera.main.transform.parent.Find("Camera_left").GetComponent<Camera>().cullingMask = -1;
                if (Camera.main.transform.parent.Find("Camera_right")) Camera.main.transform.parent.Find("Camera_right").GetComponent<Camera>().cullingMask = -1;

                // Destroys whichever overlay is in the shared slot.
                DestroyImmediate(m_360ViewerInstance);
            }
        }

        private void Show360ImageViewer(Viewer360SpotsProperties SceneProperty)
        {
            if (m_actorObject != null && !m_360ViewerActive)
            {
                // Moves the actor to the spot before locking movement, so the panorama is centred
                // where the spot is.
                m_actorObject.GetComponent<VALNODEXActorController>().SetActorPosition(SceneProperty.transform.position);
                m_actorObject.GetComponent<VALNODEXActorController>().CanMove = false;
                m_360ViewerActive = true;

                Object prefab360Viewer = Resources.Load("SpatialUI/Viewer360");
                m_360ViewerInstance = (GameObject)Instantiate(prefab360Viewer);

                // The main camera sees only layer 11 (1 << 11 = 2048). The eye cameras below see
                // layers 10 (1024) and 12 (4096), one layer per eye.
                Camera.main.cullingMask = 1 << 11;
                m_360ViewerInstance.SetActive(true);
                m_360ViewerInstance.transform.position = Camera.main.transform.position;

                Viewer360Controller controller = m_360ViewerInstance.GetComponent<Viewer360Controller>();
                // The controller receives the spot properties after the instance is activated and
                // placed at the camera.
                controller.SetScene(SceneProperty);

                if (Camera.main.transform.parent.Find("Camera_left")) Camera.main.transform.parent.Find("Camera_left").GetComponent<Camera>().cullingMask = 1 << 10;
                if (Camera.main.transform.parent.Find("Camera_right")) Camera.main.transform.parent.Find("Camera_right").GetComponent<Camera>().cullingMask = 1 << 12;
            }
        }

        private void Show360VideoViewer(Viewer360SpotsProperties SceneProperty)
        {
            if (m_actorObject != null && !m_360ViewerActive)
            {
                // Unlike the image viewer, the actor is not moved to the spot; it is only stopped.
                m_actorObject.GetComponent<VALNODEXActorController>().CanMove = false;
                m_360ViewerActive = true;

                Object prefab360Viewer = Resources.Load("SpatialUI/Video360");
                m_360ViewerInstance = (GameObject)Instantiate(prefab360Viewer);

                if (Viewer360StreamingMode == StreamingMode.Online)
                {
                    m_360ViewerInstance.GetComponentInChildren<MovieStreamer>().enabled = true;
                }
                else
                {
                    m_360ViewerInstance.GetComponentInChildren<MediaPlayerCtrl>().enabled = true;
                }
                // All three cameras are limited to layer 11 (1 << 11 = 2048), so both eyes see the
                // same layer.
                Camera.main.cullingMask = 1 << 11;
                m_360ViewerInstance.SetActive(true);
                m_360ViewerInstance.transform.position = Camera.main.transform.position;

                if (Camera.main.transform.parent.Find("Camera_left")) Camera.main.transform.parent.Find("Camera_left").GetComponent<Camera>().cullingMask = 1 << 11;
                if (Camera.main.transform.parent.Find("Camera_right")) Camera.main.transform.parent.Find("Camera_right").GetComponent<Camera>().cullingMask = 1 << 11;
            }
        }

        public void ShowBarrelDistortionCalibration()
        {
            if (m_actorObject != null && !m_360ViewerActive)
            {
                // Uses the same flag and slot as the 360 viewers, so Hide360Viewer and a selector
                // button press in Update also close the calibration.
                m_actorObject.GetComponent<VALNODEXActorController>().CanMove = false;
                m_360ViewerActive = true;

                Object prefabCalibration = Resources.Load("SpatialUI/BarrelDistortionCalibration");
                m_360ViewerInstance = (GameObject)Instantiate(prefabCalibration);

                m_360ViewerInstance.GetComponentInChildren<Canvas>().worldCamera = Camera.main;

                // Layers are looked up by name, so the project must define layers called UI and
                // BarrelDistortionCalibration.
                Camera.main.cullingMask = (1 << LayerMask.NameToLayer("UI")) | (1 << LayerMask.NameToLayer("BarrelDistortionCalibration"));
                m_360ViewerInstance.SetActive(true);
                m_360ViewerInstance.transform.position = Camera.main.transform.position;
                // Takes only the actor's yaw, so the calibration faces the actor's heading while
                // staying level.
                m_360ViewerInstance.transform.eulerAngles = new Vector3(0, m_actorObject.transform.eulerAngles.y, 0);

                if (Camera.main.transform.parent.Find("Camera_left")) Camera.main.transform.parent.Find("Camera_left").GetComponent<Camera>().cullingMask = (1 << LayerMask.NameToLayer("UI")) | (1 << LayerMask.NameToLayer("BarrelDistortionCalibration"));
                if (Camera.main.transform.parent.Find("Camera_right")) Camera.main.transform.parent.Find("Camera_right").GetComponent<Camera>().cullingMask = (1 << LayerMask.NameToLayer("UI")) | (1 << LayerMask.NameToLayer("BarrelDistortionCalibration"));
            }
        }

        /// <summary>
        /// Handler for the LE_EventInterface.OnObjectSelectedInScene event. Gets called, iff the user selects an
        /// object managed by LE_LevelEditor.
        /// </summary>
        /// <param name="p_obj">The sending control. Can be null.</param>
        /// <param name="p_args">Holds the custom LE_ObjectSelectedEvent object.</param>
        private void OnObjectSelectedInScene(object p_obj, LE_ObjectSelectedEvent p_args)
        {
            // popup the viewer
            if (p_args.SelectedObject != null && p_args.SelectedObject.GetComponent<DocViewerBase>() != null)
            {
                // Objects that carry a DocViewerBase show their data sheet when they are selected.
                p_args.SelectedObject.GetComponent<DocViewerBase>().ShowDataSheet(true);
            }

            // Assigned even when the event carries no object, which clears the inspector.
            SelectedObject = p_args.SelectedObject;
        }

        #region UI BUTTON EVENT

        /// <summary>
        /// Clear the selected metaverse, leave the Photon room and load the first level
        /// </summary>
        public void OnGotoHome()
        {
            // The steps run in this order: the metaverse selection is cleared, the room is left,
            // and build index 0 is loaded.
            VALNODEXMetaverseManager.Instance.SelectMetaverse(-1);
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.LoadLevel(0);
        }


        /// <summary>
        /// Take Virtual Reality's Screenshot
        /// </summary>
        public void OnTakeScreenShoot()
        {
            // Uses the HiResScreenShots component on this GameObject, which must be present or the
            // call throws.
            gameObject.GetComponent<HiResScreenShots>().TakeHiResShot();
        }
        #endregion
    }

}
