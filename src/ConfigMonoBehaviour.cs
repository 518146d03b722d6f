using UnityEngine;

//This abstract base class provides a skeleton for implementing data driven 
//behaviours that pull their configuration from a csv config file
abstract public class ConfigMonoBehaviour : MonoBehaviour
{
    public ConfigFileType configFileType;

    public virtual ConfigFileType GetConfigFileType() { return configFileType; }

    //must be implemented by any script inheriting from this class. 
    //This function is the callback for when the config file loads
    abstract protected void SetConfig(ConfigFile.CSVData data);

    /// <summary>
    /// Subclasses that override Awake must call base.Awake, or they never register for config
    /// loads.
    /// </summary>
    protected virtual void Awake()
    {
        // Registered before the manager check, so a file that loads later still reaches SetConfig.
        // The handler is found by its name string.
        MessageManager.RegisterListener(
            new Listener(MessageID.OnConfigFileLoaded, gameObject, "HandleOnLoadConfig"));

        if (ConfigFileManager.Instance == null)
        {
            WelteTix.DebugLog.Warning("ConfigFileManager not ready yet", WelteTix.DebugType.General);
            return;
        }


        var configFile = ConfigFileManager.Instance.GetConfigFile(GetConfigFileType());
        // SetConfig can be reached both here and from the message, so it may run more than once.
        if (configFile != null)
            SetConfig(configFile.CsvData);
    }

    void OnDestroy()
    {
        MessageManager.UnregisterListeners(gameObject);
    }

    private void HandleOnLoadConfig(Message message)
    {
        ConfigFile configFile = message.Source.GetComponent<ConfigFile>();
        if (configFile == null)
        {
            Debug.LogError("ConfigFile not found in message");
            return;
        }

        // Every config file sends the same message, so only files of this configFileType are
        // applied.
        if (configFile.ConfigType != GetConfigFileType())
            return;

        SetConfig(configFile.CsvData);
    }

}
