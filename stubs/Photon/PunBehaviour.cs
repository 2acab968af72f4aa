// Stand-in for Photon PUN: the behaviour base classes; PunBehaviour's callbacks are called by the
// service loop of the in-process cloud (see PhotonNetwork).
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        /// <summary>The PhotonView on the same object.</summary>
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }

    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnectedFromPhoton() { }
        public virtual void OnConnectionFail(DisconnectCause cause) { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
    }
}
