using UnityEngine;
using System.Collections.Generic;
using System;
//-----------------------------------------------
//	AdManager: AdManager.cs
//	Brief: AdManager singleton class for showing in-game ads across all networks
//  Note, this is the script that handles configuration and queing up of ads 
//  dependent on game context.
//-----------------------------------------------
public class AdManager : Singleton<AdManager> {
	//===================================================
	//	Public Data Members
	//===================================================
	public AdManagerConfig adManagerConfig; //config asset with data about all the ads we can show
	// @brief: AdManager Instance 
	public new static AdManager Instance {
		get { return (AdManager)Singleton<AdManager>.mInstance; }
		set { Singleton<AdManager>.mInstance = value; }
	}
	//===================================================
	//	Private Data Members
	//===================================================
	//single instance of UI camera so we can enable/disable ad-triggered UI interactability
	private UICamera uiCamera; 
	
	//single instance of each of our advert components for use when checking things such as ad visibility
	private AdvertBase[] adAPIs = new AdvertBase[ 4 ]; 
	/// <summary>
	/// Start fills one entry for each location index 0 to 6. CanWatchYet and
	/// GetSecondsUntilCanWatch index it directly, so they throw KeyNotFoundException if called
	/// before Start or for a location outside that range.
	/// </summary>
	private Dictionary< AdvertLocation, DateTime > nextAdTimes = new Dictionary<AdvertLocation, DateTime>();
	//===================================================
	//	Get Methods
	//===================================================
	public AdvertBase GetAdBase( AdvertSource adSource )
	{
		return adAPIs [ (int)adSource ];
	}
	//=======================================
	//	Public Methods - MonoBehaviour
	//=======================================
	// @brief: Use this for initialization
	// @return: void
	private void Start()
	{
		int uiLayer = LayerMask.NameToLayer( "2D_UI" );
		Camera camera = NGUITools.FindCameraForLayer( uiLayer );
		uiCamera = camera.GetComponent< UICamera >();

		AdvertBase[] adComponents = gameObject.GetComponents< AdvertBase >();
		
		// A count mismatch is only logged; initialisation carries on with whatever components were
		// found.
		int numAdProviders = 3;
		
		if ( adComponents.Length != numAdProviders )
		{
			WelteTix.DebugLog.Error( "Ad source mismatch, please ensure any new advert API-base classes are added to the admanager component", WelteTix.DebugType.Advertising );
		}
		
		foreach ( AdvertBase adComponent in adComponents )
		{
			WelteTix.DebugLog.Info( "Init ad:" + adComponent.GetAdSource().ToString(), WelteTix.DebugType.Advertising );
			adComponent.Init();
			
			// Each component goes into the slot of its own ad source. A second component reporting
			// the same source replaces the first, and slots with no component stay null.
			adAPIs[ (int)adComponent.GetAdSource() ] = adComponent;
		}
		
		for ( int locationIndex = 0; locationIndex < (int)AdvertLocation.Num; locationIndex++ )
		{
			PrepareAdvert( (AdvertLocation)locationIndex );
		}

		// load any record of time when an ad can be displayed
		for(int i = 0; i < (int)AdvertLocation.Num; ++i)
		{
			string nextAdTimeRecord = PlayerPrefs.GetString( GetPlayerPrefsKey( (AdvertLocation)i ), string.Empty );
			DateTime nextAdTime = DateTime.Now; // direct access to DateTime variable without call to TryParse serves no purpose, just here to mute a warning
			// When the record is missing or unreadable, TryParse leaves nextAdTime at
			// DateTime.MinValue, so that location can be watched at once. SetWatched writes with
			// DateTime.ToString, and both calls use the current culture's format.
			DateTime.TryParse(nextAdTimeRecord, out nextAdTime);
			
			nextAdTimes.Add( (AdvertLocation)i, nextAdTime );
		}
	}

	private void OnEnable()
	{
		// After 2 seconds, this runs every 5 seconds and re-prepares any location whose providers
		// have nothing cached. OnDisable cancels it.
		InvokeRepeating("CheckForMoreAds", 2.0f, 5.0f);
	}

	private void OnDisable()
	{
		CancelInvoke("CheckForMoreAds");
	}
	
	
	// @brief: Allows the ad manager to determine which ad provider to use based on the location 's prioritised ad-provider list.
	// @param location: The game location where this ad is to be shown
	// @return: void
	private void PrepareAdvert( AdvertLocation location )
	{
		WelteTix.DebugLog.Info( "Preparing ad:" + location.ToString(), WelteTix.DebugType.Advertising );

		AdvertConfigData adConfigData = adManagerConfig.GetConfigData( location );
		
		//must be done before running checks and balances for displaying ads
		if ( Player.Instance.NoAdsUnlocked && !SystemModule.Instance.IsJailBrokenDevice && adConfigData.AdvertType != AdvertType.RewardVideo )
		{
			// Ad removal skips every type except reward videos. On a jailbroken device the
			// purchase is ignored and all types are still prepared.
			return;
		}

		// Every provider in the location's list prepares, not just the first, so DisplayAd can
		// fall back to whichever one has cached.
		foreach ( AdvertBase adAPI in adConfigData )
		{
			PrepareAdvert( adConfigData.AdvertType, location, adAPI );
		}
	}

	private void PrepareAdvert( AdvertType adType, AdvertLocation location, AdvertBase advertBase )
	{
		switch ( adType )
		{
			case AdvertType.StaticInterstitial:
				advertBase.PrepareStaticInterstitial( location );
				break;
			case AdvertType.VideoInterstitial:
				advertBase.PrepareVideoInterstitial( location );
				break;
			case AdvertType.RewardVideo:
				advertBase.PrepareRewardVideo( location );
				break;
			case AdvertType.Banner:
				advertBase.PrepareBanner( location );
				break;
			case AdvertType.OfferWall:
			default:
				Debug.LogWarning( "Unhandled ad type" );
				break;
		}
	}

	/// <summary>
	/// Displays an ad from an available ad source
	/// </summary>
	/// <param name="location">Location.</param>
	/// <param name="forceAd">If set to <c>true</c> force ad.</param>
	public void DisplayAd( AdvertLocation location, bool forceAd = false )
	{
		AdvertConfigData adConfigData = adManagerConfig.GetConfigData( location );
	
		// forceAd skips both the ad-removal check and GetShouldDisplay, but a cached ad is still
		// needed. The watch cooldown is not checked here; only CanDisplayAd checks it.
		if ( !forceAd )
		{
			//must be done before running checks and balances for displaying ads
			if ( !SystemModule.Instance.IsJailBrokenDevice && Player.Instance.NoAdsUnlocked && adConfigData.AdvertType != AdvertType.RewardVideo )
			{
				return;
			}
			
			bool rewardVideoOnly = true;
			if ( !adConfigData.GetShouldDisplay( Player.Instance.Level, rewardVideoOnly ) )
			{
				return;
			}			
		}

		MetricsManager.TrackingEvent trackingEvent = MetricsManager.TrackingEvent.Invalid;
		AdvertSource adSource = AdvertSource.None;
		// The first provider in config order with a cached ad is shown. If none is cached, nothing
		// is shown and trackingEvent stays Invalid.
		foreach ( AdvertBase adAPI in adConfigData )
		{
			if( GetIsCached( adConfigData.AdvertType, location, adAPI ) )
			{
				adSource = adAPI.GetAdSource();
				DisplayAd( adConfigData.AdvertType, location, adAPI, ref trackingEvent );
				break;
			}
		}

		// No analytics event is sent when nothing was shown or the type fell to the default case.
		if( trackingEvent != MetricsManager.TrackingEvent.Invalid )
		{
			Dictionary<string, string> dataDict = new Dictionary<string,string>();
			dataDict.Add( "AdNetwork", adSource.ToString() );
			dataDict.Add( "Location", adConfigData.Location.ToString() );
			MetricsManager.Instance.TrackEvent( trackingEvent, dataDict, true );
		}
	}

	private void DisplayAd( AdvertType adType, AdvertLocation location, AdvertBase adBase, ref MetricsManager.TrackingEvent trackingEvent )
	{
		switch ( adType )
		{
		case AdvertType.StaticInterstitial:
			trackingEvent = MetricsManager.TrackingEvent.DisplayAdStaticInterstial;
			adBase.ShowStaticInterstitial( location );
			break;
		case AdvertType.VideoInterstitial:
			trackingEvent = MetricsManager.TrackingEvent.DisplayAdVideo;
			adBase.ShowVideoInterstitial( location );
			break;
		case AdvertType.RewardVideo:
			trackingEvent = MetricsManager.TrackingEvent.DisplayAdRewardVideo;
			adBase.ShowRewardVideo( location );
			break;
		case AdvertType.Banner:
			trackingEvent = MetricsManager.TrackingEvent.DisplayAdBanner;
			adBase.ShowBanner( location );
			break;
		case AdvertType.OfferWall:
		default:
			Debug.LogWarning( "Unhandled ad type" );
			break;
		}
	}

	public bool CanDisplayAd( AdvertLocation location )
	{
		AdvertConfigData adConfigData = adManagerConfig.GetConfigData( location );

		if ( !CanWatchYet( adConfigData ) )
		{
			WelteTix.DebugLog.Info( "GetIsReady.Advert already watched recently: " + location.ToString() + " can watch again at: " + nextAdTimes[location].ToString(), WelteTix.DebugType.Advertising );
			return false;
		}
		
		bool rewardVideoOnly = false;
		if ( !adConfigData.GetShouldDisplay( Player.Instance.Level, rewardVideoOnly ) )
		{
			WelteTix.DebugLog.Info( "GetIsReady.GetShouldDisplay returned false: " + location.ToString(), WelteTix.DebugType.Advertising );

			return false;
		}	
		
		if( !GetIsCached( location ) )
		{
			WelteTix.DebugLog.Info( "GetIsReady.GetIsCached returned false: " + location.ToString(), WelteTix.DebugType.Advertising );

			return false;
		}		

		return true;
	}

	public bool GetIsCached( AdvertLocation location )
	{
		AdvertConfigData adConfigData = adManagerConfig.GetConfigData( location );

		foreach ( AdvertBase adAPI in adConfigData )
		{
			if( GetIsCached( adConfigData.AdvertType, location, adAPI ) )
			{
				WelteTix.DebugLog.Info( "GetIsReady.Advert is ready to display: " + adConfigData.AdvertType.ToString() + "/" + location.ToString() + "/" + adAPI.GetAdSource().ToString(), WelteTix.DebugType.Advertising );
				return true;
			}
		}
		
		return false;
	}
		
	private bool GetIsCached( AdvertType adType, AdvertLocation location, AdvertBase adBase )
	{
		bool isCached = false;

		switch ( adType )
		{
			case AdvertType.StaticInterstitial:
				isCached = adBase.IsReadyStaticInterstitial( location );
				break;
			case AdvertType.VideoInterstitial:
				isCached = adBase.IsReadyVideoInterstitial( location );
				break;
			case AdvertType.RewardVideo:
				isCached = adBase.IsReadyRewardVideo( location );
				break;
			case AdvertType.Banner:
				isCached = adBase.IsReadyBanner( location );
				break;
			case AdvertType.OfferWall:
			default:
				Debug.LogWarning( "Unhandled ad type" );
				break;
		}

		return isCached;
	}

	/// <summary>Updates the input.</summary>
	/// Pauses the game and disables the UI camera while any advert is visible.
	private void UpdateInput()
	{
		bool allowInput = true;

		//find any advert ui that we are displaying
		foreach(AdvertBase advertBase in adAPIs)
		{
			// Null slots are skipped. One visible provider is enough to pause the game and block
			// UI input.
			if(advertBase != null && advertBase.IsVisible() )
			{
				allowInput = false;
				break;
			}
		}
		
		// This is set every frame from the current state, so the pause lifts on the first frame
		// after the ad closes.
		GameModule.Instance.SetPause( !allowInput );
		
		// The camera is written only on a change because this runs every frame.
		if(uiCamera.enabled != allowInput)
		{
			uiCamera.enabled = allowInput;
		}
	}
	
	void Update()
	{
		UpdateInput();
	}
	
	//=======================================
	//	Private Methods
	//=======================================
	private void CheckForMoreAds()
	{
		for ( int locationIndex = 0; locationIndex < (int)AdvertLocation.Num; locationIndex++ )
		{
			AdvertLocation location = (AdvertLocation)locationIndex;
			if( !GetIsCached( location ) )
			{
				PrepareAdvert( location );
			}
		}
	}
	
	/// <summary>
	/// callback for when ad reward video has been loaded and is cached
	/// note, reward videos are designed to be long lived and reloaded/cached at start up whereas some other advert types
	/// should be reloaded and cached when used to avoid game stutters
	/// </summary>
	public void OnRewardVideoCached()
	{
		MessageManager.SendToListeners( 
			new Message( 
				gameObject, 
				MessageID.CachedVideosChanged
			)
		);
	}

	private string GetPlayerPrefsKey( AdvertLocation location )
	{
		return "NextAdPlayTime_" + location.ToString();
	}

	/// <summary>Reward hook for reward videos.</summary>
	public void DidDisplayAdRewardVideo( AdvertSource adSource, AdvertLocation location )
	{
		// Any other location is only logged. It still goes on to grant gold, using that location's
		// config.
		if( location != AdvertLocation.GetGems && location != AdvertLocation.ShopScreenGold )
		{
			Debug.LogError( "Unexpected location" );
		}

		AdvertConfigData adConfigData = adManagerConfig.GetConfigData( location );
		MessageID messageID = MessageID.DidReceiveGoldAdReward;
		
		if( location == AdvertLocation.GetGems)
		{
			messageID = MessageID.DidReceiveGemAdReward;
		}

		MessageManager.SendToListeners( 
		    new Message( 
				gameObject, 
				messageID,
				adConfigData.rewardAmount
			)
		);

		Dictionary<string, string> dataDict = new Dictionary<string,string>();
		dataDict.Add( "AdNetwork", adSource.ToString() );
		dataDict.Add( "Location", location.ToString() );
		MetricsManager.Instance.TrackEvent( MetricsManager.TrackingEvent.DidDisplayAdRewardVideo, dataDict, true );
		
		// The cooldown is stored in memory and in PlayerPrefs so it survives a restart.
		SetWatched( adConfigData );
		
		if( location == AdvertLocation.GetGems)
		{
			Player.Instance.AddGems( adConfigData.rewardAmount );
		} 
		else 
		{
			Player.Instance.AddGold( adConfigData.rewardAmount, 1 );
		}
		
		// Sent after the reward is granted, with the same message OnRewardVideoCached sends.
		MessageManager.SendToListeners( 
			new Message( 
				gameObject, 
				MessageID.CachedVideosChanged
			)
		);
	}
	
	private void SetWatched( AdvertConfigData adConfig )
	{
		// The cooldown is in minutes. With TimeFrequency 30 and a watch at 14:00, the next time is
		// 14:30, and CanWatchYet stays false until strictly after 14:30.
		DateTime nextAdTime = DateTime.Now.AddMinutes( adConfig.TimeFrequency );
		nextAdTimes[ adConfig.Location ] = nextAdTime;
		
		PlayerPrefs.SetString( GetPlayerPrefsKey( adConfig.Location ), nextAdTime.ToString() );
	}
	
	private bool CanWatchYet( AdvertConfigData adConfig )
	{
		return DateTime.Now > nextAdTimes[ adConfig.Location ];
	}
	
	public TimeSpan GetSecondsUntilCanWatch( AdvertLocation adLocation )
	{
		if( adLocation != AdvertLocation.GetGems && adLocation != AdvertLocation.ShopScreenGold )
		{
			WelteTix.DebugLog.Error( "Un supported ad location", WelteTix.DebugType.General );
			// Unsupported locations and an elapsed cooldown both return a zero span.
			return new TimeSpan( 0 );
		}
		
		if( nextAdTimes[ adLocation ] > DateTime.Now )
		{
			return nextAdTimes[ adLocation ] - DateTime.Now;
		}
		
		return new TimeSpan( 0 );
	}

	// @brief: callback to track successful ad fetch and display action
	// @return: void
	public void DidDisplayStaticInterstitial( AdvertSource adSource, string location )
	{
		Dictionary<string, string> dataDict = new Dictionary<string,string>();
		dataDict.Add( "AdNetwork", adSource.ToString() );
		dataDict.Add( "Location", location );
		MetricsManager.Instance.TrackEvent( MetricsManager.TrackingEvent.DidDisplayAdStaticInterstitial, dataDict, true );
	}

	public void DidClickStaticInterstitial( AdvertSource adSource, string location )
	{
		Dictionary<string, string> dataDict = new Dictionary<string,string>();
		dataDict.Add( "AdNetwork", adSource.ToString() );
		dataDict.Add( "Location", location );
		MetricsManager.Instance.TrackEvent( MetricsManager.TrackingEvent.DidClickStaticInterstitial, dataDict, true );
	}
	
	public void DidClickRewardedVideo( AdvertSource adSource, string location )
	{
		Dictionary<string, string> dataDict = new Dictionary<string,string>();
		dataDict.Add( "AdNetwork", adSource.ToString() );
		dataDict.Add( "Location", location );
		MetricsManager.Instance.TrackEvent( MetricsManager.TrackingEvent.DidClickVideoRewardVideo, dataDict, true );
	}
}
