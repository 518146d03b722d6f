/*
 * Turns off this object's collider when DisableCollider is called.
 */
using UnityEngine;

public class Tutorial_DisableColliderOnClick : MonoBehaviour
{

	public Tutorial_DisableColliderOnClick()
	{
		
	}

	public void DisableCollider()
	{
		collider.enabled = false;
	}
}
