/// <summary>
/// Why a screen was opened, passed as its setupData.
/// </summary>
public enum ScreenEntryType
{
	Settings = 5
}
