/*
 * Rotates timed store specials. A saved index into presentOrder picks the current special, and its
 * expiry time is stored in player prefs so a deal survives restarts. Start restores the saved deal
 * or picks a new one. While the component is enabled, CheckExpired runs every second: it hides a
 * deal once it expires and picks the next one after a further newDealPeriod. Only specials that
 * suit the player's state are picked, and ShowSpecial broadcasts which offer to display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialVariables
{
	/// <summary>
	/// Length of a deal in seconds, 1800 by default.
	/// </summary>
	public float duration = (30 * 60); //30 min default
}

public class Specials : MonoBehaviour
{
	[System.NonSerialized]
	private static System.DateTime expireTime;
	/// <summary>
	/// Seconds after a deal expires before the next one may start; debug builds use 60.
	/// </summary>
	private int newDealPeriod = 8 * ( 60 * 60 ); //every 8 hours

	public UILabel timeLeftLabel;

	public GameObject donkeySuperDealIcon;
	public GameObject boosterPackIcon;
	public GameObject gemSave150Icon;
	public GameObject gemSave650Icon;
	public GameObject gemSave4000Icon;
	public GameObject donkeySaveIcon;
	public GameObject pussSaveIcon;
	public GameObject buddyPackSaveIcon;

	/// <summary>
	/// Indexed by (int)CurrentSpecial, so every special's enum value must be below the eight
	/// entries Start adds.
	/// </summary>
	private List<SpecialVariables> specialVariables = new List<SpecialVariables>();

	private int itemIDGemSave150 = 101;
	private int itemIDGemSave650 = 102;
	private int itemIDGemSave4000 = 103;
	private int itemIDDonkeySave = 124;
	private int itemIDPussSave = 125;
	private int itemIDBuddyPackSpecial = 127;

	public TweenPosition tweenPanelPosition;

	/// <summary>
	/// Index into presentOrder, saved under "SpecialsDealCount"; -1 means nothing was saved.
	/// </summary>
	public int specialCount;

	private bool expired = true;
	private string specialExpireTimeStr = "specialExpireTime";
	private List<SpecialType> availableSpecials = new List<SpecialType>();

	public List<SpecialType> presentOrder;

	/// <summary>
	/// Cleared on each new deal so the automatic popup shows once per deal.
	/// </summary>
	private bool didDisplayCurrentSpecial = false;

	/// <summary>
	/// Counts OnEnable calls; the automatic popup is skipped on the first one.
	/// </summary>
	private int enableCount;

	void Start()
	{
		if( Debug.isDebugBuild )
		{
			newDealPeriod = 1 * 60;     //every min
		}

		for( int i = 0; i < 8; i++ )
		{
			SpecialVariables v = new SpecialVariables();
			if( Debug.isDebugBuild )
			{
				v.duration = 0.5f * ( 60 );  //0.5 minutes
			}
			specialVariables.Add( v );
		}


		MessageManager.RegisterListener( new Listener( MessageID.PurchaseCompleteEvent, gameObject, "OnPurchaseComplete" ) );
		tweenPanelPosition.ResetToBeginning();
		tweenPanelPosition.enabled = false;

		specialCount = PlayerPrefs.GetInt( "SpecialsDealCount", -1 );

		// With no saved index, SetNewDeal advances from -1, so the search starts at
		// presentOrder[0], since (-1 + 1) % count = 0.
		if( specialCount == -1 )
		{
			SetNewDeal();
		}
		else
		{
			RestoreDeal();
		}
	}

	/// <summary>
	/// A negative duration means the special's full duration; RestoreDeal passes the remaining time
	/// instead.
	/// </summary>
	void SetDeal( float duration = -1 )
	{
		EnableIcon( CurrentSpecial );
		if( duration < 0 )
		{
			duration = specialVariables[ (int)( CurrentSpecial ) ].duration;
		}
		expireTime = System.DateTime.Now.AddSeconds( (double)duration );

		PlayerPrefs.SetInt( "SpecialsDealCount", specialCount );
		PlayerPrefsX.SetDateTime( specialExpireTimeStr, expireTime );

		expired = false;

		tweenPanelPosition.PlayForward();
		tweenPanelPosition.ResetToBeginning();
		tweenPanelPosition.PlayForward();
	}

	System.DateTime NextSpecialDateTime
	{
		//The next special should start at the END of the first duration
		//ex: special 1 starts at start of day, ends at start + 8 hrs = end of day
		//    special 2 starts at end of day, and is 8 hrs from that point
		get
		{
			return ( expireTime.AddSeconds( newDealPeriod ) );
		}
	}

	SpecialType CurrentSpecial
	{
		get
		{
			// The index must be inside presentOrder, or the list lookup throws.
			return presentOrder[ specialCount ];
		}
	}

	void RestoreDeal()
	{
		PlayerPrefsX.GetDateTime( specialExpireTimeStr, out expireTime );

		//if the next special has passed, get a new one
		if( System.DateTime.Now > NextSpecialDateTime )
		{
			SetNewDeal();
		}
		else if( System.DateTime.Now > expireTime )
		{
			//tween ahead
			tweenPanelPosition.PlayForward();
			tweenPanelPosition.ResetToBeginning();
			tweenPanelPosition.enabled = false;
			expired = true;
		}
		else
		{
			float duration = (float)( expireTime.Subtract( System.DateTime.Now ).TotalSeconds );
			// The remaining time is capped at the full duration; for example, 600 s left on a 1800
			// s special resumes for 600 s.
			duration = Mathf.Clamp( duration, 0, specialVariables[ (int)( CurrentSpecial ) ].duration );

			SetDeal( duration );
		}
	}

	float PlayerProgress
	{
		get
		{
			return ( Player.Instance._XPThisLevel + Player.Instance.Level );
		}
	}

	public bool SpecialsUnlocked
	{
		get
		{
			// For example, level 4 with _XPThisLevel 0.6 gives 4.6, which unlocks specials; level
			// 4 with 0.4 gives 4.4, which does not.
			return PlayerProgress > 4.5f;
		}
	}

	void UpdateAvailableDeals()
	{
		// The list stays empty when the store isn't initialised or specials are locked, and
		// SetNewDeal then picks nothing. DonkeySuperDeal is never added here.
		availableSpecials.Clear();

		if( Unibiller.Initialised == false )
		{
			return;
		}

		if( SpecialsUnlocked == false )
		{
			return;
		}

		bool donkeyLocked = !Player.Instance.IsCharacterAvailable( CharacterType.Donkey );
		bool pussLocked = !Player.Instance.IsCharacterAvailable( CharacterType.Puss );

		if( donkeyLocked )
		{
			availableSpecials.Add( SpecialType.DonkeySave );
		}

		if( pussLocked )
		{
			availableSpecials.Add( SpecialType.PussSave );
		}

		if( pussLocked && donkeyLocked )
		{
			availableSpecials.Add( SpecialType.BuddyPackSpecial );
		}

		bool noXPBoost = !Player.Instance.DoubleCoinReward && !Player.Instance.ShrekXPBoostUnlock;
		if( noXPBoost )
		{
			availableSpecials.Add( SpecialType.BoosterPack );
		}

		// Below 25 gems all three gem offers become available together.
		if( Player.Instance._Gems < 25 )
		{
			availableSpecials.Add( SpecialType.GemsSave150 );
			availableSpecials.Add( SpecialType.GemsSave650 );
			availableSpecials.Add( SpecialType.GemsSave4000 );
		}
	}

	private void OnEnable()
	{
		CharacterScreen mainScreen = NGUITools.FindInParents<CharacterScreen>( gameObject );

		if( didDisplayCurrentSpecial == false &&
		   mainScreen != null &&
		   enableCount >= 1 &&
		   SpecialsUnlocked &&
		   mainScreen.IsShowingTimedQuestPanel == false &&
		   StoryBookDataManager.Instance.AreThereAnyUndisplayedTilesForRevealSequence() == false &&
		   mainScreen.IsDisplayingOrPendingOnionBoost() == false
		  )
		{
			// The automatic popup waits 0.5 s and needs an unshown deal, a CharacterScreen parent
			// with no timed quest, reveal tiles or boost pending, and a second or later enable.
			Invoke( "ShowSpecial", 0.5f );
		}

		// The first check runs after 4 s and then every second; OnDisable cancels it, so enabling
		// again doesn't stack repeats.
		InvokeRepeating( "CheckExpired", 4, 1 );
		++enableCount;
	}

	private void OnDisable()
	{
		CancelInvoke( "CheckExpired" );
	}

	void ShowSpecial()
	{
		if( CurrentSpecial == SpecialType.Invalid )
		{
			return;
		}
		// An invalid or expired special returns before didDisplayCurrentSpecial is set, so the
		// popup can still show later.
		if( expired )
		{
			return;
		}

		didDisplayCurrentSpecial = true;
		switch( CurrentSpecial )
		{
			case SpecialType.DonkeySuperDeal:
				MessageManager.SendToListeners( new Message( gameObject, MessageID.OnShowDonkeySuperDeal ) );
				break;

			case SpecialType.GemsSave150:
				MessageManager.SendToListeners( new Message( gameObject, MessageID.OnShowItemSaveSpecial, itemIDGemSave150 ) );
				break;

			case SpecialType.GemsSave650:
				MessageManager.SendToListeners( new Message( gameObject, MessageID.OnShowItemSaveSpecial, itemIDGemSave650 ) );
				break;

			case SpecialType.GemsSave4000:
				MessageManager.SendToListeners( new Message( gameObject, MessageID.OnShowItemSaveSpecial, itemIDGemSave4000 ) );
				break;

			case SpecialType.DonkeySave:
				MessageManager.SendToListeners( new Message( gameObject, MessageID.OnShowItemSaveSpecial, itemIDDonkeySave ) );
				break;

			case SpecialType.PussSave:
				MessageManager.SendToListeners( new Message( gameObject, MessageID.OnShowItemSaveSpecial, itemIDPussSave ) );
				break;

			case SpecialType.BuddyPackSpecial:
				MessageManager.SendToListeners( new Message( gameObject, MessageID.OnShowItemSaveSpecial, itemIDBuddyPackSpecial ) );
				break;

			case SpecialType.BoosterPack:
				MessageManager.SendToListeners( new Message( gameObject, MessageID.OnShowBoosterPackSpecial ) );
				break;

			default:

				Debug.LogError( "Unhandled special type" );
				break;
		}
	}

	public void OnClickSpecial()
	{
		MetricsManager.Instance.TrackEvent( MetricsManager.TrackingEvent.OnClickSpecial, CurrentSpecial.ToString() );
		ShowSpecial();
	}

	void Update()
	{
		timeLeftLabel.text = TimeLeft;
	}

	public static string TimeLeft
	{
		get
		{
			// For example, 125.7 s left gives "02:05"; minutes are not wrapped, so 90 minutes
			// gives "90:00", and a negative span gives "00:00".
			System.TimeSpan span = expireTime.Subtract( System.DateTime.Now );
			float totalSeconds = (float)span.TotalSeconds;
			if( totalSeconds < 0 )
			{
				return "00:00";
			}

			int minutes = (int)( totalSeconds / 60 );
			int seconds = (int)totalSeconds % 60;
			return System.String.Format( "{0:00}:{1:00}", minutes, seconds );
		}
	}

	public static string TimeLeftDesc
	{
		get
		{
			return Localization.Get( "UI_DAILY_CHALLENGE_TIME_LEFT" ) + " " + TimeLeft;
		}
	}

	void CheckExpired()
	{
		// The expired flag makes ExpireDeal run once per deal, not every second.
		if( System.DateTime.Now > expireTime )
		{
			if( expired == false )
			{
				expired = true;
				ExpireDeal();
			}
		}

		if( System.DateTime.Now > NextSpecialDateTime )
		{
			// A new deal starts only after the current one expired. If SetNewDeal finds nothing,
			// it is tried again on the next check.
			if( expired )
				SetNewDeal();
		}
	}

	void OnPurchaseComplete()
	{
		// Ends the deal now and saves it, so the next deal comes one newDealPeriod after the
		// purchase; unlike ExpireDeal, no OnSpecialExpired message is sent.
		expired = true;
		expireTime = System.DateTime.Now;
		PlayerPrefsX.SetDateTime( specialExpireTimeStr, expireTime );
		HideSpecial();
	}

	void ExpireDeal()
	{
		HideSpecial();
		MessageManager.SendToListeners( new Message( gameObject, MessageID.OnSpecialExpired ) );
	}

	bool SetNewDeal()
	{
		UpdateAvailableDeals();     //call this before incrementing special counts

		if( availableSpecials.Count == 0 )      //bail
		{
			return false;
		}

		int attempts = 0;

		// Moves cyclically through presentOrder until it finds an available special, giving up
		// after 100 extra steps. For example, with 5 entries, index 4 wraps to 0.
		specialCount = ( specialCount + 1 ) % presentOrder.Count;

		while( availableSpecials.Contains( CurrentSpecial ) == false )
		{
			attempts++;
			if( attempts > 100 )
			{
				return false;   //give up!
			}

			specialCount = ( specialCount + 1 ) % presentOrder.Count;
		}

		PlayerPrefs.SetInt( "SpecialsDealCount", specialCount );

		SetDeal();

		didDisplayCurrentSpecial = false;

		return true;
	}

	void EnableIcon( SpecialType specialType )
	{
		// Exactly the icon that matches the type is shown; any other type, including Invalid,
		// hides them all.
		NGUITools.SetActive( donkeySuperDealIcon, specialType == SpecialType.DonkeySuperDeal );
		NGUITools.SetActive( boosterPackIcon, specialType == SpecialType.BoosterPack );
		NGUITools.SetActive( gemSave150Icon,  specialType == SpecialType.GemsSave150 );
		NGUITools.SetActive( gemSave650Icon,  specialType == SpecialType.GemsSave650 );
		NGUITools.SetActive( gemSave4000Icon, specialType == SpecialType.GemsSave4000 );
		NGUITools.SetActive( donkeySaveIcon, specialType == SpecialType.DonkeySave );
		NGUITools.SetActive( pussSaveIcon, specialType == SpecialType.PussSave );
		NGUITools.SetActive( buddyPackSaveIcon, specialType == SpecialType.BuddyPackSpecial );
	}

	void HideSpecial()
	{
		// Restarts the panel tween in reverse from its start.
		tweenPanelPosition.PlayReverse();
		tweenPanelPosition.ResetToBeginning();
		tweenPanelPosition.PlayReverse();
	}
}
