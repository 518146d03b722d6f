// Stand-in for the animator type of the game-modified Prime31 StateKit: the members the machine and the states call through `_machine.animator` (the game's AnimatorWrapper implements it).
using UnityEngine;

namespace Prime31.StateKit
{
	public interface IMecanimAnimator
	{
		AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex);
		void SetBool(int id, bool value);
		void SetBool(string name, bool value);
		void SetTrigger(string name);
		void SetInteger(string name, int value);
		void SetFloat(string name, float value);
		void SetLayerWeight(int layerIndex, float weight);
		void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime);
	}
}
