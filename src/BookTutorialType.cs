/// <summary>
/// Book tutorials, saved by value 0 to 2.
/// </summary>
public enum BookTutorialType
{
	FirstTime = 0,
	StickerPage = 1,
	CompletedPage = 2
}
