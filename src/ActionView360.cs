using UnityEngine;
using PrideRel;
using ViConstants;
using SmartLocalization;

/// <summary>
/// Opens the 360 panorama when a local player's selector is inside the trigger and the button is
/// pressed.
/// </summary>
public class ActionView360 : MonoBehaviour {

    // Properties pour ouvrir la visionneuse360 (panorama)
    public Viewer360SpotsProperties props;
       
    // Use this for initialization
    void Start () {
		
	}

	// Update is called once per frame
	void Update () 
	{
		
	}	
	
	void OnTriggerStay(Collider other)
	{
        // Checked on every physics step while inside; holding the button may reopen it repeatedly.
        if (VALNODEXCanvasInputModule.Instance.IsAnySelectorButtonSel2LeftDown())
        {                       
            if (other.tag == Tags.selector || other.tag == Tags.player)
            {               
                // isMine makes sure only the owning client opens its own viewer.
                if (PhotonView.Get(other.gameObject) != null && PhotonView.Get(other.gameObject).isMine)
                {
                    VALNODEXPanelManager.Instance.Show360Viewer(props);
                }
            } 
        }


    }
}
