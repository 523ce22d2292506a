/*
 * Shows a localized label, a live numeric value and a unit in one row, splitting the row width at
 * LabelDataSep and DataUnitSep. Each frame the value is recomputed from whole seconds since the
 * midnight captured in Start, as Constant plus three sine terms. It is then formatted with the
 * pattern InitValue picks from DataDecimalDigits. InitValue also writes the raw label key and unit
 * text, which OnChangeLanguage replaces with localized text where the keys exist.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class InfoValueController : MonoBehaviour {

	public float Offset_01;
	public float Offset_02;
	public float Offset_03;

	[Header("Label"), Space(5)]
	public string LabelKeyValue;
    public Text LabelComponent;

	[Header("Data"), Space(5)]
	public PrideRel.NumberFormat DataDecimalDigits;
    public Text DataComponent;
	private float DataValue;
	private string DataFormat;

	[Header("Unit"), Space(5)]
	public string UnitValue;
    public Text UnitComponent;

	[Header("Real Time Variation")]
	public float Constant = 1080;
	public float Coeff_01 = 150;
	public float Period_01 = 3600;
	public float Coeff_02 = 50;
	public float Period_02 = 60;
	public float Coeff_03 = 10;
	public float Period_03 = 5;
	/// <summary>
	/// Ticks of local midnight on the day Start ran; the value is not refreshed, so after midnight
	/// the seconds count keeps growing past 86400.
	/// </summary>
	private long TimeMidnight;
	private float TimeSinceMidnight;

	[Header("Horizontal Layout"), Space(5)]
	[Range(0f, 1f)]
	public float LabelDataSep = 0.5f;
	[Range(0f, 1f)]
	public float DataUnitSep = 0.8f;
	
	
	// Use this for initialization
	void Start () 
	{
		LanguageManager languageManager = LanguageManager.Instance;
		// Attach to the OnChangeLanguage event
        languageManager.OnChangeLanguage += new ChangeLanguageEventHandler(OnChangeLanguage);

		TimeMidnight = System.DateTime.Today.Ticks;

		// InitValue runs before OnChangeLanguage, so the localized label overwrites the raw key
		// InitValue just wrote.
		InitValue();
		OnChangeLanguage(languageManager);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Both operands are long, so the division truncates to whole seconds and the value changes
		// only once per second.
		TimeSinceMidnight = (System.DateTime.Now.Ticks - TimeMidnight)/System.TimeSpan.TicksPerSecond;

		// Each sine takes seconds divided by its period, so a term repeats every 2π times Period
		// seconds, about 22619 s for 3600. With the defaults the value stays within 1080 ± 210,
		// that is 870 to 1290.
		DataValue = Constant
			+ Coeff_01 * Mathf.Sin((TimeSinceMidnight + Offset_01)/Period_01)
			+ Coeff_02 * Mathf.Sin((TimeSinceMidnight + Offset_02)/Period_02)
			+ Coeff_03 * Mathf.Sin((TimeSinceMidnight + Offset_03)/Period_03);

		DataComponent.text = DataValue.ToString(DataFormat);
	}

	void OnEnable()
	{
		OnChangeLanguage(LanguageManager.Instance);
	}

	void OnDestroy()
	{
		// The language manager outlives a scene change; the destroyed info stops listening to it.
		LanguageManager languageManager = FindObjectOfType<LanguageManager>();
		if (languageManager != null)
			languageManager.OnChangeLanguage -= OnChangeLanguage;
	}

	/// <summary>
	/// The editor calls this when inspector fields change, so separators, raw texts and the format
	/// are previewed without entering play mode.
	/// </summary>
	void OnValidate()
	{
		InitValue();
	}

	void InitValue()
	{
		RectTransform rect = LabelComponent.GetComponent<RectTransform>();
		// With the defaults 0.5 and 0.8, the label ends at half width, the data spans 0.5 to 0.8
		// and the unit starts at 0.8; only the x of each shared edge changes.
		rect.anchorMax = new Vector2(LabelDataSep, rect.anchorMax.y);

		rect = DataComponent.GetComponent<RectTransform>();
		rect.anchorMin = new Vector2(LabelDataSep, rect.anchorMin.y);
		rect.anchorMax = new Vector2(DataUnitSep, rect.anchorMax.y);

		rect = UnitComponent.GetComponent<RectTransform>();
		rect.anchorMin = new Vector2(DataUnitSep, rect.anchorMin.y);
	
		if(LabelComponent != null)
		{
			LabelComponent.text = LabelKeyValue;
		}
	
		if(UnitComponent != null)
		{
			UnitComponent.text = UnitValue;
		}
		
		switch (DataDecimalDigits)
		{
			case PrideRel.NumberFormat.Integer:
				DataFormat = "F0";
				break;
			default:
				// Unknown enum values fall back to up to two optional decimals.
				DataFormat = "0.##";
				break;
			case PrideRel.NumberFormat.Decimal1:
				DataFormat = "F1";
				break;
			case PrideRel.NumberFormat.Decimal2:
				DataFormat = "F2";
				break;
			case PrideRel.NumberFormat.Decimal3:
				DataFormat = "F3";
				break;
			case PrideRel.NumberFormat.Decimal4:
				DataFormat = "F4";
				break;
			case PrideRel.NumberFormat.Decimal5:
				DataFormat = "F5";
				break;
			case PrideRel.NumberFormat.Decimal6:
				DataFormat = "F6";
				break;
		}
	}
	
	void OnChangeLanguage(LanguageManager languageManager)
	{
		Debug.Log(LanguageManager.Instance.GetTextValue(LabelKeyValue));
		LabelComponent.text = LanguageManager.Instance.GetTextValue(LabelKeyValue);
		
		// A UnitValue that is not a localization key keeps the literal text written by InitValue.
		if(LanguageManager.Instance.HasKey(UnitValue))
		{
			UnitComponent.text = LanguageManager.Instance.GetTextValue(UnitValue);
		}

	}
}
