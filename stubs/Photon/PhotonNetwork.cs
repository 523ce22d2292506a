// Stand-in for PUN classic's static PhotonNetwork, its NetworkingPeer and PhotonHandler (Photon stand-in, see README). The client side of the in-process server in PhotonServer.cs.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
    internal static PhotonPlayer localPlayer = new PhotonPlayer(true, -1, string.Empty);
    internal static ClientState state = ClientState.PeerCreated;
    internal static Room currentRoom;
    internal static bool inLobby;
    internal static bool offline;

    public static bool autoJoinLobby = true;
    public static bool automaticallySyncScene;
    public static AuthenticationValues AuthValues;
    public static ServerSettings PhotonServerSettings = new ServerSettings();
    public static float BackgroundTimeout = 60.0f;
    public static NetworkingPeer networkingPeer = new NetworkingPeer();

    public static PhotonPlayer player
    {
        get { return localPlayer; }
    }

    public static string playerName
    {
        get { return localPlayer.NickName; }
        set { localPlayer.NickName = value; }
    }

    public static Room room
    {
        get { return currentRoom; }
    }

    public static bool inRoom
    {
        get { return currentRoom != null; }
    }

    public static bool insideLobby
    {
        get { return inLobby; }
    }

    public static PhotonPlayer[] playerList
    {
        get
        {
            if (currentRoom == null)
            {
                return new PhotonPlayer[0];
            }
            List<PhotonPlayer> list = new List<PhotonPlayer>(currentRoom.players);
            list.Sort((a, b) => a.ID.CompareTo(b.ID));
            return list.ToArray();
        }
    }

    public static bool isMasterClient
    {
        get { return localPlayer.IsMasterClient; }
    }

    public static bool connected
    {
        get
        {
            if (offline)
            {
                return true;
            }
            return state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby || state == ClientState.Joining
                || state == ClientState.Joined || state == ClientState.Leaving;
        }
    }

    public static ClientState connectionStateDetailed
    {
        get
        {
            if (offline)
            {
                return currentRoom != null ? ClientState.Joined : ClientState.ConnectedToMaster;
            }
            return state;
        }
    }

    // Setting it true (while disconnected) connects at once to a local "server" and sends
    // OnConnectedToMaster; setting it false leaves the offline room and sends OnDisconnectedFromPhoton.
    // Both callbacks come synchronously, as in PUN.
    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            if (value == offline)
            {
                return;
            }
            if (value && connected)
            {
                Debug.LogError("Can't start OFFLINE mode while connected!");
                return;
            }
            if (value)
            {
                offline = true;
                PhotonServer.Send("OnConnectedToMaster");
            }
            else
            {
                PhotonServer.LeaveRoomLocally();
                offline = false;
                state = ClientState.Disconnected;
                PhotonServer.Send("OnDisconnectedFromPhoton");
            }
        }
    }

    // Every address reaches the one in-process server.
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (PhotonServerSettings.HostType == ServerSettings.HostingOption.OfflineMode)
        {
            offlineMode = true;
            return true;
        }
        return PhotonServer.Connect();
    }

    public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
    {
        return PhotonServer.Connect();
    }

    public static void Disconnect()
    {
        PhotonServer.Disconnect();
    }

    public static bool JoinLobby()
    {
        return JoinLobby(TypedLobby.Default);
    }

    public static bool JoinLobby(TypedLobby typedLobby)
    {
        return PhotonServer.JoinLobby();
    }

    public static bool JoinRoom(string roomName)
    {
        return PhotonServer.RoomOperation(roomName, null, false, true);
    }

    public static bool CreateRoom(string roomName)
    {
        return CreateRoom(roomName, null, TypedLobby.Default);
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return PhotonServer.RoomOperation(roomName, roomOptions, true, false);
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return PhotonServer.RoomOperation(roomName, roomOptions, true, true);
    }

    public static bool LeaveRoom()
    {
        return PhotonServer.LeaveRoom();
    }

    // The rooms listed in the lobby; empty outside the lobby.
    public static RoomInfo[] GetRoomList()
    {
        return PhotonServer.RoomList();
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return PhotonServer.InstantiateFor(localPlayer, prefabName, position, rotation, group);
    }

    public static void Destroy(GameObject targetGo)
    {
        PhotonServer.NetworkDestroy(targetGo);
    }

    public static void Destroy(PhotonView targetView)
    {
        PhotonServer.NetworkDestroy(targetView.gameObject);
    }

    public static void LoadLevel(int levelNumber)
    {
        SceneManager.LoadScene(levelNumber);
    }

    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    // Answered by the in-process web service (see PhotonServer.AnswerWebRpc) with OnWebRpcResponse.
    public static bool WebRpc(string name, object parameters)
    {
        return PhotonServer.WebRpc(name, parameters);
    }
}

public class NetworkingPeer
{
    // Nothing waits in an outgoing queue in process: operations reach the server when called.
    public bool SendOutgoingCommands()
    {
        return false;
    }
}

// The object PUN keeps in every scene to pump the connection: here it delivers the server's
// queued answers and callbacks, and runs view serialization, in its Update each frame.
public class PhotonHandler : MonoBehaviour
{
    public static bool AppQuits;
    private static PhotonHandler instance;

    internal static void Ensure()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("PhotonMono");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<PhotonHandler>();
        }
    }

    // PUN keeps a thread that acknowledges the server while the main thread is busy; there is no
    // such thread in process, so there is nothing to stop.
    public static void StopFallbackSendAckThread()
    {
    }

    private void Update()
    {
        if (AppQuits)
        {
            return;
        }
        PhotonServer.DispatchIncoming();
        PhotonServer.RunViewUpdate();
    }
}
