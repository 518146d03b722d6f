/*
 * Keeps one background prefab loaded under backgroundTransform and stores the chosen Backgrounds
 * value in PlayerPrefs. It also passes the new background's light controller to the current
 * character. Start restores the saved choice, and each LoadBackground clears the old child before
 * adding the new one.
 */
using WelteTix;
using UnityEngine;

public class CustomizationManager : Singleton<CustomizationManager>
{
    [SerializeField]
    public Transform backgroundTransform;

    Background currentBackground;
    Backgrounds currentBackgroundType;

    /// <summary>
    /// PlayerPrefs key under which the background enum is stored as an int.
    /// </summary>
    string ShrekBackground = "Background_Shrek";

    public static CustomizationManager Instance
    {
        get { return Singleton<CustomizationManager>.mInstance as CustomizationManager; }
        set { Singleton<CustomizationManager>.mInstance = value; }
    }

    // Use this for initialization
    void Start()
    {
        // GetInt returns 0 when the key is absent, so a first run loads the enum member whose
        // value is 0.
        currentBackgroundType = (Backgrounds)PlayerPrefs.GetInt(ShrekBackground);
        LoadBackground(currentBackgroundType);
    }

    public Background CurrentBackground
    {
        get { return currentBackground; }
    }

    public Backgrounds CurrentBackgroundType
    {
        get { return currentBackgroundType; }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Destroys every child, whatever its type.
    /// </summary>
    void UnloadBackground()
    {
        while (backgroundTransform.childCount > 0)
        {
            Object.Destroy(backgroundTransform.GetChild(0).gameObject);
            backgroundTransform.GetChild(0).parent = null; // pop it off the stack. The child will still persist until the end of the frame, so we need this line of code to prevent it from being fetched in the loop twice.
        }
    }

    /// <summary>
    /// preview changes the active background without saving it and starts its ambient track. A
    /// normal load saves the choice but leaves the music alone. The prefab is loaded from
    /// "Backgrounds/" followed by the enum member's name.
    /// </summary>
    public void LoadBackground(Backgrounds background, bool preview = false)
    {
        currentBackgroundType = background;

        if (!preview)
        {
            PlayerPrefs.SetInt(ShrekBackground, (int)currentBackgroundType);
        }

        var go = Resources.Load("Backgrounds/" + GetResourceName(background)) as GameObject;

        UnloadBackground();

        currentBackground = go.GetComponent<Background>();
        if (preview && currentBackground != null)
        {
            SoundManager.Instance.PlayMusic(currentBackground.ambientTrack);
        }

        if (currentBackground == null)
        {
            // A prefab without the component is still instantiated below; only the error is
            // logged.
            Debug.LogError("Loaded back ground does not catain a Backgroud component");
        }
        NGUITools.AddChild(backgroundTransform.gameObject, go);

        if (GameModule.Instance.CurrentCharacter != null)
        {
            // The search runs after the old children were detached and the new one added, so it
            // finds the new background's controller.
            GameModule.Instance.CurrentCharacter.SetLightController(GetLightController(), preview);
        }
    }

    public LightController GetLightController()
    {
        LightController lightController = backgroundTransform.gameObject.GetComponentInChildren<LightController>();
        return lightController;
    }

    string GetResourceName(Backgrounds background)
    {
        return background.ToString();
    }
}
