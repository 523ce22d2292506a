// Stand-in for a TeamSpeak 3 voice server, in process (voice SDK stand-in, see README).
using System;
using System.Collections.Generic;

// A server the host starts at an address and port: named channels (ids from 1, the first is the
// default) and clients, no sound. Other users join with Join; SetTalking makes any client, the
// local one included, start or stop talking, which the local client hears through
// TeamSpeakCallbacks.onTalkStatusChangeEvent while it is connected here.
public class TeamSpeakServer
{
    // Error numbers of this stand-in, passed with STATUS_DISCONNECTED.
    public const uint ErrorConnectionFailed = 1;
    public const uint ErrorInvalidPassword = 2;
    public const uint ErrorConnectionLost = 3;

    private class Member
    {
        public string Nickname;
        public ulong ChannelID;
        public int InputDeactivated;
        public bool Talking;
    }

    private static readonly List<TeamSpeakServer> servers = new List<TeamSpeakServer>();

    public readonly string Address;
    public readonly uint Port;
    public string Password;
    public string Name;

    private readonly List<string> channels = new List<string>();
    private readonly Dictionary<ushort, Member> members = new Dictionary<ushort, Member>();
    private ushort nextClientID = 1;

    private TeamSpeakServer(string address, uint port)
    {
        Address = address;
        Port = port;
    }

    public static TeamSpeakServer Start(string address, uint port, string password, string name, params string[] channelNames)
    {
        if (Find(address, port) != null)
        {
            throw new InvalidOperationException("A TeamSpeak server already runs at " + address + ":" + port);
        }
        TeamSpeakServer server = new TeamSpeakServer(address, port);
        server.Password = password ?? string.Empty;
        server.Name = name;
        server.channels.AddRange(channelNames.Length > 0 ? channelNames : new[] { "Default Channel" });
        servers.Add(server);
        return server;
    }

    // Shuts the server down; a local client connected to it loses its connection.
    public void Stop()
    {
        servers.Remove(this);
        TeamSpeakClient.GetInstance().ServerStopped(this);
        members.Clear();
    }

    // For tests: stops every server, disconnects the client and forgets every callback.
    public static void Reset()
    {
        TeamSpeakCallbacks.Clear();
        foreach (TeamSpeakServer server in servers.ToArray())
        {
            server.Stop();
        }
        TeamSpeakClient.GetInstance().ResetState();
    }

    // Another user connects; returns its client id.
    public ushort Join(string nickname, string channelName)
    {
        return AddMember(nickname, FindChannel(channelName), 0);
    }

    // Returns false for an unknown client, for no change, or when the client's input is deactivated.
    public bool SetTalking(ushort clientID, bool talking)
    {
        Member member;
        if (!members.TryGetValue(clientID, out member) || member.Talking == talking || (talking && member.InputDeactivated != 0))
        {
            return false;
        }
        member.Talking = talking;
        TeamSpeakClient client = TeamSpeakClient.GetInstance();
        if (client.IsConnectedTo(this))
        {
            TeamSpeakCallbacks.RaiseTalkStatusChange(client.GetServerConnectionHandlerID(), talking ? TeamSpeakTalkStatus.STATUS_TALKING : TeamSpeakTalkStatus.STATUS_NOT_TALKING, clientID);
        }
        return true;
    }

    internal static TeamSpeakServer Find(string address, uint port)
    {
        string host = NormalizeHost(address);
        return servers.Find(s => s.Port == port && NormalizeHost(s.Address) == host);
    }

    // The channel path's first name picks a top-level channel; an unknown one gives the default.
    internal ushort Connect(string nickname, string[] channelPath, int inputDeactivated)
    {
        string channelName = channelPath != null && channelPath.Length > 0 ? channelPath[0] : null;
        return AddMember(nickname, FindChannel(channelName), inputDeactivated);
    }

    internal void Disconnect(ushort clientID)
    {
        SetTalking(clientID, false);
        members.Remove(clientID);
    }

    internal void SetInputDeactivated(ushort clientID, int value)
    {
        Member member;
        if (members.TryGetValue(clientID, out member))
        {
            member.InputDeactivated = value;
            if (value != 0)
            {
                SetTalking(clientID, false);
            }
        }
    }

    internal bool HasClient(ushort clientID)
    {
        return members.ContainsKey(clientID);
    }

    internal string GetNickname(ushort clientID)
    {
        return members[clientID].Nickname;
    }

    internal int GetInputDeactivated(ushort clientID)
    {
        return members[clientID].InputDeactivated;
    }

    internal ulong GetChannelOf(ushort clientID)
    {
        return members[clientID].ChannelID;
    }

    internal string GetChannelName(ulong channelID)
    {
        return channelID >= 1 && channelID <= (ulong)channels.Count ? channels[(int)channelID - 1] : null;
    }

    private ushort AddMember(string nickname, ulong channelID, int inputDeactivated)
    {
        ushort id = nextClientID++;
        members[id] = new Member { Nickname = nickname, ChannelID = channelID, InputDeactivated = inputDeactivated };
        return id;
    }

    private ulong FindChannel(string channelName)
    {
        int index = channels.IndexOf(channelName);
        return (ulong)(index < 0 ? 1 : index + 1);
    }

    private static string NormalizeHost(string address)
    {
        string host = (address ?? string.Empty).Trim().ToLowerInvariant();
        return host == "localhost" ? "127.0.0.1" : host;
    }
}
