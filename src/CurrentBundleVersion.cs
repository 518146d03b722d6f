using UnityEngine;

/// <summary>
/// Compare each part as an integer, not as a decimal: 1.22 is above 1.3.
/// </summary>
public static class CurrentBundleVersion
{
    //version number. Period separates major version, and minor
    //6.1 to 6.2 for example is smaller then 6.10 and 6.15. But 6.20 is larger then 6.15
    public static readonly string version = "1.22";
}
