using UnityEngine;

/// <summary>
/// Parts of a frog balloon prefab; body is the piece that is pumped up.
/// </summary>
public class BallonPieces : MonoBehaviour
{
	public GameObject body;
}
