// Stand-in for Photon PUN: rooms of the in-process cloud, their players (actor numbers from 1 in
// join order, kept while inactive) and the options a room is created with.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class RoomOptions
{
    public byte MaxPlayers;
    /// <summary>How long, in ms, a dropped player's slot is kept; negative keeps it for ever.</summary>
    public int PlayerTtl;
    public int EmptyRoomTtl;
}

public class TypedLobby
{
    public string Name;
    public LobbyType Type;
}

public class PhotonPlayer
{
    public int ID { get; private set; }

    internal bool inactive;
    internal float inactiveSince;
    internal int views;

    internal PhotonPlayer(int id) { ID = id; }
}

public class Room
{
    public string Name { get; private set; }
    public byte MaxPlayers { get; private set; }
    public int PlayerTtl { get; private set; }
    public int EmptyRoomTtl { get; private set; }
    public Hashtable CustomProperties { get; private set; }

    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal readonly List<PhotonView> views = new List<PhotonView>();
    internal int masterId;
    int lastActor;

    internal Room(string name, RoomOptions options)
    {
        Name = name;
        MaxPlayers = options.MaxPlayers;
        PlayerTtl = options.PlayerTtl;
        EmptyRoomTtl = options.EmptyRoomTtl;
        CustomProperties = new Hashtable();
    }

    /// <summary>Merges the given properties into the room's, at once.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (KeyValuePair<object, object> entry in propertiesToSet)
            CustomProperties[entry.Key] = entry.Value;
    }

    internal bool IsFull { get { return MaxPlayers > 0 && players.Count >= MaxPlayers; } }

    internal PhotonPlayer Add()
    {
        PhotonPlayer player = new PhotonPlayer(++lastActor);
        players.Add(player);
        FixMaster();
        return player;
    }

    /// <summary>The player leaves for good; a room with nobody left is removed.</summary>
    internal void Remove(PhotonPlayer player)
    {
        players.Remove(player);
        if (players.Count == 0)
            PhotonCloud.rooms.Remove(this);
        else
            FixMaster();
    }

    /// <summary>When the master is not an active player, the first active one becomes master.</summary>
    internal void FixMaster()
    {
        if (players.Exists(p => p.ID == masterId && !p.inactive))
            return;
        PhotonPlayer active = players.Find(p => !p.inactive);
        if (active != null)
            masterId = active.ID;
    }
}
