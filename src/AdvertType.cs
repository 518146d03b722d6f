/// <summary>
/// Ad format.
/// </summary>
public enum AdvertType
{
	RewardVideo,
	StaticInterstitial,
	VideoInterstitial,
	Banner,
	OfferWall
}
