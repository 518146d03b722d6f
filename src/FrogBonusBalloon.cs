/*
 * Reports its first Hit to the frog balloon UI; wasHit makes later hits no-ops.
 */
using UnityEngine;

public class FrogBonusBalloon : MonoBehaviour {

	public CharacterGameUI_FrogBalloon UIController;
	public bool wasHit = false;

	public void Hit () {
		if(wasHit)
			return;
		wasHit = true;
		this.UIController.HitBonusBallon(gameObject);
	}
}
