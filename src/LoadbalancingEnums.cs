/*
 * Matchmaking enums: join modes, internal join types, lobby types, matchmaking modes, property
 * target flags and event receiver groups. PropertyTypeFlag is a flags enum, so GameAndActor (3)
 * equals Game | Actor.
 */
using System;

public enum JoinMode : byte
{
    Default = 0,
    CreateIfNotExists = 1,
    JoinOrRejoin = 2,
    RejoinOnly = 3,
}

internal enum JoinType
{
    CreateRoom = 0,
    JoinRoom = 1,
    JoinRandomRoom = 2,
    JoinOrCreateRoom = 3,
}

public enum LobbyType : byte
{
    Default = 0,
    SqlLobby = 2,
    AsyncRandomLobby = 3,
}

public enum MatchmakingMode : byte
{
    FillRoom = 0,
    SerialMatching = 1,
    RandomMatching = 2,
}

[Flags]
public enum PropertyTypeFlag : byte
{
    None = 0,
    Game = 1,
    Actor = 2,
    GameAndActor = 3,
}

public enum ReceiverGroup : byte
{
    Others = 0,
    All = 1,
    MasterClient = 2,
}
