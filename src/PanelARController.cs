/*
 * Runs a single canvas panel for AR views. Start puts the panel at the origin and registers for
 * Vuforia video background changes. It then has the GroupViewModeController move the machine info
 * panels in and syncs the language toggles to the loaded culture. A video background change
 * resizes the panel to fill the camera view at depth 2. A button press toggles the panel, but only
 * while nothing is selected. The mode handlers record the chosen mode in ModeState, so that a
 * later language change can relabel the toolbar with it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SmartLocalization;
using UniRx;
using Vuforia;

public class PanelARController : MonoBehaviour, IVideoBackgroundEventHandler
{
	public GameObject actorObject;

	public GameObject ToggleInfosLigne;
	public GameObject panelInfosLigne;
    public GameObject panelInfosAR;
    public GameObject panelInfosARToolbar;

    public GroupViewModeController groupViewModeController;

    public Toggle ToggleModeSetter;
    public Toggle ToggleModeMaintenance;
    public Toggle ToggleModeLogistic;
    public Toggle ToggleModeQuality;
    public ToggleGroup ToggleGroupLanguage;
    public Toggle ToggleDeutsh;
    public Toggle ToggleEnglish;
    public Toggle ToggleFrench;

    public Vector3 offset = new Vector3(0,0,1);

    private GameObject _selectedObject;
	/// <summary>
	/// Setting a value only stores it. Setting null also moves the panel back to the world origin,
	/// overwriting newPosition.
	/// </summary>
	public GameObject SelectedObject
	{
		get { return _selectedObject; }
		set { 			
			if(_selectedObject != value)
			{
				_selectedObject = value;
			}
			if(_selectedObject == null)
			{
				
				// Puts the panel back to the origin 
				newPosition = new Vector3(0f,0f,0f);
				transform.position = newPosition;
			}
		}
	}

	private bool _panelEnabled = true;
	/// <summary>
	/// While an object is selected, any assignment forces false. Otherwise the value is stored.
	/// Either way the Canvas's enabled flag follows the result, so toggling from Update can't
	/// reveal the panel during a selection.
	/// </summary>
	public bool PanelEnabled
	{
		get {return _panelEnabled;}
		set {
			if(_selectedObject == null)
			{
				if(_panelEnabled != value)
				{
					_panelEnabled = value;
				}

			}
			else
			{
				_panelEnabled = false;						
			}

			this.gameObject.GetComponent<Canvas>().enabled = _panelEnabled;
		}
	}

	private Vector3 newAngles = new Vector3(0f,0f,0f);
	private Vector3 newPosition = new Vector3(0f,0f,0f);


	/// <summary>
	/// Awake assigns this on each instance, so the last one to wake wins. An earlier instance only
	/// causes an error log.
	/// </summary>
	private static PanelARController instance;

	public static PanelARController Instance
	{
		get { return instance; }
	}			

	void Awake()
	{
		if(instance != null)
		{
			Debug.LogError("PanelARController: there is already an instance of PanelARController in this scene!"); 
		}

		instance = this;
	}
		
	void Start () 
	{		
		SelectedObject = null;
		gameObject.GetComponent<Canvas>().enabled = _panelEnabled;

        // Registers this panel so Vuforia calls OnVideoBackgroundConfigChanged when the camera
        // background changes.
        VuforiaBehaviour.Instance.RegisterVideoBgEventHandler(this);

        groupViewModeController = FindObjectOfType(typeof(GroupViewModeController)) as GroupViewModeController;
        // Moves the machine's info panels into this panel; their own Start has filled their arrays.
        if (groupViewModeController != null)
        {
            groupViewModeController.SetViewTypeMode();
        }

        string currentLanguage = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
        LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;

        // A language code other than de, en or fr leaves all three toggles as they were.
        if (currentLanguage == "de")
        {
            ToggleDeutsh.isOn = true;
            ToggleEnglish.isOn = false;
            ToggleFrench.isOn = false;
        }
        else if (currentLanguage == "en")
        {
            ToggleDeutsh.isOn = false;
            ToggleEnglish.isOn = true;
            ToggleFrench.isOn = false;
        }
        else if (currentLanguage == "fr")
        {
            ToggleDeutsh.isOn = false;
            ToggleEnglish.isOn = false;
            ToggleFrench.isOn = true;
        }

        // The toggles are set before these subscriptions. UniRx's OnValueChangedAsObservable also
        // emits the toggle's current value on subscribe, and that first call matches the loaded
        // language, so OnToggleLanguage skips it.
        ToggleDeutsh.OnValueChangedAsObservable()
            .TakeUntilDestroy(this)
            .Subscribe(x =>
            {
                if (x)
                    OnToggleLanguage("de");
            });

        ToggleEnglish.OnValueChangedAsObservable()
            .TakeUntilDestroy(this)
            .Subscribe(x =>
            {
                if (x)
                    OnToggleLanguage("en");
            });

        ToggleFrench.OnValueChangedAsObservable()
            .TakeUntilDestroy(this)
            .Subscribe(x =>
            {
                if (x)
                    OnToggleLanguage("fr");
            });

        // The line info panel starts hidden.
        OnToggleInfoLigne(false);
    }

    void OnDestroy()
    {
        // The language manager outlives a scene change; the destroyed panel stops listening to it.
        LanguageManager languageManager = FindObjectOfType<LanguageManager>();
        if (languageManager != null)
            languageManager.OnChangeLanguage -= OnChangeLanguage;
    }

    /// <summary>
    /// Sets both the offset field and the local position to depth 2, overriding the inspector
    /// value, because the screen corners below are projected at offset.z.
    /// </summary>
    public void OnVideoBackgroundConfigChanged() {
        offset = new Vector3(0, 0, 2);
        transform.localPosition = offset;

        // Screen corners projected at the panel depth; screen y = 0 is the bottom edge.
        Vector3 bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, offset.z));
        Vector3 bottomRight = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, 0, offset.z));
        Vector3 topLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight, offset.z));
        Vector3 topRight = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, offset.z));

        Debug.Log("Camera: " + Camera.main.fieldOfView);
        Debug.Log("PanelARController, camera Width: " + Camera.main.pixelWidth + ", Height " + Camera.main.pixelHeight);

        // The visible width and height at that depth, in world units, are scaled by 400. Example:
        // a view 2.4 by 1.35 units wide gives a sizeDelta of 960 by 540.
        this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Vector3.Distance(topLeft, topRight) * 400, Vector3.Distance(topRight, bottomRight) * 400);
        Debug.Log("PanelARController, sizeDelta: " + this.gameObject.GetComponent<RectTransform>().sizeDelta);
    }

    // Update is called once per frame
    void Update () 
	{
		// Goes through the PanelEnabled setter, so the selection rule applies to each press.
		if(Input.GetButtonDown("Selection1R") || Input.GetKeyDown(KeyCode.Space))
		{
			PanelEnabled = !PanelEnabled;							
		}
	}
		

	//-----------------------
	// RadioButtons event handlers	
	public void OnToggleInfoLigne(bool state)
	{
		Debug.Log ("OnToggleInfoLigne(): " + state);
		panelInfosLigne.SetActive(state);
	}

    /// <summary>
    /// Acts only when the toggle turns off. It closes the machine's infos and hides the toolbar.
    /// </summary>
    public void OnCloseAllInfos(bool state)
    {
        Debug.Log("OnCloseAllInfos: " + state);
        if (!state && groupViewModeController != null)
        {
            groupViewModeController.OnCloseAll();
            panelInfosARToolbar.SetActive(false);
        }
    }
        
    /// <summary>
    /// Records the last mode chosen: 0 setter, 1 maintenance, 2 logistic, 3 quality.
    /// OnChangeLanguage uses it to relabel the toolbar. It starts at 0, the setter label.
    /// </summary>
    int ModeState;

    /// <summary>
    /// Each mode handler acts only on the true call. It records the mode, relabels the toolbar,
    /// forwards the mode to the GroupViewModeController and hides the toolbar.
    /// </summary>
    public void OnToggleModeRegleur(bool state)
    {
        Debug.Log("OnToggleModeRegleur: " + state);
        if (state && groupViewModeController != null)
        {
            ModeState = 0;
            // Passing true includes inactive children, so the label is found even while the
            // toolbar is hidden.
            panelInfosARToolbar.GetComponentInChildren<Text>(true).text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Setter");
            groupViewModeController.OnToggleModeRegleur();
            panelInfosARToolbar.SetActive(false);
            
        }
    }

    public void OnToggleModeMaintenance(bool state)
    {
        Debug.Log("OnToggleModeMaintenance: " + state);
        if (state && groupViewModeController != null)
        {
            ModeState = 1;
            panelInfosARToolbar.GetComponentInChildren<Text>(true).text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Maintenance");
            groupViewModeController.OnToggleModeMaintenance();
            panelInfosARToolbar.SetActive(false);
        }
    }

    public void OnToggleModeLogistique(bool state)
    {
        Debug.Log("OnToggleModeLogistique: " + state);
        if (state && groupViewModeController != null)
        {
            ModeState = 2;
            panelInfosARToolbar.GetComponentInChildren<Text>(true).text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Logistic");
            groupViewModeController.OnToggleModeLogistique();
            panelInfosARToolbar.SetActive(false);
        }
    }

    public void OnToggleModeQualite(bool state)
    {
        Debug.Log("OnToggleModeQualite: " + state);
        if (state && groupViewModeController != null)
        {
            ModeState = 3;
            panelInfosARToolbar.GetComponentInChildren<Text>(true).text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Quality");
            groupViewModeController.OnToggleModeQualite();
            panelInfosARToolbar.SetActive(false);
        }
    }

    /// <summary>
    /// The guard skips reloading the culture that is already loaded. A real change is reported back
    /// through OnChangeLanguage.
    /// </summary>
    public void OnToggleLanguage(string key)
    {
        if (key != LanguageManager.Instance.CurrentlyLoadedCulture.languageCode)
        {
            //ChangeLanguage event are fired from the LanguageManager
            LanguageManager.Instance.ChangeLanguage(key);
        }
    }

    void OnChangeLanguage(LanguageManager languageManager)
    {
        // update UI text
        ToggleModeSetter.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Setter");
        ToggleModeMaintenance.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Maintenance");
        ToggleModeLogistic.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Logistic");
        ToggleModeQuality.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Quality");

        // Only the toolbar label of the recorded mode is refreshed.
        if (ModeState == 0)
        {
            panelInfosARToolbar.GetComponentInChildren<Text>(true).text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Setter");
        }
        else if (ModeState == 1)
        {
            panelInfosARToolbar.GetComponentInChildren<Text>(true).text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Maintenance");
        }
        else if (ModeState == 2)
        {
            panelInfosARToolbar.GetComponentInChildren<Text>(true).text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Logistic");
        }
        else if (ModeState == 3)
        {
            panelInfosARToolbar.GetComponentInChildren<Text>(true).text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Quality");
        }
    }
}
