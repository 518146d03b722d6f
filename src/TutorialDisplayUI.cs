/// <summary>
/// Which UI a tutorial step shows (tutorial config).
/// </summary>
public enum TutorialDisplayUI
{
	None,
	All,
	SwampShop,
	Custom,
	Energy,
	Food,
	Shop,
	EnergyPotion
}
