/// <summary>
/// Contract for components synchronised through OnPhotonSerializeView, which receives a stream and
/// message info.
/// </summary>
public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
