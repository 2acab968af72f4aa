/// <summary>
/// Client connection lifecycle states; ServerConnection below names the three server kinds.
/// </summary>
public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication,
}

public enum ServerConnection
{
    MasterServer,
    GameServer,
    NameServer,
}
