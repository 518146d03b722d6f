/// <summary>
/// Facebook stories, indexing FacebookStorys.
/// </summary>
public enum StoryType
{
	Example
}
