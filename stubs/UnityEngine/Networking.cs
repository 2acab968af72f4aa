// Stand-in for Unity's UNet server: starting it calls OnStartServer on the active network behaviours;
// clients connect by being added to connections; Spawn keeps the object as spawned.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ServerAttribute : Attribute { }

    public class NetworkBehaviour : MonoBehaviour
    {
        public virtual void OnStartServer() { }
    }

    public class NetworkConnection { }

    public static class NetworkServer
    {
        public static List<NetworkConnection> connections { get; } = new List<NetworkConnection>();
        public static List<GameObject> spawned { get; } = new List<GameObject>();

        public static bool Listen(int serverPort)
        {
            foreach (NetworkBehaviour b in Object.FindObjectsOfType<NetworkBehaviour>())
                b.OnStartServer();
            return true;
        }

        public static void Spawn(GameObject obj) { spawned.Add(obj); }

        internal static void Reset()
        {
            connections.Clear();
            spawned.Clear();
        }
    }
}
