/*
 * On each reaction, briefly shakes its scale and reports its bugSwarm and object to the
 * CharacterGameUI_ScratchItch.
 */
using UnityEngine;

public class ScratchableDefault : Scratchable {

	public CharacterGameUI_ScratchItch ui;

	public CharacterGameUI_ScratchItch.BugSwarm bugSwarm;

	public ParticleSystem bugsParticle;

	public override void React () {
		iTween.ShakeScale(gameObject, new Vector3(.5f, .5f, 0), .2f);
		ui.Scratched(bugSwarm, gameObject);
	}
}
