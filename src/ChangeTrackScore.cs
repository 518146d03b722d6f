/// <summary>
/// Timing grade of a guitar track change.
/// </summary>
public enum ChangeTrackScore
{
	Bad,
	Good,
	Perfect
}
