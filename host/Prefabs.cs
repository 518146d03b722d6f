// What the prefabs and objects behind the game's GameObject fields hold: the components the code takes from them.
using System;
using System.Collections.Generic;
using UnityEngine;

static partial class Inspector
{
	// "<Class>.<field>" of a GameObject field (or of each element of a GameObject[] / List<GameObject>). Inherited fields whose
	// content depends on the subclass may be keyed by the subclass instead.
	static readonly Dictionary<string, Type[]> parts = new Dictionary<string, Type[]>
	{
		{ "AngryButton.glow", new[] { typeof(UITexture) } },
		{ "BaseCharacterGameUI.miniGameCounterPrefab", new[] { typeof(MiniGameCounters), typeof(UITable) } }, // child 0 holds the UITable
		{ "CharacterGameUI_FrogBalloon.balloonCounterWIdget", new[] { typeof(UIWidget) } },
		{ "CharacterGameUI_GetFit.negativeParticle", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } }, // becomes badParticlePool.original
		{ "CharacterGameUI_GetFit.positiveParticle", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } }, // becomes goodParticlePool.original
		{ "CharacterGameUI_ScratchItch.nBugsWidget", new[] { typeof(UIWidget) } },
		{ "CharacterScreen.boostXpInfo", new[] { typeof(XpBoostStatus), typeof(SoundShot) } },
		{ "CharacterScreen.boostXPprefab", new[] { typeof(XpBoostOverlay), typeof(SoundShot) } },
		{ "DailyPrizeScreen.prizeItemPrefab", new[] { typeof(DailyPrizeItem) } },
		{ "Event_FionasFavor_Shrek.transitionPrefab", new[] { typeof(NewScaleTransition) } },
		{ "FacebookFriends.friendPrefab", new[] { typeof(Friend) } },
		{ "LevelMapScreen.characterPin", new[] { typeof(TweenScale) } },
		{ "LevelMapScreen.levelMapIconPrefab", new[] { typeof(LevelMapIcon) } },
		{ "LevelMapWidget.RejectXpEffectParticles", new[] { typeof(ParticleSystem) } }, // in children
		{ "LevelMapWidget.XpEffectParticles", new[] { typeof(ParticleSystem) } }, // in children
		{ "MessageBoxBase.MessageBoxPrefab", new[] { typeof(MessageBox) } },
		{ "ModelEventHandler.MouthNode", new[] { typeof(MouthDropSurface), typeof(BoxCollider) } }, // the drop surface for food
		{ "ModelEventHandler.PotionParticles", new[] { typeof(SoundShot), typeof(ParticleSystem) } }, // in children
		{ "MysteryBoxWidget.LockedBoxLockIcon", new[] { typeof(Rigidbody2D) } },
		{ "NewScaleTransition.blackBG", new[] { typeof(MeshRenderer) } },
		{ "NewScaleTransition.center", new[] { typeof(MeshRenderer) } },
		{ "ScratchableBonus.particle", new[] { typeof(ParticleSystem) } },
		{ "ScreenManager.TutorialGuideOverlayPrefab", new[] { typeof(TutorialGuideOverlay) } },
		{ "SignPostManager.bookTween", new[] { typeof(TweenScale) } },
		{ "SignPostManager.chestTween", new[] { typeof(TweenScale) } },
		{ "SignPostManager.dailyChallangeTween", new[] { typeof(TweenScale) } },
		{ "SignPostManager.defaultSignPostTween", new[] { typeof(TweenScale) } },
		{ "SignPostManager.gaugeGlowTween", new[] { typeof(TweenAlpha) } },
		{ "SignPostManager.gaugeTween", new[] { typeof(TweenScale) } },
		{ "SignPostManager.vendorScreenTween", new[] { typeof(TweenScale) } },
		{ "SimplePool.original", new[] { typeof(PoolableParticle), typeof(ParticleSystem) } }, // default; see pooled
		{ "Space.matchedEffect", new[] { typeof(ParticleSystem) } },
	};

	// "<Class>.<field>" of a Component field: what its GameObject holds besides the field's own type.
	static readonly Dictionary<string, Type[]> beside = new Dictionary<string, Type[]>
	{
		{ "BaseCharacterGameUI.scoreParentWidget", new[] { typeof(TweenAlpha) } },
		{ "BookPage.GlowTile", new[] { typeof(ParticleSystem) } }, // in children
		{ "CharacterGame_AngryGame.spitSpawn", new[] { typeof(SimplePool) } },
		{ "CharacterGameUI_AngryGame.spitSpawn", new[] { typeof(SimplePool) } },
		{ "CharacterGameUI_FrogBalloon.goLabel", new[] { typeof(TweenAlpha), typeof(TweenScale) } },
		{ "DailyPrizeItem.revealItemNotWon", new[] { typeof(UISprite) } },
		{ "LevelMapScreen.scrollViewPanel", new[] { typeof(UIScrollView) } },
		{ "ModelEventHandler.LightController", new[] { typeof(Light) } },
		{ "MysteryBoxWidget.lockedBoxSparkles", new[] { typeof(UIWidget) } },
		{ "MysteryBoxWidget.mysteryBoxItem", new[] { typeof(TweenScale), typeof(TweenPosition), typeof(TweenAlpha) } },
		{ "NGUISparkles.sparklePrefab", new[] { typeof(UITexture) } },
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
	};
}
