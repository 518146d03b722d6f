namespace Match3
{
	/// <summary>
	/// Kind of a Match3 board tile in the level data.
	/// </summary>
	public enum TileTypes
	{
		Normal = 0,
		Blocked = 1,
		Empty = 2,
		Matched = 3
	}
}
