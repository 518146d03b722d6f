/*
 * Drives the end-of-minigame result screen. OnEnable resets the XP and gold counters, icons and
 * widgets. Once the transition-in completes, PlaySceneAnimations runs a fixed chain of coroutines:
 * it counts up XP with its onion, IAP and quest bonuses, then gold, awards a sticker capped per
 * day, and slides in the feedback label and the XP-boost purchase widget. Counting is done by
 * AddToCurrentValue, which walks a ResultValueAnimation's CurrentValue along its curve. All steps
 * read the static ResultScreenData, which test data can overwrite. Only after AddScore credits the
 * player does canSkip let ExitScreen leave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultScreen : ScreenBase
{
	[Header("Test Data")]
	public bool useTestData;
	/// <summary>
	/// Copied over the static ResultScreenData by SetupTestData at the start of
	/// PlaySceneAnimations, but only while useTestData is set.
	/// </summary>
	public FakeResultScreenData testData;

	[Header("Panel Positions")]
	public GameObject panelPositionTop;
	public GameObject panelPositionMiddle;
	public GameObject panelPositionBottom;
	
	[Header("Audio")]
	public AudioClip finishAddScoreSoundEffect;
	public AudioSource scoreAddEffectAudioSource;
	/// <summary>
	/// Indexed by the number of XP bonuses still to play, and the gold quest bonus uses index 2, so
	/// those paths need at least three clips.
	/// </summary>
	public List<AudioClip> bonusSoundEffects = new List<AudioClip>();

	[Header("Animation Control")]
	public XPAnimation xpAnimation;
	public GoldAnimation goldAnimation;

	[Header("IAP Widgets")]
	public TweenPosition IAPPointsBoostTweenPos;
	public GameObject iapPointsBoost;
	
	[Header("Misc")]
	public UISprite gameIconSprite;
	public UILabel bottomLabel;
	
	/// <summary>
	/// Gate for ExitScreen. OnEnable clears it and the end of PlaySceneAnimations sets it, so the
	/// screen can't be left while the rewards are still counting.
	/// </summary>
	public bool canSkip = false;


	//sticker widget
	public TweenAlpha stickerRewardWidgetAlphaTween;
	public UILabel numStickersLeftToCollect;
	public UILabel stickersLeftToCollectLabel;
	public UILabel collectStickerTomorrowLabel;

	public TweenScale stickerIconScaleTween;

	public ParticleSystem stickerRewardParitcleEffect;

	void Start()
	{
		// The listener is bound by method name, so OnPurchaseComplete must keep that exact name.
		MessageManager.RegisterListener(new Listener(MessageID.PurchaseCompleteEvent, gameObject, "OnPurchaseComplete"));
	}

	public void OnEnable()
	{
		// Cleared before the Player check, so even an early return leaves the screen unskippable.
		canSkip = false;

		if ( Player.Instance == null )
			return;

		xpAnimation.Reset();

		goldAnimation.Reset();

		stickerRewardWidgetAlphaTween.GetComponent<UIWidget>().alpha = 0f;

		// Parks the label below the view. ShowBottomLabel later tweens it up with its
		// TweenPosition.
		bottomLabel.transform.localPosition = new Vector3( 0f, -700f, 0f );

		// The boost offer is shown only while the XP boost hasn't been bought.
		NGUITools.SetActive( iapPointsBoost, !Player.Instance.ShrekXPBoostUnlock );

		// Playing, resetting and then disabling puts the slide tween at its start pose without
		// running it, so ShowIAPs can play it from there.
		IAPPointsBoostTweenPos.PlayForward();
		IAPPointsBoostTweenPos.ResetToBeginning();
		IAPPointsBoostTweenPos.enabled = false;
	}

	public override void OnTransitionIn()
	{
		// Asks listeners to settle the minigame's energy before the screen fades in from its start
		// state.
		Message msg = new Message( gameObject, MessageID.ProcessEnergyFromMiniGame );
		MessageManager.SendToListeners( msg );

		GetComponent<TweenAlpha>().ResetToBeginning();
		GetComponent<TweenAlpha>().PlayForward();

		base.OnTransitionIn();
	}

	public override void OnTransitionInComplete()
	{
		// Animations wait for the full transition-in, so counting never starts under the fade.
		StartCoroutine( PlaySceneAnimations() );
		
		base.OnTransitionInComplete();
	}
	
	public override void OnTransitionOut()
	{
		// Play reverse, reset, reverse again restarts the fade backward from its end, so it always
		// runs its full length. Completion is then scheduled after exactly that duration.
		GetComponent<TweenAlpha>().PlayReverse();
		GetComponent<TweenAlpha>().ResetToBeginning();
		GetComponent<TweenAlpha>().PlayReverse();
		
		Invoke( "OnTransitionOutComplete", GetComponent<TweenAlpha>().duration );
	}
	
	IEnumerator PlaySceneAnimations()
	{
		// Persistent flag recording that at least one game has been finished.
		PlayerPrefs.SetInt("HasEverAnyFinishedGame", 1 );
		
		if ( useTestData )
			SetupTestData();

		// Panels stay invisible until each counting step fades its own panel up. With no gold, the
		// gold panel is never shown.
		xpAnimation.HidePanel();
		goldAnimation.HidePanel();

		SetGameIcon();
		SetResultLabel();
		SetPanelsPosition();
		
		// Each step is awaited in turn, so gold only starts once every XP bonus has finished.
		yield return StartCoroutine( XpAddAnimation() );
		yield return StartCoroutine( FinishXpAnimation() );
		yield return StartCoroutine( GoldAddAnimation() );
		yield return StartCoroutine( FinishGoldAnimation() );

		yield return StartCoroutine( ShowStickerReward() );

		yield return StartCoroutine( ShowBottomLabel() );
		yield return StartCoroutine( ShowIAPs() );

		// The counters on screen are visual only. The player is credited from ResultScreenData
		// here, and the shown totals are never read back.
		AddScore();

		canSkip = true;
	}

	IEnumerator ShowIAPs()
	{
		if ( !Player.Instance.ShrekXPBoostUnlock )
			IAPPointsBoostTweenPos.PlayForward();
			
		// Waits the slide duration even when the boost is already owned and nothing plays.
		yield return new WaitForSeconds( IAPPointsBoostTweenPos.duration );
	}

	IEnumerator XpAddAnimation()
	{
		yield return new WaitForSeconds( 0.7f );
		xpAnimation.FadeUpPanel();

		int finalXP = 0;
		int gameXP = ResultScreenData.xp;
		// A fractional bonus, shown as a percentage: 0.5 displays as "+50%".
		float onionXpBonus = Player.Instance.BoostMultiplier;
		int questXpBonus = ResultScreenData.XPTimedQuestMultiplier;
		int IAPXpBonus = 0;

		if( Player.Instance.ShrekXPBoostUnlock )
		{
			IAPXpBonus = Mathf.RoundToInt( Player.Instance.IAPXPBoostMultiplier );
		}

		// With no game XP the panel has already started fading up, but no count and no bonuses
		// run.
		if ( gameXP == 0 )
			yield break;

		// Counts the bonuses that will apply. Each bonus decrements it before choosing its clip,
		// so with all three, onion plays clip 2, IAP plays clip 1 and quest plays clip 0; a lone
		// bonus always plays clip 0.
		int bonusEffectCount = 0;

		if ( onionXpBonus > 0 )
			bonusEffectCount++;

		if ( IAPXpBonus > 0 )
			bonusEffectCount++;

		if ( questXpBonus > 1 )
			bonusEffectCount++;

		// Start the animation..
		scoreAddEffectAudioSource.Play();
		// Spawns a shock-wave pulse every 0.7 seconds while the base XP counts, and stops once it
		// is done.
		InvokeRepeating( "AnimateShockWave", 0f, 0.7f );

		yield return StartCoroutine( AddToCurrentValue( xpAnimation, gameXP ) );
		finalXP = gameXP;

		CancelInvoke( "AnimateShockWave" );
		NGUITools.PlaySound( finishAddScoreSoundEffect );
		scoreAddEffectAudioSource.Stop();

		// Add onion boost
		if ( onionXpBonus > 0 )
		{
			xpAnimation.onionBoostIcon.transform.GetChild( 0 ).GetComponent<UILabel>().text = "+" + ( onionXpBonus * 100f ).ToString() + "%";

			yield return new WaitForSeconds( 0.7f );
			xpAnimation.HideIcon( xpAnimation.mainIcon );
			xpAnimation.ShowIcon( xpAnimation.onionBoostIcon );

			bonusEffectCount--;

			NGUITools.PlaySound( bonusSoundEffects[ bonusEffectCount ] );
			scoreAddEffectAudioSource.Play();

			// With BaseXPMultiplier 1 and an onion bonus of 0.5, 100 XP becomes RoundToInt(150) =
			// 150, so 50 is counted on.
			int onionXP = Mathf.RoundToInt( finalXP * ( Player.Instance.BaseXPMultiplier + onionXpBonus ) );
			yield return StartCoroutine( AddToCurrentValue( xpAnimation,  onionXP - finalXP ) );
			finalXP = onionXP;
			
			scoreAddEffectAudioSource.Stop();
			NGUITools.PlaySound( finishAddScoreSoundEffect );
			yield return new WaitForSeconds( 0.7f );
		}

		// Add IAP XP boost
		if ( IAPXpBonus > 0 )
		{
			xpAnimation.HideAllVisibleIcons();
			xpAnimation.ShowIcon( xpAnimation.IAPbonusIcon );
			
			bonusEffectCount--;

			NGUITools.PlaySound( bonusSoundEffects[ bonusEffectCount ] );
			scoreAddEffectAudioSource.Play();

			// Applied to the total that already includes onion: with a base of 1 and an IAP
			// multiplier of 2, 150 becomes 450 and 300 is counted on.
			int IAPXP = Mathf.RoundToInt( finalXP * ( Player.Instance.BaseXPMultiplier + IAPXpBonus ) );

			yield return StartCoroutine( AddToCurrentValue( xpAnimation, IAPXP - finalXP ) );
			finalXP = IAPXP;
			
			scoreAddEffectAudioSource.Stop();
			NGUITools.PlaySound( finishAddScoreSoundEffect );
			yield return new WaitForSeconds( 0.7f );
		}

		if ( questXpBonus > 1 ) 
		{
			xpAnimation.questBonusIcon.transform.GetChild( 0 ).GetComponent<UILabel>().text = "x" + questXpBonus.ToString();
			xpAnimation.HideAllVisibleIcons();
			xpAnimation.ShowIcon( xpAnimation.questBonusIcon );
			
			bonusEffectCount--;

			NGUITools.PlaySound( bonusSoundEffects[ bonusEffectCount ] );
			scoreAddEffectAudioSource.Play();

			// The quest multiplier scales the running total: 450 at x2 becomes 900.
			int questXP = finalXP * questXpBonus;

			yield return StartCoroutine( AddToCurrentValue( xpAnimation,  questXP - finalXP ) );
			finalXP = questXP;
		
			scoreAddEffectAudioSource.Stop();
			NGUITools.PlaySound( finishAddScoreSoundEffect );
		}
	}

	IEnumerator FinishXpAnimation()
	{
		// Spawns a copy under this screen, then reparents it onto the main icon at its origin so
		// the burst plays centered on the icon.
		xpAnimation.finishParticle = NGUITools.AddChild( gameObject , xpAnimation.finishParticle );
		xpAnimation.finishParticle.transform.parent = xpAnimation.mainIcon.transform;
		xpAnimation.finishParticle.transform.localPosition = Vector3.zero;
		xpAnimation.finishParticle.GetComponent<ParticleSystem>().Play();

		yield break;
	}

	/// <summary>
	/// Counts the gold up in the same way as the XP, with only a quest bonus on top.
	/// </summary>
	IEnumerator GoldAddAnimation()
	{

		// If no Gold - no show
		if ( !ResultScreenData.HasGold )
			yield break;

		goldAnimation.FadeUpPanel();

		int goldFinalValue = ResultScreenData.gold;

		int questGoldBonus = ResultScreenData.goldTimedQuestMultiplier;

		// Zero gold leaves the faded-up panel showing 0 and skips the quest bonus too.
		if ( goldFinalValue == 0 )
			yield break;
		
		scoreAddEffectAudioSource.Play();
		// Coins fly into the icon at the panel's configured interval until the count ends.
		InvokeRepeating( "AnimateCoin", 0f, goldAnimation.createCoinInteval );

		yield return StartCoroutine( AddToCurrentValue( goldAnimation, goldFinalValue ) );

		CancelInvoke( "AnimateCoin" );

		scoreAddEffectAudioSource.Stop();
		NGUITools.PlaySound( finishAddScoreSoundEffect );
		yield return new WaitForSeconds( 0.7f );

		if ( questGoldBonus > 1 )
		{
			goldAnimation.questBonusIcon.transform.GetChild( 0 ).GetComponent<UILabel>().text = "x" + questGoldBonus.ToString();
			goldAnimation.HideAllVisibleIcons();
			goldAnimation.ShowIcon( goldAnimation.questBonusIcon );

			NGUITools.PlaySound( bonusSoundEffects[ 2 ] );
			scoreAddEffectAudioSource.Play();

			// Adds gold × (multiplier − 1), so the total reaches gold × multiplier: 40 gold at x3
			// adds 80 and ends at 120.
			yield return StartCoroutine( AddToCurrentValue( goldAnimation, ResultScreenData.gold * ( questGoldBonus - 1 ) ) );

			scoreAddEffectAudioSource.Stop();
			NGUITools.PlaySound( finishAddScoreSoundEffect );
			yield return new WaitForSeconds( 0.7f );
		}
	}

	/// <summary>
	/// Punch-scales the gold icon with the panel's configured amount and time.
	/// </summary>
	public void AnimateCoinComplete()
	{
		iTween.PunchScale(goldAnimation.mainIcon,
		                  iTween.Hash( "amount", goldAnimation.punchEffectScale,
		            	"time", goldAnimation.punchEffectDuration));
	}

	IEnumerator FinishGoldAnimation()
	{
		goldAnimation.finishParticle = NGUITools.AddChild( gameObject , goldAnimation.finishParticle );
		goldAnimation.finishParticle.transform.parent = goldAnimation.mainIcon.transform;
		goldAnimation.finishParticle.transform.localPosition = Vector3.zero;
		goldAnimation.finishParticle.GetComponent<ParticleSystem>().Play();

		yield break;
	}
	
	/// <summary>
	/// Each frame samples the curve at 6 × elapsed / duration, scales it by valueToAdd, truncates
	/// to int, and applies only the change since the last frame. The loop ends once that sample
	/// reaches valueToAdd. It then snaps to originalValue + valueToAdd so the truncation leaves no
	/// drift. For 100 the duration is about 6.0 seconds, so the curve time runs at about one unit
	/// per second.
	/// </summary>
	IEnumerator AddToCurrentValue( ResultValueAnimation valueAnimation, int valueToAdd )
	{
		float evaluationDelta = 0f;
		float evaluationDuration = GetEvaluationTime( valueToAdd );
		int originalValue = valueAnimation.CurrentValue;

		int currentCount = 0;
		int lastCount = 0;
		int deltaCount = 0;

		while ( true )
		{
			evaluationDelta += Time.deltaTime;

			currentCount = (int)( valueToAdd * valueAnimation.animationCurve.Evaluate( evaluationDelta / evaluationDuration * 6 ) );
			deltaCount = currentCount - lastCount;
			lastCount = currentCount;

			valueAnimation.CurrentValue += deltaCount;

			if ( currentCount >= valueToAdd )
			{
				valueAnimation.CurrentValue = originalValue + valueToAdd;
				yield break;
			}

			yield return null;
		}
	}


	IEnumerator ShowStickerReward()
	{

		// HAX - do not enable stickers before level 4
		if(ResultScreenData.completion < 0.33f || Player.Instance.Level < 4)
			yield break; 

		int stickersToday = StickersToday;
		// A daily cap of zero or less means no cap.
		if ( stickersToday >= Player.Instance.MinigameStickerRewardMaxDaily && Player.Instance.MinigameStickerRewardMaxDaily > 0 )
			yield break;

		// The counter is bumped and saved before the sticker is granted.
		StickersToday = stickersToday + 1;
		
		Player.Instance.AddRandomStickers(1);

		// With a cap of 3 and this the second sticker today, 1 is left and the singular label is
		// used. At 0 left the count is hidden and the "tomorrow" label shows instead.
		int stickerLeft = Player.Instance.MinigameStickerRewardMaxDaily - StickersToday;

		NGUITools.SetActive( numStickersLeftToCollect.gameObject, Player.Instance.MinigameStickerRewardMaxDaily > 0 && stickerLeft > 0 );
		NGUITools.SetActive( stickersLeftToCollectLabel.gameObject, Player.Instance.MinigameStickerRewardMaxDaily > 0 && stickerLeft > 0 );

		numStickersLeftToCollect.text = stickerLeft.ToString();
		stickersLeftToCollectLabel.text = Localization.Get( stickerLeft > 1 ? "RESULT_SCREEN_STICKERS_LEFT" : "RESULT_SCREEN_STICKER_LEFT" );

		NGUITools.SetActive( collectStickerTomorrowLabel.gameObject, stickerLeft < 1 );

		// Play, reset, play restarts the fade from its beginning even if it last ran to the end.
		stickerRewardWidgetAlphaTween.PlayForward();
		stickerRewardWidgetAlphaTween.ResetToBeginning();
		stickerRewardWidgetAlphaTween.PlayForward();

		yield return new WaitForSeconds( stickerRewardWidgetAlphaTween.duration + 0.1f );

		stickerIconScaleTween.PlayForward();
		stickerIconScaleTween.ResetToBeginning();
		stickerIconScaleTween.PlayForward();

		// The splash fires partway through the icon's scale-up, at 60% of its duration.
		yield return new WaitForSeconds( stickerIconScaleTween.duration * 0.6f );

		SoundShot.PlaySoundShot( GameUISounds.SoundFXs.QuestParticleSplash );
		stickerRewardParitcleEffect.Play();
	}

	/// <summary>
	/// The count of stickers given today. The getter compares the stored date with the local date
	/// and, on a new day, zeroes the count before returning it. Reading it therefore writes prefs.
	/// The setter stamps today's date with each new count.
	/// </summary>
	int StickersToday
	{
		get
		{
			DateTime currentTime = DateTime.Now.Date;

			DateTime lastTimestamp;
			PlayerPrefsX.GetDateTime("MinigameStickersTodayLastData", out lastTimestamp);

			if ( currentTime.Date != lastTimestamp.Date )
			{
				PlayerPrefs.SetInt( "MinigameStickersToday", 0 );
				PlayerPrefsX.SetDateTime("MinigameStickersTodayLastData", currentTime );
			}


			return PlayerPrefs.GetInt( "MinigameStickersToday", 0 );
		}
		set
		{
			PlayerPrefs.SetInt( "MinigameStickersToday", value );
			PlayerPrefsX.SetDateTime("MinigameStickersTodayLastData", DateTime.Today );
		}
	}

	/// <summary>
	/// Waits only 0.2 seconds, so the IAP slide starts while the label is still moving.
	/// </summary>
	IEnumerator ShowBottomLabel()
	{
		bottomLabel.GetComponent<TweenPosition>().ResetToBeginning();
		bottomLabel.GetComponent<TweenPosition>().PlayForward();

		yield return new WaitForSeconds( 0.2f );
	}

	public void ExitScreen()
	{
		// Clicks are ignored until the whole reward sequence has finished.
		if ( !canSkip )
			return;

		// Make sure the character is back in Idle
		GameModule.Instance.CurrentCharacter.GetComponent<ModelEventHandler>().ForceIdleState();

		// Show ads
		AdManager.Instance.DisplayAd( AdvertLocation.CharacterMinigameFinish, false );

		// Only games with a real reward item announce completion, passing the item's id16.
		if ( ResultScreenData.miniGameItem.itemType != CONST.ITEMTYPE.NO_REWARD )
		{
			Message msg = new Message( gameObject, MessageID.OnFinishCharacterGame, ResultScreenData.miniGameItem.id16 );
			MessageManager.SendToListeners( msg );
		}

		ScreenManager.Instance.SetScreen( ScreenType.CharacterScreen, 0 );
	}

	/// <summary>
	/// Takes a pooled coin parented to the gold icon and places it at the spawn offset. It fades in
	/// while moving linearly to the icon's world position over the same duration. On arrival it
	/// calls FinishedMovement on the coin itself.
	/// </summary>
	void AnimateCoin()
	{
		GameObject coin = goldAnimation.pool.CreateObject( goldAnimation.mainIcon );
		coin.transform.localPosition = goldAnimation.createCoinOffset;
		coin.transform.localScale = new Vector3( 1f, 1f, 1f );

		TweenAlpha createCoinAlphaTween = coin.GetComponent<TweenAlpha>();
		createCoinAlphaTween.ResetToBeginning();
		createCoinAlphaTween.PlayForward();

		iTween.MoveTo(  coin,
		                iTween.Hash( "position", goldAnimation.mainIcon.transform.position,
		                        "islocal", false,
		            	            "time",  createCoinAlphaTween.duration,
		            	            "easetype", iTween.EaseType.linear,
		            	            "oncompletetarget", coin,
		            	            "oncomplete", "FinishedMovement" ));
	}

	/// <summary>
	/// Runs before any panel is faded up, so the repositioning is never seen.
	/// </summary>
	void SetPanelsPosition()
	{
		if ( ResultScreenData.HasGold )
		{
			xpAnimation.panel.transform.parent = panelPositionTop.transform;
			xpAnimation.panel.transform.localPosition = Vector3.zero;

			goldAnimation.panel.transform.parent = panelPositionBottom.transform;
			goldAnimation.panel.transform.localPosition = Vector3.zero;
		}
		else
		{
			xpAnimation.panel.transform.parent = panelPositionMiddle.transform;
			xpAnimation.panel.transform.localPosition = Vector3.zero;
		}
	}
	
	void AnimateShockWave()
	{
		// A pooled pulse from the XP icon that fades while iTween scales it to the configured
		// size.
		GameObject shockWave = xpAnimation.pool.CreateObject( xpAnimation.mainIcon );

		shockWave.GetComponent<TweenAlpha>().ResetToBeginning();
		shockWave.GetComponent<TweenAlpha>().PlayForward();

		iTween.ScaleTo(  shockWave,
		                iTween.Hash( "scale", xpAnimation.scaleEffectSize,
		            	"time",  xpAnimation.scaleEffectDuration ));

	}

	void SetGameIcon() 
	{
		// With no item, the sprite keeps whatever icon it last showed.
		if ( ResultScreenData.miniGameItem != null )
		{
			gameIconSprite.atlas = ResultScreenData.miniGameItem.iconAtlas;
			gameIconSprite.spriteName = ResultScreenData.miniGameItem.iconName;
		}

	}


	/// <summary>
	/// Grows with the log of the amount, so large totals take only a little longer: 100 takes about
	/// 6.0 seconds and 1000 about 9.0 seconds.
	/// </summary>
	float GetEvaluationTime( float totalValue )
	{
		return 1.3f * Mathf.Log( totalValue + 1 );
	}

	/// <summary>
	/// Chooses one of five feedback lines by completion band. From the 33–66% band upward it also
	/// marks this game's tutorial as played.
	/// </summary>
	void SetResultLabel()
	{
		float completion = ResultScreenData.completion;
		string feedback = string.Empty;

		if ( completion == 0 )
		{
			feedback =  Localization.Get("RESULT_SCREEN_FEEDBACK_1" );
			bottomLabel.text = feedback;
			return;
		}

		if ( completion > 0 && completion < 0.33f )
		{
			feedback =  Localization.Get("RESULT_SCREEN_FEEDBACK_2");
			bottomLabel.text = feedback;
			return;
		}

		if ( completion > 0.33 && completion < 0.66f )
		{
			feedback =  Localization.Get("RESULT_SCREEN_FEEDBACK_3");
			bottomLabel.text = feedback;
			SetTutorialAsPlayed();
			return;
		}

		if ( completion > 0.66 && completion < 0.99f )
		{
			feedback =  Localization.Get("RESULT_SCREEN_FEEDBACK_4");
			bottomLabel.text = feedback;
			SetTutorialAsPlayed();
			return;
		}

		if ( completion >= 1 )
		{
			feedback =  Localization.Get("RESULT_SCREEN_FEEDBACK_5");
			bottomLabel.text = feedback;
			SetTutorialAsPlayed();
			return;
		}
	}

	void SetTutorialAsPlayed()
	{
		// Keyed by the game type stored in ResultScreenData.
		Player.Instance.characterGameTutorialCompletedDict[ ResultScreenData.characterGameType ] = true;
	}

	/// <summary>
	/// Metrics get the raw XP, gold and gems. Player.AddXP and AddGold receive the quest
	/// multipliers as separate arguments, and gems are added without one.
	/// </summary>
	void AddScore()
	{
		Dictionary<string, string> trackingParams = new Dictionary<string, string>();
		trackingParams.Add( "Game", ResultScreenData.name );
		trackingParams.Add( "Character", GameModule.Instance.CurrentCharacter.GetCharacterType().ToString() );
		trackingParams.Add( "XP", ResultScreenData.xp.ToString() );
		trackingParams.Add( "Gold", ResultScreenData.gold.ToString() );
		trackingParams.Add( "Gems", ResultScreenData.gems.ToString() );
		MetricsManager.Instance.TrackEvent( MetricsManager.TrackingEvent.CharacterMiniGameResult, trackingParams, true );

		Player.Instance.AddXP( ResultScreenData.xp, ResultScreenData.XPTimedQuestMultiplier );
		Player.Instance.AddGold( ResultScreenData.gold, ResultScreenData.goldTimedQuestMultiplier );
		Player.Instance.AddGems( ResultScreenData.gems );
	}

	void SetupTestData()
	{
		// Overwrites the shared static data that every later step reads.
		ResultScreenData.name = testData.name;
		ResultScreenData.xp = testData.xp;
		ResultScreenData.gold = testData.gold;
		ResultScreenData.maxGold = testData.maxGold;
		ResultScreenData.gems = testData.gems;
		ResultScreenData.maxGems = testData.maxGems;
		ResultScreenData.score = testData.score;
		ResultScreenData.highScore = testData.highScore;
		ResultScreenData.newHighScore = testData.newHighScore;
		ResultScreenData.completion = testData.completion;
		ResultScreenData.VO = testData.VO;
		ResultScreenData.characterGameType = testData.characterGameType;
		ResultScreenData.miniGameItem = testData.miniGameItem;
		ResultScreenData.XPTimedQuestMultiplier = testData.XPTimedQuestMultiplier;
		ResultScreenData.goldTimedQuestMultiplier = testData.goldTimedQuestMultiplier;
	}

	/// <summary>
	/// Logs the click and starts the purchase. The result comes back through PurchaseCompleteEvent
	/// to OnPurchaseComplete.
	/// </summary>
	public void OnPurchaseShrekXPBonus()
	{
		int itemID = 42;
		BaseItem item = GameItemDatabase.FindByID( itemID );
		MetricsManager.Instance.TrackEvent( MetricsManager.TrackingEvent.IAPsDidClickPurchase, item.descriptionStrID );
		InAppPurchaseManager.Instance.InitiatePurchase( item );
	}

	void OnPurchaseComplete()
	{
		// Slides the offer away only once the boost is actually unlocked.
		if ( Player.Instance.ShrekXPBoostUnlock )
		{
			IAPPointsBoostTweenPos.PlayReverse();
		}
	}

	[System.Serializable]
	public class FakeResultScreenData 
	{
		public string name;
		public int xp;
		public int gold;
		public int maxGold;
		public int gems;
		public int maxGems;
		public int score;
		public int highScore;
		public bool newHighScore;
		public float completion;
		public AudioClip VO;
		public CharacterMiniGameScreen.CharacterGameType characterGameType;
		public BaseItem miniGameItem;
		public int XPTimedQuestMultiplier;
		public int goldTimedQuestMultiplier;
	}

	[System.Serializable]
	public class ResultValueAnimation
	{
		// Inspector
		public UIWidget panel;
		public UILabel label;
		public AnimationCurve animationCurve;
		public GameObject mainIcon;
		public GameObject IAPbonusIcon;
		public GameObject questBonusIcon;
		public GameObject finishParticle;
		public AudioClip addAudioEffect;
		public SimplePool pool;

		/// <summary>
		/// Filled by HideAllVisibleIcons, which appends on every call without clearing.
		/// </summary>
		protected List<GameObject> icons = new List<GameObject>();
		
		int currentValue;
		/// <summary>
		/// The setter also writes the number into the label, so every counting step is visible at
		/// once.
		/// </summary>
		public int CurrentValue
		{
			set
			{
				currentValue = value;
				label.text = CurrentValue.ToString();
			}
			get{ return currentValue; }
		}

		public void HidePanel()
		{
			panel.alpha = 0;
		}

		public void FadeUpPanel()
		{
			panel.GetComponent<TweenAlpha>().ResetToBeginning();
			panel.GetComponent<TweenAlpha>().PlayForward();
		}

		/// <summary>
		/// Fades out only the icons whose widget alpha is still above zero.
		/// </summary>
		public virtual void HideAllVisibleIcons()
		{
			icons.Add( mainIcon );
			icons.Add( IAPbonusIcon );
			icons.Add( questBonusIcon );

			foreach ( GameObject icon in icons )
			{
				if ( icon.GetComponent<UIWidget>().alpha > 0 )
				{
					HideIcon( icon );
				}
			}
		}

		public void HideIcon( GameObject iconToFade )
		{
			TweenAlpha fadeAlpha = iconToFade.GetComponent<TweenAlpha>();
			TweenScale fadeScale = iconToFade.GetComponent<TweenScale>();
			// Reverse, reset, reverse restarts the fade from fully visible. The scale tween runs
			// forward at the same time.
			fadeAlpha.PlayReverse();
			fadeAlpha.ResetToBeginning();
			fadeAlpha.PlayReverse();
			fadeScale.PlayForward();
		}

		public void ShowIcon( GameObject iconToFade )
		{
			// Activated first because ResetIcon leaves bonus icons inactive. Then it fades in with
			// a short scale and rotation shake.
			iconToFade.SetActive( true );
			TweenAlpha fadeAlpha = iconToFade.GetComponent<TweenAlpha>();
			fadeAlpha.ResetToBeginning();
			fadeAlpha.PlayForward();
			iTween.ShakeScale( iconToFade,  new Vector3{ x = 0.3f, y = 0.3f, z = 0.3f }, 0.2f );

			iTween.ShakeRotation( iconToFade, new Vector3{ x = 0f, y = 0f, z = 10f }, 0.2f );
		}

		public virtual void Reset()
		{
			CurrentValue = 0;
			panel.alpha = 0;

			// The main icon starts fully visible at its scale tween's start size. The bonus icons
			// start hidden and inactive.
			mainIcon.SetActive( true );
			mainIcon.GetComponent<UIWidget>().alpha = 1;
			mainIcon.transform.localScale = mainIcon.GetComponent<TweenScale>().from;

			ResetIcon( IAPbonusIcon );
			ResetIcon( questBonusIcon );
		}

		protected void ResetIcon( GameObject iconToReset )
		{
			// A null slot is skipped, so a panel can go without a bonus icon here.
			if ( iconToReset == null )
				return;

			iconToReset.GetComponent<UIWidget>().alpha = 0;
			iconToReset.SetActive( false );
			Vector3 originalScale = iconToReset.GetComponent<TweenScale>().from;
			iconToReset.transform.localScale = originalScale;
		}
	}

	[System.Serializable]
	public class XPAnimation: ResultValueAnimation
	{
		// Inspector
		public float scaleEffectDuration;
		public Vector3 scaleEffectSize;
		public GameObject onionBoostIcon;

		public override void HideAllVisibleIcons()
		{
			// Appended before the base icons, so the onion icon is also checked when hiding.
			icons.Add( onionBoostIcon );
			base.HideAllVisibleIcons();
		}

		public override void Reset()
		{
			base.Reset();
			ResetIcon( onionBoostIcon );
		}
	}

	[System.Serializable]
	public class GoldAnimation: ResultValueAnimation
	{
		// Inspector
		public float createCoinInteval;
		public Vector3 createCoinOffset;
		public Vector3 punchEffectScale;
		public float punchEffectDuration;
	}
}
