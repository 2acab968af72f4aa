using ExitGames.Client.Photon;
using UnityEngine;


/// <summary>
/// Members take the implicit values 0, 1 and 2, so inserting one renumbers those after it.
/// </summary>
public enum AuthModeOption
{
    /// <summary>No encryption.</summary>
    Auth,
    /// <summary>Encryption during initial handshake only.</summary>
    AuthOnce,
    /// <summary>Encryption during initial handshake only - for the WSS protocol, which doesn't support enryption.</summary>
    AuthOnceWss,
}

/// <summary>
/// Options for optional "Datagram Encryption". Used in PhotonNetwork.EncryptionMode.
/// </summary>
/// <remarks>This is an Alpha feature.</remarks>
/// <remarks>
/// Payload encryption is always available. It encrypts most messages's content and is faster.
/// Datagram encryption is optional. It encrypts the whole UDP datagram and is slower.
/// </remarks>
public enum EncryptionMode
{
    /// <summary>
    /// Payload encryption is the default setting and enough for most cases.
    /// </summary>
    PayloadEncryption,

    /// <summary>
    /// Used to set up Datagram Encryption. Encrypts all UDP datagrams sent and received. Slower, more secure.
    /// </summary>
    /// <remarks>This is an Alpha feature.</remarks>
    DatagramEncryption = 10
}

/// <summary>
/// Values used in Photon's encryption-mode to set up secure connection.
/// </summary>
public static class EncryptionDataParameters
{
    /// <summary>
    /// Byte keys for the encryption setup parameters: the mode and two secrets.
    /// </summary>
    public const byte Mode = 0;
    public const byte Secret1 = 1;
    public const byte Secret2 = 2;
}
