/*
 * A box collider that stands for one guitar arm position; Hit passes that position to the linked
 * guitar game, and the other methods switch the collider on or off.
 */
using UnityEngine;

public class GuitarArmCollider : MonoBehaviour
{
	public enum ArmPosition { LOW = 0, MID, TOP, Num }
	public CharacterGameUI_PussGuitar pussGuitar;
	public ArmPosition armPosition;
	
	public void Hit()
	{
        if (pussGuitar != null)
        {
            pussGuitar.UpdateArmPosition(armPosition, false);
        }
	}
	
	public void EnableColliders()
	{
		this.GetComponent<BoxCollider>().enabled = true;
	}

    public void DisableColliders()
    {
		this.GetComponent<BoxCollider>().enabled = false;
	}
}
