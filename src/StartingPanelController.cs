/*
 * Drives the start panel through Photon callbacks. Start hides the first-connect group and the
 * virtual keyboard. SetToManualConnexion shows the given title and comments and reveals the group,
 * and SetToAutoConnexion shows them with the group hidden. A custom authentication failure
 * replaces the comments text with a localized error prefix, a separator and Photon's message.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class StartingPanelController : Photon.PunBehaviour
{

    public GameObject FirstConnectGroup;
    public GameObject VirtualKeyboard;

    public Text NucleusInfoText;
    public Text CommentsText;

    // Use this for initialization
    public virtual void Start()
    {
        FirstConnectGroup.SetActive(false);
        VirtualKeyboard.SetActive(false);

    }

    // Update is called once per frame
    public virtual void Update()
    {

    }

    public void SetToManualConnexion(string title, string comments)
    {
        NucleusInfoText.text = title;
        CommentsText.text = comments;

        FirstConnectGroup.SetActive(true);

    }

    public void SetToAutoConnexion(string title, string comments)
    {
        NucleusInfoText.text = title;
        CommentsText.text = comments;
        FirstConnectGroup.SetActive(false);
    }

    public override void OnCustomAuthenticationFailed(string debugMessage)
    {
        CommentsText.text = LanguageManager.Instance.GetTextValue("Home.Error") + LanguageManager.Instance.GetTextValue("Shared.DoublePointSep") +debugMessage;
    }
}
