/*
 * Runs the VR options panel: mode toggles and a language choice. In AR viewer types, Start
 * deactivates the panel and returns before any subscription. Otherwise it finds the
 * GroupViewModeController, syncs the language toggles to the loaded culture and subscribes them.
 * The mode handlers forward each newly chosen mode to the controller. A language change relabels
 * the four mode toggles.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PrideRel;
using ViConstants;
using SmartLocalization;
using UniRx;

public class PanelVRController : MonoBehaviour {
	public GameObject actorObject;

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

	private Vector3 newAngles = new Vector3(0f,0f,0f);
	private Vector3 newPosition = new Vector3(0f,0f,0f);

    void Start () {
        if (PrideRel.VALNODEXConfigManager.Instance.viewerType == PrideRel.ViewerType.MobileAR
            || PrideRel.VALNODEXConfigManager.Instance.viewerType == PrideRel.ViewerType.DesktopAR
            || PrideRel.VALNODEXConfigManager.Instance.viewerType == PrideRel.ViewerType.MobileARStereo)
        {
            // Returning here skips the language subscription. The later unsubscription in
            // OnDestroy then removes a handler that was never added, which a C# event tolerates.
            gameObject.SetActive(false);
            return;
        }

        // May stay null, and then every mode handler does nothing.
        groupViewModeController = FindObjectOfType(typeof(GroupViewModeController)) as GroupViewModeController;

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

        // UniRx emits each toggle's current value on subscribe. That first call matches the loaded
        // language and is skipped by the check in OnToggleLanguage.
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
    }

    void OnDestroy()
    {
        // The language manager outlives a scene change; the destroyed panel stops listening to it.
        LanguageManager languageManager = FindObjectOfType<LanguageManager>();
        if (languageManager != null)
            languageManager.OnChangeLanguage -= OnChangeLanguage;
    }

		
    //---------
    // toggle group evemnt
    public void OnToggleModeRegleur(bool state)
    {
        // Acts only on the true call, when this toggle becomes the one chosen, and needs a found
        // controller.
        Debug.Log("OnToggleModeRegleur: " + state);
        if (state && groupViewModeController != null)
        {
            groupViewModeController.OnToggleModeRegleur();
        }
    }

    public void OnToggleModeMaintenance(bool state)
    {
        Debug.Log("OnToggleModeMaintenance: " + state);
        if (state && groupViewModeController != null)
        {
            groupViewModeController.OnToggleModeMaintenance();
        }
    }

    public void OnToggleModeLogistique(bool state)
    {
        Debug.Log("OnToggleModeLogistique: " + state);
        if (state && groupViewModeController != null)
        {
            groupViewModeController.OnToggleModeLogistique();
        }
    }

    public void OnToggleModeQualite(bool state)
    {
        Debug.Log("OnToggleModeQualite: " + state);
        if (state && groupViewModeController != null)
        {
            groupViewModeController.OnToggleModeQualite();
        }
    }

    public void OnToggleLanguage(string key)
    {
        // The guard skips reloading the culture that is already loaded. A real change comes back
        // through OnChangeLanguage.
        if (key != LanguageManager.Instance.CurrentlyLoadedCulture.languageCode)
        {
            //ChangeLanguage event are fired from the LanguageManager
            LanguageManager.Instance.ChangeLanguage(key);
        }
    }

    /// <summary>
    /// Only the four mode toggle labels are refreshed here; this panel has no toolbar label.
    /// </summary>
    void OnChangeLanguage(LanguageManager languageManager)
    {
        // update UI text
        ToggleModeSetter.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Setter");
        ToggleModeMaintenance.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Maintenance");
        ToggleModeLogistic.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Logistic");
        ToggleModeQuality.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue("Qubes.Mode.Quality");
    }
}
