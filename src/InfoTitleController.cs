using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// Sets a Text to the localized value of TitleKeyValue and keeps it current on language changes.
/// </summary>
public class InfoTitleController : MonoBehaviour {

	[Header("Title")]        
	public string TitleKeyValue;
    public Text TitleComponent;
	
	
	// Use this for initialization
	void Start () 
	{
		LanguageManager languageManager = LanguageManager.Instance;
		// Attach to the OnChangeLanguage event
        languageManager.OnChangeLanguage += new ChangeLanguageEventHandler(OnChangeLanguage);
		OnChangeLanguage(languageManager);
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
	
	void OnValidate()
	{
		if(TitleComponent != null)
		{
			// In the editor the raw key is shown, since the localized text is only looked up at
			// runtime.
			TitleComponent.text = TitleKeyValue;
		}
	}
	
	void OnChangeLanguage(LanguageManager languageManager)
	{
		Debug.Log(LanguageManager.Instance.GetTextValue(TitleKeyValue));
		TitleComponent.text = LanguageManager.Instance.GetTextValue(TitleKeyValue);
		
    }
}
