/*
 * Acts as the game's global system object: at startup it logs the bundle version, begins an
 * internet check, caps the frame rate at 30, starts Unibill and records the jailbreak state, and
 * once started it enables immersive mode, starts push notifications and initialises Facebook.
 * Saving goes through SaveGameUtility coroutines that the SoftSave and HardSave messages, pausing,
 * quitting and debug hotkeys all trigger. A quit is held back until a hard save completes, with
 * the quitOnSaveFinished flag carrying state between OnApplicationQuit and OnSaveComplete. Results
 * of billing setup and connectivity checks go out as MessageManager broadcasts instead of return
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Unibill;
using WelteTix;

public class SystemModule : Singleton<SystemModule>
{
    public SaveGameUtility _SaveGameUtility;

    bool isJailBrokenDevice;     
    public TextAsset debugDevices;
    public string facebookAppPageURL = string.Empty;
    public string DevelopmentDownloadURL = "http://game-test.example/";
    public string ReleaseDownloadURL = "http://game.example/";
    public string AppURL = "https://www.facebook.com/ExampleGamePage";


    public FacebookUtility facebookUtility;
    public LoginUtility loginUtility;
    /// <summary>
    /// Set only by OnApplicationQuit, and never cleared, so that OnSaveComplete knows the save it
    /// sees should finish with Application.Quit.
    /// </summary>
    private bool quitOnSaveFinished = false;


    /// <summary>
    /// Hides the base Instance so callers get a SystemModule without casting; the setter writes
    /// straight into the shared base field.
    /// </summary>
    public static new SystemModule Instance
    {
        get { return ((SystemModule)mInstance); }
        set { mInstance = value; }
    }

    #region Unibill
    /// <summary>
    /// Callback registered in Awake; each state only changes the log level, and the ready message
    /// is broadcast whether startup succeeded or failed.
    /// </summary>
    public void OnBillerReady(UnibillState state)
    {
        switch (state)
        {
            case UnibillState.SUCCESS:
                DebugLog.Info("GameModule: Unibiller started successfully", DebugType.System);
                break;
            case UnibillState.SUCCESS_WITH_ERRORS:
                DebugLog.Warning("GameModule: Unibiller init\'d successfully but with errors", DebugType.System);
                break;
            case UnibillState.CRITICAL_ERROR:
                DebugLog.Error("GameModule: Unibiller couldn\'t be started", DebugType.System);
                break;
        }

        MessageManager.SendToListeners(new Message(gameObject, MessageID.OnUniBillerReadyCallback));
    }

    public bool InAppPurchasesAvailable
    {
        get
        {
            // Because this is constant true, Awake always subscribes to and initialises Unibill.
            return true;
        }
    }


    #endregion

    // Use this for initialization
    private void Awake()
    {
        DebugLog.Info("Bundle version: " + CurrentBundleVersion.version, DebugType.System);

        SetupDebugDeviceList();
        // Starts a coroutine with a 5 second limit that later broadcasts either a connectivity
        // success or failure message.
        OnCheckInternetConnection();

        Application.targetFrameRate = 30;

        if (InAppPurchasesAvailable)
        {
            // Subscribes before Initialise so the readiness callback cannot fire before a handler
            // is attached.
            Unibiller.onBillerReady += OnBillerReady;
            Unibiller.Initialise(null);
        }

        isJailBrokenDevice = SystemUtility.GetIsJailbroken();
    }

    //
    //External callers want to know if the device is jailbroken
    //
    public bool IsJailBrokenDevice
    {
        get
        {
            return isJailBrokenDevice; 
        }
    }


    //
    //Can't do UDID on iPhone5 and up, might want to do an IP check against the office for debug devices
    //
    public bool IsDebugDevice
    {
        get
        {
            return false; 
        }
    }	

    //
    //Create an array (list) of debug devices
    //
    private void SetupDebugDeviceList()
	{
        // Each line of the debugDevices asset is compared with this identifier ignoring case,
        // after splitting on both CRLF and LF so files with either line ending yield the same
        // entries.
        string id = SystemInfo.deviceUniqueIdentifier; 

        string[] lines = debugDevices.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);

        foreach (string item in lines)
        {
            if (string.Compare(item, id, StringComparison.OrdinalIgnoreCase) == 0)
            {
            }
        }
    }

    public void FacebookLogin() {
        facebookUtility.FacebookLogin();
    }

    public void FacebookLogout() {
        facebookUtility.FacebookLogout();
    }

    // Use this for initialization
    private void Start()
    {
        // Runs in Start rather than Awake, after every object's Awake has run.
        ImmersiveMode.instance.EnableImmersiveMode();
        GoogleCloudMessageService.instance.InitParsePushNotifications();

        // These listeners call methods by name, so renaming PerformSoftSave, PerformHardSave or
        // OnSaveComplete breaks the message routing without a compile error.
        MessageManager.RegisterListener(new Listener(MessageID.SoftSave, gameObject, "PerformSoftSave"));
        MessageManager.RegisterListener(new Listener(MessageID.HardSave, gameObject, "PerformHardSave"));
        MessageManager.RegisterListener(new Listener(MessageID.SaveComplete, gameObject, "OnSaveComplete"));

        facebookUtility.Init();
	}

    /// <summary>
    /// New scenes bring new cameras, so the render path is set again after each level load.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        SetDeviceLevelGraphicsQuality();
    }

    private void SetDeviceLevelGraphicsQuality()
    {
        RenderingPath renderPath = RenderingPath.Forward;

        DebugLog.Warning("TODO: Android: Add logic to set device quality level", DebugType.System);
        DebugLog.Info("Setting render path: " + renderPath.ToString(), DebugType.System);
    
        SetCameraRenderPath(renderPath);

    }

    private void SetCameraRenderPath(RenderingPath renderPath)
    {
        Camera[] cams = Camera.allCameras;
        foreach (Camera cam in cams)
        {
            // Only perspective cameras change path; orthographic ones, such as UI cameras, keep
            // their own setting.
            if (!cam.orthographic)
                cam.renderingPath = renderPath;
        }
    }

	// Update is called once per frame
    void Update() 
    {
        // Hotkeys work only in development builds; the else-if chain handles at most one key per
        // frame, checking F10 first.
        if (Debug.isDebugBuild)
        {
            if (Input.GetKeyDown(KeyCode.F10))
            {
                PerformHardSave();
            }
            else if (Input.GetKeyDown(KeyCode.F11))
            {
                PerformSoftSave();
            }
            else if (Input.GetKeyDown(KeyCode.F5))
            {
                Debug.Log("Forcing the Garbage collector");
                System.GC.Collect();
                Debug.Log("Unloading unused assets");
                Resources.UnloadUnusedAssets();
            }
            else if (Input.GetKeyDown(KeyCode.F3))
            {
                // F3 skips the running tutorial by setting tutorial level 2, showing the level-up
                // screen and moving the character out of the tutorial before ending it.
                if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
                {
                    ScreenManager.Instance.TutorialDisplayUI(TutorialDisplayUI.All);
                    Player.Instance.SetTutorialLevel(2);
                    ScreenManager.Instance.SetLevelUpScreen();
                    GameModule.Instance.CurrentCharacter.TutorialSetState(TutorialCharacterState.ExitTutorial, true);
                    TutorialManager.Instance.ExitTutorial();
                }
            }
        }
    }

    #region GameState

    /// <summary>
    /// Freezes game time with a timeScale of 0 while the game is hidden and returns it to normal
    /// speed when it is shown again.
    /// </summary>
    public void OnHide(bool isGameShown)
    {
        Debug.Log("OnHideUnity");

        if (!isGameShown)
        {
            Time.timeScale = 0.0F;
        }
        else
        {
            Time.timeScale = 1.0F;
        }

    }

    public void PerformSoftSave()
    {
        // Soft and hard saves differ only in the flag passed to Save; both run as coroutines, so
        // completion is reported later through the SaveComplete message.
        StartCoroutine(_SaveGameUtility.Save(false));
    }

    public void PerformHardSave()
    {
        StartCoroutine (_SaveGameUtility.Save(true));
    }

    public void LoadGame()
    {
        _SaveGameUtility.Load();
    }

    /// <summary>
    /// Reached through the SaveComplete message; without the quit flag it does nothing, so ordinary
    /// saves leave the app running.
    /// </summary>
    private void OnSaveComplete()
    {
        if (quitOnSaveFinished)
        {
            Application.Quit();
        }
    }
  
    void OnApplicationPause(bool pauseStatus)
    {
        DebugLog.Info("OnApplicationPause: " + pauseStatus.ToString(), DebugType.System);

        if (pauseStatus)
        {
            // A soft save runs only when the app is paused, not when it resumes.
            PerformSoftSave();
        }
    }

    /// <summary>
    /// Quitting takes two passes: the first call cancels the quit, sets the flag and starts a hard
    /// save; when the save completes, OnSaveComplete calls Application.Quit, this method runs
    /// again, sees the flag and returns so the quit proceeds.
    /// </summary>
    void OnApplicationQuit()
    {
        DebugLog.Info("App closing down...", DebugType.System);

        if (quitOnSaveFinished)
            return;

        Application.CancelQuit();
        quitOnSaveFinished = true;
        PerformHardSave();
    }

    #endregion

    #region App Download

    //
    //This URL is used to link to the app's facebook screen (informative)
    //
    public string FacebookAppPageURL
    {
        get
        {
            return facebookAppPageURL;
        }
    }

    //
    //This URL is used to retrieve the game download for iOS Web
    //
    public string GameDownloadURL
    {
        get 
        {
            return ReleaseDownloadURL; 
        } 
    }

    #endregion

    public void OnCheckInternetConnection()
    {
        StartCoroutine(CheckInternetConnection(5f));
    }

    /// <summary>
    /// Polls the reachability status every 0.25 seconds until it is NetVerified or the deadline
    /// passes; with timeOut 5 at Time.time 10 the deadline is 15, so about 20 polls at most, after
    /// which the status is read once more to choose which message to send.
    /// </summary>
    private IEnumerator CheckInternetConnection( float timeOut = float.MaxValue )
	{
        float timeOutTime = Time.time + timeOut;

        while (InternetReachabilityVerifier.Instance.status != InternetReachabilityVerifier.Status.NetVerified && Time.time < timeOutTime)
		{
			yield return new WaitForSeconds(0.25f);
		}
        
        if (InternetReachabilityVerifier.Instance.status != InternetReachabilityVerifier.Status.NetVerified)
        {
            MessageManager.SendToListeners(new Message(gameObject, MessageID.OnTestInternetConnectivityFailure));
        }
        else
        {
            MessageManager.SendToListeners(new Message(gameObject, MessageID.OnTestInternetConnectivitySuccess));
        }
	}
}
