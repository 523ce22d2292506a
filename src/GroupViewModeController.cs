/*
 * Fans one mode choice out to every entry in the serialized TagEntries array, in array order. Each
 * public handler loops over the entries and calls the matching entry method, passing this group's
 * colour for that mode, or closing the entry.
 */
using UnityEngine;

public class GroupViewModeController : MonoBehaviour
{
    /// <summary>
    /// Order here is the order in which entries are switched. A null element would throw at its
    /// call and stop the loop there.
    /// </summary>
    [SerializeField]
    private EntryViewModeController[] TagEntries;

    /// <summary>
    /// These defaults apply only until a value is serialized; colours set in the Inspector replace
    /// them.
    /// </summary>
    [SerializeField]
    private Color RegleurModeColor = Color.green;

    [SerializeField]
    private Color MaintenanceModeColor = Color.red;

    [SerializeField]
    private Color LogistiqueModeColor = Color.yellow;

    [SerializeField]
    private Color QualiteModeColor = Color.cyan;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetViewTypeMode()
    {
        foreach(EntryViewModeController entryController in TagEntries)
        {
            entryController.SetViewTypeMode();
        }
    }

    public void OnCloseAll()
    {
        foreach (EntryViewModeController entryController in TagEntries)
        {
            entryController.Close();
        }
    }


    /// <summary>
    /// Each entry decides alone whether it shows in this mode. The group ends with only the flagged
    /// entries active, each with its info toggle off.
    /// </summary>
    public void OnToggleModeRegleur()
    {
        foreach(EntryViewModeController entryController in TagEntries)
        {
            entryController.SetRegleurMode(RegleurModeColor);
        }
    }

    public void OnToggleModeMaintenance()
    {
        foreach (EntryViewModeController entryController in TagEntries)
        {
            entryController.SetMaintenanceMode(MaintenanceModeColor);
        }
    }

    public void OnToggleModeLogistique()
    {
        foreach (EntryViewModeController entryController in TagEntries)
        {
            entryController.SetLogistiqueMode(LogistiqueModeColor);
        }
    }

    public void OnToggleModeQualite()
    {
        foreach (EntryViewModeController entryController in TagEntries)
        {
            entryController.SetQualiteMode(QualiteModeColor);
        }
    }
}
