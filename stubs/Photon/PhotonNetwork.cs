// Stand-in for Photon PUN: the PhotonNetwork calls the game makes, served by the in-process cloud
// (PhotonCloud). This process is one client. Operations and callbacks run from a service loop, the
// Update of a hidden object, on a later frame than the call; it also watches the internet and
// serializes the networked views each frame while in a room.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum DisconnectCause
{
    ExceptionOnConnect,
    DisconnectByClientTimeout,
}

public class ServerSettings
{
    public string AppID = "local-photon-app";
}

public class NetworkingPeer
{
    public int DisconnectTimeout = 10000;
}

public static class PhotonNetwork
{
    public static bool autoJoinLobby;
    public static bool automaticallySyncScene;
    public static PhotonLogLevel logLevel;
    public static AuthenticationValues AuthValues;
    public static ServerSettings PhotonServerSettings;
    public static NetworkingPeer networkingPeer;
    public static IPunPrefabPool PrefabPool;

    internal static ConnectionState state;
    // The room the local player is in, or was dropped from and may rejoin, and its entry there.
    internal static Room joined;
    internal static PhotonPlayer actor;

    static readonly PhotonPlayer outside = new PhotonPlayer(-1);
    static readonly List<KeyValuePair<float, Action>> queue = new List<KeyValuePair<float, Action>>();
    static Handler handler;

    static PhotonNetwork() { PhotonCloud.Reset(); }

    public static ConnectionState connectionState { get { return state; } }
    public static bool connected { get { return state == ConnectionState.Connected; } }
    public static bool inRoom { get { return connected && joined != null; } }
    public static Room room { get { return inRoom ? joined : null; } }
    public static PhotonPlayer player { get { return inRoom ? actor : outside; } }
    public static bool isMasterClient { get { return inRoom && joined.masterId == actor.ID; } }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (state != ConnectionState.Disconnected)
            return false;
        joined = null;
        actor = null;
        state = ConnectionState.Connecting;
        Later(() =>
        {
            state = ConnectionState.Connected;
            // OnConnectedToMaster is called whatever autoJoinLobby holds. In PUN, with
            // autoJoinLobby true, the client joins the lobby and gets OnJoinedLobby instead.
            Call(b => b.OnConnectedToMaster());
        });
        return true;
    }

    /// <summary>After a dropped connection, connects again and takes the kept slot in the room.</summary>
    public static bool ReconnectAndRejoin()
    {
        if (state != ConnectionState.Disconnected || joined == null)
            return false;
        state = ConnectionState.Connecting;
        Later(() =>
        {
            if (PhotonCloud.rooms.Contains(joined) && joined.players.Contains(actor))
            {
                state = ConnectionState.Connected;
                actor.inactive = false;
                joined.FixMaster();
                Call(b => b.OnJoinedRoom());
            }
            else
            {
                joined = null;
                actor = null;
                state = ConnectionState.Disconnected;
                Call(b => b.OnDisconnectedFromPhoton());
            }
        });
        return true;
    }

    public static bool JoinRandomRoom()
    {
        if (!connected || joined != null)
            return false;
        Later(() =>
        {
            Room found = PhotonCloud.rooms.Find(r => !r.IsFull);
            if (found == null)
                Call(b => b.OnPhotonRandomJoinFailed(new object[] { (short)32760, "No match found" }));
            else
                Enter(found);
        });
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!connected || joined != null)
            return false;
        Later(() =>
        {
            // This stub checks neither whether another room already uses the name nor the
            // typedLobby argument. Photon refuses a taken name with OnPhotonCreateRoomFailed.
            Room created = new Room(roomName ?? Guid.NewGuid().ToString(), roomOptions ?? new RoomOptions());
            PhotonCloud.rooms.Add(created);
            Enter(created);
        });
        return true;
    }

    static void Enter(Room r)
    {
        joined = r;
        actor = r.Add();
        Call(b => b.OnJoinedRoom());
    }

    /// <summary>Leaves the room for good and disconnects, on a later frame.</summary>
    public static void Disconnect()
    {
        queue.Clear();
        if (state == ConnectionState.Disconnected)
        {
            Leave();
            return;
        }
        state = ConnectionState.Disconnecting;
        Later(() =>
        {
            Leave();
            state = ConnectionState.Disconnected;
            Call(b => b.OnDisconnectedFromPhoton());
        });
    }

    static void Leave()
    {
        if (joined != null)
            joined.Remove(actor);
        joined = null;
        actor = null;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!inRoom)
        {
            Debug.Log("PhotonNetwork.Instantiate: not in a room, " + prefabName + " not instantiated");
            return null;
        }
        // The group argument is ignored here. In PUN it sets the interest group of the new
        // object's view.
        GameObject go = PrefabPool.Instantiate(prefabName, position, rotation);
        if (go == null)
            return null;
        PhotonView view = go.GetComponent<PhotonView>();
        view.viewID = actor.ID * 1000 + ++actor.views;
        view.ownerId = actor.ID;
        view.instantiationData = data;
        joined.views.Add(view);
        return go;
    }

    /// <summary>The master client destroys every networked object of the room.</summary>
    public static void DestroyAll()
    {
        if (!isMasterClient)
        {
            Debug.Log("PhotonNetwork.DestroyAll: only the master client may call it");
            return;
        }
        foreach (PhotonView view in joined.views)
            if (view != null)
                UnityEngine.Object.Destroy(view.gameObject);
        joined.views.Clear();
    }

    /// <summary>Runs on a later frame, from the service loop.</summary>
    internal static void Later(Action operation)
    {
        if (handler == null)
        {
            GameObject go = new GameObject("PhotonHandler");
            handler = go.AddComponent<Handler>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }
        queue.Add(new KeyValuePair<float, Action>(Time.time, operation));
    }

    /// <summary>Calls every active PunBehaviour; an exception in one is logged and the rest still run.</summary>
    internal static void Call(Action<Photon.PunBehaviour> callback)
    {
        foreach (Photon.PunBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<Photon.PunBehaviour>())
            Safely(() => callback(behaviour));
    }

    static void Safely(Action action)
    {
        try { action(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    internal static void Reset()
    {
        autoJoinLobby = true;
        automaticallySyncScene = false;
        logLevel = PhotonLogLevel.ErrorsOnly;
        AuthValues = null;
        PhotonServerSettings = new ServerSettings();
        networkingPeer = new NetworkingPeer();
        PrefabPool = new DefaultPool();
        state = ConnectionState.Disconnected;
        joined = null;
        actor = null;
        queue.Clear();
    }

    /// <summary>The service loop, once a frame.</summary>
    static void Service()
    {
        float now = Time.time;
        // The drop is noticed on the first frame the internet is unreachable. PUN notices only
        // after the server stops answering for the peer's DisconnectTimeout, which this stub does
        // not read.
        if (Application.internetReachability == NetworkReachability.NotReachable
            && (state == ConnectionState.Connected || state == ConnectionState.Connecting))
            Drop();
        PhotonCloud.Expire(now);
        while (queue.Count > 0 && queue[0].Key < now)
        {
            Action operation = queue[0].Value;
            queue.RemoveAt(0);
            operation();
        }
        if (inRoom)
            Serialize();
    }

    /// <summary>The connection is lost: the local player stays in its room as inactive.</summary>
    static void Drop()
    {
        DisconnectCause cause = state == ConnectionState.Connecting ? DisconnectCause.ExceptionOnConnect : DisconnectCause.DisconnectByClientTimeout;
        queue.Clear();
        if (joined != null && !actor.inactive)
        {
            actor.inactive = true;
            actor.inactiveSince = Time.time;
            joined.FixMaster();
        }
        state = ConnectionState.Disconnected;
        Call(b => b.OnConnectionFail(cause));
        Call(b => b.OnDisconnectedFromPhoton());
    }

    /// <summary>Own views are written and what they wrote kept; others' are read from what their owner sent.</summary>
    static void Serialize()
    {
        joined.views.RemoveAll(v => v == null);
        // Views are serialized on every frame in a room, not at PUN's sendRateOnSerialize, which
        // defaults to 10 times a second.
        foreach (PhotonView view in joined.views.ToArray())
        {
            if (!view.gameObject.activeInHierarchy)
                continue;
            if (view.ownerId == actor.ID)
            {
                PhotonStream stream = new PhotonStream(true, null);
                Observe(view, stream, actor);
                view.sent = stream.ToArray();
            }
            else if (view.received != null)
            {
                PhotonStream stream = new PhotonStream(false, view.received);
                view.received = null;
                Observe(view, stream, view.owner);
            }
        }
    }

    static void Observe(PhotonView view, PhotonStream stream, PhotonPlayer sender)
    {
        PhotonMessageInfo info = new PhotonMessageInfo(sender, view);
        // Every IPunObservable component on the object is called. PUN calls only the components in
        // the view's observed list.
        foreach (Component component in view.GetComponents<Component>())
        {
            IPunObservable observable = component as IPunObservable;
            if (observable != null)
                Safely(() => observable.OnPhotonSerializeView(stream, info));
        }
    }

    sealed class Handler : UnityEngine.MonoBehaviour
    {
        void Update() { Service(); }
    }

    /// <summary>Loads the prefab from Resources and clones it.</summary>
    sealed class DefaultPool : IPunPrefabPool
    {
        public GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation)
        {
            GameObject prefab = Resources.Load<GameObject>(prefabId);
            if (prefab == null)
            {
                Debug.Log("PhotonNetwork: no prefab named " + prefabId + " in Resources");
                return null;
            }
            return UnityEngine.Object.Instantiate(prefab, position, rotation);
        }

        public void Destroy(GameObject gameObject) { UnityEngine.Object.Destroy(gameObject); }
    }
}
