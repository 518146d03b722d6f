/// <summary>
/// Parts of a character that can be poked.
/// </summary>
public enum BodyParts
{
	Head,
	Ears,
	Mouth,
	UpperTorso,
	LowerTorso,
	LeftShoulder,
	LeftHand,
	LeftKnee,
	LeftFoot,
	RightShoulder,
	RightHand,
	RightKnee,
	RightFoot
}
