using UnityEngine;
using System.Collections;

/// <summary>
/// One level on the level map: its number, the reward unlocked at that level and whether the
/// player has reached it. LevelMapScreen pools these and reassigns them with SetLevel.
/// </summary>
public class LevelMapIcon : MonoBehaviour
{
	public UILabel levelLabel;
	public UISprite rewardIcon;
	public GameObject majorRewardFrame;
	public GameObject reachedMarker;
	public GameObject giftBox;
	public ParticleSystem giftExplosion;

	int level;
	bool isTargetForLevelUpSequence;

	public int Level
	{
		get { return level; }
	}

	public void SetLevel(int newLevel)
	{
		level = newLevel;
		isTargetForLevelUpSequence = false;
		Refresh();
	}

	/// <summary>
	/// Level 0 is no level, so the map gives this icon a level again on its next layout.
	/// </summary>
	public void Invalidate()
	{
		level = 0;
	}

	/// <summary>
	/// The reward stays wrapped in a gift until PlayOpenGiftEffect opens it.
	/// </summary>
	public void SetIsTargetForLevelUpSequence()
	{
		isTargetForLevelUpSequence = true;
		Refresh();
	}

	public IEnumerator PlayOpenGiftEffect(AudioClip explode, AudioClip rumble)
	{
		NGUITools.PlaySound(rumble);
		TweenScale.Begin(giftBox, 1f, Vector3.one * 1.3f);
		yield return new WaitForSeconds(1f);

		NGUITools.PlaySound(explode);
		if (giftExplosion != null)
		{
			giftExplosion.Play(true);
		}
		isTargetForLevelUpSequence = false;
		giftBox.transform.localScale = Vector3.one;
		Refresh();
		yield return new WaitForSeconds(0.5f);
	}

	void Refresh()
	{
		levelLabel.text = level.ToString();
		NGUITools.SetActive(reachedMarker, level <= Player.Instance.Level && !isTargetForLevelUpSequence);

		LevelMapScreen mapScreen = NGUITools.FindInParents<LevelMapScreen>(gameObject);
		BaseItem majorItem = mapScreen.showCharacterUnlocks ? mapScreen.GetMajorUnlockItem(level) : null;
		BaseItem item = majorItem != null ? majorItem : mapScreen.GetMinorUnlockItem(level);

		NGUITools.SetActive(giftBox, item != null && isTargetForLevelUpSequence);
		NGUITools.SetActive(majorRewardFrame, majorItem != null && !isTargetForLevelUpSequence);
		NGUITools.SetActive(rewardIcon.gameObject, item != null && !isTargetForLevelUpSequence);
		if (item != null)
		{
			rewardIcon.atlas = item.iconAtlas;
			rewardIcon.spriteName = item.iconName;
		}
	}
}
