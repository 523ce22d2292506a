/*
 * Panel component that holds header widgets and reactive properties for type, title, name, state,
 * in-use flag and content, applying their changes to the header and to the nearest CanvasGroup
 * above it. Awake finds the children by fixed paths and listens for line-height broadcasts. Start
 * subscribes the handlers, so the property setters act only after Start. A window or tab whose
 * parent is tagged with its PanelName publishes each state change for PresenterFlatMode.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace PrideRel
{
	public class ValnodexFramePanel : MonoBehaviour {

		/// <summary>
		/// Found in Awake; Header, Header/Title, Header/Icon, Header/ButtonClose and Content must
		/// exist or Awake throws, while the pin button is optional.
		/// </summary>
		private RectTransform m_Header;
		private Image m_Icon;
		private Text m_Title;
		private Button m_Pin;
		private Button m_Close;
		private RectTransform m_Content;

		/// <summary>
		/// The setter also writes the Image, so using it before Awake throws because m_Icon is
		/// still null.
		/// </summary>
		public Sprite PanelIcon
		{
			get{ return m_PanelIcon; }
			set{
				m_PanelIcon=value; 
				m_Icon.sprite=value;
			}
		}

		private Sprite m_PanelIcon;

		//--------------------------------------------------------------------

		[SerializeField]
		private PanelTypeReactiveProperty _panelTypeProperty = new PanelTypeReactiveProperty(PanelType.Window);
		public PanelTypeReactiveProperty PanelTypeProperty
		{
			get
			{
				return _panelTypeProperty;
			}
		}

		[SerializeField]
		private StringReactiveProperty _panelTitleProperty = new StringReactiveProperty("FramePanel");
		public StringReactiveProperty PanelTitleProperty
		{
			get
			{
				return _panelTitleProperty;
			}
		}

		[SerializeField]
		private StringReactiveProperty _panelNameProperty = new StringReactiveProperty("FramePanel");
		public StringReactiveProperty PanelNameProperty
		{
			get
			{
				return _panelNameProperty;
			}
		}


		[SerializeField]
		private PanelStateReactiveProperty _panelStateProperty = new PanelStateReactiveProperty(PanelState.Closed);
		public PanelStateReactiveProperty PanelStateProperty
		{
			get
			{
				return _panelStateProperty;
			}
		}


		[SerializeField]
		private BoolReactiveProperty _panelInUseProperty = new BoolReactiveProperty(false);
		public BoolReactiveProperty PanelInUseProperty
		{
			get
			{
				return _panelInUseProperty;
			}
		}


		[SerializeField]
		private PanelContentReactiveProperty _panelContentProperty = new PanelContentReactiveProperty(PanelContent.Custom);
		public PanelContentReactiveProperty PanelContentProperty
		{
			get
			{
				return _panelContentProperty;
			}
		}

		//--------------------------------------------------------------------

		public  PanelType Type
		{
			get{ return _panelTypeProperty.Value; }
			set{ _panelTypeProperty.Value=value;}
		}

		/// <summary>
		/// Setting State runs OnPanelStateChanged through the Start subscription; PresenterFlatMode
		/// sets it this way for pinning and toolbars.
		/// </summary>
		public  PanelState State
		{
			get{ return _panelStateProperty.Value; }
			set{ _panelStateProperty.Value=value;}
		}

		public  bool InUse
		{
			get{ return _panelInUseProperty.Value; }
			set{ _panelInUseProperty.Value=value;}
		}

		public  PanelContent Content
		{
			get{ return _panelContentProperty.Value; }
			set{ _panelContentProperty.Value=value;}
		}

		public string Title
		{
			get{ return _panelTitleProperty.Value; }
			set{ _panelTitleProperty.Value=value;}
		}

		public string PanelName
		{
			get{ return _panelNameProperty.Value; }
			set{ _panelNameProperty.Value=value;}
		}

		//--------------------------------------------------------------------

		void Awake(){
			m_Header = transform.Find ("Header").GetComponent<RectTransform> ();

			m_Title = transform.Find ("Header/Title").GetComponent<Text> ();
			m_Icon = transform.Find ("Header/Icon").GetComponent<Image> ();

			// Takes ButtonPin when present, otherwise ButtonUnPin; with neither, m_Pin stays null
			// and line-height resizing skips it.
			if (transform.Find ("Header/ButtonPin") != null) {
				m_Pin = transform.Find ("Header/ButtonPin").GetComponent<Button> ();
			} else if (transform.Find ("Header/ButtonUnPin") != null) {
				m_Pin = transform.Find ("Header/ButtonUnPin").GetComponent<Button> ();
			}
			m_Close = transform.Find ("Header/ButtonClose").GetComponent<Button> ();

			m_Content = transform.Find ("Content").GetComponent<RectTransform> ();

			// Subscribed in Awake, so line-height events reach the panel even before Start.
			MessageBroker.Default.Receive<UserInterfaceLineHeightEvent>().TakeUntilDestroy(this).Subscribe(OnUserInterfaceLineHeight);

		}

		void Start () {

			// Handlers use the widgets found in Awake, which is why these subscriptions wait for
			// Start.
			PanelTypeProperty.TakeUntilDestroy(this).Subscribe(OnPanelTypeChanged);

			PanelTitleProperty.SubscribeToText(m_Title);
			PanelStateProperty.TakeUntilDestroy(this).Subscribe(OnPanelStateChanged);

			PanelInUseProperty.TakeUntilDestroy(this).Subscribe(OnPanelInUseChanged);

			PanelContentProperty.TakeUntilDestroy(this).Subscribe(OnPanelContentChanged);

		}

		private void OnUserInterfaceLineHeight(UserInterfaceLineHeightEvent evt)
		{
			// For Height 20: header height 22, icon and buttons 18 by 18, title size (-40, 16),
			// pin offsetMax (-20, -2), content top inset 21; Toolbar and HoloToolbar panels keep
			// their layout.
			int LineHeight = evt.Height;
			if (Type != PanelType.HoloToolbar && Type != PanelType.Toolbar)
			{
				if (m_Header != null) {
					m_Header.sizeDelta = new Vector2 (0, LineHeight+2);
				}
				if (m_Icon != null) {
					m_Icon.GetComponent<RectTransform> ().sizeDelta = new Vector2 (LineHeight-2, LineHeight-2);
				}
				if (m_Title != null) {
					m_Title.GetComponent<RectTransform> ().offsetMax = new Vector2 (-LineHeight+10, -3.0f);
					m_Title.GetComponent<RectTransform> ().sizeDelta = new Vector2 (-LineHeight*2, LineHeight-4);
				}
				if (m_Pin != null) {
					m_Pin.GetComponent<RectTransform> ().offsetMax = new Vector2 (-LineHeight, -2.0f);
					m_Pin.GetComponent<RectTransform> ().sizeDelta = new Vector2 (LineHeight-2, LineHeight-2);
				}
				if (m_Close != null) {
					m_Close.GetComponent<RectTransform> ().sizeDelta = new Vector2 (LineHeight-2, LineHeight-2);
				}
				if (m_Content != null) {
					m_Content.offsetMax = new Vector2 (0, -(LineHeight + 1));
				}

			}
		}
		
		/// <summary>
		/// Window and Tab show the icon, title and close button, and Toolbar hides them; other
		/// types and the pin button are left as they are.
		/// </summary>
		public void OnPanelTypeChanged(PanelType panelType)
		{
			switch (panelType)
			{
				case PanelType.Window:
			
					m_Icon.gameObject.SetActive (true);
					m_Title.gameObject.SetActive (true);
					m_Close.gameObject.SetActive (true);
					break;
				case PanelType.Tab:
			
					m_Icon.gameObject.SetActive (true);
					m_Title.gameObject.SetActive (true);
					m_Close.gameObject.SetActive (true);
					break;
				case PanelType.Toolbar:

					m_Icon.gameObject.SetActive (false);
					m_Title.gameObject.SetActive (false);
					m_Close.gameObject.SetActive (false);
					break;
			}
		}

		/// <summary>
		/// Acts on the nearest CanvasGroup on this object or its ancestors: Closed hides it and
		/// lets clicks through, Disabled dims it to 0.33 and still blocks clicks without
		/// interaction, Opened restores it fully.
		/// </summary>
		public void OnPanelStateChanged(PanelState panelState)
		{
			switch (panelState) {
				case PanelState.Closed:
					gameObject.GetComponentInParent<CanvasGroup>().alpha = 0;
					gameObject.GetComponentInParent<CanvasGroup>().blocksRaycasts = false;
					gameObject.GetComponentInParent<CanvasGroup>().interactable = false;

					if (Type == PanelType.Tab) {
						// A Tab also collapses or expands the UICollapsible on that CanvasGroup's
						// object, which must be present or this throws.
						gameObject.GetComponentInParent<CanvasGroup> ().gameObject.GetComponent<UICollapsible> ().Close ();
					}

					break;
				case PanelState.Disabled:
					gameObject.GetComponentInParent<CanvasGroup>().alpha = 0.33f;
					gameObject.GetComponentInParent<CanvasGroup>().blocksRaycasts = true;
					gameObject.GetComponentInParent<CanvasGroup>().interactable = false;

					break;
				case PanelState.Opened:
					gameObject.GetComponentInParent<CanvasGroup>().alpha = 1;
					gameObject.GetComponentInParent<CanvasGroup>().blocksRaycasts = true;
					gameObject.GetComponentInParent<CanvasGroup>().interactable = true;

					if (Type == PanelType.Tab) {
						gameObject.GetComponentInParent<CanvasGroup> ().gameObject.GetComponent<UICollapsible> ().Open ();
					}
					break;
				default:
					break;
			}
			// Windows and tabs holding their name's tag report every state change by PanelName; the
			// presenter matches it against GameObject tags.
			if (Type != PanelType.Toolbar && Type != PanelType.HoloToolbar && transform.parent.tag == PanelName) {
				MessageBroker.Default.Publish (new WindowChangeStateEvent () { State= panelState, Target = PanelName});
			}

		}

		/// <summary>
		/// Not in use hides the group whatever State holds; going back in use reapplies the current
		/// State, which may publish it again.
		/// </summary>
		public void OnPanelInUseChanged(bool panelInUse )
		{
			
			if (!panelInUse) {
				gameObject.GetComponentInParent<CanvasGroup>().alpha = 0;
				gameObject.GetComponentInParent<CanvasGroup>().blocksRaycasts = false;
				gameObject.GetComponentInParent<CanvasGroup>().interactable = false;
				
			} else {
				OnPanelStateChanged(State);
			}
		}

		public void OnPanelContentChanged(PanelContent panelContent )
		{

			switch (panelContent) {
				case PanelContent.ObjectLibrary:
					break;
				case PanelContent.SceneGraph:
					break;
				case PanelContent.Inspector:
					break;
				case PanelContent.SpreadSheet:
					break;
				case PanelContent.Views:
					break;
				case PanelContent.Locations:
					break;
				case PanelContent.MediaViewer:
					break;
				case PanelContent.MediaViewer360:
					break;
				case PanelContent.Actors:
					break;
				case PanelContent.Options:
					break;
				case PanelContent.VoIP:
					break;
				case PanelContent.Custom:
					break;
				default:
					break;
				}
		}

	}
}
