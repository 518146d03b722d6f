using UnityEngine;

/// <summary>
/// Pooled tap target of the angry game: a tap is scored by the game UI above it, then the button
/// goes back to its pool.
/// </summary>
public class AngryButton : Poolable
{
	public enum AngryBtnType
	{
		ADD_GOLD,
		ADD_XP,
		LOSE_XP
	}

	public AngryBtnType type;
	public GameObject glow;

	/// <summary>
	/// Set for buttons laid out as part of a pattern, cleared for random ones.
	/// </summary>
	public bool isPattern;

	void OnClick()
	{
		CharacterGameUI_AngryGame ui = NGUITools.FindInParents<CharacterGameUI_AngryGame>(gameObject);
		if (ui != null)
		{
			ui.ParseHit(this, gameObject);
		}
		Finished();
	}

	/// <summary>
	/// Also the end of the button's show tween: an untapped button leaves the same way.
	/// </summary>
	public void Finished()
	{
		if (gameObject.activeSelf)
		{
			PoolMe(gameObject);
		}
	}
}
