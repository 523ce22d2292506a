// Stand-in for PUN classic's player, room, lobby and authentication types (PhotonPlayer, RoomInfo, Room, RoomOptions, TypedLobby, AuthenticationValues and enums) (Photon stand-in, see README).
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Defines the player, lobby-listing room, joined room, lobby, authentication and
/// connection-setting types. A Room extends RoomInfo and holds its PhotonPlayer list, master client
/// id, event cache and per-actor view counters. Each PhotonPlayer points back at its room, so
/// IsMasterClient compares its actor number with that room's master id.
/// </summary>
public class PhotonPlayer
{
    public readonly bool isLocal;
    private int actorID;
    private string nickName = string.Empty;
    private Hashtable customPropertiesField = new Hashtable();

    // The room this player is in (server side); null outside rooms.
    internal Room room;

    internal PhotonPlayer(bool isLocal, int actorID, string nickName)
    {
        this.isLocal = isLocal;
        this.actorID = actorID;
        this.nickName = nickName;
    }

    public int ID
    {
        get { return actorID; }
        internal set { actorID = value; }
    }

    public string NickName
    {
        get { return nickName; }
        set { nickName = value ?? string.Empty; }
    }

    // Old name of NickName.
    public string name
    {
        get { return NickName; }
        set { NickName = value; }
    }

    public bool IsMasterClient
    {
        get
        {
            if (isLocal && PhotonNetwork.offlineMode)
            {
                return true;
            }
            return room != null && room.MasterClientId == actorID;
        }
    }

    // Old name of IsMasterClient.
    public bool isMasterClient
    {
        get { return IsMasterClient; }
    }

    public Hashtable customProperties
    {
        get { return customPropertiesField; }
    }

    public override string ToString()
    {
        return "#" + actorID.ToString("00") + " '" + nickName + "'";
    }
}

// A room as listed in the lobby (a snapshot).
public class RoomInfo
{
    protected string nameField;
    protected int maxPlayersField;
    protected bool openField = true;
    protected bool visibleField = true;
    protected int playerCountField;

    internal RoomInfo(string name, int playerCount, int maxPlayers, bool open, bool visible)
    {
        nameField = name;
        playerCountField = playerCount;
        maxPlayersField = maxPlayers;
        openField = open;
        visibleField = visible;
    }

    public string Name
    {
        get { return nameField; }
    }

    public virtual int PlayerCount
    {
        get { return playerCountField; }
    }

    public int MaxPlayers
    {
        get { return maxPlayersField; }
    }

    public bool IsOpen
    {
        get { return openField; }
    }

    public bool IsVisible
    {
        get { return visibleField; }
    }

    public override string ToString()
    {
        return "Room: '" + nameField + "' " + (visibleField ? "visible" : "hidden") + "," + (openField ? "open" : "closed") + " " + PlayerCount + "/" + maxPlayersField + " players.";
    }
}

// The room the client is in; in process it is also the server's record of the room.
public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int MasterClientId;
    internal int nextActorNr = 1;
    internal readonly bool offline;
    // The room's event cache: network instantiations and buffered RPCs, in order.
    internal readonly List<PhotonServer.CachedEvent> cache = new List<PhotonServer.CachedEvent>();
    // Last view number handed out per actor (view ids are actor * 1000 + n).
    internal readonly Dictionary<int, int> lastViewNumber = new Dictionary<int, int>();

    internal Room(string name, RoomOptions options, bool offline)
        : base(name, 0, options != null ? options.MaxPlayers : 0, options == null || options.IsOpen, options == null || options.IsVisible)
    {
        this.offline = offline;
    }

    public override int PlayerCount
    {
        get { return players.Count; }
    }

    internal PhotonPlayer FindPlayer(int id)
    {
        foreach (PhotonPlayer player in players)
        {
            if (player.ID == id)
            {
                return player;
            }
        }
        return null;
    }
}

public class RoomOptions
{
    public bool IsVisible = true;
    public bool IsOpen = true;
    public byte MaxPlayers;
}

public class TypedLobby
{
    public string Name;
    public static readonly TypedLobby Default = new TypedLobby();

    public TypedLobby()
    {
        Name = string.Empty;
    }
}

public enum CustomAuthenticationType : byte
{
    Custom = 0,
    Steam = 1,
    Facebook = 2,
    None = byte.MaxValue
}

public class AuthenticationValues
{
    public CustomAuthenticationType AuthType = CustomAuthenticationType.None;
    public string AuthGetParameters = string.Empty;

    public virtual void AddAuthParameter(string key, string value)
    {
        string separator = string.IsNullOrEmpty(AuthGetParameters) ? "" : "&";
        // A null value is escaped as an empty string in this stub, unlike PUN, which passes it
        // straight to Uri.EscapeDataString and so throws ArgumentNullException.
        AuthGetParameters = AuthGetParameters + separator + Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(value ?? string.Empty);
    }
}

public enum ClientState
{
    PeerCreated,
    Authenticating,
    ConnectedToMaster,
    JoinedLobby,
    Joining,
    Joined,
    Leaving,
    Disconnecting,
    Disconnected
}

public enum DisconnectCause
{
    ExceptionOnConnect = 1023,
    Exception = 1026,
    DisconnectByServer = 1041,
    DisconnectByServerLogic = 1043,
    TimeoutDisconnect = 1040,
    InvalidAuthentication = 32767,
    MaxCcuReached = 32757
}

public enum CloudRegionCode
{
    eu = 0,
    us = 1,
    asia = 2,
    jp = 3,
    au = 5,
    none = 4
}

public class ServerSettings
{
    public enum HostingOption
    {
        NotSet = 0,
        PhotonCloud = 1,
        SelfHosted = 2,
        OfflineMode = 3,
        BestRegion = 4
    }

    public HostingOption HostType = HostingOption.NotSet;
    public CloudRegionCode PreferredRegion = CloudRegionCode.eu;
    public string AppID = string.Empty;
}
