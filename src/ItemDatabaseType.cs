/// <summary>
/// Item database ids.
/// </summary>
public enum ItemDatabaseType
{
	Local = 0
}
