/// <summary>
/// The six Puss guitar tracks.
/// </summary>
public enum GuitarTrackType
{
	Track1 = 0,
	Track2 = 1,
	Track3 = 2,
	Track4 = 3,
	Track5 = 4,
	Track6 = 5
}
