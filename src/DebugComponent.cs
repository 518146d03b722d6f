using UnityEngine;

/// <summary>
/// Component to disable game objects in non debug builds
/// </summary>
public class DebugComponent : MonoBehaviour 
{
    /// <summary>
    /// Deactivated in Awake, so in non-debug builds the object never reaches Start or Update.
    /// </summary>
    void Awake()
    {
        if(!Debug.isDebugBuild)
        {
            NGUITools.SetActive(gameObject, false);
        }
    }
}
