/// <summary>
/// Ad network, indexes AdManager's API slots.
/// </summary>
public enum AdvertSource
{
	Flurry = 0,
	Vungle = 1,
	Chartboost = 2,
	None = 3
}
