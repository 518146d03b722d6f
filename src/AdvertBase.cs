using UnityEngine;

/// <summary>
/// Base of the ad-network adapters that sit on the AdManager object. AdManager calls every ad
/// family through this class; a family that a network does not serve keeps the defaults here:
/// nothing to prepare or show, and never ready.
/// </summary>
public abstract class AdvertBase : MonoBehaviour
{
	public abstract AdvertSource GetAdSource();
	public abstract void Init();
	public abstract bool IsVisible();

	#region StaticInterstitial
	public virtual void ShowStaticInterstitial(AdvertLocation location) { }
	public virtual void PrepareStaticInterstitial(AdvertLocation location) { }
	public virtual bool IsReadyStaticInterstitial(AdvertLocation location) { return false; }
	#endregion

	#region RewardVideo
	public virtual void ShowRewardVideo(AdvertLocation location) { }
	public virtual void PrepareRewardVideo(AdvertLocation location) { }
	public virtual bool IsReadyRewardVideo(AdvertLocation location) { return false; }
	#endregion

	#region Banner
	public virtual void ShowBanner(AdvertLocation location) { }
	public virtual void PrepareBanner(AdvertLocation location) { }
	public virtual bool IsReadyBanner(AdvertLocation location) { return false; }
	#endregion

	#region VideoInterstitial
	public virtual void ShowVideoInterstitial(AdvertLocation location) { }
	public virtual void PrepareVideoInterstitial(AdvertLocation location) { }
	public virtual bool IsReadyVideoInterstitial(AdvertLocation location) { return false; }
	#endregion
}
