/*
 * Static bridge from C# to an Android Java plugin that checks and requests runtime permissions,
 * opens the app's settings page and shows a simple alert. Every public entry point first runs a
 * one-time lazy setup that caches the plugin class and the current Unity activity. It then
 * forwards the call with that activity as the first argument. Replies come back as string messages
 * to one persistent object with a fixed name, which turns them into the two static callbacks.
 */
using UnityEngine;

public class NoodlePermissionGranter : MonoBehaviour  {
    /// <summary>
    /// Set this before calling GrantPermission; it receives true only when the reply text equals
    /// PERMISSION_GRANTED. Assigning a new handler replaces any earlier one.
    /// </summary>
    public static System.Action<bool> PermissionRequestCallback = null;
    /// <summary>
    /// Raised whenever the alert reply arrives, whatever text it carries.
    /// </summary>
    public static System.Action AlertDialogDismissed = null;
    private const string WRITE_EXTERNAL_STORAGE = "WRITE_EXTERNAL_STORAGE";
    private const string PERMISSION_GRANTED = "PERMISSION_GRANTED";
    private const string PERMISSION_DENIED = "PERMISSION_DENIED";
    private const string NOODLE_PERMISSION_GRANTER = "NoodlePermissionGranter";
    /// <summary>
    /// Shared by all static calls; the first Awake or initialize sets it.
    /// </summary>
    private static NoodlePermissionGranter instance = null;
    /// <summary>
    /// Guards the Java lookups so they run only once; nothing in the class sets it back to false.
    /// </summary>
    private static bool initialized = false;
    private static AndroidJavaClass noodlePermissionGranterClass;
    private static AndroidJavaObject activity;

    /// <summary>
    /// Returns nothing here; the enum is sent as its ordinal int, so the Java side sees the
    /// member's position, not its name.
    /// </summary>
    public static void GrantPermission(NoodleAndroidPermission permission) {
        if (!initialized) initialize();
        noodlePermissionGranterClass.CallStatic("grantPermission", activity, (int)permission);
    }

    public static bool CheckPermission(NoodleAndroidPermission permission) {
        if (!initialized) initialize();
        return noodlePermissionGranterClass.CallStatic<bool>("CheckPermission", activity, (int) permission);
    }

    public static bool ShouldShowRequestPermissionRationale(NoodleAndroidPermission permission) {
        if (!initialized) initialize();
        return noodlePermissionGranterClass.CallStatic<bool>("ShouldShowRequestPermissionRationale", activity, (int)permission);
    }

    public static void OpenAppSettings() {
        if (!initialized) initialize();
        noodlePermissionGranterClass.CallStatic("OpenAppSettings", activity);
    }

    /// <summary>
    /// Keeps the receiver alive across scene loads and forces the fixed name, because incoming
    /// messages are matched to the object by that name.
    /// </summary>
    public void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);
        if (gameObject.name != NOODLE_PERMISSION_GRANTER) gameObject.name = NOODLE_PERMISSION_GRANTER;
    }

    private static void initialize() {
        // Creates a receiver object only if none exists yet; AddComponent runs Awake, which also
        // marks it persistent and names it.
        if (instance == null) {
            GameObject go = new GameObject();
            instance = go.AddComponent<NoodlePermissionGranter>();
            go.name = NOODLE_PERMISSION_GRANTER;
        }
        // Get references to Java plugin
        noodlePermissionGranterClass = new AndroidJavaClass("com.bratelix.unityplugin.NoodlePermissionGranter");
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The activity reference is read once and reused for every later call.
        activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

        initialized = true;
    }

    /// <summary>
    /// Any text other than PERMISSION_GRANTED, including an unexpected string, counts as a denial.
    /// </summary>
    private void permissionRequestCallbackInternal(string message) {
        bool result = message == PERMISSION_GRANTED;
        if (PermissionRequestCallback != null) PermissionRequestCallback(result);
    }
    
    private void OnAlertResponse(string message) {
        if (AlertDialogDismissed != null) AlertDialogDismissed();
    }
    
    public static void ShowAlert(string titleText, string messageBodyText, string okButtonText) {
        if (!initialized) initialize();
        // The fifth argument sent to the plugin is always an empty string.
        noodlePermissionGranterClass.CallStatic("ShowAlert", activity, titleText, messageBodyText, okButtonText, string.Empty);
    }

    /// <summary>
    /// Member order matters because each value is passed as its position (ACCESS_CHECKIN_PROPERTIES
    /// is 0, ACCESS_COARSE_LOCATION is 1). Inserting or reordering members changes what the plugin
    /// receives.
    /// </summary>
    public enum NoodleAndroidPermission {
        ACCESS_CHECKIN_PROPERTIES,
        ACCESS_COARSE_LOCATION,
        ACCESS_FINE_LOCATION,
        ACCESS_LOCATION_EXTRA_COMMANDS,
        ACCESS_NETWORK_STATE,
        ACCESS_NOTIFICATION_POLICY,
        ACCESS_WIFI_STATE,
        ACCOUNT_MANAGER,
        ADD_VOICEMAIL,
        BATTERY_STATS,
        BIND_ACCESSIBILITY_SERVICE,
        BIND_CARRIER_MESSAGING_SERVICE,
        BIND_CARRIER_SERVICES,
        BIND_CHOOSER_TARGET_SERVICE,
        BIND_DEVICE_ADMIN,
        BIND_DREAM_SERVICE,
        BIND_INCALL_SERVICE,
        BIND_INPUT_METHOD,
        BIND_MIDI_DEVICE_SERVICE,
        BIND_NFC_SERVICE,
        BIND_NOTIFICATION_LISTENER_SERVICE,
        BIND_PRINT_SERVICE,
        BIND_REMOTEVIEWS,
        BIND_TELECOM_CONNECTION_SERVICE,
        BIND_TEXT_SERVICE,
        BIND_TV_INPUT,
        BIND_VOICE_INTERACTION,
        BIND_VPN_SERVICE,
        BIND_WALLPAPER,
        BLUETOOTH,
        BLUETOOTH_ADMIN,
        BLUETOOTH_PRIVILEGED,
        BODY_SENSORS,
        BROADCAST_PACKAGE_REMOVED,
        BROADCAST_SMS,
        BROADCAST_STICKY,
        BROADCAST_WAP_PUSH,
        CALL_PHONE,
        CALL_PRIVILEGED,
        CAMERA,
        CAPTURE_AUDIO_OUTPUT,
        CAPTURE_SECURE_VIDEO_OUTPUT,
        CAPTURE_VIDEO_OUTPUT,
        CHANGE_COMPONENT_ENABLED_STATE,
        CHANGE_CONFIGURATION,
        CHANGE_NETWORK_STATE,
        CHANGE_WIFI_MULTICAST_STATE,
        CHANGE_WIFI_STATE,
        CLEAR_APP_CACHE,
        CONTROL_LOCATION_UPDATES,
        DELETE_CACHE_FILES,
        DELETE_PACKAGES,
        DIAGNOSTIC,
        DISABLE_KEYGUARD,
        DUMP,
        EXPAND_STATUS_BAR,
        FACTORY_TEST,
        FLASHLIGHT,
        GET_ACCOUNTS,
        GET_ACCOUNTS_PRIVILEGED,
        GET_PACKAGE_SIZE,
        GET_TASKS,
        GLOBAL_SEARCH,
        INSTALL_LOCATION_PROVIDER,
        INSTALL_PACKAGES,
        INSTALL_SHORTCUT,
        INTERNET,
        KILL_BACKGROUND_PROCESSES,
        LOCATION_HARDWARE,
        MANAGE_DOCUMENTS,
        MASTER_CLEAR,
        MEDIA_CONTENT_CONTROL,
        MODIFY_AUDIO_SETTINGS,
        MODIFY_PHONE_STATE,
        MOUNT_FORMAT_FILESYSTEMS,
        MOUNT_UNMOUNT_FILESYSTEMS,
        NFC,
        PACKAGE_USAGE_STATS,
        PERSISTENT_ACTIVITY,
        PROCESS_OUTGOING_CALLS,
        READ_CALENDAR,
        READ_CALL_LOG,
        READ_CONTACTS,
        READ_EXTERNAL_STORAGE,
        READ_FRAME_BUFFER,
        READ_INPUT_STATE,
        READ_LOGS,
        READ_PHONE_STATE,
        READ_SMS,
        READ_SYNC_SETTINGS,
        READ_SYNC_STATS,
        READ_VOICEMAIL,
        REBOOT,
        RECEIVE_BOOT_COMPLETED,
        RECEIVE_MMS,
        RECEIVE_SMS,
        RECEIVE_WAP_PUSH,
        RECORD_AUDIO,
        REORDER_TASKS,
        REQUEST_IGNORE_BATTERY_OPTIMIZATIONS,
        REQUEST_INSTALL_PACKAGES,
        RESTART_PACKAGES,
        SEND_RESPOND_VIA_MESSAGE,
        SEND_SMS,
        SET_ALARM,
        SET_ALWAYS_FINISH,
        SET_ANIMATION_SCALE,
        SET_DEBUG_APP,
        SET_PREFERRED_APPLICATIONS,
        SET_PROCESS_LIMIT,
        SET_TIME,
        SET_TIME_ZONE,
        SET_WALLPAPER,
        SET_WALLPAPER_HINTS,
        SIGNAL_PERSISTENT_PROCESSES,
        STATUS_BAR,
        SYSTEM_ALERT_WINDOW,
        TRANSMIT_IR,
        UNINSTALL_SHORTCUT,
        UPDATE_DEVICE_STATS,
        USE_FINGERPRINT,
        USE_SIP,
        VIBRATE,
        WAKE_LOCK,
        WRITE_APN_SETTINGS,
        WRITE_CALENDAR,
        WRITE_CALL_LOG,
        WRITE_CONTACTS,
        WRITE_EXTERNAL_STORAGE,
        WRITE_GSERVICES,
        WRITE_SECURE_SETTINGS,
        WRITE_SETTINGS,
        WRITE_SYNC_SETTINGS,
        WRITE_VOICEMAIL
    }
}
