// Stand-in for the TeamSpeak 3 client SDK's TeamSpeakClient (voice SDK stand-in, see README).
using System.Collections.Generic;
using UnityEngine;

// The process's one voice client. It connects to a TeamSpeakServer the host started at that address
// and port; the connect status events are raised during StartClient and StopClient.
public class TeamSpeakClient
{
    public static bool logErrors;

    private static TeamSpeakClient instance;

    private TeamSpeakServer server;
    private ushort clientID;
    private ulong serverConnectionHandlerID;
    private int inputDeactivated;
    private readonly Dictionary<ClientProperties, int> pendingSelfUpdates = new Dictionary<ClientProperties, int>();

    public static TeamSpeakClient GetInstance()
    {
        if (instance == null)
        {
            instance = new TeamSpeakClient();
        }
        return instance;
    }

    /// <summary>
    /// defaultChannelPassword is ignored here, while the SDK uses it to join a password-protected
    /// default channel.
    /// </summary>
    public void StartClient(string serverAddress, uint serverPort, string serverPassword, string nickName, ref string[] defaultChannel, string defaultChannelPassword)
    {
        if (server != null)
        {
            LogError("StartClient: already connected");
            return;
        }
        serverConnectionHandlerID = 1;
        TeamSpeakCallbacks.RaiseConnectStatusChange(serverConnectionHandlerID, ConnectStatus.STATUS_CONNECTING, 0);
        TeamSpeakServer found = TeamSpeakServer.Find(serverAddress, serverPort);
        if (found == null || (serverPassword ?? string.Empty) != found.Password)
        {
            uint error = found == null ? TeamSpeakServer.ErrorConnectionFailed : TeamSpeakServer.ErrorInvalidPassword;
            TeamSpeakCallbacks.RaiseConnectStatusChange(serverConnectionHandlerID, ConnectStatus.STATUS_DISCONNECTED, error);
            return;
        }
        server = found;
        clientID = found.Connect(nickName, defaultChannel, inputDeactivated);
        TeamSpeakCallbacks.RaiseConnectStatusChange(serverConnectionHandlerID, ConnectStatus.STATUS_CONNECTED, 0);
        TeamSpeakCallbacks.RaiseConnectStatusChange(serverConnectionHandlerID, ConnectStatus.STATUS_CONNECTION_ESTABLISHING, 0);
        TeamSpeakCallbacks.RaiseConnectStatusChange(serverConnectionHandlerID, ConnectStatus.STATUS_CONNECTION_ESTABLISHED, 0);
    }

    public void StopClient()
    {
        if (server == null)
        {
            return;
        }
        TeamSpeakServer left = server;
        server = null;
        left.Disconnect(clientID);
        clientID = 0;
        TeamSpeakCallbacks.RaiseConnectStatusChange(serverConnectionHandlerID, ConnectStatus.STATUS_DISCONNECTED, 0);
    }

    // Kept until FlushClientSelfUpdates sends them.
    public void SetClientSelfVariableAsInt(ClientProperties flag, int value)
    {
        pendingSelfUpdates[flag] = value;
    }

    public void FlushClientSelfUpdates()
    {
        int value;
        if (pendingSelfUpdates.TryGetValue(ClientProperties.CLIENT_INPUT_DEACTIVATED, out value))
        {
            inputDeactivated = value;
            if (server != null)
            {
                server.SetInputDeactivated(clientID, value);
            }
        }
        pendingSelfUpdates.Clear();
    }

    public string GetClientVariableAsString(ushort clientID, ClientProperties flag)
    {
        if (server == null || !server.HasClient(clientID))
        {
            LogError("GetClientVariableAsString: no client " + clientID);
            return string.Empty;
        }
        // Any flag other than CLIENT_NICKNAME gives the input-deactivated value in this stub,
        // while the SDK returns the property the flag names.
        return flag == ClientProperties.CLIENT_NICKNAME ? server.GetNickname(clientID) : server.GetInputDeactivated(clientID).ToString();
    }

    public string GetClientSelfVariableAsString(ClientProperties flag)
    {
        return GetClientVariableAsString(clientID, flag);
    }

    /// <summary>
    /// flag is ignored: this stub always returns the server's name, while the SDK returns the
    /// virtual server property the flag names.
    /// </summary>
    public string GetServerVariableAsString(VirtualServerProperties flag)
    {
        if (server == null)
        {
            LogError("GetServerVariableAsString: not connected");
            return string.Empty;
        }
        return server.Name;
    }

    public ushort GetClientID()
    {
        return clientID;
    }

    public ulong GetChannelOfClient(ushort clientID)
    {
        if (server == null || !server.HasClient(clientID))
        {
            LogError("GetChannelOfClient: no client " + clientID);
            return 0;
        }
        return server.GetChannelOf(clientID);
    }

    /// <summary>
    /// flag is ignored and the channel's name is always returned, while the SDK returns the channel
    /// property the flag names.
    /// </summary>
    public string GetChannelVariableAsString(ulong channelID, ChannelProperties flag)
    {
        string name = server != null ? server.GetChannelName(channelID) : null;
        if (name == null)
        {
            LogError("GetChannelVariableAsString: no channel " + channelID);
            return string.Empty;
        }
        return name;
    }

    public ulong GetServerConnectionHandlerID()
    {
        return serverConnectionHandlerID;
    }

    // No wave file is ever played here, so every wave handle is unknown.
    public bool Set3DWaveAttributes(ulong serverConnectionHandlerID, ulong waveHandle, Vector3 position)
    {
        LogError("Set3DWaveAttributes: no wave " + waveHandle);
        return false;
    }

    public bool PauseWaveFileHandle(ulong serverConnectionHandlerID, ulong waveHandle, bool pause)
    {
        LogError("PauseWaveFileHandle: no wave " + waveHandle);
        return false;
    }

    internal bool IsConnectedTo(TeamSpeakServer target)
    {
        return server != null && server == target;
    }

    internal void ServerStopped(TeamSpeakServer stopped)
    {
        if (server == stopped)
        {
            server = null;
            clientID = 0;
            TeamSpeakCallbacks.RaiseConnectStatusChange(serverConnectionHandlerID, ConnectStatus.STATUS_DISCONNECTED, TeamSpeakServer.ErrorConnectionLost);
        }
    }

    internal void ResetState()
    {
        server = null;
        clientID = 0;
        serverConnectionHandlerID = 0;
        inputDeactivated = 0;
        pendingSelfUpdates.Clear();
        logErrors = false;
    }

    private static void LogError(string message)
    {
        if (logErrors)
        {
            Debug.Log("TeamSpeak error: " + message);
        }
    }
}
