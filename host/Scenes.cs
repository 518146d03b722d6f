// The scenes the game loads by name, built as the Unity editor's scene files would hold them: the game's components
// with the serialized fields its code needs; every other reference is a blank placeholder (see Inspector).
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Start", Start);
		Engine.RegisterScene("GameModules", GameModules);
		Engine.RegisterScene("Backgrounds", Backgrounds);
		Engine.RegisterScene("Shrek", () => CharacterScene<Shrek>("Shrek"));
		Engine.RegisterScene("Donkey", () => CharacterScene<Donkey>("Donkey"));
		Engine.RegisterScene("Puss", () => CharacterScene<Puss>("Puss"));
		Engine.RegisterScene("UnloadScene", () => { });
		Engine.RegisterScene("DownloadAndroidObb", DownloadAndroidObb);
		foreach (Backgrounds background in new[] { global::Backgrounds.Default, global::Backgrounds.FarFarAway })
		{
			GameObject prefab = Prefab(background.ToString(), typeof(Background));
			Make("Lights", prefab.transform, typeof(LightController), typeof(Light));
			DayAndNight(prefab.GetComponentInChildren<LightController>());
			Inspector.Fill(prefab);
			Engine.RegisterResource("Backgrounds/" + background, prefab);
		}

	}

	/// A GameObject holding the given components, under parent (or a scene root).
	public static GameObject Make(string name, Transform parent, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	/// A prefab (outside the scene) holding the given components.
	public static GameObject Prefab(string name, params Type[] components)
	{
		var go = Engine.CreatePrefab(name);
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	/// A child holding the given components and T (added last unless among them).
	static T Child<T>(string name, Transform parent, params Type[] more) where T : Component
	{
		GameObject go = Make(name, parent, more);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// go made tappable: a sprite (unless it has a widget) and a collider (unless bare), and an NGUI button calling
	/// target.method on click (unless no method).
	static GameObject Clickable(GameObject go, MonoBehaviour target, string method, bool bare = false)
	{
		if (!bare && go.GetComponent<UIWidget>() == null) go.AddComponent<UISprite>();
		if (!bare && go.GetComponent<Collider>() == null) go.AddComponent<BoxCollider>();
		if (method != null) go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		return go;
	}

	/// A ChangeScreenButton (it takes its own OnClick) to that screen.
	static GameObject Nav(GameObject go, ScreenType screen, int data = 0, bool bare = false)
	{
		var button = Clickable(go, null, null, bare).AddComponent<ChangeScreenButton>();
		button.screenType = screen;
		button.data = data;
		return go;
	}

	/// A fade that waits to be played.
	static TweenAlpha Fade(TweenAlpha tween, float from, float to, float duration)
	{
		tween.from = from; tween.to = to; tween.duration = duration; tween.enabled = false;
		return tween;
	}

	static PropertyBinding Bind(GameObject go, Component target, string field)
	{
		var binding = go.AddComponent<PropertyBinding>();
		binding.target = new PropertyReference(target, field);
		return binding;
	}

	static readonly Type[] screenTypes =
	{
		typeof(LoadingScreen), typeof(CharacterScreen), typeof(CharacterMiniGameScreen), typeof(ResultScreen), typeof(MiniGameScreen),
		typeof(StoreScreen), typeof(DailyRewardScreen), typeof(BookScreen), typeof(LevelUpScreen), typeof(SettingsScreen),
		typeof(CustomizationScreen), typeof(DebugScreen), typeof(Match3Screen), typeof(LevelMapScreen), typeof(CoverScreen), typeof(DailyPrizeScreen)
	};

	/// "Start": the sound manager, the UI Root with the ScreenManager and its screens, the UI camera, the language manager
	/// (it swaps the fonts), the atlas manager with one blank atlas (the loading screen combines and caches its texture).
	static void Start()
	{
		Keep(Make("SoundManager", null, typeof(SoundManager))).GetComponent<SoundManager>().soundChannelPrefab = SoundChannelPrefab();
		var camera = Keep(Make("UICamera", null, typeof(Camera), typeof(UICamera))).GetComponent<Camera>();
		camera.orthographic = true; camera.orthographicSize = 1; camera.nearClipPlane = -10; camera.farClipPlane = 10;

		Inspector.Fill(Keep(Make("Player", null, typeof(Player))));
		GameObject root = Make("UI Root", null, typeof(UIRoot), typeof(UIPanel));
		camera.transform.parent = root.transform; // NGUI's camera sits under its UI Root (ModelEventHandler.SpawnXpEffect looks it up)
		var manager = Child<ScreenManager>("ScreenManager", root.transform, typeof(UIWidget));
		for (int i = 0; i < screenTypes.Length; i++)
			manager.screenPrefabs[i] = ScreenPrefab(screenTypes[i], (ScreenType)i);
		ProgressOverlays(manager);
		ScreenManagerParts(manager);
		Inspector.Fill(manager.gameObject, true);

		Inspector.Fill(Make("LanguageManager", null, typeof(LanguageManager)));
		var atlas = Prefab("GameUI_HD", typeof(DynamicAtlas)).GetComponent<DynamicAtlas>();
		atlas.atlasName = "GameUI"; // Resources/CompressedAtlasTextures/GameUI.rgb and .a
		Keep(Make("AtlasManager", null, typeof(AtlasManager))).GetComponent<AtlasManager>().referenceAtlases.Add(new AtlasData { refAtlas = Prefab("GameUI", typeof(UIAtlas)).GetComponent<UIAtlas>(), dynamicAtlasHD = atlas });
	}

	/// Marks a scene root to live through scene loads, as its DontDestroyOnLoad component does.
	static GameObject Keep(GameObject go)
	{
		go.AddComponent<DontDestroyOnLoad>();
		return go;
	}

	/// A sound channel: two audio sources, each with the volume tween that cross-fades it and stops it once faded out.
	static GameObject SoundChannelPrefab()
	{
		var channel = Prefab("SoundChannel", typeof(SoundChannel)).GetComponent<SoundChannel>();
		channel.audioSource1 = Make("Source1", channel.transform, typeof(AudioSource), typeof(TweenVolume)).GetComponent<AudioSource>();
		channel.audioSource2 = Make("Source2", channel.transform, typeof(AudioSource), typeof(TweenVolume)).GetComponent<AudioSource>();
		channel.tweenVolume1 = channel.audioSource1.GetComponent<TweenVolume>();
		channel.tweenVolume2 = channel.audioSource2.GetComponent<TweenVolume>();
		foreach (TweenVolume tween in new[] { channel.tweenVolume1, channel.tweenVolume2 })
			tween.onFinished.Add(new EventDelegate(channel, "OnFadeOutFinished") { parameters = new[] { new EventDelegate.Parameter(tween.GetComponent<AudioSource>()) } });
		return channel.gameObject;
	}

	static GameObject ScreenPrefab(Type type, ScreenType slot)
	{
		GameObject prefab = Prefab(type.Name, typeof(UIWidget), type);
		var screen = (ScreenBase)prefab.GetComponent(type);
		screen._ScreenType = slot;
		if (screen is LoadingScreen loading)
		{
			Child<PreLoadTextures>("PreLoadTextures", prefab.transform).textures.Add(new Texture2D(2, 2) { name = "Splash" });
			loading.preLoadFonts = Make("preLoadFonts", prefab.transform);
			loading.preLoadFonts.SetActive(false);
		}
		if (screen is Match3Screen match3) BuildMatch3Screen(match3);
		ScreenParts(screen);
		InfraScreen(screen);
		MiniGameScreenParts(screen);
		ServiceScreenParts(screen);
		Inspector.Fill(prefab);
		return prefab;
	}

	/// "GameModules": the game's managers, kept for the whole run, each on its own object (singletons rename theirs).
	static void GameModules()
	{
		var module = Child<GameModule>("GameModule", null);
		Transform root = module.transform;
		module._GameItemDatabasePrefab = ItemDatabasePrefab();
		module._ShopsPrefab = ShopsPrefab();
		module._LevelXPTablePrefab = Prefab("LevelXPTable", typeof(LevelXPTable));
		module._LevelXPTablePrefab.GetComponent<LevelXPTable>().configFileType = ConfigFileType.LevelXPTable;
		module.metricPlayTime = Child<MetricTimeMilestone>("MetricPlayTime", root);
		module.metricPlayTime.metricName = "PlayTime";

		var system = Make("SystemModule", root, typeof(SystemModule), typeof(SaveGameUtility), typeof(LoginUtility)).GetComponent<SystemModule>();
		system._SaveGameUtility = system.GetComponent<SaveGameUtility>();
		system.loginUtility = system.GetComponent<LoginUtility>();
		system.facebookUtility = Child<FacebookUtility>("FacebookUtility", root);
		system.facebookUtility._Friends = Child<FacebookFriends>("FacebookFriends", root);

		Make("ConfigFileManager", root, typeof(ConfigFileManager));
		foreach (ConfigFileType type in Enum.GetValues(typeof(ConfigFileType)))
		{
			var file = Child<ConfigFile>(type + "File", root);
			file.ConfigType = type;
			file.csvFile = Resources.Load<TextAsset>("Config/" + type);
		}
		foreach (var config in new[] { typeof(PlayerConfig), typeof(StoryBookData), typeof(TutorialConfig), typeof(ScheduledTaskConfig),
			typeof(TimedQuestActivityConfig) })
			((ConfigMonoBehaviour)Make(config.Name, root, config).GetComponent(config)).configFileType = (ConfigFileType)Enum.Parse(typeof(ConfigFileType), config.Name);
		Make("DailyRewardConfig", root, typeof(DailyRewardConfig));

		var ads = Make("AdManager", root, typeof(AdManager), typeof(ChartboostAPI), typeof(VungleAPI), typeof(FlurryAPI), typeof(AdManagerConfig)).GetComponent<AdManager>();
		ads.adManagerConfig = ads.GetComponent<AdManagerConfig>();
		foreach (AdvertLocation location in new[] { AdvertLocation.ShopScreenGem, AdvertLocation.ShopScreenGold, AdvertLocation.CharacterScreenTop,
			AdvertLocation.CharacterScreenBottom, AdvertLocation.CharacterMinigameFinish, AdvertLocation.MinigameFinish, AdvertLocation.CharacterSleep })
		{
			bool video = location == AdvertLocation.ShopScreenGem || location == AdvertLocation.ShopScreenGold;
			bool banner = location == AdvertLocation.CharacterScreenTop || location == AdvertLocation.CharacterScreenBottom;
			var config = new AdvertConfigData { Location = location, TimeFrequency = video ? 300 : 0, rewardAmount = location == AdvertLocation.ShopScreenGem ? 1 : 50,
				AdvertType = video ? AdvertType.RewardVideo : banner ? AdvertType.Banner : AdvertType.StaticInterstitial };
			config.AdvertSources.Add(video ? AdvertSource.Vungle : banner ? AdvertSource.Flurry : AdvertSource.Chartboost);
			for (int i = 0; i < AdvertConfigData.NumDisplayFrequencies; i++) config.DisplayFrequency[i] = 1;
			ads.adManagerConfig.advertConfigs.Add(config);
		}

		foreach (var manager in new[] { typeof(MetricsManager), typeof(InAppPurchaseManager), typeof(CharacterDataManager), typeof(DailyRewardManager),
			typeof(StoryBookDataManager), typeof(TimedQuestManager), typeof(TutorialManager), typeof(SignPostManager), typeof(ScheduledTaskManager),
			typeof(GameUISounds), typeof(GameItemFactory), typeof(AssetBundleDownloader), typeof(PromotionManager), typeof(CustomizationManager),
			typeof(FacebookStorys), typeof(ParseUtility), typeof(AchievementManager) })
			Make(manager.Name, root, manager);
		foreach (var field in typeof(GameUISounds).GetFields())
			if (field.FieldType == typeof(List<AudioClipInfo>))
				((List<AudioClipInfo>)field.GetValue(GameUISounds.Instance)).Add(new AudioClipInfo { audioClip = new AudioClip { name = field.Name } });
		AssetBundleDownloader.Instance.buildStates = Resources.Load<TextAsset>("AssetBundles/BuildStates");
		ServiceModules(system);
		root.GetComponentInChildren<TimedQuestManager>().timedQuestDatabasePrefab = QuestDatabasePrefab();
		Inspector.Fill(module.gameObject);
	}

	static GameObject ItemDatabasePrefab()
	{
		var database = Prefab("GameItemDatabase", typeof(GameItemDatabase)).GetComponent<GameItemDatabase>();
		database.items.AddRange(Items.Load());
		return database.gameObject;
	}

	static GameObject ShopsPrefab()
	{
		var shops = Prefab("Shops", typeof(Vendors)).GetComponent<Vendors>();
		foreach (VendorType type in Enum.GetValues(typeof(VendorType)))
			if (type != VendorType.NotSet)
			{
				var vendor = Child<Vendor>(type.ToString(), shops.transform);
				vendor.vendorType = type;
				vendor.VendorTitleStringID = "VENDOR_" + type.ToString().ToUpper();
				shops.vendors.Add(vendor);
			}
		return shops.gameObject;
	}

	/// "Backgrounds": the swamp environment around the character.
	static void Backgrounds()
	{
		Keep(Make("Shrek_BG", null));
	}

	/// A character scene: the character with its event handler and animator at the character node.
	static void CharacterScene<T>(string name) where T : Character
	{
		GameObject node = Make("CharacterNode", null);
		GameObject character = Make(name, node.transform, typeof(Animator), typeof(T), typeof(ModelEventHandler));
		character.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = name };
		CharacterParts(character, name);
		Inspector.Fill(node);
	}
}
