// Stand-in for Photon PUN: the custom authentication values a client hands to Photon (kept, not
// checked by the in-process cloud).
using System;

public enum CustomAuthenticationType : byte
{
    Custom = 0,
    None = byte.MaxValue,
}

public class AuthenticationValues
{
    public CustomAuthenticationType AuthType { get; set; } = CustomAuthenticationType.None;
    public string AuthGetParameters { get; set; }

    /// <summary>Adds key=value, escaped, to the query string in AuthGetParameters.</summary>
    public void AddAuthParameter(string key, string value)
    {
        string pair = Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(value ?? "");
        AuthGetParameters = string.IsNullOrEmpty(AuthGetParameters) ? pair : AuthGetParameters + "&" + pair;
    }
}
