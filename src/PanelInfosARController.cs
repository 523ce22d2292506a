/*
 * Shows the Toolbar child only while at least one other child of this object is active; the check
 * is redone each frame.
 */
using UnityEngine;

public class PanelInfosARController : MonoBehaviour {

    public GameObject Toolbar;
    private bool showToolbar = false;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        showToolbar = false;
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            if (Toolbar != child) 
            {
                if (child.GetActive()) {
                    showToolbar = true;
                }
            }
        }

        Toolbar.SetActive(showToolbar);
    }
}
