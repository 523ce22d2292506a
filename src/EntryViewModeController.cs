/*
 * Shows, hides and tints one info entry according to the mode its group picks. Awake caches the
 * active child Images and the first child Toggle. Each Set...Mode method activates this GameObject
 * only if its own serialized flag for that mode is set, tints the icon when shown, and turns the
 * toggle off. In AR viewer types, Start subscribes to the toggle so that turning it on activates
 * the AR info toolbar.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using PrideRel;

public class EntryViewModeController : MonoBehaviour
{
    [SerializeField]
    private bool IsRegleurMode;

    [SerializeField]
    private bool IsMaintenanceMode;

    [SerializeField]
    private bool IsLogistiqueMode;

    [SerializeField]
    private bool IsQualiteMode;

    /// <summary>
    /// Filled once in Awake with Images on active objects only, so a child that is inactive at that
    /// moment is never tinted later.
    /// </summary>
    private Image[] IconImages;

    private Toggle InfoToggle;

    public void Awake()
    {
        IconImages = this.gameObject.GetComponentsInChildren<Image>();
        InfoToggle = this.gameObject.GetComponentInChildren<Toggle>();
    }

    public void Start()
    {
        if (VALNODEXConfigManager.Instance.viewerType == ViewerType.DesktopAR || VALNODEXConfigManager.Instance.viewerType == ViewerType.MobileAR || VALNODEXConfigManager.Instance.viewerType == ViewerType.MobileARStereo)
        {

            // TakeUntilDestroy ends the subscription when this component is destroyed. Only a true
            // value acts, so turning the toggle off leaves the toolbar active.
            InfoToggle.OnValueChangedAsObservable().TakeUntilDestroy(this).Subscribe(x =>
            {
                if (x)
                {
            
                    PanelARController.Instance.panelInfosARToolbar.SetActive(x);
                   
                }
                
            });
            
        }
    }

    public void Close()
    {
        InfoToggle.isOn = false;
    }

    public void SetRegleurMode(Color IconColor)
    {
        Debug.Log("SetRegleurMode: " + IsRegleurMode);

        // Deactivating does not stop the rest of the method, so the toggle is still reset on a
        // hidden entry.
        this.gameObject.SetActive(IsRegleurMode);
        if (IsRegleurMode)
        {
            // Unlike the other modes, only the toggle's target graphic is tinted, not every cached
            // Image.
            InfoToggle.targetGraphic.GetComponent<Image>().color = IconColor;
        }
        // Reset in every mode, so a mode switch always leaves the entry's info closed. Under AR
        // this false value does not touch the toolbar.
        InfoToggle.isOn = false;
    }

    public void SetViewTypeMode()
    {
        // Needs a PanelControllerInfos on this same GameObject. GetComponent returns null
        // otherwise, and the call then throws.
        this.gameObject.GetComponent<PanelControllerInfos>().SetViewTypeMode();
    }

    public void SetMaintenanceMode(Color IconColor)
    {
        this.gameObject.SetActive(IsMaintenanceMode);
        if (IsMaintenanceMode)
        {
            foreach (Image im in IconImages)
            {
                im.color = IconColor;
            }
        }
        InfoToggle.isOn = false;
    }

    public void SetLogistiqueMode(Color IconColor)
    {
        this.gameObject.SetActive(IsLogistiqueMode);
        if (IsLogistiqueMode)
        {
            foreach (Image im in IconImages)
            {
                im.color = IconColor;
            }
        }
        InfoToggle.isOn = false;
    }

    public void SetQualiteMode(Color IconColor)
    {
        this.gameObject.SetActive(IsQualiteMode);
        if (IsQualiteMode)
        {
            foreach (Image im in IconImages)
            {
                im.color = IconColor;
            }
        }
        InfoToggle.isOn = false;
    }

}
