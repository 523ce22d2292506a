// Stand-in for the TeamSpeak 3 client SDK's enums (voice SDK stand-in, see README).

public enum ConnectStatus
{
    STATUS_DISCONNECTED = 0,
    STATUS_CONNECTING,
    STATUS_CONNECTED,
    STATUS_CONNECTION_ESTABLISHING,
    STATUS_CONNECTION_ESTABLISHED,
}

public enum TeamSpeakTalkStatus
{
    STATUS_NOT_TALKING = 0,
    STATUS_TALKING = 1,
}

public enum ClientProperties
{
    CLIENT_NICKNAME,
    CLIENT_INPUT_DEACTIVATED,
}

public enum VirtualServerProperties
{
    VIRTUALSERVER_NAME,
}

public enum ChannelProperties
{
    CHANNEL_NAME,
}
