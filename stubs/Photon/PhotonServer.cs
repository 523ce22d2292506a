// Stand-in for the Photon server (in process, no socket): rooms, players, event cache, web service and custom authentication, plus the host/test API (Photon stand-in, see README).
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

// The server's answers and everything that "arrives from the network" are queued and delivered in
// order by PhotonHandler's Update on the next engine frame (PhotonNetwork.offlineMode answers at once,
// as PUN does). Other players are records on the server: the objects they instantiate exist once in
// the scene, with isMine false, so PhotonView.Find(player.ID * 1000 + 1) finds their avatar.
public static class PhotonServer
{
    internal class CachedEvent
    {
        public int actorNr;
        public int[] viewIds;           // set for an instantiation
        public string prefabName;
        public Vector3 position;
        public Quaternion rotation;
        public byte group;
        public int rpcViewId;           // set for a buffered RPC
        public string method;
        public object[] args;
    }

    private static readonly List<Room> rooms = new List<Room>();
    private static List<Action> incoming = new List<Action>();
    private static readonly Dictionary<int, GameObject> instantiated = new Dictionary<int, GameObject>();
    private static readonly Dictionary<int, object[]> lastSerialized = new Dictionary<int, object[]>();
    private static Dictionary<string, object> acceptedAuthData;
    private static bool acceptAuthentication;
    private static readonly List<string> webLobbyUsers = new List<string>();
    private static readonly Dictionary<PhotonPlayer, List<string>> received = new Dictionary<PhotonPlayer, List<string>>();

    // False: connecting fails with OnFailedToConnectToPhoton(DisconnectCause.ExceptionOnConnect).
    public static bool Online = true;

    // The parameters of the last custom authentication the sign-in service received.
    public static Dictionary<string, string> LastAuthParameters { get; private set; }

    public const string AuthenticationRefusedMessage = "Custom authentication refused: the sign-in service accepts no one.";

    // ---- Host and test API ----

    // Makes the sign-in service accept every custom authentication from now on, answering with
    // OnCustomAuthenticationResponse(data) (none when data is null). Only a test or host calls this.
    public static void AcceptCustomAuthentication(Dictionary<string, object> data)
    {
        acceptAuthentication = true;
        acceptedAuthData = data;
    }

    public static void RefuseCustomAuthentication()
    {
        acceptAuthentication = false;
        acceptedAuthData = null;
    }

    // Brings another player into a room: the local player's room when roomName is null, else the
    // named room, made (visible, open) if missing. Players in that room get OnPhotonPlayerConnected.
    public static PhotonPlayer AddRemotePlayer(string nickName, string roomName = null)
    {
        Room room = roomName == null ? PhotonNetwork.currentRoom : FindRoom(roomName);
        if (roomName == null && (room == null || room.offline))
        {
            throw new InvalidOperationException("The local player is in no online room: name the room for the remote player.");
        }
        if (room == null)
        {
            room = new Room(roomName, null, false);
            rooms.Add(room);
        }
        PhotonPlayer newPlayer = new PhotonPlayer(false, 0, nickName);
        AddToRoom(room, newPlayer);
        foreach (CachedEvent e in room.cache)
        {
            if (e.viewIds == null)
            {
                Deliver(newPlayer, e.rpcViewId, e.method, e.args);
            }
        }
        if (room == PhotonNetwork.currentRoom)
        {
            Enqueue(() => Send("OnPhotonPlayerConnected", newPlayer));
        }
        RoomListChanged();
        return newPlayer;
    }

    // The RPCs the server delivered to a remote player, as "viewID:Method(arg, ...)", in order: those
    // sent while it is in the room, and the buffered ones when it joins.
    public static List<string> RpcsReceivedBy(PhotonPlayer remote)
    {
        List<string> list;
        if (!received.TryGetValue(remote, out list))
        {
            list = new List<string>();
            received[remote] = list;
        }
        return list;
    }

    // The remote player leaves its room on the next frame: its objects are destroyed, its cached
    // events dropped, then OnPhotonPlayerDisconnected (and OnMasterClientSwitched if it was master).
    public static void RemoveRemotePlayer(PhotonPlayer remote)
    {
        Enqueue(() =>
        {
            Room room = remote.room;
            if (room == null)
            {
                return;
            }
            bool here = room == PhotonNetwork.currentRoom;
            if (here)
            {
                foreach (KeyValuePair<int, GameObject> pair in new List<KeyValuePair<int, GameObject>>(instantiated))
                {
                    PhotonView view = PhotonView.Find(pair.Key);
                    if (view == null || view.CreatorActorNr == remote.ID)
                    {
                        DestroyInstance(pair.Key);
                    }
                }
            }
            int master = room.MasterClientId;
            RemoveFromRoom(room, remote);
            if (here)
            {
                Send("OnPhotonPlayerDisconnected", remote);
                if (room.MasterClientId != master)
                {
                    Send("OnMasterClientSwitched", room.FindPlayer(room.MasterClientId));
                }
            }
            RoomListChanged();
        });
    }

    // PhotonNetwork.Instantiate done by a remote player: cached in its room; made at once (and
    // returned) when the local player is in that room, else made when the local player joins it.
    public static GameObject InstantiateAs(PhotonPlayer remote, string prefabName, Vector3 position, Quaternion rotation)
    {
        return InstantiateFor(remote, prefabName, position, rotation, 0);
    }

    // An RPC sent by a remote player; it reaches the local copy on the next frame if the target
    // includes the local player (Others does). Buffered targets are cached in the room.
    public static void RpcAs(PhotonPlayer remote, PhotonView view, string methodName, PhotonTargets target, params object[] parameters)
    {
        SendRpc(remote, view, methodName, target, parameters);
    }

    // Serialization data from the (remote) owner of a view: on the next frame the view's observed
    // components read it in OnPhotonSerializeView.
    public static void SendSerializedData(PhotonView view, params object[] values)
    {
        int id = view.viewID;
        Enqueue(() =>
        {
            PhotonView target = PhotonView.Find(id);
            if (target != null && target.enabled)
            {
                target.Serialize(new PhotonStream(false, values));
            }
        });
    }

    // What the local player's view wrote in the last serialization (every frame in a room), or null.
    public static object[] LastSerializedData(PhotonView view)
    {
        object[] data;
        return lastSerialized.TryGetValue(view.viewID, out data) ? data : null;
    }

    // Forgets every room, player, queued answer and setting (for tests, with EngineHost.Reset).
    public static void Reset()
    {
        rooms.Clear();
        incoming.Clear();
        instantiated.Clear();
        lastSerialized.Clear();
        webLobbyUsers.Clear();
        received.Clear();
        PhotonView.ClearRegistry();
        RefuseCustomAuthentication();
        LastAuthParameters = null;
        Online = true;
        PhotonNetwork.localPlayer = new PhotonPlayer(true, -1, string.Empty);
        PhotonNetwork.state = ClientState.PeerCreated;
        PhotonNetwork.currentRoom = null;
        PhotonNetwork.inLobby = false;
        PhotonNetwork.offline = false;
        PhotonNetwork.autoJoinLobby = true;
        PhotonNetwork.automaticallySyncScene = false;
        PhotonNetwork.AuthValues = null;
        PhotonNetwork.PhotonServerSettings = new ServerSettings();
        PhotonHandler.AppQuits = false;
    }

    // ---- Delivery ----

    internal static void Send(string message, params object[] args)
    {
        EngineHost.Broadcast(message, args);
    }

    private static void Enqueue(Action action)
    {
        PhotonHandler.Ensure();
        incoming.Add(action);
    }

    internal static void DispatchIncoming()
    {
        if (incoming.Count == 0)
        {
            return;
        }
        List<Action> now = incoming;
        incoming = new List<Action>();
        foreach (Action action in now)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    // Each frame in an online room, the views the local player controls write their observed data.
    internal static void RunViewUpdate()
    {
        Room room = PhotonNetwork.currentRoom;
        if (room == null || room.offline)
        {
            return;
        }
        // This runs on every frame in a room, unlike PUN, which serializes at
        // PhotonNetwork.sendRateOnSerialize, ten times a second by default. PUN can also skip
        // sending unchanged data, while here every eligible view writes each time and replaces its
        // lastSerialized entry.
        foreach (PhotonView view in UnityEngine.Object.FindObjectsOfType<PhotonView>())
        {
            if (!view.enabled || !view.gameObject.activeInHierarchy || view.ObservedComponents == null || view.ObservedComponents.Count == 0 || !view.isMine)
            {
                continue;
            }
            PhotonStream stream = new PhotonStream(true, null);
            view.Serialize(stream);
            lastSerialized[view.viewID] = stream.ToArray();
        }
    }

    // ---- Connection and lobby ----

    internal static bool Connect()
    {
        if (PhotonNetwork.offline)
        {
            Debug.LogWarning("Can't connect: PhotonNetwork.offlineMode is on.");
            return false;
        }
        if (PhotonNetwork.state != ClientState.PeerCreated && PhotonNetwork.state != ClientState.Disconnected)
        {
            Debug.LogWarning("Connect() was called while not disconnected. Current state: " + PhotonNetwork.state);
            return false;
        }
        PhotonNetwork.state = ClientState.Authenticating;
        AuthenticationValues auth = PhotonNetwork.AuthValues;
        Enqueue(() => CompleteConnect(auth));
        return true;
    }

    private static void CompleteConnect(AuthenticationValues auth)
    {
        if (PhotonNetwork.state != ClientState.Authenticating)
        {
            return;
        }
        if (!Online)
        {
            PhotonNetwork.state = ClientState.Disconnected;
            Send("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
            return;
        }
        // The sign-in service is the cloud's: a self-hosted server has none.
        if (auth != null && auth.AuthType != CustomAuthenticationType.None && PhotonNetwork.PhotonServerSettings.HostType != ServerSettings.HostingOption.SelfHosted)
        {
            LastAuthParameters = ParseQuery(auth.AuthGetParameters);
            if (!acceptAuthentication)
            {
                Send("OnCustomAuthenticationFailed", AuthenticationRefusedMessage);
                PhotonNetwork.state = ClientState.Disconnected;
                Send("OnDisconnectedFromPhoton");
                return;
            }
            if (acceptedAuthData != null)
            {
                Send("OnCustomAuthenticationResponse", new Dictionary<string, object>(acceptedAuthData));
            }
        }
        PhotonNetwork.state = ClientState.ConnectedToMaster;
        if (PhotonNetwork.autoJoinLobby)
        {
            EnterLobby();
        }
        else
        {
            Send("OnConnectedToMaster");
        }
    }

    private static Dictionary<string, string> ParseQuery(string query)
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        foreach (string pair in (query ?? string.Empty).Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int equal = pair.IndexOf('=');
            string key = Uri.UnescapeDataString(equal < 0 ? pair : pair.Substring(0, equal));
            result[key] = equal < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(equal + 1));
        }
        return result;
    }

    internal static void Disconnect()
    {
        if (PhotonNetwork.offline)
        {
            PhotonNetwork.offlineMode = false;
            return;
        }
        if (PhotonNetwork.state == ClientState.PeerCreated || PhotonNetwork.state == ClientState.Disconnected)
        {
            return;
        }
        PhotonNetwork.state = ClientState.Disconnecting;
        Enqueue(CompleteDisconnect);
    }

    private static void CompleteDisconnect()
    {
        if (PhotonNetwork.state == ClientState.Disconnected)
        {
            return;
        }
        LeaveRoomLocally();
        PhotonNetwork.inLobby = false;
        PhotonNetwork.state = ClientState.Disconnected;
        Send("OnDisconnectedFromPhoton");
    }

    internal static bool JoinLobby()
    {
        if (PhotonNetwork.offline || PhotonNetwork.state != ClientState.ConnectedToMaster)
        {
            Debug.LogWarning("JoinLobby() needs a connection to the master server, out of rooms. Current state: " + PhotonNetwork.connectionStateDetailed);
            return false;
        }
        Enqueue(EnterLobby);
        return true;
    }

    private static void EnterLobby()
    {
        if (PhotonNetwork.state != ClientState.ConnectedToMaster)
        {
            return;
        }
        PhotonNetwork.inLobby = true;
        PhotonNetwork.state = ClientState.JoinedLobby;
        Send("OnJoinedLobby");
        Send("OnReceivedRoomListUpdate");
    }

    internal static RoomInfo[] RoomList()
    {
        List<RoomInfo> list = new List<RoomInfo>();
        if (PhotonNetwork.inLobby && !PhotonNetwork.offline)
        {
            foreach (Room room in rooms)
            {
                if (room.IsVisible)
                {
                    list.Add(new RoomInfo(room.Name, room.PlayerCount, room.MaxPlayers, room.IsOpen, room.IsVisible));
                }
            }
        }
        return list.ToArray();
    }

    private static void RoomListChanged()
    {
        if (PhotonNetwork.inLobby)
        {
            Enqueue(() =>
            {
                if (PhotonNetwork.inLobby)
                {
                    Send("OnReceivedRoomListUpdate");
                }
            });
        }
    }

    // ---- Rooms ----

    private static Room FindRoom(string roomName)
    {
        return rooms.Find(r => r.Name == roomName);
    }

    internal static PhotonPlayer FindPlayer(int actorNr)
    {
        return PhotonNetwork.currentRoom != null ? PhotonNetwork.currentRoom.FindPlayer(actorNr) : null;
    }

    private static void AddToRoom(Room room, PhotonPlayer newPlayer)
    {
        newPlayer.ID = room.nextActorNr++;
        newPlayer.room = room;
        room.players.Add(newPlayer);
        room.lastViewNumber[newPlayer.ID] = 0;
        if (room.FindPlayer(room.MasterClientId) == null)
        {
            room.MasterClientId = newPlayer.ID;
        }
    }

    // The player leaves: its cached events go (PUN's default cleanup), the lowest remaining actor
    // becomes master, and an empty room closes.
    private static void RemoveFromRoom(Room room, PhotonPlayer leaving)
    {
        room.players.Remove(leaving);
        room.cache.RemoveAll(e => e.actorNr == leaving.ID);
        leaving.room = null;
        if (room.MasterClientId == leaving.ID)
        {
            room.MasterClientId = 0;
            foreach (PhotonPlayer p in room.players)
            {
                if (room.MasterClientId == 0 || p.ID < room.MasterClientId)
                {
                    room.MasterClientId = p.ID;
                }
            }
        }
        if (room.players.Count == 0)
        {
            rooms.Remove(room);
        }
    }

    // JoinRoom (create false), CreateRoom (join false) and JoinOrCreateRoom.
    internal static bool RoomOperation(string roomName, RoomOptions options, bool create, bool join)
    {
        if (PhotonNetwork.currentRoom != null || PhotonNetwork.state == ClientState.Joining)
        {
            Debug.LogError("Can't join or create a room while in a room or joining one. Current state: " + PhotonNetwork.connectionStateDetailed);
            return false;
        }
        if (string.IsNullOrEmpty(roomName))
        {
            if (!create || join)
            {
                Debug.LogError("A room name is needed to join a room.");
                return false;
            }
            roomName = Guid.NewGuid().ToString();
        }
        if (PhotonNetwork.offline)
        {
            EnterRoom(new Room(roomName, options, true), create);
            return true;
        }
        if (PhotonNetwork.state != ClientState.ConnectedToMaster && PhotonNetwork.state != ClientState.JoinedLobby)
        {
            Debug.LogError("Can't join or create a room: not connected to the master server. Current state: " + PhotonNetwork.state);
            return false;
        }
        ClientState before = PhotonNetwork.state;
        PhotonNetwork.state = ClientState.Joining;
        Enqueue(() => CompleteRoomOperation(roomName, options, create, join, before));
        return true;
    }

    private static void CompleteRoomOperation(string roomName, RoomOptions options, bool create, bool join, ClientState before)
    {
        if (PhotonNetwork.state != ClientState.Joining)
        {
            return;
        }
        Room room = FindRoom(roomName);
        string failure = null;
        short code = 0;
        if (room == null && !create)
        {
            code = 32758;
            failure = "Game does not exist";
        }
        else if (room != null && !join)
        {
            code = 32766;
            failure = "A game with the specified id already exist.";
        }
        else if (room != null && !room.IsOpen)
        {
            code = 32764;
            failure = "Game closed";
        }
        else if (room != null && room.MaxPlayers > 0 && room.PlayerCount >= room.MaxPlayers)
        {
            code = 32765;
            failure = "Game full";
        }
        if (failure != null)
        {
            PhotonNetwork.state = before;
            Send(join ? "OnPhotonJoinRoomFailed" : "OnPhotonCreateRoomFailed", new object[] { new object[] { code, failure } });
            return;
        }
        bool created = room == null;
        if (created)
        {
            room = new Room(roomName, options, false);
            rooms.Add(room);
        }
        EnterRoom(room, created);
        RoomListChanged();
    }

    // The local player is in: OnCreatedRoom (when made), OnJoinedRoom, then the room's cached
    // instantiations and buffered RPCs of the others, in order.
    private static void EnterRoom(Room room, bool created)
    {
        PhotonHandler.Ensure();
        AddToRoom(room, PhotonNetwork.localPlayer);
        PhotonNetwork.currentRoom = room;
        PhotonNetwork.inLobby = false;
        PhotonNetwork.state = ClientState.Joined;
        List<CachedEvent> cached = room.cache.FindAll(e => e.actorNr != PhotonNetwork.localPlayer.ID);
        if (created)
        {
            Send("OnCreatedRoom");
        }
        Send("OnJoinedRoom");
        foreach (CachedEvent e in cached)
        {
            if (PhotonNetwork.currentRoom != room)
            {
                break;
            }
            if (e.viewIds != null)
            {
                Spawn(e);
            }
            else
            {
                PhotonView view = PhotonView.Find(e.rpcViewId);
                if (view != null)
                {
                    view.ExecuteRpc(e.method, e.args, room.FindPlayer(e.actorNr));
                }
            }
        }
    }

    internal static bool LeaveRoom()
    {
        if (PhotonNetwork.currentRoom == null)
        {
            Debug.LogWarning("LeaveRoom() called while not in a room.");
            return false;
        }
        if (PhotonNetwork.offline)
        {
            LeaveRoomLocally();
            Send("OnLeftRoom");
            return true;
        }
        PhotonNetwork.state = ClientState.Leaving;
        Enqueue(() =>
        {
            if (PhotonNetwork.state != ClientState.Leaving)
            {
                return;
            }
            LeaveRoomLocally();
            PhotonNetwork.state = ClientState.ConnectedToMaster;
            Send("OnLeftRoom");
            if (PhotonNetwork.autoJoinLobby)
            {
                EnterLobby();
            }
            else
            {
                Send("OnConnectedToMaster");
            }
        });
        return true;
    }

    // Destroys every network-instantiated object and takes the local player out of its room.
    internal static void LeaveRoomLocally()
    {
        Room room = PhotonNetwork.currentRoom;
        if (room == null)
        {
            return;
        }
        foreach (int id in new List<int>(instantiated.Keys))
        {
            DestroyInstance(id);
        }
        lastSerialized.Clear();
        RemoveFromRoom(room, PhotonNetwork.localPlayer);
        PhotonNetwork.currentRoom = null;
        PhotonNetwork.localPlayer.ID = -1;
        RoomListChanged();
    }

    // ---- Instantiation ----

    internal static GameObject InstantiateFor(PhotonPlayer sender, string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        Room room = sender.isLocal ? PhotonNetwork.currentRoom : sender.room;
        if (room == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + PhotonNetwork.connectionStateDetailed);
            return null;
        }
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the prefab is registered for Resources.Load.");
            return null;
        }
        int count = prefab.GetComponentsInChildren<PhotonView>(true).Length;
        if (count == 0)
        {
            Debug.LogError("PhotonNetwork.Instantiate() can only instantiate objects with a PhotonView component. This prefab does not have one: " + prefabName);
            return null;
        }
        CachedEvent e = new CachedEvent();
        e.actorNr = sender.ID;
        e.prefabName = prefabName;
        e.position = position;
        e.rotation = rotation;
        e.group = group;
        e.viewIds = new int[count];
        for (int i = 0; i < count; i++)
        {
            e.viewIds[i] = AllocateViewId(room, sender.ID);
        }
        room.cache.Add(e);
        return room == PhotonNetwork.currentRoom ? Spawn(e) : null;
    }

    // actor * 1000 + n, n counting on from the actor's last number (1..999), skipping ids in use.
    private static int AllocateViewId(Room room, int actorNr)
    {
        int n = room.lastViewNumber.ContainsKey(actorNr) ? room.lastViewNumber[actorNr] : 0;
        for (int tries = 0; tries < 999; tries++)
        {
            n = n % 999 + 1;
            int id = actorNr * 1000 + n;
            if (PhotonView.Find(id) == null && !room.cache.Exists(c => c.viewIds != null && Array.IndexOf(c.viewIds, id) >= 0))
            {
                room.lastViewNumber[actorNr] = n;
                return id;
            }
        }
        throw new InvalidOperationException("No free PhotonView id left for actor " + actorNr + ".");
    }

    private static GameObject Spawn(CachedEvent e)
    {
        GameObject prefab = Resources.Load(e.prefabName) as GameObject;
        if (prefab == null)
        {
            return null;
        }
        PhotonView[] templates = prefab.GetComponentsInChildren<PhotonView>(true);
        GameObject go;
        try
        {
            // The template carries the ids while it is cloned, so the copy's scripts see them in Awake.
            for (int i = 0; i < templates.Length && i < e.viewIds.Length; i++)
            {
                // A template that woke before it was registered as a prefab took a scene id: drop it.
                templates[i].Unregister();
                templates[i].SetInstantiation(e.viewIds[i], e.actorNr, e.viewIds[0], e.prefabName);
                templates[i].group = e.group;
            }
            go = UnityEngine.Object.Instantiate(prefab, e.position, e.rotation);
        }
        finally
        {
            foreach (PhotonView template in templates)
            {
                template.SetInstantiation(0, 0, 0, null);
            }
        }
        PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
        for (int i = 0; i < views.Length && i < e.viewIds.Length; i++)
        {
            views[i].SetInstantiation(e.viewIds[i], e.actorNr, e.viewIds[0], e.prefabName);
            views[i].group = e.group;
            views[i].Register();
        }
        instantiated[e.viewIds[0]] = go;
        return go;
    }

    internal static void NetworkDestroy(GameObject target)
    {
        PhotonView view = target != null ? target.GetComponent<PhotonView>() : null;
        if (view == null)
        {
            Debug.LogError("Failed to 'network-remove' GameObject because it has no PhotonView: " + target);
            return;
        }
        if (view.isSceneView || !instantiated.ContainsKey(view.instantiationId))
        {
            Debug.LogError("Failed to 'network-remove' GameObject " + target.name + ": it was not made by PhotonNetwork.Instantiate.");
            return;
        }
        if (!view.isMine && !PhotonNetwork.isMasterClient)
        {
            Debug.LogError("Failed to 'network-remove' GameObject " + target.name + ". Client is neither owner nor master client.");
            return;
        }
        DestroyInstance(view.instantiationId);
    }

    // Drops an instantiation from the room cache (with the RPCs buffered for its views) and
    // destroys its object; its views leave PhotonView.Find at once.
    private static void DestroyInstance(int instantiationId)
    {
        GameObject go;
        if (!instantiated.TryGetValue(instantiationId, out go))
        {
            return;
        }
        instantiated.Remove(instantiationId);
        Room room = PhotonNetwork.currentRoom;
        if (room != null)
        {
            CachedEvent e = room.cache.Find(c => c.viewIds != null && c.viewIds[0] == instantiationId);
            if (e != null)
            {
                room.cache.Remove(e);
                room.cache.RemoveAll(c => c.viewIds == null && Array.IndexOf(e.viewIds, c.rpcViewId) >= 0);
            }
        }
        if (go != null)
        {
            foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
            {
                view.Unregister();
                lastSerialized.Remove(view.viewID);
            }
            UnityEngine.Object.Destroy(go);
        }
    }

    // ---- RPCs and ownership ----

    internal static void SendRpc(PhotonPlayer sender, PhotonView view, string methodName, PhotonTargets target, object[] parameters)
    {
        Room room = sender.isLocal ? PhotonNetwork.currentRoom : sender.room;
        if (room == null)
        {
            Debug.LogError("RPC method '" + methodName + "' not sent: the sender is in no room.");
            return;
        }
        int id = view.viewID;
        bool buffered = target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer;
        if (buffered && !room.offline)
        {
            CachedEvent e = new CachedEvent();
            e.actorNr = sender.ID;
            e.rpcViewId = id;
            e.method = methodName;
            e.args = parameters;
            room.cache.Add(e);
        }
        bool toAll = target == PhotonTargets.All || target == PhotonTargets.AllBuffered || target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer;
        foreach (PhotonPlayer p in room.players)
        {
            if (!p.isLocal && (p != sender || toAll) && (target != PhotonTargets.MasterClient || p.IsMasterClient))
            {
                Deliver(p, id, methodName, parameters);
            }
        }
        if (room != PhotonNetwork.currentRoom)
        {
            return;
        }
        if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient)
        {
            return;
        }
        if (sender.isLocal)
        {
            if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered)
            {
                return;
            }
            if (room.offline || target == PhotonTargets.All || target == PhotonTargets.AllBuffered || target == PhotonTargets.MasterClient)
            {
                view.ExecuteRpc(methodName, parameters, sender);
                return;
            }
        }
        // From another player, or sent to all via the server: arrives on the next frame.
        Enqueue(() =>
        {
            PhotonView receiver = PhotonView.Find(id);
            if (receiver != null)
            {
                receiver.ExecuteRpc(methodName, parameters, sender);
            }
        });
    }

    private static void Deliver(PhotonPlayer remote, int viewId, string method, object[] args)
    {
        string[] values = Array.ConvertAll(args ?? new object[0], a => Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture));
        RpcsReceivedBy(remote).Add(viewId + ":" + method + "(" + string.Join(", ", values) + ")");
    }

    internal static void RequestOwnership(PhotonView view, PhotonPlayer requester)
    {
        if (view.ownerId == requester.ID)
        {
            return;
        }
        if (view.ownershipTransfer == OwnershipOption.Takeover)
        {
            view.ownerId = requester.ID;
        }
        else if (view.ownershipTransfer == OwnershipOption.Request)
        {
            // A request for a view owned by another player does nothing here: there is no other
            // client, so there is no callback and no transfer. In PUN the request reaches the
            // owner's client, whose OnOwnershipRequest can hand the view over.
            if (view.isMine)
            {
                Enqueue(() => Send("OnOwnershipRequest", new object[] { new object[] { view, requester } }));
            }
        }
        else
        {
            Debug.LogWarning("RequestOwnership on view " + view.viewID + " ignored: its ownershipTransfer is Fixed.");
        }
    }

    // ---- Web service ----

    internal static bool WebRpc(string name, object parameters)
    {
        if (PhotonNetwork.offline || !PhotonNetwork.connected)
        {
            Debug.LogError("WebRpc() failed: it needs a connection to the server (not offline mode).");
            return false;
        }
        Enqueue(() =>
        {
            if (PhotonNetwork.connected && !PhotonNetwork.offline)
            {
                Send("OnWebRpcResponse", AnswerWebRpc(name, parameters as IDictionary<string, object>));
            }
        });
        return true;
    }

    // The project's web service: "JoinedLobby"/"LeftLobby" add/remove the nickname from its lobby
    // user list and answer that list; "UpdateRoomList" answers the nicknames in the room named
    // "Metaversename". Results are in WebRpcResponse.Parameters with "Type" and "UserList".
    private static OperationResponse AnswerWebRpc(string name, IDictionary<string, object> request)
    {
        OperationResponse response = new OperationResponse();
        response.OperationCode = 219;
        response.Parameters[WebRpcResponse.UriPathCode] = name;
        object type = null;
        if (request != null)
        {
            request.TryGetValue("Type", out type);
        }
        object nickName = null;
        if (request != null)
        {
            request.TryGetValue("Nickname", out nickName);
        }
        Dictionary<string, object> result = new Dictionary<string, object>();
        result["Type"] = type;
        switch (type as string)
        {
            case "JoinedLobby":
                if (nickName != null && !webLobbyUsers.Contains(nickName.ToString()))
                {
                    webLobbyUsers.Add(nickName.ToString());
                }
                result["UserList"] = webLobbyUsers.ToArray();
                break;
            case "LeftLobby":
                if (nickName != null)
                {
                    webLobbyUsers.Remove(nickName.ToString());
                }
                result["UserList"] = webLobbyUsers.ToArray();
                break;
            case "UpdateRoomList":
                object world;
                request.TryGetValue("Metaversename", out world);
                Room room = FindRoom(world as string);
                List<string> names = new List<string>();
                if (room != null)
                {
                    foreach (PhotonPlayer p in room.players)
                    {
                        names.Add(p.NickName);
                    }
                }
                result["Metaversename"] = world;
                result["UserList"] = names.ToArray();
                break;
            default:
                response.Parameters[WebRpcResponse.ReturnCodeCode] = 1;
                response.Parameters[WebRpcResponse.MessageCode] = "Unknown request type '" + type + "'.";
                return response;
        }
        response.Parameters[WebRpcResponse.ReturnCodeCode] = 0;
        response.Parameters[WebRpcResponse.ParametersCode] = result;
        return response;
    }
}
