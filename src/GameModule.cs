/*
 * Persistent singleton that sets the game language, owns the item database, vendors and XP table,
 * and drives character scene loading, mini-game setup and pausing. Awake instantiates the three
 * data prefabs only when running in the GameModules scene, so their getters return null elsewhere.
 * Start counts launches in PlayerPrefs and marks the module ready, and LoadCharacter refuses to
 * run before that. Scene changes go through the LoadScene coroutine, which shows the loading
 * screen, loads UnloadScene and then the character scene, and LoadSceneProgress reports that
 * sequence as a single value from 0 to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WelteTix;

public class GameModule : Singleton<GameModule>
{
#region Members

	private int runs;

	public GameObject _GameItemDatabasePrefab;
	public GameObject _ShopsPrefab;
	public GameObject _LevelXPTablePrefab;

	/// <summary>
	/// Set in Start; LoadCharacter rejects calls made earlier.
	/// </summary>
	private bool isReadyToLoadCharacter = false;

	public MetricTimeMilestone metricPlayTime;

	private CharacterType startCharacterType;

	private LevelXPTable levelXPTable;
	private Vendors vendors;
	private GameItemDatabase itemDatabase;
	private Character currentCharacter;

	/// <summary>
	/// Prefix for per-character PlayerPrefs keys, followed by the CharacterType name.
	/// </summary>
	private string CharacterLoadedPrefString = "CharacterHasBeenLoaded_";

	private int miniGameDifficulty;
	private Texture2D minigameTexture;

	private int currentPage;

	public SystemLanguage debugLanguage = SystemLanguage.English;
	public List<SystemLanguage> supportedLanguages = new List<SystemLanguage>();

	public bool IsLoadingScene = false;
	public bool HasLoadedScene = false;
	/// <summary>
	/// Non-null only while the matching load or unload is running; LoadSceneProgress reads both.
	/// </summary>
	private AsyncOperation loadSceneAsync = null;
	private AsyncOperation unloadSceneAsync = null;

	/// <summary>
	/// The audio sources SetPause paused, so only those are restarted on resume.
	/// </summary>
	private List<AudioSource> resumeAudioSource = new List<AudioSource>();
    private bool paused = false;
#endregion

#region Game Modules API
	public static GameModule Instance 
	{
		get
		{
			return mInstance;
		}
		set
		{
			mInstance = value;
		}
	}
	
	public static bool DebugBuild
	{
		get
		{
			return Debug.isDebugBuild;
		}
	}

	void Awake()
	{
		SetLanguage();
		// Persists across scene loads, which LoadScene needs since it runs as a coroutine on this
		// object.
		DontDestroyOnLoad(transform.gameObject);
		
		// Outside the GameModules scene only the language is set and no data prefabs are created.
		if (Application.loadedLevelName != "GameModules")
			return;

		GameObject gameItemDatabaseGO = NGUITools.AddChild(gameObject, _GameItemDatabasePrefab);
		itemDatabase = gameItemDatabaseGO.GetComponent<GameItemDatabase>();

		GameObject shopGO = NGUITools.AddChild(gameObject, _ShopsPrefab);
		vendors = shopGO.GetComponent<Vendors>();

		GameObject levelXPTableGO = NGUITools.AddChild(gameObject, _LevelXPTablePrefab);
		levelXPTable = levelXPTableGO.GetComponent<LevelXPTable>();
	}

	// Use this for initialization
	void Start () 
	{
		isReadyToLoadCharacter = true;

		// -1 is the default when the key is missing, which marks the first launch.
		runs = PlayerPrefs.GetInt("Runs", -1);

		if (runs == -1)
		{
			MessageManager.SendToListeners (new Message (gameObject, MessageID.FirstRunOfGame));
			runs = 0;
		}

		// The counter is raised once before saving, so each launch adds 1 to the stored value:
		// a first run stores 1, the next stores 2.
		runs++;
		PlayerPrefs.SetInt("Runs" , runs);
		PlayerPrefs.Save();

		// OnProcessLateEnergyAndFood is bound by name, so renaming that method breaks the message.
		MessageManager.RegisterListener(new Listener (MessageID.ProcessEnergyFromMiniGame, gameObject, "OnProcessLateEnergyAndFood"));
	}

	public float PlayTimeTotal
	{
		get { return metricPlayTime.Total; }
	}

	public float PlayTimeSession
	{
		get { return metricPlayTime.Session; }
	}

	public int Runs
	{
		get { return runs; }
	}

	public CharacterType StartCharacter
	{
		set { startCharacterType = value; }
	}

	public bool CharacterSceneHasBeenLoaded
	{
		get { return Application.loadedLevelName != "Start"; }
	}

	/// <summary>
	/// Loads the character scene,
	/// Use this when the player chooses to seup a new character from the charactere selection screen
	/// </summary>
	public void LoadCharacter(CharacterType character, bool showDailRewardScreen = false)
	{
		// Checks run in order: a locked character shows a popup, then readiness is checked, then
		// whether that character is already current.
		if (!Player.Instance.IsCharacterAvailable(character))
		{
			MessageManager.SendToListeners (new Message (gameObject, MessageID.PopupMessageDonkeyLocked, "ShowPopUp"));
			return;
		}

		if (isReadyToLoadCharacter == false)
		{
			Debug.LogError("Game module is not ready to load a character, set start character instead, it will be loaded  on GameModule.Start");
			return;
		}

		if (CurrentCharacter != null && 
					 character == CurrentCharacter.GetCharacterType())
		{
			Debug.Log("Character already loaded, doing nothing");
			return;
		}

		WelteTix.DebugLog.Info("LoadCharacter: " + startCharacterType.ToString(), WelteTix.DebugType.Game);

		// Each character maps to a scene of the same name; the daily reward flag picks the screen
		// shown once loading ends.
		switch(character)
		{
			case CharacterType.Donkey:
				StartCoroutine(LoadScene("Donkey", showDailRewardScreen ? ScreenType.DailyGoldScreen : ScreenType.CharacterScreen));
				break;
			case CharacterType.Shrek:
				StartCoroutine(LoadScene("Shrek", showDailRewardScreen ? ScreenType.DailyGoldScreen : ScreenType.CharacterScreen));
				break;
			case CharacterType.Puss:
				StartCoroutine(LoadScene("Puss", showDailRewardScreen ? ScreenType.DailyGoldScreen : ScreenType.CharacterScreen));
				break;
			default:
				Debug.LogError("Unhandled load character on start");
				break;
		}

		// These run right after the coroutine starts, before the new scene has finished loading.
		CharacterDataManager.Instance.SetupDataForTutorialIfNeeded(character);

		SetCharacterHasBeenLoaded(character);
	}

	private void SetCharacterHasBeenLoaded(CharacterType character)
	{
		PlayerPrefs.SetInt(CharacterLoadedPrefString + character.ToString(), 1);
		PlayerPrefs.Save();
	}

	public bool GetCharacterHasBeenLoaded(CharacterType character)
	{
		// GetInt returns 0 for a missing key, so a character never loaded reports false.
		return PlayerPrefs.GetInt(CharacterLoadedPrefString + character.ToString()) != 0;
	}

	void Update () 
	{

	}

	void SetLanguage()
	{
		SystemLanguage lang = Application.systemLanguage;

		// Debug builds ignore the device language and use debugLanguage, which is still checked
		// against supportedLanguages.
		if (Debug.isDebugBuild)
		{
			lang = debugLanguage;
		}

		// With an empty supportedLanguages list every language falls back to English.
		if (!supportedLanguages.Contains(lang))
		{
			DebugLog.Warning("No a supported language", DebugType.System);
			lang = SystemLanguage.English;
		}
		DebugLog.Info("Setting language to " + lang.ToString(), DebugType.System);

		Localization.language = lang.ToString();
	}

	public LevelXPTable LevelXPTable
	{
		get { return levelXPTable; }
	}

	public int LevelCap
	{
		get { return LevelXPTable.NumLevels; }
	}


	public Vendors Vendors
	{
		get
		{
			return vendors;
		}
		set
		{

		}
	}

	public GameItemDatabase GameItemDatabase
	{
		get
		{
			return itemDatabase;
		}
		set
		{

		}
	}

	public bool CanSwitchScreen()
	{
		return true;
	}

	public Character CurrentCharacter
	{
		get
		{
			return currentCharacter;
		}
	}

	public void SetCurrentCharacter(Character character)
	{
		if (character != currentCharacter)
		{	
			currentCharacter = character;
			MessageManager.SendToListeners(new Message(gameObject, MessageID.OnCharacterSwitch));
		}
	}

	/// <summary>
	/// CurrentCharacter is read only when no overlay is queued, so a character must be set by then.
	/// </summary>
	public bool IsInteractionConstrained 
	{
		// Cannot interact with 3D character(s) when Keys and Chests are ontop of NGUI
		get { return ScreenManager.Instance.HasQueuedUpOverlay() || Instance.CurrentCharacter.IsInteractionBlockedByAnimation();}
	}
	
	public Texture2D MinigameTexture
	{
		get 
		{
			return minigameTexture;
		}
	}

	public int CurrentPage
	{
		get { return currentPage; }

		set 
		{
			// Clamped between 0 and the highest page: with a highest page of 12, setting 15 stores
			// 12 and setting -3 stores 0.
			currentPage = value;

			//Clamps the current page number
			if (currentPage < 0)
				currentPage = 0;

			if (currentPage > StoryBookDataManager.Instance.GetHighestPageNumber())
				currentPage = StoryBookDataManager.Instance.GetHighestPageNumber();
		}
	}

	public int MiniGameDifficulty
	{
		get 
		{
			return miniGameDifficulty;
		}
	}

	/// <summary>
	/// currentPage is written directly here, so the clamp in the CurrentPage setter is not applied.
	/// </summary>
	public void StartMiniGame(StoryBookLevelData bookPageData, int difficulty)
	{
		if (bookPageData == null)
		{
			return;
		}

		// just start it
		WelteTix.DebugLog.Info("Play mini game " + bookPageData.Level, WelteTix.DebugType.Game);

		// Load texture data
		LoadTextureUtility.LoadBestTextureFromTextAsset(bookPageData.MinigameAsset, ref minigameTexture, false);

		// Store current page number
		currentPage = bookPageData.Level;

		// Set Difficulty
		miniGameDifficulty = difficulty;

		// Change to minigame scene, they will start themselves when the minigame is ready for it
		ScreenManager.Instance.SetMinigameScreen();
	}

	public void QuitMiniGame()
	{
		ScreenManager.Instance.SetScreen(ScreenType.ResultScreen, 0);
	}

	public float LoadSceneProgress
	{
		get 
		{
			// Unloading fills the first tenth and loading the remaining 0.9: a load at progress
			// 0.5 reports 0.1 + 0.45 = 0.55.
			if (unloadSceneAsync != null)
				return 0.1f * unloadSceneAsync.progress;

			if (loadSceneAsync != null)
				return 0.1f + (0.9f * loadSceneAsync.progress);

			if (HasLoadedScene)
				return 1.0f;

			return 0.0f;
		}
	}
	private IEnumerator LoadScene(string scene, ScreenType screenType)
	{
		// The loading screen must be active before the scenes change, so the loop polls each frame
		// until it is.
		ScreenManager.Instance.SetLoadingScreen();
		
		// wait until we reset to the loading screen
		while(ScreenManager.Instance.ActiveScreen._ScreenType != ScreenType.LoadingScreen)
			yield return null;
		
		IsLoadingScene = true;
		HasLoadedScene = false;
		
		// Unload previous scene
		unloadSceneAsync = Application.LoadLevelAsync("UnloadScene");
		yield return unloadSceneAsync;
		// Loading UnloadScene and then freeing unused assets lets the previous scene's assets be
		// released before the next scene loads.
		yield return Resources.UnloadUnusedAssets();
		unloadSceneAsync = null;
		
		// Load new scene
		WelteTix.DebugLog.Info("Loading scene: " + scene, WelteTix.DebugType.System);
		
		loadSceneAsync = Application.LoadLevelAsync(scene);
		yield return loadSceneAsync;
		
		// Scenes have been loaded, switch to it
		yield return Resources.UnloadUnusedAssets();
		loadSceneAsync = null;
		
		IsLoadingScene = false;
		HasLoadedScene = true;

		// The flags are updated before the switch, so the target screen already sees
		// IsLoadingScene false and HasLoadedScene true.
		ScreenManager.Instance.SetScreen(screenType, 0);
	}

	void OnProcessLateEnergyAndFood()
	{
		if (CurrentCharacter != null)
		{
			CurrentCharacter.ProcessLateEnergyAndFood();
		}
		else
		{
			WelteTix.DebugLog.Error("Unexpected null character", WelteTix.DebugType.General);
		}
	}

    public bool Paused
    {
        get { return paused; }
    }

    public void SetPause(bool pause)
    {
        // A repeated call with the same state does nothing, which keeps a second pause from
        // clearing the saved audio list.
        if (paused == pause)
            return;
        paused = pause;
        Debug.Log("Setting pause game state to: " + paused);
        if (pause)
        {
            resumeAudioSource.Clear();
            // Only sources playing at pause time are saved, so sounds that were already stopped
            // stay silent on resume.
            foreach (AudioSource audioSource in FindObjectsOfType(typeof(AudioSource)) as AudioSource[])
            {
                if (audioSource.isPlaying)
                {
                    resumeAudioSource.Add(audioSource);
                    audioSource.Pause();
                }
            }
        }
        else
        {
            foreach (AudioSource audioSource in resumeAudioSource)
            {
                audioSource.Play();
            }
            resumeAudioSource.Clear();
        }
        // A timeScale of 0 stops scaled time for the whole game, not only for this module.
        Time.timeScale = pause ? 0.0f : 1.0f;
    }
#endregion
}
