// Stand-in for Photon PUN: the in-process cloud that holds the rooms, and the calls by which tests
// play the other side (a second player joins, a remote owner sends its view's state).
using System;
using System.Collections.Generic;

public static class PhotonCloud
{
    internal static readonly List<Room> rooms = new List<Room>();

    /// <summary>A second player joins the local client's room; OnPhotonPlayerConnected comes on a later frame.</summary>
    public static PhotonPlayer AddPlayer()
    {
        Room room = PhotonNetwork.room;
        if (room == null)
            throw new InvalidOperationException("PhotonCloud.AddPlayer: the local client is in no room");
        PhotonPlayer other = room.Add();
        PhotonNetwork.Later(() => PhotonNetwork.Call(b => b.OnPhotonPlayerConnected(other)));
        return other;
    }

    /// <summary>What the view's remote owner sends for it; read by the next serialization.</summary>
    public static void Send(PhotonView view, params object[] values) { view.received = values; }

    /// <summary>What the local client last wrote for the view, or null.</summary>
    public static object[] Sent(PhotonView view) { return view.sent; }

    /// <summary>Photon and the cloud back to a fresh start: disconnected, no rooms, settings at their defaults.</summary>
    public static void Reset()
    {
        rooms.Clear();
        PhotonNetwork.Reset();
    }

    /// <summary>Inactive players whose slot outlived the room's PlayerTtl leave for good.</summary>
    internal static void Expire(float now)
    {
        foreach (Room room in rooms.ToArray())
            if (room.PlayerTtl >= 0)
                foreach (PhotonPlayer gone in room.players.FindAll(p => p.inactive && now - p.inactiveSince > room.PlayerTtl / 1000f))
                    room.Remove(gone);
    }
}
