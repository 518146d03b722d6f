/// <summary>
/// Animation of the tutorial guide hand.
/// </summary>
public enum HandAnimationType
{
	PointingTopRight,
	PointingTopLeft,
	PointingHorizontal,
	PointingVertical,
	Pulse,
	DragFood,
	Tickle
}
