// Stand-in for Photon PUN: a networked object's view (id, owner, instantiation data) and the
// stream that OnPhotonSerializeView writes to or reads from.
using System.Collections.Generic;

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    public int ownerId;
    public object[] instantiationData;

    // What this client last wrote for the view, and what its remote owner sent and is not read yet.
    internal object[] sent, received;

    public PhotonPlayer owner
    {
        get { return PhotonNetwork.joined == null ? null : PhotonNetwork.joined.players.Find(p => p.ID == ownerId); }
    }

    public bool isMine { get { return ownerId == PhotonNetwork.player.ID; } }

    public void TransferOwnership(int newOwnerId)
    {
        ownerId = newOwnerId;
        received = null;
    }
}

public class PhotonStream
{
    readonly List<object> values;
    int next;

    internal PhotonStream(bool writing, object[] data)
    {
        isWriting = writing;
        values = data == null ? new List<object>() : new List<object>(data);
    }

    public bool isWriting { get; private set; }
    public bool isReading { get { return !isWriting; } }

    public void SendNext(object obj) { values.Add(obj); }

    /// <summary>The next value, in the order they were sent; null past the end.</summary>
    public object ReceiveNext() { return next < values.Count ? values[next++] : null; }

    internal object[] ToArray() { return values.ToArray(); }
}

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;

    internal PhotonMessageInfo(PhotonPlayer sender, PhotonView view)
    {
        this.sender = sender;
        photonView = view;
    }
}
