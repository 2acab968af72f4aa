using UnityEngine;

/// <summary>
/// A player of an online match, on the player prefab with a PhotonView. Same state and rules as
/// SPlayerIA: 30 s, 5 s more for each right answer, finished at 0 s or 3 misses, starts paused. The
/// client whose player it is owns the view and writes its state; the other client reads it, in the
/// same order.
/// </summary>
public class SPlayer : Photon.MonoBehaviour, IPunObservable
{
    int respondidas = 0;
    int falladas = 0;
    int points = 0;
    float time = 30f;
    bool paused = true;
    bool abandonado = false;

    /// <summary>
    /// The player id goes as instantiation data, and the view is handed to that player.
    /// </summary>
    public static void instantiatePlayer(string prefabName, int playerId)
    {
        GameObject player = PhotonNetwork.Instantiate(prefabName, new Vector3(0, 0, 0), Quaternion.identity, 0, new object[] { playerId });
        player.GetComponent<PhotonView>().TransferOwnership(playerId);
    }

    public int getPlayerId()
    {
        return (int)photonView.instantiationData[0];
    }

    public bool isMine()
    {
        return getPlayerId() == PhotonNetwork.player.ID;
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(time);
            stream.SendNext(points);
            stream.SendNext(falladas);
            stream.SendNext(respondidas);
            stream.SendNext(paused);
            stream.SendNext(abandonado);
        }
        else
        {
            time = (float)stream.ReceiveNext();
            points = (int)stream.ReceiveNext();
            falladas = (int)stream.ReceiveNext();
            respondidas = (int)stream.ReceiveNext();
            paused = (bool)stream.ReceiveNext();
            abandonado = (bool)stream.ReceiveNext();
        }
    }

    public void updateTime(float time)
    {
        // The clock is clamped at 0.
        this.time += time;
        if (this.time < 0)
            this.time = 0;
    }

    public void acertar(int recompensa)
    {
        points += recompensa;
        time += 5;
        respondidas += 1;
    }

    public void fallar()
    {
        falladas += 1;
        respondidas += 1;
    }

    public void abandonar()
    {
        abandonado = true;
    }

    public void setPaused(bool paused)
    {
        this.paused = paused;
    }

    public float getTime()
    {
        return this.time;
    }

    public int getPoints()
    {
        return this.points;
    }

    public int getFalladas()
    {
        return this.falladas;
    }

    public int getRespondidas()
    {
        return this.respondidas;
    }

    public bool isPaused()
    {
        return paused;
    }

    public bool isAbandonado()
    {
        return abandonado;
    }

    public bool isEnded()
    {
        return this.time <= 0 || falladas >= GameManager.MAXFALLADAS;
    }
}
