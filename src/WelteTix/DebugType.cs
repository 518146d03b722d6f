/*
 * Lists debug categories; Num comes last, so its value, 14, counts those before it.
 */
namespace WelteTix {
	public enum DebugType{
		General,
		Game,
		Animation,
		Audio,
		Advertising,
		Social,
		System,
		Metrics,
		Notifications,
		Singleton,
		UI,
		AssetBundles,
		IAP,
		Serialization,
		Num
	}
}
