using UnityEngine;
using Prime31.StateKit;

/// <summary>
/// Thin wrapper the character code drives its Animator through; every call goes straight to the
/// wrapped Animator. The state machine holds it as its animator.
/// </summary>
public class AnimatorWrapper : IMecanimAnimator
{
	private Animator animator;

	public AnimatorWrapper(Animator animator)
	{
		this.animator = animator;
	}

	public float Speed
	{
		get { return animator.speed; }
		set { animator.speed = value; }
	}

	public void SetTrigger(string name)
	{
		animator.SetTrigger(name);
	}

	public void SetBool(string name, bool value)
	{
		animator.SetBool(name, value);
	}

	public void SetBool(int id, bool value)
	{
		animator.SetBool(id, value);
	}

	public void SetInteger(string name, int value)
	{
		animator.SetInteger(name, value);
	}

	public void SetFloat(string name, float value)
	{
		animator.SetFloat(name, value);
	}

	public void SetLayerWeight(int layerIndex, float weight)
	{
		animator.SetLayerWeight(layerIndex, weight);
	}

	public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
	{
		animator.CrossFade(stateName, transitionDuration, layer, normalizedTime);
	}

	public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
	{
		return animator.GetCurrentAnimatorStateInfo(layerIndex);
	}

	public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
	{
		return animator.GetNextAnimatorStateInfo(layerIndex);
	}
}
