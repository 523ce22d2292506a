/*
 * Shows the voice client's user, server and channel names. The client component on the same object
 * reports them through its OnUpdateClientInfos event, UpdateClientInfos stores them, and Update
 * copies any changed value into the three labels each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class VoIPController : MonoBehaviour
{

    public Toggle enableVoIP;

    public Text userName;
    public Text serverName;
    public Text channelName;

    string UserName;
    string ServerName;
    string ChannelName;

    // Use this for initialization
    void Start()
    {
        // The subscription needs that component on this object; without it, Start throws.
        gameObject.GetComponent<TeamSpeakClientNucleus>().OnUpdateClientInfos += UpdateClientInfos;
    }

    // Update is called once per frame
    void Update()
    {
        if (userName.text != UserName)
            userName.text = UserName;

        if (serverName.text != ServerName)
            serverName.text = ServerName;

        if (channelName.text != ChannelName)
            channelName.text = ChannelName;
    }

    public void UpdateClientInfos(string nickname, string servername, string channelname)
    {
        UserName = nickname;
        ServerName = servername;
        ChannelName = channelname;
    }

    public void EnableVoIP(bool newState)
    {
        Debug.Log("VoIPController.EnableVoIP: " + newState);
        // Setting isOn calls the toggle's onValueChanged listeners when the value changes.
        enableVoIP.isOn = newState;
    }
}
