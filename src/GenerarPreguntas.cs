/*
 * On server start, spawns the question prefab at the origin over the network and logs the
 * connection count. It then starts a coroutine that checks once a second until at least two
 * connections exist; nothing runs after that wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class GenerarPreguntas : NetworkBehaviour {

  [SerializeField]
  public GameObject preguntasPrefab;

  [Server]
  public override void OnStartServer()
  {
    Vector2 pos = new Vector2(0, 0);
    Quaternion rot = Quaternion.Euler(0, 0, 0);

    

    GameObject preguntasgo = Instantiate(preguntasPrefab, pos, rot);
    NetworkServer.Spawn(preguntasgo);
    Debug.Log("-----------------------------CONEXIONES ACTUALES EN EL SERVIDOR=" +NetworkServer.connections.Count);
    StartCoroutine( esperarConexiones());
  }

  IEnumerator esperarConexiones(){
    while (NetworkServer.connections.Count<2) {
      yield return new WaitForSeconds(1);}
    yield return null;
    
  }
}
