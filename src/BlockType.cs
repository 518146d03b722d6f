/// <summary>
/// Match3 block kinds (0 to 3 cycle); Regular is the normal block.
/// </summary>
public enum BlockType
{
	Normal = 0,
	Long = 1,
	Overlap = 2,
	Max = 3,
	Regular = Normal
}
