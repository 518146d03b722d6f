// What the prefabs and objects behind the game's GameObject fields hold: the components the code takes from them.
using System;
using System.Collections.Generic;
using UnityEngine;

static partial class Inspector
{
	// "<Class>.<field>" of a GameObject field (or of each element of a GameObject[] / List<GameObject>). Inherited fields whose
	// content depends on the subclass are keyed by the subclass (e.g. CharacterGameUI_GetFit.gamePrefab).
	static readonly Dictionary<string, Type[]> parts = new Dictionary<string, Type[]>
	{
		{ "AngryButton.glow", new[] { typeof(UITexture) } },
		{ "BaseCharacterGameUI.miniGameCounterPrefab", new[] { typeof(MiniGameCounters), typeof(UITable) } }, // child 0 holds the UITable
		{ "BookScreen.footerGoldCoinObject", new[] { typeof(UISprite) } },
		{ "BookScreen.nextStickerRevealPrefab", new[] { typeof(NextStickerButton) } },
		{ "CharacterGameUI_AngryGame.counter", new[] { typeof(PreGameCounter) } },
		{ "CharacterGameUI_AngryGame.gamePrefab", new[] { typeof(CharacterGame_AngryGame) } },
		{ "CharacterGameUI_AngryPokePrototype.negative", new[] { typeof(AngryTouchButton) } },
		{ "CharacterGameUI_AngryPokePrototype.negativeThrow", new[] { typeof(AngryTouchThrowable) } },
		{ "CharacterGameUI_AngryPokePrototype.positive", new[] { typeof(AngryTouchButton) } },
		{ "CharacterGameUI_AngryPokePrototype.positiveThrow", new[] { typeof(AngryTouchThrowable) } },
		{ "CharacterGameUI_FoodFall.CakeObject", new[] { typeof(UISprite) } },
		{ "CharacterGameUI_FoodFall.counter", new[] { typeof(PreGameCounter) } },
		{ "CharacterGameUI_FoodFall.DefaultItem", new[] { typeof(FoodFallItem), typeof(Rigidbody), typeof(TweenAlpha) } },
		{ "CharacterGameUI_FoodFall.gamePrefab", new[] { typeof(CharacterGame_FoodFall) } },
		{ "CharacterGameUI_FoodFall.GoodItems", new[] { typeof(UISprite) } },
		{ "CharacterGameUI_FrogBalloon.balloonCounterWIdget", new[] { typeof(UIWidget) } },
		{ "CharacterGameUI_FrogBalloon.balloonPrefab", new[] { typeof(BallonPieces) } },
		{ "CharacterGameUI_FrogBalloon.counter", new[] { typeof(PreGameCounter) } },
		{ "CharacterGameUI_FrogBalloon.gamePrefab", new[] { typeof(CharacterGame_FrogBalloon) } },
		{ "CharacterGameUI_FrogBalloon.snakeBalloonPrefab", new[] { typeof(FrogBonusBalloon) } }, // child 0 holds the FrogBonusBalloon
		{ "CharacterGameUI_GetFit.gamePrefab", new[] { typeof(CharacterGame_GetFit) } },
		{ "CharacterGameUI_GetFit.goldButton", new[] { typeof(GetFitButton), typeof(UISprite), typeof(BoxCollider) } }, // child 0 (flipped)
		{ "CharacterGameUI_GetFit.negativeButton", new[] { typeof(GetFitButton), typeof(UISprite), typeof(BoxCollider) } },
		{ "CharacterGameUI_GetFit.negativeParticle", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } }, // becomes badParticlePool.original
		{ "CharacterGameUI_GetFit.positiveButton", new[] { typeof(GetFitButton), typeof(UISprite), typeof(BoxCollider) } },
		{ "CharacterGameUI_GetFit.positiveParticle", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } }, // becomes goodParticlePool.original
		{ "CharacterGameUI_GetFit.timeButton", new[] { typeof(GetFitButton), typeof(UISprite), typeof(BoxCollider) } }, // child 0 (flipped)
		{ "CharacterGameUI_MusicBox.counter", new[] { typeof(PreGameCounter) } },
		{ "CharacterGameUI_MusicBox.gamePrefab", new[] { typeof(CharacterGame_Musicbox) } },
		{ "CharacterGameUI_PussGrooming.blackOverlay", new[] { typeof(MeshRenderer) } },
		{ "CharacterGameUI_PussGrooming.WindSoundEffect", new[] { typeof(AudioSource) } }, // TweenVolume.Begin
		{ "CharacterGameUI_PussGuitar.gamePrefab", new[] { typeof(CharacterGame_PussGuitar) } },
		{ "CharacterGameUI_ScratchItch.bonusScrachObject", new[] { typeof(ScratchableBonus) } },
		{ "CharacterGameUI_ScratchItch.counter", new[] { typeof(PreGameCounter) } },
		{ "CharacterGameUI_ScratchItch.defaultScratchObject", new[] { typeof(ScratchableDefault) } },
		{ "CharacterGameUI_ScratchItch.gamePrefab", new[] { typeof(CharacterGame_ScrachItch) } },
		{ "CharacterGameUI_ScratchItch.nBugsWidget", new[] { typeof(UIWidget) } },
		{ "CharacterScreen.boostXpInfo", new[] { typeof(XpBoostStatus), typeof(SoundShot) } },
		{ "CharacterScreen.boostXPprefab", new[] { typeof(XpBoostOverlay), typeof(SoundShot) } },
		{ "DailyPrizeScreen.prizeItemPrefab", new[] { typeof(DailyPrizeItem) } },
		{ "DebugScreen.debugCheckBoxPrefab", new[] { typeof(DebugLogToggle), typeof(UIToggle), typeof(UILabel) } },
		{ "Event_FionasFavor_Shrek.transitionPrefab", new[] { typeof(NewScaleTransition) } },
		{ "FacebookFriends.friendPrefab", new[] { typeof(Friend) } },
		{ "FontFXShadowGenerator.ogLabel", new[] { typeof(UILabel), typeof(EffectManager) } },
		{ "GameItemButton.signPosting", new[] { typeof(UISprite), typeof(TweenScale) } },
		{ "GameModule._GameItemDatabasePrefab", new[] { typeof(GameItemDatabase) } },
		{ "GameModule._LevelXPTablePrefab", new[] { typeof(LevelXPTable) } },
		{ "GameModule._ShopsPrefab", new[] { typeof(Vendors) } },
		{ "GaugeButton.guageLayoutPrefab", new[] { typeof(PropertyBinding), typeof(UISprite), typeof(UILabel), typeof(TweenColor), typeof(TweenAlpha) } }, // children "PercentageIcon" (TweenAlpha), "PercentageIcon/PercentageLabel" (UILabel, TweenColor), "GuageFill" (PropertyBinding, UISprite), "Glow" (UISprite, TweenAlpha)
		{ "InAppPurchaseManager.inAppPurchaseFeedbackPrefab", new[] { typeof(InAppPurchaseFeedback) } },
		{ "ItemList.gameItemButtonPrefab", new[] { typeof(GameItemButton) } },
		{ "ItemList.NoFoodButtonPrefab", new[] { typeof(NoItemsButton) } },
		{ "ItemList.NoItemsButtonPrefab", new[] { typeof(NoItemsButton) } },
		{ "LevelMapScreen.characterPin", new[] { typeof(TweenScale) } },
		{ "LevelMapScreen.levelMapIconPrefab", new[] { typeof(LevelMapIcon) } },
		{ "LevelMapWidget.RejectXpEffectParticles", new[] { typeof(ParticleSystem) } }, // in children
		{ "LevelMapWidget.XpEffectParticles", new[] { typeof(ParticleSystem) } }, // in children
		{ "LevelRewardScreen.tableEntryPrefab", new[] { typeof(ItemUnlockTableEntry) } },
		{ "MessageBoxBase.MessageBoxPrefab", new[] { typeof(MessageBox) } },
		{ "ModelEventHandler.MouthNode", new[] { typeof(MouthDropSurface), typeof(BoxCollider) } }, // the drop surface for food
		{ "ModelEventHandler.PotionParticles", new[] { typeof(SoundShot), typeof(ParticleSystem) } }, // in children
		{ "MysteryBoxWidget.LockedBoxLockIcon", new[] { typeof(Rigidbody2D) } },
		{ "NewScaleTransition.blackBG", new[] { typeof(MeshRenderer) } },
		{ "NewScaleTransition.center", new[] { typeof(MeshRenderer) } },
		{ "PopupInfoBox.allPopups", new[] { typeof(BoxCollider) } },
		{ "PromptIAPPanel.gemsModal", new[] { typeof(MessageBox) } },
		{ "PromptIAPPanel.gemsModalWithVideo", new[] { typeof(MessageBox) } },
		{ "PromptIAPPanel.goldModal", new[] { typeof(MessageBox) } },
		{ "PromptIAPPanel.goldModalWithVideo", new[] { typeof(MessageBox) } },
		{ "PromptWatchVideo.watchVideoModal", new[] { typeof(MessageBox), typeof(UILabel) } }, // children "Background/PlayVideoButton/GetGold/Label", "Background/PlayVideoButton/GetGems/Label" (UILabel)
		{ "PussBubbleInteraction.HeadBubblesContainer", new[] { typeof(BubbleCluster) } },
		{ "PussBubbleInteraction.LeftAnkleContainer", new[] { typeof(BubbleCluster) } },
		{ "PussBubbleInteraction.LeftHandContainer", new[] { typeof(BubbleCluster) } },
		{ "PussBubbleInteraction.LeftHipContainer", new[] { typeof(BubbleCluster) } },
		{ "PussBubbleInteraction.LeftShoulderContainer", new[] { typeof(BubbleCluster) } },
		{ "PussBubbleInteraction.RightAnkleContainer", new[] { typeof(BubbleCluster) } },
		{ "PussBubbleInteraction.RightHandContainer", new[] { typeof(BubbleCluster) } },
		{ "PussBubbleInteraction.RightHipContainer", new[] { typeof(BubbleCluster) } },
		{ "PussBubbleInteraction.RightShoulderContainer", new[] { typeof(BubbleCluster) } },
		{ "PussBubbleInteraction.TorsoBottomContainer", new[] { typeof(BubbleCluster) } },
		{ "PussBubbleInteraction.TorsoContainer", new[] { typeof(BubbleCluster) } },
		{ "PussGroomingEffects.environmentBubblesParticle", new[] { typeof(ParticleSystem) } },
		{ "PussGroomingEffects.useSpongeBubblesParticle", new[] { typeof(ParticleSystem) } },
		{ "PussGroomingEffects.waterRipple", new[] { typeof(ParticleSystem) } },
		{ "RateAppModal.modalPrefab", new[] { typeof(MessageBox) } },
		{ "ScaleTransition.sides", new[] { typeof(UISprite) } }, // each
		{ "ScratchableBonus.particle", new[] { typeof(ParticleSystem) } },
		{ "ScreenManager.InfoOverlayPrefab", new[] { typeof(InfoOverlay) } },
		{ "ScreenManager.TutorialGuideOverlayPrefab", new[] { typeof(TutorialGuideOverlay) } },
		{ "ScreenManager.WatchVideoPromptPrefab", new[] { typeof(PromptWatchVideo) } },
		{ "SignPostManager.bookTween", new[] { typeof(TweenScale) } },
		{ "SignPostManager.chestTween", new[] { typeof(TweenScale) } },
		{ "SignPostManager.dailyChallangeTween", new[] { typeof(TweenScale) } },
		{ "SignPostManager.defaultSignPostTween", new[] { typeof(TweenScale) } },
		{ "SignPostManager.gaugeGlowTween", new[] { typeof(TweenAlpha) } },
		{ "SignPostManager.gaugeTween", new[] { typeof(TweenScale) } },
		{ "SignPostManager.vendorScreenTween", new[] { typeof(TweenScale) } },
		{ "SimplePool.original", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } }, // default; see pooled
		{ "SoundManager.soundChannelPrefab", new[] { typeof(SoundChannel) } },
		{ "Space.matchedEffect", new[] { typeof(ParticleSystem) } },
		{ "StoreScreen.mainMenu", new[] { typeof(VendorButton) } }, // in children
		{ "SwitchToCloudSaveDialog.switchToCouldSaveDialogPrefab", new[] { typeof(MessageBox) } },
		{ "TimedQuestManager.timedQuestDatabasePrefab", new[] { typeof(TimedQuestDatabase) } },
		{ "TimedQuestMenu.questButtonPrefab", new[] { typeof(TimedQuestButton) } },
		{ "TimedQuestMenu.tutorialPanel", new[] { typeof(TweenAlpha) } },
		{ "Tutorial_Default.panel", new[] { typeof(UILabel), typeof(TweenAlpha) } },
		{ "Tutorial_Panels.panelList", new[] { typeof(UIWidget), typeof(TweenAlpha) } }, // each
		{ "VendorMenu.itemButtonPrefab", new[] { typeof(VendorItemButton) } },
		{ "WeatherController.FrostEffect", new[] { typeof(ParticleSystem) } }, // in children
		{ "WeatherController.RainEffect", new[] { typeof(ParticleSystem) } }, // in children
		{ "WeatherController.SnowEffect", new[] { typeof(ParticleSystem) } }, // in children
		{ "WeatherController.WindEffect", new[] { typeof(ParticleSystem) } }, // in children
	};

	// "<Class>.<field>" of a Component field: what its GameObject holds besides the field's own type.
	static readonly Dictionary<string, Type[]> beside = new Dictionary<string, Type[]>
	{
		{ "BaseCharacterGameUI.scoreParentWidget", new[] { typeof(TweenAlpha) } },
		{ "BookPage.GlowTile", new[] { typeof(ParticleSystem) } }, // in children
		{ "BubbleTriggerForwarder.target", new[] { typeof(Rigidbody), typeof(BoxCollider) } },
		{ "CharacterGame_AngryGame.spitSpawn", new[] { typeof(SimplePool) } },
		{ "CharacterGameUI_AngryGame.spitSpawn", new[] { typeof(SimplePool) } },
		{ "CharacterGameUI_FrogBalloon.goLabel", new[] { typeof(TweenAlpha), typeof(TweenScale) } },
		{ "CustomizationScreen.earlyPurchasePopUp", new[] { typeof(TweenAlpha) } },
		{ "DailyPrizeItem.revealItemNotWon", new[] { typeof(UISprite) } },
		{ "LevelMapScreen.scrollViewPanel", new[] { typeof(UIScrollView) } },
		{ "MagicMirrorGame.miniGameCountersPrefab", new[] { typeof(UITable) } },
		{ "ModelEventHandler.LightController", new[] { typeof(Light) } },
		{ "MysteryBoxWidget.lockedBoxSparkles", new[] { typeof(UIWidget) } },
		{ "MysteryBoxWidget.mysteryBoxItem", new[] { typeof(TweenScale), typeof(TweenPosition), typeof(TweenAlpha) } },
		{ "NGUISparkles.sparklePrefab", new[] { typeof(UITexture) } },
		{ "PussGroomingTutorial.ButtonHand", new[] { typeof(TweenPosition), typeof(UISprite) } },
		{ "ResultScreen.bottomLabel", new[] { typeof(TweenPosition) } },
		{ "ResultScreen.stickerRewardWidgetAlphaTween", new[] { typeof(UIWidget) } },
		{ "RevealTileController.DeselectButton", new[] { typeof(BoxCollider) } },
		{ "SkrekAngerMeter.slider", new[] { typeof(PropertyBinding) } },
		{ "SoundChannel.audioSource1", new[] { typeof(TweenVolume) } },
		{ "SoundChannel.audioSource2", new[] { typeof(TweenVolume) } },
		{ "SoundChannel.tweenVolume1", new[] { typeof(AudioSource) } },
		{ "SoundChannel.tweenVolume2", new[] { typeof(AudioSource) } },
		{ "StoreScreen.mainMenuScrollView", new[] { typeof(UIPanel) } },
		{ "Tutorial_FrogBalloon.swipeUpHand", new[] { typeof(TweenPosition), typeof(TweenAlpha) } },
	};

	// "<Class>.<field>" of a SimplePool field: what the pool's original (and so every object it makes) holds.
	static readonly Dictionary<string, Type[]> pooled = new Dictionary<string, Type[]>
	{
		{ "CharacterGame_Musicbox.addTimePool", new[] { typeof(NoteBehaviour), typeof(BoxCollider), typeof(Rigidbody) } },
		{ "CharacterGame_Musicbox.goldNotePool", new[] { typeof(NoteBehaviour), typeof(BoxCollider), typeof(Rigidbody) } },
		{ "CharacterGame_Musicbox.jumpNotePool", new[] { typeof(NoteBehaviour), typeof(BoxCollider), typeof(Rigidbody) } },
		{ "CharacterGame_Musicbox.notePool", new[] { typeof(NoteBehaviour), typeof(BoxCollider), typeof(Rigidbody) } },
		{ "CharacterGameUI_AngryGame.addXpPool", new[] { typeof(AngryButton) } },
		{ "CharacterGameUI_AngryGame.badLabelPool", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "CharacterGameUI_AngryGame.badParticlePool", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } },
		{ "CharacterGameUI_AngryGame.goldLabelPool", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "CharacterGameUI_AngryGame.goldParticlePool", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } },
		{ "CharacterGameUI_AngryGame.goldPool", new[] { typeof(AngryButton) } },
		{ "CharacterGameUI_AngryGame.goodParticlePool", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } },
		{ "CharacterGameUI_AngryGame.loseXpool", new[] { typeof(AngryButton) } },
		{ "CharacterGameUI_AngryGame.xpLabelPool", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "CharacterGameUI_FoodFall.AddXpParticles", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "CharacterGameUI_FoodFall.BadParticles", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } },
		{ "CharacterGameUI_FoodFall.GoodParticles", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } },
		{ "CharacterGameUI_FoodFall.LoseXpParticles", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "CharacterGameUI_FoodFall.TimeParticles", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "CharacterGameUI_FrogBalloon.badLabelParticle", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "CharacterGameUI_FrogBalloon.coinParticle", new[] { typeof(FadeScaleSprite), typeof(UISprite), typeof(TweenAlpha) } },
		{ "CharacterGameUI_FrogBalloon.goldLabelParticle", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "CharacterGameUI_FrogBalloon.timeFadedLabelPool", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "CharacterGameUI_FrogBalloon.timeParticlePool", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } },
		{ "CharacterGameUI_FrogBalloon.xpLabelParticle", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "CharacterGameUI_GetFit.badParticlePool", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } },
		{ "CharacterGameUI_GetFit.goldFadedLabelPool", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "CharacterGameUI_GetFit.goldParticlePool", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } },
		{ "CharacterGameUI_GetFit.goodParticlePool", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } },
		{ "CharacterGameUI_GetFit.movingLabelPool", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "CharacterGameUI_GetFit.timeFadedLabelPool", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "CharacterGameUI_GetFit.timeParticlePool", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } },
		{ "CharacterGameUI_PokeAngryGameTrigger.hitParticles", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } },
		{ "CharacterGameUI_ScratchItch.goldFadedLabel", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "CharacterGameUI_ScratchItch.scratchPool", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } },
		{ "CharacterGameUI_ScratchItch.xpFadedLabel", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "MagicMirrorGame.addGoldPool", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "MagicMirrorGame.addTimePool", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "MagicMirrorGame.addXpPool", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "PussGroomingXPEffects.textPool", new[] { typeof(MovingFadedLabel), typeof(UILabel), typeof(TweenAlpha) } },
		{ "SpitCreator", new[] { typeof(SpitDroplet), typeof(UISprite) } }, // the SimplePool beside each SpitCreator
	};
}
