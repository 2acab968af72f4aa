/*
 * A GenerarPreguntas spawner is built by hand with the Preguntas prefab and one connection;
 * starting the server on 7777 should spawn exactly one copy (not the prefab itself) and print a
 * connection count of 1.
 */
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class SpawnerTests
{
    [Fact]
    public void Starting_the_server_spawns_the_question_prefab_and_logs_the_connections()
    {
        Play.Start();
        GenerarPreguntas spawner = new GameObject("GenerarPreguntas").AddComponent<GenerarPreguntas>();
        spawner.preguntasPrefab = Engine.Prefab("Preguntas");
        NetworkServer.connections.Add(new NetworkConnection());
        NetworkServer.Listen(7777);
        GameObject spawned = Assert.Single(NetworkServer.spawned);
        Assert.Equal("Preguntas", spawned.name);
        Assert.NotSame(spawner.preguntasPrefab, spawned);
        Assert.Contains("CONEXIONES ACTUALES EN EL SERVIDOR=1", Play.Printed);
    }
}
