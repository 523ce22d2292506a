/*
 * Wraps a voice chat client. Awake stores the shared client instance in a static field, and Start
 * hooks the talk-status and connection callbacks. OnToggleVoIP, active only while pushCtrlToTalk
 * is set, starts the client and enables input on an off-to-on change, and disables input and stops
 * the client on an on-to-off change. On connection status 4 with no error, the nickname, server
 * and channel names are raised through OnUpdateClientInfos. Talk events rebuild a text of the last
 * ten speakers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dialog;

using Debug = UnityEngine.Debug;
using PrideRel;

public class TeamSpeakClientNucleus : MonoBehaviour
{
    private ushort clientID;
    /// <summary>
    /// Public static flag. Update stops the client and clears the flag, so each time it is raised
    /// gives one stop.
    /// </summary>
    public static bool didNotFindServer = false;
    /// <summary>
    /// The two lists grow in step and are trimmed together to the last ten events.
    /// </summary>
    private static List<int> onTalkStatusChange_status = new List<int> (); 
    private static List<string> onTalkStatusChange_ClientName = new List<string> ();
    /// <summary>
    /// Rebuilt in full from the two lists after every talk event.
    /// </summary>
    private static string onTalkStatusChange_labelText = string.Empty;

    public string serverAddress = "localhost";
    public int serverPort = 9987;
    public string serverPassword = "secret";

    public string nickName = "guest";

    /// <summary>
    /// Passed by ref to StartClient, so that call can replace the array.
    /// </summary>
    private string[] defaultChannel = new string[] { "Channel_1", string.Empty };
    public string defaultChannelPassword;

    /// <summary>
    /// Raised from onConnectStatusChangeEvent. With no subscriber, invoking it throws a
    /// NullReferenceException, which that method's catch logs.
    /// </summary>
    public delegate void OnUpdateClientInfosEventHandler (string nickname, string servername, string channelname);
    public event OnUpdateClientInfosEventHandler OnUpdateClientInfos;

    /// <summary>
    /// While false, OnToggleVoIP does nothing at all.
    /// </summary>
    public bool pushCtrlToTalk;

    private static string message = string.Empty;

    /// <summary>
    /// Static so that the static talk callback can reach it. All instances share this one client.
    /// </summary>
    private static TeamSpeakClient ts3_client;

    void Awake()
    {
        ts3_client = TeamSpeakClient.GetInstance();
    }

    void Start()
    {
        // The talk handler is static, while the connection handler is bound to this instance.
        TeamSpeakCallbacks.onTalkStatusChangeEvent += onTalkStatusChangeEvent;
        TeamSpeakCallbacks.onConnectStatusChangeEvent += onConnectStatusChangeEvent;

        TeamSpeakClient.logErrors = true;
    }

    void Update()
    {
        // Stop the client if no server was found
        if (didNotFindServer)
        {
            ts3_client.StopClient();
            didNotFindServer = false;
        }
    }

    void OnApplicationQuit()
    {
        if (ts3_client != null)
        {
            Debug.Log("Stop TS3 Client");
            ts3_client.StopClient();
            if (!Application.isEditor)
            {
                // Outside the Editor, the process is killed after the client stops. Inside the
                // Editor, this would end the Editor itself.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
    }

    /// <summary>
    /// The last state applied. Repeated calls with the same value change nothing.
    /// </summary>
    bool voipActive;
    public void OnToggleVoIP(bool newState)
    {
        if (pushCtrlToTalk) { 
        // Uses the player's Photon name as the nickname. CLIENT_INPUT_DEACTIVATED 0 re-enables
        // input, and FlushClientSelfUpdates pushes the change.
        if (newState && newState != voipActive)
        {
                ts3_client.StartClient(serverAddress, (uint)serverPort, serverPassword, PhotonNetwork.player.name, ref defaultChannel, defaultChannelPassword);
                voipActive = newState;
                ts3_client.SetClientSelfVariableAsInt(ClientProperties.CLIENT_INPUT_DEACTIVATED, 0);
                ts3_client.FlushClientSelfUpdates();
                Debug.Log("Talk enabled");
        }

        // Input is disabled and flushed while the connection still exists, and only then is the
        // client stopped.
        if(!newState && newState != voipActive)
        {
            voipActive = newState;
            ts3_client.SetClientSelfVariableAsInt(ClientProperties.CLIENT_INPUT_DEACTIVATED, 1);
            ts3_client.FlushClientSelfUpdates();
            ts3_client.StopClient();
            Debug.Log("Stop TS3 Client");
         }
        }

    }

    /// <summary>
    /// The nickname is looked up when the event arrives. Status 1 is reported as started talking,
    /// and any other value as stopped.
    /// </summary>
    static void onTalkStatusChangeEvent(ulong serverConnectionHandlerID, int status, int isReceivedWhisper, ushort clientID)
    {
        string clientNickname = ts3_client.GetClientVariableAsString (clientID, ClientProperties.CLIENT_NICKNAME);
        onTalkStatusChange_status.Add (status);
        onTalkStatusChange_ClientName.Add (clientNickname);
        if (onTalkStatusChange_status.Count > 10)
            onTalkStatusChange_status.RemoveRange (0, onTalkStatusChange_status.Count - 10);
        // Cuts names by the difference in count, so index i in both lists still describes one
        // event. Example: an 11th event makes both lists 11 long, the status list drops 1, and the
        // name list drops 11 - 10 = 1.
        onTalkStatusChange_ClientName.RemoveRange (0, onTalkStatusChange_ClientName.Count - onTalkStatusChange_status.Count);
        onTalkStatusChange_labelText = string.Empty;
        for (int i =0;i < onTalkStatusChange_status.Count; i++)
        {
            onTalkStatusChange_labelText += onTalkStatusChange_ClientName[i];
            if (onTalkStatusChange_status[i] == 1)
                onTalkStatusChange_labelText += " started talking.\n";
            else
                onTalkStatusChange_labelText += " stopped talking.\n";
        }
    }
    void onConnectStatusChangeEvent(ulong serverConnectionHandlerID, int newStatus, uint errorNumber) {
        Debug.Log("onConnectStatusChangeEvent: " + newStatus + " " + errorNumber);
        try
        {
            // Only newStatus 4 with errorNumber 0 triggers the lookups, which run in order because
            // the channel comes from the client id.
            if (errorNumber == 0 && newStatus == 4)
            {
                Debug.Log("youpi");
                string nickname = ts3_client.GetClientSelfVariableAsString(ClientProperties.CLIENT_NICKNAME);
                string servername = ts3_client.GetServerVariableAsString(VirtualServerProperties.VIRTUALSERVER_NAME);
                ushort clientid = ts3_client.GetClientID();
                ulong channelid = ts3_client.GetChannelOfClient(clientid);
                string channelname = ts3_client.GetChannelVariableAsString(channelid, ChannelProperties.CHANNEL_NAME);
                OnUpdateClientInfos(nickname, servername, channelname);
            }

        }
        catch (Exception ex)
        {
            Debug.Log("error: " + ex.StackTrace);
        }



    }

    /// <summary>
    /// Waits 2 seconds, sets the wave's 3D position to (10, 10, 10), then waits 3 more and pauses
    /// it, 5 seconds in total.
    /// </summary>
    IEnumerator PauseWaveHandleIn5Seconds(ulong waveHandle)
    {
        yield return new WaitForSeconds(2);
        ts3_client.Set3DWaveAttributes(ts3_client.GetServerConnectionHandlerID(), waveHandle, new Vector3(10, 10, 10));
        yield return new WaitForSeconds(3);
        ts3_client.PauseWaveFileHandle(ts3_client.GetServerConnectionHandlerID(), waveHandle, true);

    }

}
