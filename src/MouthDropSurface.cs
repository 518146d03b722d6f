/*
 * Marks an object as the mouth target that the drag release handler looks for.
 */
using UnityEngine;

public class MouthDropSurface : MonoBehaviour 
{
	public bool rotatePlacedObject = false;
}
