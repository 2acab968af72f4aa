/// <summary>
/// Holds the current version string as a compile-time constant.
/// </summary>
public static class MaterialUIVersion
{
    public const string currentVersion = "0.2.61";
}
