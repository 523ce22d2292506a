/*
 * Binds an enabled toggle, a name field and a static toggle to one selected GameObject, and
 * rebuilds and refreshes the InspectorList whenever a new selection arrives. The change handlers
 * write the UI values back to that object and do nothing while the selection is null.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class ValnodexInspectorBrowser : MonoBehaviour
{

    public Toggle ObjectEnabled;
    public InputField ObjectName;
    public Toggle ObjectStatic;
    public InspectorList InspectorBrowser;

    private GameObject m_SelectedObject;


	// Use this for initialization
	void Start () {        
        InspectorBrowser.OnCreateList();
	}
	
	// Update is called once per frame
	void Update () {		
	}

    //--------------------------------------------------------------------

    public void SetSelectedObject(GameObject selectedObject)
    {
        // A null selection clears the reference but leaves the fields showing the previous
        // object's values.
        if (selectedObject != null)
        {
            // Assigned before the fields are written, so any handler fired by those writes targets
            // the new object with the values just read from it.
            m_SelectedObject = selectedObject;
            ObjectEnabled.isOn = selectedObject.activeSelf;
            ObjectName.text = selectedObject.name;
            ObjectStatic.isOn = selectedObject.isStatic;

            InspectorBrowser.OnCreateList();
            InspectorBrowser.Refresh();
        }
        else
        {
            m_SelectedObject = null;
        }
    }

    public void OnChangeSelectedObjectActive(bool Active)
    {
        if (m_SelectedObject != null)
        {
            // Reads the toggle instead of the parameter; both hold the same value when the
            // toggle's own change event calls this.
            m_SelectedObject.SetActive(ObjectEnabled.isOn);
        }
    }

    public void OnChangeSelectedObjectName()
    {
        if (m_SelectedObject != null)
        {
            m_SelectedObject.name = ObjectName.text;
        }
    }

    public void OnChangeSelectedObjectStatic(bool Static)
    {
        if (m_SelectedObject != null)
        {
            m_SelectedObject.isStatic = ObjectStatic.isOn;
        }
    }
    //--------------------------------------------------------------------
}
