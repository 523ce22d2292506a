// Stand-in for the TeamSpeak 3 client SDK's callbacks (voice SDK stand-in, see README).

// The SDK's events, raised by TeamSpeakClient and TeamSpeakServer on the caller's thread.
public static class TeamSpeakCallbacks
{
    public delegate void ConnectStatusChangeEvent(ulong serverConnectionHandlerID, int newStatus, uint errorNumber);
    public delegate void TalkStatusChangeEvent(ulong serverConnectionHandlerID, int status, int isReceivedWhisper, ushort clientID);

    public static event ConnectStatusChangeEvent onConnectStatusChangeEvent;
    public static event TalkStatusChangeEvent onTalkStatusChangeEvent;

    internal static void RaiseConnectStatusChange(ulong serverConnectionHandlerID, ConnectStatus status, uint errorNumber)
    {
        ConnectStatusChangeEvent handler = onConnectStatusChangeEvent;
        if (handler != null)
        {
            handler(serverConnectionHandlerID, (int)status, errorNumber);
        }
    }

    internal static void RaiseTalkStatusChange(ulong serverConnectionHandlerID, TeamSpeakTalkStatus status, ushort clientID)
    {
        TalkStatusChangeEvent handler = onTalkStatusChangeEvent;
        if (handler != null)
        {
            // isReceivedWhisper is always 0 in this stub, while the TeamSpeak SDK sets it for
            // whispered speech.
            handler(serverConnectionHandlerID, (int)status, 0, clientID);
        }
    }

    internal static void Clear()
    {
        onConnectStatusChangeEvent = null;
        onTalkStatusChangeEvent = null;
    }
}
