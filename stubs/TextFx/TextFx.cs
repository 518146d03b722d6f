// Stand-in for the TextFx text-animation asset: EffectManager/LetterAnimation/LetterAction/ActionColorProgression as inert data; text is kept, nothing animates.
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour
{
	public List<LetterAnimation> m_master_animations = new List<LetterAnimation>();
	string m_text = "";

	public string Text { get { return m_text; } }
	public int NumAnimations { get { return m_master_animations.Count; } }
	public LetterAnimation GetAnimation(int index) { return m_master_animations[index]; }
	public void SetText(string new_text, bool force_all_letters_to_rebuild = false) { m_text = new_text; }
	/// <summary>
	/// Does nothing here; TextFx starts its letter animations after the given delay.
	/// </summary>
	public void PlayAnimation(float delay = 0f) { }
}

[System.Serializable]
public class LetterAnimation
{
	public List<LetterAction> m_letter_actions = new List<LetterAction>();

	public int NumActions { get { return m_letter_actions.Count; } }
	public LetterAction GetAction(int index) { return m_letter_actions[index]; }
}

[System.Serializable]
public class LetterAction
{
	public bool m_use_gradient_start;
	public bool m_use_gradient_end;
	public ActionColorProgression m_start_colour;
	public ActionColorProgression m_end_colour;
}

[System.Serializable]
public class ActionColorProgression
{
	/// <summary>
	/// The colour is dropped here; TextFx keeps it as the progression's colour.
	/// </summary>
	public ActionColorProgression(Color start_colour) { }
}
