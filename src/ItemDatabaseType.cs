/// <summary>
/// Item database ids.
/// </summary>
public static class ItemDatabaseType
{
	public const int Local = 0;
}
