/*
 * Holds the handlers for the debug screen's buttons. Each one calls straight into the player,
 * character, save, ad, social or tutorial systems for testing. Awake builds one log-category
 * checkbox per DebugType, and Start fills in the version label. The handlers share no state except
 * the atlas quality field.
 */
using System;
using UnityEngine;
using com.ootii.Cameras;
using Parse;
using WelteTix;

public class DebugScreen : ScreenBase
{
	public UILabel versionLabel;
	private AppQualitySettings.Quality quality;
	public GameObject debugCheckBoxPrefab;
	public GameObject debugButtons;

	void Start()
	{
		SetVersionLabel();
	}

	void SetVersionLabel()
	{
		// Shows the bundle version followed by the device currency code in parentheses.
		versionLabel.text = "PocketShrek Version: " + CurrentBundleVersion.version + " (" + SystemUtility.GetCurrencyCode() + ")"; 
	}

	public void LogoutParse()
	{
		SystemModule.Instance.loginUtility.Logout_Debug();
	}
	
	public void OnAddXP()
	{
		int xpCapThisLevel = GameModule.Instance.LevelXPTable.GetXP(Player.Instance.Level);
		// Treats _XPThisLevel as the fraction of the level already earned. For example, a cap of
		// 200 at 0.25 leaves 150; with a multiplier of 1.5 that becomes 100, and AddXP receives
		// 90.
		float xpIneed = (1f - Player.Instance._XPThisLevel) * xpCapThisLevel;
		xpIneed = xpIneed/Player.Instance.XPMultiplier;
		Player.Instance.AddXP(Mathf.CeilToInt(xpIneed)-10, 1);
	}
	
	public void ToggleHideCharacter()
	{
		Transform model = GameModule.Instance.CurrentCharacter.transform;
		for(int i=0;i<model.childCount;i++)
		{
			NGUITools.SetActive(model.GetChild(i).gameObject, !(model.GetChild(i).gameObject.activeSelf));
		}
	}
	
	public void LoadDonkey()
	{   
		GameModule.Instance.LoadCharacter(CharacterType.Donkey,false);
	}
	
	public void LoadShrek()
	{
		GameModule.Instance.LoadCharacter(CharacterType.Shrek,false);
	}
	
	public void OnDeletePlayerPrefs()
	{
		// The SystemModule object is deactivated before the prefs are wiped and the app quits.
		SystemModule.Instance.gameObject.SetActive(false);
		PlayerPrefs.DeleteAll();
		Application.Quit();
	}

	public void OnClearCompletedQuests()
	{
		TimedQuestManager.Instance.Debug_ClearCompletedQuest();
	}

	public void OnInviteFriendsToPlay()
	{
		FacebookUtility.Instance.OnInviteFriendsToPlayGame();
	}
	
	public void OnPublishStorey()
	{
		FacebookUtility.Instance.OnPublishStorey(StoryType.Example);
	}
	
	public void OnLikePage()
	{
		FacebookUtility.Instance.Like();
	}

	public void OnLoginFacebook()
	{
		FacebookUtility.Instance.FacebookLogin();
	}
	
	public void OnLogoutFacebook()
	{
		FacebookUtility.Instance.FacebookLogout();
    }

    public void OnRateThisApp()
    {
        ScreenManager.Instance.ShowRateMe();
    }
	
	public void OnRestoreEnergyFoodInteract()
	{
		GameModule.Instance.CurrentCharacter.AddEnergy(100);
		GameModule.Instance.CurrentCharacter.AddFood(100);
		// Interact moves the other way from the other stats: -100 here restores it and +100 in the
		// reset resets it.
		GameModule.Instance.CurrentCharacter.AddInteract(-100, 0);
		GameModule.Instance.CurrentCharacter.AddCustom1(100);
		
		if(GameModule.Instance.CurrentCharacter.IsSleeping == true)
		{
			ModelEventHandler modelEvents = GameModule.Instance.CurrentCharacter.GetComponent<ModelEventHandler>();
			if(modelEvents != null)
			{
				// Asks the model to snap to its waking state rather than animate out of sleep. The
				// reset handler below wakes the character without this flag.
				modelEvents.SetStateImmediatly = true;
			}
			GameModule.Instance.CurrentCharacter.IsSleeping = false;
			MessageManager.SendToListeners (new Message(this.gameObject, MessageID.CharacterWakeUp));
		}
	}
	
	public void OnResetEnergyFoodInteract()
	{
		GameModule.Instance.CurrentCharacter.AddEnergy(-100);
		GameModule.Instance.CurrentCharacter.AddFood(-100);
		GameModule.Instance.CurrentCharacter.AddInteract(100, 0);
        GameModule.Instance.CurrentCharacter.AddCustom1(-100);
		if(GameModule.Instance.CurrentCharacter.IsSleeping == true)
		{
			GameModule.Instance.CurrentCharacter.IsSleeping = false;
			MessageManager.SendToListeners (new Message(this.gameObject, MessageID.CharacterWakeUp));
		}
	}

	public void AddGoldAndGems()
	{
		Player.Instance._Gold += 1000;
		Player.Instance._Gems += 50;
	}

	public void SetMaxLevel()
    {
        Player.Instance.DebugSetLevelMax();
    }

	public void AddOneLevels()
	{
		Player.Instance.DebugAddLevels(1);
	}
	
	public void AddTenLevels()
	{
		Player.Instance.DebugAddLevels(10);
	}
	
	public void SaveGameLocal()
	{
		SystemModule.Instance.PerformSoftSave();
	}
	
	public void SaveGameCloud()
	{
		SystemModule.Instance.PerformHardSave();
	}
	
	public void LoadGame()
	{
		SystemModule.Instance.LoadGame();
	}
	
	public void ToggleSaving()
	{
		SaveGameUtility.Instance.disableSaving = !SaveGameUtility.Instance.disableSaving;
	}
	
	public void UnlockDonkey()
	{
		Player.Instance.UnlockCharacter(CharacterType.Donkey);
	}

	public void ToggleCameraRenderPath()
	{
		Camera[] cameras = Camera.allCameras;
		foreach (Camera c in cameras)
		{
			// Only perspective cameras are switched. Any rendering path other than Forward becomes
			// Forward.
			if (c.orthographic == false)
			{
				if (c.renderingPath == RenderingPath.Forward)
				{
					c.renderingPath = RenderingPath.VertexLit;
				}
				else
				{
					c.renderingPath = RenderingPath.Forward;
				}
			}
		}
	}

	public void ToggleRefAtlasQualtiy()
	{
		// The field starts at the enum's default value, not the quality in use, so the first press
		// flips from that default.
		if (quality == AppQualitySettings.Quality.HD)
		{
			quality = AppQualitySettings.Quality.SD;
		}
		else
		{
			quality = AppQualitySettings.Quality.HD;
		}

		AtlasManager atlasManager = GameObject.FindObjectOfType<AtlasManager>();
		LoadTextureUtility.SetQuality(quality);
		atlasManager.SetRefAtlases(quality, false);
	}


	public void ResetInAppPurchases()
	{
		// Clears the stored transactions of the in-app billing library.
		Unibiller.clearTransactions();
	}
	
	public void EnableDebugInfo()
	{
		GameObject go = GameObject.Find("DebugInfo");
		if(go == null)
		{
			Debug.Log ("Failed to find debug info game object");
		}
		else
		{
			NGUITools.SetActiveChildren(go, true);
		}
	}

	public void ClearDownloadCache()
	{
		AssetBundleDownloader.Instance.CleanCache();
	}
	
	public void OnRestoreCustom()
	{
		GameModule.Instance.CurrentCharacter.AddCustom1(100);
	}
	
	public void ShowLevelUpScreen()
	{
		ScreenManager.Instance.SetLevelUpScreen();
	}
	
	public void StartTutorial()
	{
		TutorialManager.Instance.StartTutorial();
	}
	
	public void ShowStaticInterstitial()
	{
		AdManager.Instance.DisplayAd(AdvertLocation.MinigameFinish,true);
	}
	
	// Ad location: AdvertLocation.ShopScreenGem
	public void ShowRewardVideo()
	{
		AdManager.Instance.DisplayAd(AdvertLocation.ShopScreenGem,true);
	}
	
	public void ResetCharacterGameTutorials()
	{
		var d = Player.Instance.characterGameTutorialCompletedDict;
		// Casts each index to the game type enum, writing false for the keys 0 through Count-1.
		for (int i = 0; i < d.Count; ++i)
		{
			d[(CharacterMiniGameScreen.CharacterGameType)i] = false;
		}
	}
	
	public void LoadPuss()
	{
		GameModule.Instance.LoadCharacter(CharacterType.Puss,false);
	}
	
	public void UnlockPuss()
	{
		Player.Instance.UnlockCharacter(CharacterType.Puss);
	}
	
	public void RemoveAllGoldAndGems()
	{
		Player.Instance._Gems = 0;
		Player.Instance._Gold = 0;
	}
	
	public void CloseMysteryBoxes()
	{
		StoryBookDataManager.Instance.Debug_CloseMysteryBoxes();
	}

	public override void Awake()
	{
		base.Awake ();
		// Add the required number of toggle checkboxes for debug log settings.
		for( int i = 0; i < (int)DebugType.Num; ++i )
		{
			GameObject checkbox = NGUITools.AddChild(debugButtons, debugCheckBoxPrefab);
			checkbox.GetComponent<DebugLogToggle>().SetDebugType( (WelteTix.DebugType)i );
		}
	}
	
	public void GiveOnions()
	{
		GameItemDatabase gameItemDatabase = GameModule.Instance.GameItemDatabase;
		// If no item has that id, Find returns null and that null goes to AddItems.
		BaseItem onions = gameItemDatabase.items.Find(x => x.id16 == 81);
		Player.Instance.AddItems(onions, 1);
	}

	public void ResetBonusXP()
	{
		Player.Instance.ResetBonusXP();
	}

	public void NextDailyReward()
	{
		DailyRewardManager.Instance.DEBUG_NextReward();
	}
}
