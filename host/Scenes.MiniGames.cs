// The mini-game screens' prefabs, as the Unity prefabs hold them: one CharacterGameUI_* per CharacterMiniGameScreen slot with
// its CharacterGame_* game prefab and Inspector tuning, the counters, countdown and first-play tutorial; Magic Mirror's screen.
using System;
using System.Collections.Generic;
using UnityEngine;
using GameType = CharacterMiniGameScreen.CharacterGameType;

public static partial class Scenes
{
	/// <summary>
	/// Wires mini-game prefabs into a screen by its type. Each slot of the character mini-game
	/// screen gets its own freshly built prefab. Slots of one game differ only in GameType (and so
	/// prefab name), trigger action and tier.
	/// </summary>
	static void MiniGameScreenParts(ScreenBase screen)
	{
		// Any MiniGameScreen gets the Magic Mirror prefab. This check is separate from the
		// character cast below, so a screen that is both gets both.
		if (screen is MiniGameScreen mirror) mirror.MagicMirrorPrefab = MagicMirror();
		var s = screen as CharacterMiniGameScreen;
		// Screens that are not character mini-game screens stop here, with at most the mirror set.
		if (s == null) return;
		s._HasCharacter = true;
		// Shrek's and Donkey's GetFit of one tier share the trigger action and tier; only the
		// GameType differs.
		s.getFit_Tier1_Sherk = GetFit(GameType.GetFit_Tier1_Shrek, Actions.EnterMiniGame_GetFit_Tier1, 1);
		s.getFit_Tier2_Sherk = GetFit(GameType.GetFit_Tier2_Shrek, Actions.EnterMiniGame_GetFit_Tier2, 2);
		s.getFit_Tier3_Sherk = GetFit(GameType.GetFit_Tier3_Shrek, Actions.EnterMiniGame_GetFit_Tier3, 3);
		s.getFit_Tier1_Donkey = GetFit(GameType.GetFit_Tier1_Donkey, Actions.EnterMiniGame_GetFit_Tier1, 1);
		s.getFit_Tier2_Donkey = GetFit(GameType.GetFit_Tier2_Donkey, Actions.EnterMiniGame_GetFit_Tier2, 2);
		s.getFit_Tier3_Donkey = GetFit(GameType.GetFit_Tier3_Donkey, Actions.EnterMiniGame_GetFit_Tier3, 3);
		s.frogBalloon_Tier1 = FrogBalloon(GameType.FrogBalloon_Tier1, Actions.EnterMinigame_FrogBalloon_Tier1, 1);
		s.frogBalloon_Tier2 = FrogBalloon(GameType.FrogBalloon_Tier2, Actions.EnterMinigame_FrogBalloon_Tier2, 2);
		// The angry games have no Donkey variant; the poke triggers below carry the tier of angry
		// game they belong to.
		s.angryGame_Tier1 = AngryGame(GameType.Angrygame_Shrek_Tier1, Actions.EnterMiniGame_AngryGameTier1, 1);
		s.angryGame_Tier2 = AngryGame(GameType.Angrygame_Shrek_Tier2, Actions.EnterMiniGame_AngryGameTier2, 2);
		s.angryGame_Tier3 = AngryGame(GameType.Angrygame_Shrek_Tier3, Actions.EnterMiniGame_AngryGameTier3, 3);
		// Poke triggers take no trigger action, since they are built without GameUI and its game
		// prefab.
		s.pokeTrigger_Tier1_Shrek = PokeTrigger(GameType.PokeAngryTrigger_Tier1_Shrek, 1);
		s.pokeTrigger_Tier2_Shrek = PokeTrigger(GameType.PokeAngryTrigger_Tier2_Shrek, 2);
		s.pokeTrigger_Tier3_Shrek = PokeTrigger(GameType.PokeAngryTrigger_Tier3_Shrek, 3);
		s.pokeTrigger_Tier1_Donkey = PokeTrigger(GameType.PokeAngryTrigger_Tier1_Donkey, 1);
		s.pokeTrigger_Tier2_Donkey = PokeTrigger(GameType.PokeAngryTrigger_Tier2_Donkey, 2);
		s.pokeTrigger_Tier3_Donkey = PokeTrigger(GameType.PokeAngryTrigger_Tier3_Donkey, 3);
		// The two AngryTouch prototypes share one builder and take no tier.
		s.angryTouchV1 = AngryTouch(GameType.AngryTouchV1);
		s.angryTouchV2 = AngryTouch(GameType.AngryTouchV2);
		// Shrek's itch is the ScratchItch game; Donkey's itch further down is an event instead.
		s.scratchItch_Shrek = ScratchItch();
		// The dream music box slot holds the food-fall game (its UI starts and ends the dream music box animation).
		s.musicBoxDW_Shrek = FoodFall(GameType.MusicBox_Shrek);
		// Donkey's dream music box likewise holds the food-fall game.
		s.musicBoxDW_Donkey = FoodFall(GameType.MusicBoxDW_Donkey);
		// Only the Duloc slots get the note-tapping music box game.
		s.musicBoxDuloc_Shrek = MusicBox(GameType.MusicBoxDuloc_Shrek);
		s.musicBoxDuloc_Donkey = MusicBox(GameType.MusicBoxDuloc_Donkey);
		// The number is the event's XP: 30 for each Fiona's Favor, 10 for the fly potions and
		// Donkey's itch.
		s.fionasFavor_Shrek = Event<Event_FionasFavor_Shrek>(GameType.FionaFavor_Shrek, 30);
		s.fionasFavor_Donkey = Event<Event_FionasFavor_Donkey>(GameType.FionaFavor_Donkey, 30);
		s.fionsFavor_Puss = Event<Event_FionasFavor_Puss>(GameType.FionaFavor_Puss, 30);
		s.flyPotion_Shrek = Event<Event_FlyPotion_Shrek>(GameType.FlyPotion_Shrek, 10);
		s.flyPotion_Donkey = Event<Event_FlyPotion_Donkey>(GameType.FlyPotion_Donkey, 10);
		s.scratchItch_Donkey = Event<Event_ScratchItch_Donkey>(GameType.ScratchItch_Donkey, 10);
	}

	/// A game's UI prefab and its game prefab, with the tuning every game reads (tier scales time and rewards).
	/// quit: the UI's method its quit button calls (the game ends early, to the result screen).
	static TUI GameUI<TUI, TGame>(GameType type, Actions action, int tier, int maxTime, string quit) where TUI : BaseCharacterGameUI where TGame : BaseCharacterGame
	{
		// The UI prefab is named after the enum value, e.g. GetFit_Tier1_Shrek, and its game
		// prefab after the same name with Game appended, e.g. GetFit_Tier1_ShrekGame. The UI holds
		// the game only as a prefab reference.
		var ui = Prefab(type.ToString(), typeof(UIWidget), typeof(TUI)).GetComponent<TUI>();
		// The quit button is a child named QuitButton under the UI root, wired to the named method
		// on the UI.
		Clickable(Make("QuitButton", ui.transform), ui, quit);
		ui.CharacterGameType = type;
		var game = Prefab(type + "Game", typeof(TGame)).GetComponent<TGame>();
		ui.gamePrefab = game.gameObject;
		game.gameName = type.ToString();
		game.triggerAction = action;
		game.maxTime = maxTime;
		// Rewards scale linearly with tier. For tier 2 the limits are 80 XP and 60 gold, and a
		// success gives 4 XP, a mistake 2 and finishing 10. Time per success and per mistake is
		// the same at every tier.
		game.maxGameXP = 40 * tier;
		game.maxGoldCoins = 30 * tier;
		game.XP_Success = 2 * tier;
		game.XP_Mistake = tier;
		game.XP_FinishGame = 5 * tier;
		game.time_Success = 3;
		game.time_Mistake = 2;
		game.scoreXPMultiplier = 10;
		game.scoreGoldMultplier = 5;
		game.loseScoreMultiplier = 5;
		// Each game gets its own clip object, named after its type plus Music.
		game.backgroundMusic = new AudioClip { name = type + "Music" };
		ui.barsPosition = Make("BarsPosition", ui.transform);
		// Each game UI gets its own counters and tutorial instances from the builders below. The
		// countdown is not set here; each builder that plays one assigns ui.counter itself.
		ui.miniGameCounterPrefab = CountersPrefab();
		ui.tutorialPrefab = TutorialPrefab();
		ui.scoreParentWidget = Make("ScoreWidget", ui.transform, typeof(UIWidget), typeof(TweenAlpha)).GetComponent<UIWidget>();
		ui.scoreLabel = Child<UILabel>("Score", ui.scoreParentWidget.transform);
		ui.highScoreLabel = Child<UILabel>("HighScore", ui.scoreParentWidget.transform);
		return ui;
	}

	/// <summary>
	/// Fills the game prefab, then the UI, and hands back the UI's object, so builders can end with
	/// return Filled(ui). Builders that attach more parts afterwards call it first and return the
	/// object themselves.
	/// </summary>
	static GameObject Filled(BaseCharacterGameUI ui)
	{
		Inspector.Fill(ui.gamePrefab);
		Inspector.Fill(ui.gameObject);
		return ui.gameObject;
	}

	/// The time, gold and XP counters in a table (the prefab's first child).
	static GameObject CountersPrefab()
	{
		GameObject prefab = Prefab("Counters", typeof(UIWidget), typeof(MiniGameCounters));
		var counters = prefab.GetComponent<MiniGameCounters>();
		Transform table = Make("Table", prefab.transform, typeof(UITable)).transform;
		counters.TimeCounter = Counter<MiniGameTimeCounter>("Time", table);
		// Counter adds Label before Icon, so child index 1 is the icon, as long as the counter
		// object starts with no children.
		counters.TimeCounter.timeLabel = counters.TimeCounter.GetComponentInChildren<UILabel>();
		counters.TimeCounter.timeIcon = counters.TimeCounter.transform.GetChild(1).gameObject;
		counters.GoldCounter = Counter<MiniGameGoldCounter>("Gold", table);
		counters.GoldCounter.goldLabel = counters.GoldCounter.GetComponentInChildren<UILabel>();
		counters.GoldCounter.goldIcon = counters.GoldCounter.transform.GetChild(1).gameObject;
		counters.XPCounter = Counter<MiniGameXPCounter>("XP", table);
		counters.XPCounter.xpLabel = counters.XPCounter.GetComponentInChildren<UILabel>();
		counters.XPCounter.xpIcon = counters.XPCounter.transform.GetChild(1).gameObject;
		return prefab;
	}

	static T Counter<T>(string name, Transform table) where T : Component
	{
		var counter = Child<T>(name, table, typeof(UIWidget));
		Make("Label", counter.transform, typeof(UILabel));
		Make("Icon", counter.transform, typeof(UISprite));
		return counter;
	}

	/// The first-play tutorial: one panel a localized text; tapping "TutorialNext" turns to the next, the last one ends it.
	static BaseCharacterGameTutorial TutorialPrefab()
	{
		var tutorial = Prefab("Tutorial", typeof(UIWidget), typeof(Tutorial_Default)).GetComponent<Tutorial_Default>();
		tutorial.panel = Make("TutorialPanel", tutorial.transform, typeof(UIWidget), typeof(TweenAlpha));
		Make("Text", tutorial.panel.transform, typeof(UILabel));
		Fade(tutorial.panel.GetComponent<TweenAlpha>(), 0f, 1f, 0.3f);
		// The TutorialNext object serves both as the tutorial's collider and as the tap that calls
		// ProcessHit.
		tutorial.collider = Clickable(Make("TutorialNext", tutorial.transform), tutorial, "ProcessHit");
		return tutorial;
	}

	/// The 3-2-1-go countdown shown before play.
	static GameObject CountdownPrefab()
	{
		var counter = Prefab("Countdown", typeof(UIWidget), typeof(PreGameCounter)).GetComponent<PreGameCounter>();
		counter.seconds = 3;
		counter.numbers = new PreGameCounterNumber[3];
		// Counts down: index 0 shows 3, index 1 shows 2 and index 2 shows 1, as objects named
		// Count3, Count2 and Count1.
		for (int i = 0; i < 3; i++) counter.numbers[i] = CountdownNumber((3 - i).ToString(), counter.transform);
		counter.go = CountdownNumber("Go", counter.transform);
		// The background is a number with empty text, so CountdownNumber names it Background
		// rather than Count.
		counter.bg = CountdownNumber("", counter.transform);
		return counter.gameObject;
	}

	static PreGameCounterNumber CountdownNumber(string text, Transform parent)
	{
		var number = Child<PreGameCounterNumber>(text.Length > 0 ? "Count" + text : "Background", parent, typeof(UILabel));
		var label = number.GetComponent<UILabel>();
		label.text = text;
		// Each number starts invisible; only its show tween brings it up.
		label.alpha = 0f;
		number.tweenShow = TweenAlpha.Begin(number.gameObject, 0.2f, 1f);
		// TweenAlpha.Begin starts the tween at once. Setting from to 0 and disabling it keeps the
		// tween idle, ready to play from transparent once enabled.
		number.tweenShow.from = 0f; number.tweenShow.enabled = false;
		// The hide tween runs the other way, 1 to 0 over 0.2 seconds, on a second TweenAlpha of
		// its own.
		number.tweenHide = Fade(number.gameObject.AddComponent<TweenAlpha>(), 1f, 0f, 0.2f);
		return number;
	}

	// ---- GetFit: tap the positive buttons of the side that slides in; gold and time buttons give bonuses ----
	static GameObject GetFit(GameType type, Actions action, int tier)
	{
		// GetFit gives 30 seconds at every tier.
		var ui = GameUI<CharacterGameUI_GetFit, CharacterGame_GetFit>(type, action, tier, 30, "CancellPlaying");
		ui.gameObject.AddComponent<AnimateUI_InOut>();
		var game = ui.gamePrefab.GetComponent<CharacterGame_GetFit>();
		// The chained assignment gives the game and the UI the same 3-second stretch delay.
		game.strechDelay = ui.strechDelay = 3f;
		game.mistakeDelay = 1f;
		ui.numberOfButtons = 4;
		ui.distanceBetweenButtons = 50f;
		ui.hiddenPosition = 100f;
		ui.animationTime = 0.3f;
		ui.buttonBackgroundType1 = "ButtonBG1";
		ui.buttonBackgroundType2 = "ButtonBG2";
		// There are four button prefabs, one per buttonType, and each is tapped through its own
		// Hit.
		ui.positiveButton = GetFitButtonPrefab("Positive", GetFitButton.buttonType.RIGHT);
		ui.negativeButton = GetFitButtonPrefab("Negative", GetFitButton.buttonType.WRONG);
		ui.goldButton = GetFitButtonPrefab("Gold", GetFitButton.buttonType.GOLD);
		ui.timeButton = GetFitButtonPrefab("Time", GetFitButton.buttonType.TIME);
		// Three waves grow with the index. Wave 0 has 3 rounds, 1 hit per side and a 0 hiding
		// chance; wave 1 has 4, 2 and 10; wave 2 has 5, 3 and 20. Math.Min keeps hits per side at
		// 3 or less, and gold per coin is 2 × tier.
		for (int wave = 0; wave < 3; wave++)
			ui.waveList.Add(new CharacterGameUI_GetFit.GetFitWave { numOfRounds = 3 + wave, numOfHitsPerSide = Math.Min(1 + wave, 3), chanceOfGold = 25, goldPerCoin = 2 * tier,
				chanceOfHiding = 10 * wave, hideInerval = 1.5f, chanceOfTimeButton = 20 });
		ui.counter = CountdownPrefab();
		return Filled(ui);
	}

	static GameObject GetFitButtonPrefab(string name, GetFitButton.buttonType type)
	{
		var button = Prefab(name, typeof(UISprite), typeof(BoxCollider), typeof(GetFitButton)).GetComponent<GetFitButton>();
		button.type = type;
		Clickable(button.gameObject, button, "Hit");
		Make("Icon", button.transform, typeof(UISprite));
		return button.gameObject;
	}

	// ---- FrogBalloon: tap the balloon to pump it, swipe it up to release it before it bursts; tap snake balloons for time ----
	static GameObject FrogBalloon(GameType type, Actions action, int tier)
	{
		// FrogBalloon runs 40 seconds, ten more than the other games built through GameUI.
		var ui = GameUI<CharacterGameUI_FrogBalloon, CharacterGame_FrogBalloon>(type, action, tier, 40, "CancelPlaying");
		Transform root = ui.transform;
		ui.gameObject.AddComponent<AnimateUI_InOut>();
		var tutorial = ui.gameObject.AddComponent<Tutorial_FrogBalloon>();
		// Each tutorial stage takes a one-entry array: 2, 3 and 4 for the first, second and third
		// balloon.
		tutorial.firstBalloon = new[] { 2 };
		tutorial.secondBalloon = new[] { 3 };
		tutorial.thirdBalloon = new[] { 4 };
		tutorial.showInflateTapHelpDelay = 3;
		tutorial.explodedInRowToShowHelp = 2;
		tutorial.swipeUpHand = Child<UISprite>("SwipeHand", root, typeof(TweenPosition), typeof(TweenAlpha));
		// The base pump grows with tier: 5 at tier 1 and 6 at tier 2. Bonus balloons number 2 and
		// 4.
		ui.basePump = 4 + tier;
		ui.maxRandom = 3;
		ui.bonusBarSizePercentage = 25;
		ui.bonusBalloonMinTime = 6;
		ui.bonusBalloonMaxTime = 10;
		ui.numberOfBonusBallons = 2 * tier;
		ui.timeToCrossScreen = 6f;
		ui.rotateRoot = Make("RotateRoot", root);
		ui.balloonPosition = Make("BalloonPosition", root).transform;
		var balloon = Prefab("FrogBalloon", typeof(UIWidget), typeof(BallonPieces)).GetComponent<BallonPieces>();
		balloon.body = Make("Body", balloon.transform, typeof(UISprite));
		Fade(balloon.gameObject.AddComponent<TweenAlpha>(), 1f, 0f, 0.3f); // played on a burst
		ui.balloonPrefab = balloon.gameObject;
		GameObject snake = Prefab("SnakeBalloon", typeof(UIWidget));
		// The snake is a child under its own prefab root. The child, not the root, gets the
		// collider and the Hit click.
		var bonus = Child<FrogBonusBalloon>("Snake", snake.transform, typeof(UISprite), typeof(BoxCollider));
		Clickable(bonus.gameObject, bonus, "Hit");
		ui.snakeBalloonPrefab = snake;
		// Three exit points go straight up from the UI root, at y 400, 800 and 1200, and are added
		// to exitPath in that order.
		for (int i = 1; i <= 3; i++)
		{
			Transform point = Make("ExitPoint" + i, root).transform;
			point.localPosition = new Vector3(0f, 400f * i, 0f);
			ui.exitPath.Add(point);
		}
		// One Balloon trigger under the root takes both gestures: a click calls InflateHit and a
		// drag calls SwipeOut on the UI.
		var pump = Child<UIEventTrigger>("Balloon", root, typeof(UIWidget), typeof(BoxCollider));
		pump.onClick.Add(new EventDelegate(ui, "InflateHit"));
		pump.onDrag.Add(new EventDelegate(ui, "SwipeOut"));
		ui.counter = CountdownPrefab();
		return Filled(ui);
	}

	// ---- AngryGame: tap the XP and gold buttons that pop up, avoid the losing ones ----
	static GameObject AngryGame(GameType type, Actions action, int tier)
	{
		var ui = GameUI<CharacterGameUI_AngryGame, CharacterGame_AngryGame>(type, action, tier, 30, "CancelPlaying");
		ui.gameObject.AddComponent<AnimateUI_InOut>();
		// An extra alpha tween sits on the UI root, left disabled so it does not run when the
		// object appears.
		ui.gameObject.AddComponent<TweenAlpha>().enabled = false;
		ui.x_Offset = ui.y_Offset = 10f;
		ui.minDist = 0.1f;
		// Spawns quicken with tier: 1.2 seconds at tier 1, 1.0 at tier 2 and 0.8 at tier 3.
		ui.timeBetweenSpawns = 1.4f - 0.2f * tier;
		// Normal and pattern chances share values, and 60, 25 and 15 add up to 100.
		ui.xpButtonChance = ui.patternXpButtonChance = 60;
		ui.looseXpButtonChance = ui.patternLooseXpButtonChance = 25;
		ui.goldButtonChance = ui.patternGoldButtonChance = 15;
		ui.patternCompleteBonusMultiplier = 3;
		ui.patternSetupTime = 2f;
		ui.counter = CountdownPrefab();
		// Filled runs before the pool originals are set, so Inspector.Fill sees the UI and game
		// prefab without those buttons. The pools must already exist on the UI for the lines
		// below.
		Filled(ui);
		ui.addXpPool.original = AngryButtonPrefab("XpButton", AngryButton.AngryBtnType.ADD_XP);
		ui.loseXpool.original = AngryButtonPrefab("LoseXpButton", AngryButton.AngryBtnType.LOSE_XP);
		ui.goldPool.original = AngryButtonPrefab("GoldButton", AngryButton.AngryBtnType.ADD_GOLD);
		return ui.gameObject;
	}

	/// A pooled angry button: shown for two seconds (its show tween), then back to its pool.
	static GameObject AngryButtonPrefab(string name, AngryButton.AngryBtnType type)
	{
		var button = Prefab(name, typeof(UISprite), typeof(BoxCollider), typeof(AngryButton)).GetComponent<AngryButton>();
		button.type = type;
		button.glow = Make("Glow", button.transform, typeof(UITexture));
		var show = button.gameObject.AddComponent<TweenScale>();
		// The show tween lasts two seconds and is disabled so it waits to be started. When it
		// finishes it calls Finished on the button.
		show.duration = 2f;
		show.enabled = false;
		show.onFinished.Add(new EventDelegate(button, "Finished"));
		return button.gameObject;
	}

	// ---- PokeAngryTrigger: poke the character until the rage meter is full; Shrek then plays the angry game of the tier ----
	static GameObject PokeTrigger(GameType type, int tier)
	{
		// The poke trigger is built without GameUI: it has no game prefab, countdown, counters or
		// shared reward tuning, only its tutorial and quit button.
		var ui = Prefab(type.ToString(), typeof(UIWidget), typeof(CharacterGameUI_PokeAngryGameTrigger), typeof(AnimateUI_InOut)).GetComponent<CharacterGameUI_PokeAngryGameTrigger>();
		ui.CharacterGameType = type;
		// Tiers 1 to 3 map to enum values 0 to 2.
		ui.angryGame_Tier = (CharacterGameUI_PokeAngryGameTrigger.AngryGame_Tier)(tier - 1);
		ui.rageEachHit = 10;
		// Rage needed is 30 at tier 1 and grows by 10 per tier. At 10 rage a hit, that is 3 hits
		// at tier 1, 4 at tier 2 and 5 at tier 3.
		ui.rageNeeded = 20 + 10 * tier;
		ui.experienceEachGame = 5 * tier;
		ui.dangerZoneColor = Color.red;
		ui.tutorialPrefab = TutorialPrefab();
		Clickable(Make("QuitButton", ui.transform), ui, "CancelPlaying");
		// The prefab is filled before the line below reads hitParticles off the UI.
		Inspector.Fill(ui.gameObject);
		ui.hitParticles.gameObject.layer = 8; // spawned at the touch, on the UI layer
		return ui.gameObject;
	}

	// ---- AngryTouch prototypes: tap the one good spot among the bad ones to throw at the character ----
	static GameObject AngryTouch(GameType type)
	{
		// Like the poke trigger, AngryTouch has no game prefab, countdown or tier.
		var ui = Prefab(type.ToString(), typeof(UIWidget), typeof(CharacterGameUI_AngryPokePrototype)).GetComponent<CharacterGameUI_AngryPokePrototype>();
		Clickable(Make("QuitButton", ui.transform), ui, "CancelPlaying");
		ui.CharacterGameType = type;
		ui.intervalBetweenChanges = 2f;
		ui.positive = AngryTouchButtonPrefab("Good", CharacterGameUI_AngryPokePrototype.ButtonType.GOOD);
		ui.negative = AngryTouchButtonPrefab("Bad", CharacterGameUI_AngryPokePrototype.ButtonType.BAD);
		ui.positiveThrow = Prefab("GoodThrow", typeof(UISprite), typeof(AngryTouchThrowable));
		ui.negativeThrow = Prefab("BadThrow", typeof(UISprite), typeof(AngryTouchThrowable));
		// There is one spot per ButtonPlacement value, named after the value plus Spot.
		foreach (CharacterGameUI_AngryPokePrototype.ButtonPlacement place in Enum.GetValues(typeof(CharacterGameUI_AngryPokePrototype.ButtonPlacement)))
			ui.possiblePositions.Add(new CharacterGameUI_AngryPokePrototype.Positions { pos = Make(place + "Spot", ui.transform).transform, placement = place });
		ui.tutorialPrefab = TutorialPrefab();
		Inspector.Fill(ui.gameObject);
		return ui.gameObject;
	}

	static GameObject AngryTouchButtonPrefab(string name, CharacterGameUI_AngryPokePrototype.ButtonType type)
	{
		var button = Prefab(name, typeof(UISprite), typeof(BoxCollider), typeof(AngryTouchButton)).GetComponent<AngryTouchButton>();
		button.btype = type;
		return button.gameObject;
	}

	// ---- ScratchItch (Shrek): drag over the bug swarms that crawl along their paths; a killed swarm leaves a gold bonus ----
	static GameObject ScratchItch()
	{
		// ScratchItch exists only for Shrek and runs at tier 1 for 30 seconds.
		var ui = GameUI<CharacterGameUI_ScratchItch, CharacterGame_ScrachItch>(GameType.ScratchItch_Shrek, Actions.EnterMiniGame_ScratchItch, 1, 30, "CancelGame");
		Transform root = ui.transform;
		ui.gameObject.AddComponent<AnimateUI_InOut>();
		ui.gameObject.AddComponent<AudioSource>();
		ui.gameObject.AddComponent<TweenVolume>().enabled = false;
		ui.minHitsToKillSwarm = 2;
		ui.maxHitsToKillSwarm = 4;
		ui.hitsToKill = 2;
		ui.XPSwarmKilled = 5;
		ui.bugMinMoveSpeed = 0.5f;
		ui.bugMaxMoveSpeed = 1f;
		ui.respawnDelay = 2f;
		ui.goldEachBonus = 3;
		// The swarm is its own prefab. Scratchy gives it its drag handlers, and its return value
		// goes unused here.
		var swarm = Prefab("Swarm", typeof(UIWidget), typeof(BoxCollider), typeof(ScratchableDefault)).GetComponent<ScratchableDefault>();
		swarm.bugsParticle = Child<ParticleSystem>("Bugs", swarm.transform);
		Scratchy(swarm);
		ui.defaultScratchObject = swarm.gameObject;
		var bonus = Prefab("Bonus", typeof(UISprite), typeof(BoxCollider), typeof(ScratchableBonus)).GetComponent<ScratchableBonus>();
		bonus.alreadyFaded = true; // a new coin has nothing to fade out first
		// Scratchy returns the bonus's object, which becomes the UI's bonus prefab.
		ui.bonusScrachObject = Scratchy(bonus);
		// The bonus is filled here on its own; Filled at the end reaches only the UI and its game
		// prefab.
		Inspector.Fill(ui.bonusScrachObject);
		// Three paths of three points each form a grid: x runs -200, 0, 200 along a path, and y is
		// -200, 0 or 200 depending on the path.
		for (int p = 0; p < 3; p++)
		{
			var path = Child<SimplePath>("Path" + p, root);
			for (int i = 0; i < 3; i++)
			{
				Transform point = Make("Point" + i, path.transform).transform;
				point.localPosition = new Vector3(-200f + 200f * i, -200f + 200f * p, 0f);
				path.path.Add(point);
			}
			ui.pathList.Add(path);
		}
		// A ScratchPad collider sits under the UI root; nothing here keeps a reference to it.
		Child<BoxCollider>("ScratchPad", root, typeof(UIWidget));
		ui.counter = CountdownPrefab();
		return Filled(ui);
	}

	/// A scratchable reacts when a finger drags onto it and is ready again once the finger leaves.
	static GameObject Scratchy(Scratchable target)
	{
		// The trigger is added to the scratchable's own object. Drag-over calls DragIn and
		// drag-out calls DragOut on it.
		var trigger = target.gameObject.AddComponent<UIEventTrigger>();
		trigger.onDragOver.Add(new EventDelegate(target, "DragIn"));
		trigger.onDragOut.Add(new EventDelegate(target, "DragOut"));
		return target.gameObject;
	}

	// ---- MusicBox (Duloc): tap the notes rising from the box; bonus notes give time, double XP or gold ----
	static GameObject MusicBox(GameType type)
	{
		// Both Duloc music boxes share one trigger action and tier 1.
		var ui = GameUI<CharacterGameUI_MusicBox, CharacterGame_Musicbox>(type, Actions.EnterMiniGame_MusicBoxDulloc, 1, 30, "CancellPlaying");
		ui.gameObject.AddComponent<AnimateUI_InOut>();
		ui.notesSpawnPos = Make("NotesSpawn", ui.transform).transform;
		ui.counter = CountdownPrefab();
		// As in AngryGame, Filled runs before the note pools get their originals.
		Filled(ui);
		var game = ui.gamePrefab.GetComponent<CharacterGame_Musicbox>();
		game.notePool.original = NotePrefab("Note", CharacterGame_Musicbox.NoteType.Normal);
		game.addTimePool.original = NotePrefab("TimeNote", CharacterGame_Musicbox.NoteType.AddTime);
		game.jumpNotePool.original = NotePrefab("JumpNote", CharacterGame_Musicbox.NoteType.JumpNote);
		game.goldNotePool.original = NotePrefab("GoldNote", CharacterGame_Musicbox.NoteType.GoldNote);
		return ui.gameObject;
	}

	/// A note the main camera's NGUI event system delivers taps to.
	static GameObject NotePrefab(string name, CharacterGame_Musicbox.NoteType type)
	{
		var note = Prefab(name, typeof(UISprite), typeof(BoxCollider), typeof(Rigidbody), typeof(NoteBehaviour)).GetComponent<NoteBehaviour>();
		note.type = type;
		// Each note is tapped through its own Hit, with its NoteType set just above.
		Clickable(note.gameObject, note, "Hit");
		return note.gameObject;
	}

	// ---- FoodFall: tap the sweets that fall (XP; the cake gives time) and leave the swamp food (costs XP) ----
	static GameObject FoodFall(GameType type)
	{
		// FoodFall takes the music box action, matching the dream music box slots that hold it.
		var ui = GameUI<CharacterGameUI_FoodFall, CharacterGame_FoodFall>(type, Actions.EnterMiniGame_MusicBox, 1, 30, "CancelGame");
		Transform root = ui.transform;
		ui.DelayBetweenFall = 0.8f;
		ui.MinDelay = 0.4f;
		ui.MinusDelayPerSecond = 0.02f;
		ui.ForceMultiplier = 1f;
		ui.forceRange = new Vector2(1f, 2f);
		ui.AddedForcePerSecond = 0.5f;
		ui.MaxTotalForce = 5f;
		ui.GoodItems = new List<GameObject> { Prefab("Cupcake", typeof(UISprite)), Prefab("Cake", typeof(UISprite)) };
		// The cake is picked by index, so Cake must stay the second good item.
		ui.CakeObject = ui.GoodItems[1];
		ui.BadItems = new List<GameObject> { Prefab("SwampRat", typeof(UISprite)), Prefab("SlugStew", typeof(UISprite)) };
		// The falling item is a child of the UI and holds a reference back to it. It ends up
		// inactive as the UI's DefaultItem.
		var food = Child<FoodFallItem>("Food", root, typeof(UIWidget), typeof(BoxCollider), typeof(Rigidbody), typeof(TweenAlpha));
		food.foodfalllUI = ui;
		food.GetComponent<TweenAlpha>().enabled = false;
		// The click passes the item itself as ClickItem's parameter.
		var click = new EventDelegate(ui, "ClickItem") { parameters = new[] { new EventDelegate.Parameter(food) } };
		food.gameObject.AddComponent<UIButton>().onClick.Add(click);
		// Because it is inactive, the item under the UI neither shows nor takes taps.
		food.gameObject.SetActive(false);
		ui.DefaultItem = food.gameObject;
		ui.counter = CountdownPrefab();
		return Filled(ui);
	}

	// ---- Events: Fiona's Favor, the fly potion, Donkey's itch: the character's scene plays out, then back to the character ----
	static GameObject Event<T>(GameType type, int xp) where T : MiniGameBaseEvent
	{
		// Events skip GameUI: they have no game prefab, counters, countdown or tutorial, only
		// their XP, name and music.
		var e = Prefab(type.ToString(), typeof(UIWidget), typeof(AnimateUI_InOut), typeof(T)).GetComponent<T>();
		e.gameType = type;
		e.xp = xp;
		e.eventName = type.ToString();
		e.backgroundMusic = new AudioClip { name = type + "Music" };
		// Only Shrek's Fiona's Favor gets a kiss sprite, a kiss sound and a final camera position
		// here.
		if (e is Event_FionasFavor_Shrek fiona)
		{
			fiona.kissesSFX = new[] { new AudioClip { name = "Kiss" } };
			fiona.kisses = new[] { Make("Kiss", e.transform, typeof(UISprite)) };
			// The one kiss starts hidden.
			fiona.kisses[0].SetActive(false);
			fiona.finalCameraPos = new Vector3(0f, 1.5f, -4f);
		}
		Inspector.Fill(e.gameObject);
		return e.gameObject;
	}

	// ---- Magic Mirror Mix-Up: the book page cut into six pieces; tap the piece of the highlighted tile, round after round ----
	static GameObject MagicMirror()
	{
		// The mirror's level data is tied to the MagicMirrorLevelData config, and its counters
		// come from the shared counters builder.
		var game = Prefab("MagicMirror", typeof(UIWidget), typeof(MagicMirrorGame), typeof(MagicMirrorLevelData)).GetComponent<MagicMirrorGame>();
		game.GetComponent<MagicMirrorLevelData>().configFileType = ConfigFileType.MagicMirrorLevelData;
		Transform root = game.transform;
		game.miniGameCountersPrefab = CountersPrefab().GetComponent<MiniGameCounters>();
		game.miniGameCounterParent = Make("Counters", root);
		game.FrameHolder = Make("FrameHolder", root);
		game.PictureFrame = Make("PictureFrame", game.FrameHolder.transform, typeof(UIWidget));
		game.PictureFrameInner = Make("Inner", game.PictureFrame.transform);
		game.GameElementsHolder = Make("Pieces", root);
		game.MirrorBlueBackground = Make("MirrorBackground", root, typeof(UIWidget));
		// Six tiles and six pieces share index i, and tile i records i in Tile. _TargetTiles and
		// _GameButtons must already hold at least six slots.
		for (int i = 0; i < 6; i++)
		{
			var tile = Child<MagicMirrorTargetTile>("Tile" + i, game.FrameHolder.transform, typeof(UITexture));
			tile.Tile = i;
			tile.GetComponent<UITexture>().material = new Material((Shader)null) { name = "GrayscaleTile" };
			// Tiles form a 3 × 2 grid: columns at x -150, 0 and 150 from i % 3, and rows at y 75
			// and -75 from i / 3. Tile 4, for example, sits at (0, -75).
			tile.transform.localPosition = new Vector3(-150f + 150f * (i % 3), 75f - 150f * (i / 3), 0f);
			game._TargetTiles[i] = tile;
			var piece = Child<MagicMirrorGameButton>("Piece" + i, game.GameElementsHolder.transform, typeof(UITexture), typeof(BoxCollider));
			// Pieces sit in one row at y -350, from x -300 to 300 in steps of 120.
			piece.transform.localPosition = new Vector3(-300f + 120f * i, -350f, 0f);
			game._GameButtons[i] = piece;
		}
		// The Exit object is both the exit button and the tap that calls OnCloseMiniGamePressed.
		game.ExitButton = Clickable(Make("Exit", root), game, "OnCloseMiniGamePressed");
		// The rotations are four quarter turns about the z axis: 0, 90, 180 and 270 degrees.
		game.rotations = new[] { Vector3.zero, new Vector3(0f, 0f, 90f), new Vector3(0f, 0f, 180f), new Vector3(0f, 0f, 270f) };
		Inspector.Fill(game.gameObject);
		return game.gameObject;
	}
}
