/*
 * Runs the start-up loading sequence and drives its progress bar. Update is a per-frame state
 * machine over LoadActivity that preloads cached textures, loads atlases and activates the font
 * preloader. It then loads the game-module, background and character scenes in turn and finally
 * opens the daily-reward or character screen. Each stage passes a 0–1 value to SetProgress, which
 * maps it onto that stage's slice of a weighting table; the table changes after the screen is
 * first disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingScreen : ScreenBase {
    public enum LoadActivity {
        Start,
        CachedTextures,
        LoadAtlases,
        Fonts,
        GameModuleScene,
        BackgroundScene,
        Character,
        ChangeCharacter
    }

    public UILabel TipLabel;
    public AtlasManager atlasManager;
    public UILabel debugLoadText;
    PreLoadTextures preloadTextures;
    public GameObject preLoadFonts;
    public UISlider slidder;
    LoadActivity loadActivity;
    public List<string> tips = new List<string>();
    public bool IsLoadingScene;

    private bool firstTime = true;
    /// <summary>
    /// Cumulative bar positions with one boundary per stage: stage n fills from entry n-1 to entry
    /// n, so during start-up GameModuleScene covers 0.4 to 0.8.
    /// </summary>
    private float[] LoadWeightingsStartUp = new float[] { 0.0f, 0.2f, 0.3f, 0.4f, 0.8f, 0.85f, 1.0f, 1.0f };
    /// <summary>
    /// Used after the first load, when only ChangeCharacter moves the bar, from 0 to 1.
    /// </summary>
    private float[] LoadWeightingsCharacter = new float[] { 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f };
    string preLoadSceneName = "Start";
    string gameModuleSceneName = "GameModules";
    string backgroundSceneName = "Backgrounds";
    string shrekSceneName = "Shrek";
    AsyncOperation loadSceneAsync;


    public override void Awake() {
        string tipString;
        // Collects LOADING_SCREEN_TIP_0, _1 and so on in order, stopping at the first missing key,
        // so a gap in the numbering hides every later tip.
        for (int i = 0; GetTipLocalisationString(i, out tipString); ++i) {
            tips.Add(tipString);
        }
    }

    private bool GetTipLocalisationString(int i, out string tipString) {
        var searchString = string.Format("LOADING_SCREEN_TIP_{0}", i);
        if (Localization.Exists(searchString)) {
            tipString = Localization.Get(searchString);
            return true;
        }
        tipString = string.Empty;
        return false;
    }

    void OnEnable () {
		TipLabel.text = tips[Random.Range(0, tips.Count)];
        ResetProgressBar();
    }
	
	void Start () {
        preloadTextures = gameObject.GetComponentInChildren<PreLoadTextures>();
        // Replaces any inspector-assigned AtlasManager with the first one found in the scene.
        // Start runs before the first Update, which depends on preloadTextures being set.
        atlasManager = FindObjectOfType<AtlasManager>();
	}

    IEnumerator PreloadTextures() {
        if (preloadTextures != null) {
            yield return StartCoroutine(preloadTextures.Load());
        }
    }

    bool GetFontsLoaded() {
        return NGUITools.GetActive(preLoadFonts);
    }

    void OnDisable() {
        // Clearing firstTime switches LoadWeightings to the character table for later loads.
        firstTime = false;
    }

    /// <summary>
    /// Polls the same start-up steps through each loader's own flags instead of loadActivity; those
    /// steps run only while the Start scene is the loaded level.
    /// </summary>
    private void Update2() {
        if (GameModule.Instance != null && GameModule.Instance.IsLoadingScene) {
            SetProgress(GameModule.Instance.LoadSceneProgress);
        }
        else if (Application.loadedLevelName == preLoadSceneName) {
            firstTime = true;

            if (!preloadTextures.StartedLoad) {
                StartCoroutine(preloadTextures.Load());
            }
            else if (!preloadTextures.FinishedLoading) {
                SetProgress(preloadTextures.Progress);
            }
            else if (!atlasManager.IsLoading && !atlasManager.FinishedLoading) {
                StartCoroutine(atlasManager.SetRefAtlases(AppQualitySettings.Quality.Auto, true));
                SetProgress(0.0f);
            }
            else if (!atlasManager.FinishedLoading) {
                SetProgress(atlasManager.LoadProgress);
            }
            else if (!NGUITools.GetActive(preLoadFonts)) {
                WelteTix.DebugLog.Info("Preloading fonts", WelteTix.DebugType.System);
                NGUITools.SetActive(preLoadFonts, true);

                SetProgress(0.0f);
            }
            else if(!Application.isLoadingLevel) {               
                StartCoroutine(LoadScene(gameModuleSceneName));
            }
            else {
                SetProgress(SceneLoadProgress);
            }
        }
    }

    private void Update() {
        if (loadActivity == LoadActivity.Start) {
            loadActivity = LoadActivity.CachedTextures;
            // The state moves to CachedTextures before SetProgress is called, so the weighting
            // index is 0 rather than -1.
            StartCoroutine(preloadTextures.Load());
            SetProgress(preloadTextures.Progress);
        }
        else if (loadActivity == LoadActivity.CachedTextures) {
            if (!preloadTextures.FinishedLoading) {
                SetProgress(preloadTextures.Progress);
            }
            else {
                loadActivity = LoadActivity.LoadAtlases;
                StartCoroutine(atlasManager.SetRefAtlases(AppQualitySettings.Quality.Auto, true));
                SetProgress(0.0f);
            }
        }
        else if (loadActivity == LoadActivity.LoadAtlases) {
            if (!atlasManager.FinishedLoading) {
                SetProgress(atlasManager.LoadProgress);
            }
            else {
                loadActivity = LoadActivity.Fonts;
                WelteTix.DebugLog.Info("Preloading fonts", WelteTix.DebugType.System);
                // The Fonts stage advances on the next frame, because GetFontsLoaded only checks
                // that this object is active.
                NGUITools.SetActive(preLoadFonts, true);

                SetProgress(0.0f);
            }
        }
        else if (loadActivity == LoadActivity.Fonts) {
            if (GetFontsLoaded()) {
                loadActivity = LoadActivity.GameModuleScene;
                StartCoroutine(LoadScene(gameModuleSceneName));
            }
        }
        else if (loadActivity == LoadActivity.GameModuleScene) {
            // The next scene starts only once Unity reports that no level is loading, and each
            // stage keeps reporting the current async operation's progress.
            if (!Application.isLoadingLevel) {
                loadActivity = LoadActivity.BackgroundScene;
                StartCoroutine(LoadScene(backgroundSceneName));
            }
            SetProgress(SceneLoadProgress);

        }
        else if (loadActivity == LoadActivity.BackgroundScene) {
            if (!Application.isLoadingLevel) {
                loadActivity = LoadActivity.Character;
                StartCoroutine(LoadScene(shrekSceneName));
            }
            SetProgress(SceneLoadProgress);
        }
        else if (loadActivity == LoadActivity.Character) {
            if (!Application.isLoadingLevel) {
                // Today's unclaimed daily reward is offered only to players above level 1;
                // everyone else goes straight to the character screen.
                var showGifts = DailyRewardManager.Instance.HasReceivedTodaysReward() == false && Player.Instance.Level > 1;
                var screen = showGifts ? ScreenType.DailyReward : ScreenType.Character;
                ScreenManager.Instance.SetScreen(screen, 0);
                loadActivity = LoadActivity.ChangeCharacter;
            }            
        }
        else if (loadActivity == LoadActivity.ChangeCharacter) {
            // In this final stage progress comes from GameModule's own scene load. The start-up
            // table gives this slice 1.0 to 1.0, and the character table gives it 0 to 1.
            if (GameModule.Instance != null && GameModule.Instance.IsLoadingScene) {
                SetProgress(GameModule.Instance.LoadSceneProgress);
            }
        }
    }

    #region Progress Bar
    float[] LoadWeightings {
        get {
            return firstTime ? LoadWeightingsStartUp : LoadWeightingsCharacter;
        }
    }

    void SetProgress(float value) {
        // Start has no slice, because its index minus one would be -1.
        if (loadActivity == LoadActivity.Start) {
            slidder.value = 0.0f;
            return;
        }

        // For example, LoadAtlases is 2, which selects entries 1 and 2; at start-up a value of 0.5
        // gives 0.2 + 0.5 × 0.1 = 0.25.
        var loadWeightEntry = (int)loadActivity - 1;
        float startProgress = LoadWeightings[loadWeightEntry];
        float endProgress = LoadWeightings[loadWeightEntry + 1];
        float progress = startProgress + (value * (endProgress - startProgress));

        if (debugLoadText != null)
            debugLoadText.text = string.Format("Loading: {0}, {1}", loadActivity.ToString(), value.ToString());

        // A lower value is still applied; the warning only records that the bar moved backwards.
        if (slidder.value > progress)
            WelteTix.DebugLog.Warning("Progressbar going backwards", WelteTix.DebugType.System);
        slidder.value = progress;
    }

    void ResetProgressBar() {
        slidder.value = 0.0f;
    }

    float SceneLoadProgress {
        get {
            return loadSceneAsync.progress;
        }
    }

    #endregion Progress Bar

    /// <summary>
    /// Loads the given scene asynchronously, then unloads unused assets.
    /// </summary>
    IEnumerator LoadScene(string sceneName) {
        
        loadSceneAsync = Application.LoadLevelAsync(sceneName);
        yield return loadSceneAsync;
        // Runs only after the scene has finished loading, and frees assets that earlier scenes no
        // longer reference.
        Resources.UnloadUnusedAssets();
    }
}
