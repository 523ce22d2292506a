/*
 * Positions and sizes a UI canvas so it fills the main camera's view at a set depth, and toggles
 * the left tab panel and toolbars on a button or the Space key. It also reacts to message broker
 * events for window state, pinning and unpinning by setting panel states and moving content
 * between a window panel and its matching tab panel. After each such event it recomputes whether
 * the left tab panel has any open panel and collapses or restores its width. Level editor
 * selection events enable or dim the two selection toolbars.
 */
using UnityEngine;
using UnityEngine.UI;

using UniRx;
using LE_LevelEditor.Events;
using PrideRel;


public class PresenterFlatMode : MonoBehaviour
{
    public GameObject actorObject;

    /// <summary>
    /// Child found in Awake; its "Panels" child holds the tab panels that CheckLeftTabPanel
    /// inspects.
    /// </summary>
    private Transform LeftTabPanel;

    /// <summary>
    /// Looked up from fixed child names in Awake; if a child is missing, Find returns null and the
    /// GetComponent call there throws.
    /// </summary>
    private CanvasGroup LeftTabPanelGroup;
    private CanvasGroup FloatingWindowsGroup;
    private CanvasGroup ToolBarsGroup;

    /// <summary>
    /// Recomputed every Update; ValnodexDragPanel reads offset.z as the depth for its own
    /// ScreenToWorldPoint calls, so drags are measured on the same plane as the canvas.
    /// </summary>
    public Vector3 offset = new Vector3(0, 0, 1.0f);
    public float PanelDistance = 0.5f;
    /// <summary>
    /// Scale from world distance to RectTransform units, also used by ValnodexDragPanel; a view 2.4
    /// world units wide becomes a width of 2400.
    /// </summary>
    public int Coeff = 1000;

    private bool LeftTabPanelEmpty = true;
    /// <summary>
    /// Last non-zero size of the left tab panel, restored when any of its panels leaves the Closed
    /// state.
    /// </summary>
    private Vector2 LeftTabPanelSizeDelta = new Vector2(150, 1);


    private bool _panelEnabled = true;
	/// <summary>
	/// The setter only acts when the value changes, and it shows or hides the left tab panel and
	/// toolbars by switching alpha, raycast blocking and interactability together; the Canvas
	/// itself is only set from this value once, in Start.
	/// </summary>
	public bool PanelEnabled
    {
        get
        {
            return _panelEnabled;
        }
        set
        {
            if (_panelEnabled != value)
            {
                _panelEnabled = value;

                if (_panelEnabled)
                {
                    LeftTabPanelGroup.alpha = 1;
                    LeftTabPanelGroup.blocksRaycasts = true;
                    LeftTabPanelGroup.interactable = true;
                    ToolBarsGroup.alpha = 1;
                    ToolBarsGroup.blocksRaycasts = true;
                    ToolBarsGroup.interactable = true;
                }
                else
                {
                    LeftTabPanelGroup.alpha = 0;
                    LeftTabPanelGroup.blocksRaycasts = false;
                    LeftTabPanelGroup.interactable = false;
                    ToolBarsGroup.alpha = 0;
                    ToolBarsGroup.blocksRaycasts = false;
                    ToolBarsGroup.interactable = false;
                }
            }
        }
    }

    //--------------------------------------------------------------------

    private Vector3 newAngles = new Vector3(0f, 0f, 0f);
    private Vector3 newPosition = new Vector3(0f, 0f, 0f);

    //--------------------------------------------------------------------


    void Awake()
    {

        LeftTabPanel = transform.Find("LeftTabPanel");

        LeftTabPanelGroup = transform.Find("LeftTabPanel").GetComponent<CanvasGroup>();
        FloatingWindowsGroup = transform.Find("FloatingWindows").GetComponent<CanvasGroup>();
        ToolBarsGroup = transform.Find("ToolBars").GetComponent<CanvasGroup>();


        // TakeUntilDestroy disposes each broker subscription when this object is destroyed.
        MessageBroker.Default.Receive<WindowChangeStateEvent>().TakeUntilDestroy(this).Subscribe(OnWindowChangeState);
        MessageBroker.Default.Receive<ButtonPinWindowEvent>().TakeUntilDestroy(this).Subscribe(OnButtonPinWindow);
        MessageBroker.Default.Receive<ButtonUnPinWindowEvent>().TakeUntilDestroy(this).Subscribe(OnButtonUnPinWindow);

    }

    void Start()
    {
        // Only the initial value reaches the Canvas; later PanelEnabled toggles go through the
        // CanvasGroups instead.
        gameObject.GetComponent<Canvas>().enabled = _panelEnabled;
        // Starting depth, which the next Update replaces with the computed offset.
        transform.localPosition = new Vector3(0, 0, 5.0f);

        LE_EventInterface.OnObjectSelectedInScene += OnObjectSelectedInScene;
    }

    void Update()
    {
        // "Selection1R" must be defined in the Input Manager, or GetButtonDown throws.
        if (Input.GetButtonDown("Selection1R") || Input.GetKeyDown(KeyCode.Space))
        {
            PanelEnabled = !PanelEnabled;
        }

        // Depth grows with screen height: 1080 px high with PanelDistance 0.5 gives 1.5; 720 px
        // high gives about 0.667 + 0.5 = 1.167.
        offset = new Vector3(0, 0, Camera.main.pixelHeight / 1080.0f + PanelDistance);

        gameObject.transform.localPosition = offset;

        // Bottom-left, bottom-right, top-left and top-right screen corners projected to world
        // space at the canvas depth.
        Vector3 PositionV1 = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, offset.z));
        Vector3 PositionV2 = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, 0, offset.z));

        Vector3 PositionH1 = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight, offset.z));
        Vector3 PositionH2 = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, offset.z));

        // Width is the top edge length and height the right edge length, both times Coeff; a top
        // edge of 1.6 world units with Coeff 1000 gives a width of 1600.
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Vector3.Distance(PositionH1, PositionH2) * Coeff, Vector3.Distance(PositionH2, PositionV2) * Coeff);
    }


    //--------------------------------------------------------------------
    //CheckLeftTabPanel

    private void CheckLeftTabPanel()
    {
        // Every child of Panels must hold an ValnodexFramePanel, or the state check throws.
        Transform TabPanelsList = LeftTabPanel.Find("Panels");

        // Reset first, so the flag ends true only when no child panel is Opened or Disabled.
        LeftTabPanelEmpty = true;

        for (int i = 0; i < TabPanelsList.childCount; i++)
        {
            // Disabled counts as present just like Opened; only Closed panels leave the column
            // empty.
            if (TabPanelsList.GetChild(i).GetComponentInChildren<ValnodexFramePanel>().State != PanelState.Closed)
            {
                LeftTabPanelEmpty = false;
            }
        }

        if (!LeftTabPanelEmpty)
        {
            LeftTabPanel.GetComponent<RectTransform>().sizeDelta = LeftTabPanelSizeDelta;
        }
        else
        {
            // Saves the size only while it is still non-zero, so a second collapse does not
            // overwrite the remembered size with zero.
            if (LeftTabPanel.GetComponent<RectTransform>().sizeDelta.x > 0)
            {
                LeftTabPanelSizeDelta = LeftTabPanel.GetComponent<RectTransform>().sizeDelta;
            }
            LeftTabPanel.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        }
  
    }


    //--------------------------------------------------------------------
    //Message Event

    private void OnWindowChangeState(WindowChangeStateEvent evt)
    {
        // Target is matched against tags, which pin and unpin set to a panel's PanelName; a tag
        // not defined in the Tag Manager makes this call throw.
        GameObject findGameObject = GameObject.FindGameObjectWithTag(evt.Target);
 
        if (findGameObject != null && findGameObject.GetComponentInChildren<ValnodexFramePanel>()!=null)
        {
            findGameObject.GetComponentInChildren<ValnodexFramePanel>().State = evt.State;
        }
        // Runs even when no matching object was found, so the column width still follows the
        // current panel states.
        CheckLeftTabPanel();
    }


    /// <summary>
    /// Finds the window panel and tab panel that share the event's content; if several match, the
    /// last one in the list wins, and nothing moves unless both exist.
    /// </summary>
    private void OnButtonPinWindow(ButtonPinWindowEvent evt)
    {
		ValnodexFramePanel TargetTab = null;
		ValnodexFramePanel TargetWindow = null;

        foreach (ValnodexFramePanel panel in VALNODEXPanelManager.Instance.FramePanelsList)
        {
            if (panel.Content==evt.Target)
            {
                if (panel.Type == PanelType.Window)
                {
                    TargetWindow = panel;
                }
                else if (panel.Type == PanelType.Tab)
                {
                    TargetTab = panel;
                }
            }
        }
        if (TargetTab != null && TargetWindow !=null){
            // Moves the "Content" plus content-name child from the window into the tab, keeping
            // its local layout; if that child is not under the window, Find returns null and
            // SetParent throws.
            TargetWindow.transform.Find("Content/Content" + TargetWindow.Content).SetParent(TargetTab.transform.Find("Content"), false);
            // Tags are swapped before the state changes, so the window's Closed state is not
            // published, while the tab's Opened state is published by its state handler.
            TargetTab.transform.parent.tag = TargetTab.PanelName;
            TargetWindow.transform.parent.tag = "Untagged";
            TargetWindow.State = PanelState.Closed;
            TargetTab.State = PanelState.Opened;
        }

        CheckLeftTabPanel();
    }

    /// <summary>
    /// Mirror of OnButtonPinWindow: the same content child moves from the tab back into the window,
    /// and the tags and states are swapped the other way.
    /// </summary>
    private void OnButtonUnPinWindow(ButtonUnPinWindowEvent evt)
    {
		ValnodexFramePanel TargetTab=null;
		ValnodexFramePanel TargetWindow=null;

        foreach (ValnodexFramePanel panel in VALNODEXPanelManager.Instance.FramePanelsList)
        {
            if (panel.Content==evt.Target)
            {
                if (panel.Type == PanelType.Window)
                {
                    TargetWindow = panel;
                }
                else if (panel.Type == PanelType.Tab)
                {
                    TargetTab = panel;
                }
            }
        }

		if (TargetTab != null && TargetWindow !=null){
			
            TargetTab.transform.Find("Content/Content" + TargetWindow.Content).SetParent(TargetWindow.transform.Find("Content"), false);
            TargetWindow.transform.parent.tag = TargetWindow.PanelName;
            TargetTab.transform.parent.tag = "Untagged";
            TargetWindow.State = PanelState.Opened;
            TargetTab.State = PanelState.Closed;
		}
        CheckLeftTabPanel();
    }

    /// <summary>
    /// Only the two selection toolbars change: Opened while an object is selected, Disabled (dimmed
    /// and not interactive) when the selection is null.
    /// </summary>
    void OnObjectSelectedInScene(object p_obj, LE_ObjectSelectedEvent p_args)
    {
        PanelState toolbarState = PanelState.Opened;
        if (p_args.SelectedObject == null)                
        {
			toolbarState = PanelState.Disabled;
        }

        foreach (ValnodexFramePanel panel in VALNODEXPanelManager.Instance.FramePanelsList)
        {
            if (panel.Type == PanelType.Toolbar)
            {
                if (panel.PanelName.Equals("SelectionEditModesToolBar"))
                {
                    panel.State = toolbarState;
                }
                if (panel.PanelName.Equals("SelectionActionsToolBar"))
                {
                    panel.State = toolbarState;
                }
            }
        }
    }

}
