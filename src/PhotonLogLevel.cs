using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Ordered from least to most output, with values 0 to 2.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>Show only errors. Minimal output. Note: Some might be "expected errors", if you are using functionality that is not available for a particular Photon version.</summary>
    ErrorsOnly,
    /// <summary>Logs some additional information, but nothing Unity specific. Use it to see when and what is called in your game.</summary>
    Informational,
    /// <summary>Logs about every executed operation. Used to find issues with Photon. Only for debugging.</summary>
    Full
}
