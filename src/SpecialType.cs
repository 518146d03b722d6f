/// <summary>
/// Timed deals; the eight specials index their durations.
/// </summary>
public enum SpecialType
{
	DonkeySave = 0,
	PussSave = 1,
	BuddyPackSpecial = 2,
	BoosterPack = 3,
	GemsSave150 = 4,
	GemsSave650 = 5,
	GemsSave4000 = 6,
	DonkeySuperDeal = 7,
	Invalid = 8
}
