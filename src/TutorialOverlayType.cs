/// <summary>
/// Guide overlay a tutorial step points at (tutorial config).
/// </summary>
public enum TutorialOverlayType
{
	None,
	TapFoodButton,
	TapCustomButton,
	TapEnergyButton,
	TapEnergyPotionButton,
	TapSleepButton,
	TapShrekSleeping,
	TapLowerBody,
	TapUpperBody,
	TapHead,
	TapMouth,
	TapCloseButton,
	TapShopButton,
	BuyItemInTheShop,
	DragItemIntoMouth,
	TickleCharacter
}
