/*
 * Drives the level-up screen as a series of reveals, one per tap. On transition in it builds the
 * rewards for the player's current level, resets its cursors and simulates one tap. Each OnClick
 * then shows the next unlocked item, then each reward item, then the gems block once, and a final
 * tap opens the character screen. The two indices and RewardGiven carry this progress from one tap
 * to the next.
 */
using UnityEngine;

public class LevelUpScreen : ScreenBase 
{
	public UILabel LevelLabel;
	public UISprite ItemIcon;
	public UILabel ItemLabel;
	public GameObject WonBlock;
	public GameObject UnlockBlock;
	public UILabel RewardCountLabel;
	public UILabel GemsLabel;
	public UISprite RewardItem;
	public UIGrid RewardGrid;
	public UIWidget ItemCell;
	public UIWidget GemsCell;
	int currentUnlockedItemIndex;
	int currentRewardItemIndex;
	int	playAudioCount;
	bool RewardGiven = false;

	public UIWidget ScreenWidget;
	
	void Start() 
	{
		
	}
	
	void Update() 
	{	
	
	}

	void OnDisable()
	{
		// Tells listeners the screen has closed whenever this component is disabled.
		MessageManager.SendToListeners(new Message(gameObject, MessageID.ExitLevelUpScreen));
	}
	
	public override void OnTransitionIn()
	{  
		// Setup shows the first item before the appear sound plays, and PlayShowItemAudio skips
		// its sound on that first reveal, so only LevelUpAppear is heard.
		SetupLevelUpScreen();

		AudioClipInfo audio = GameUISounds.Instance.GetAudioClip(GameUISounds.SoundFXs.LevelUpAppear);
		NGUITools.PlaySound(audio.audioClip, audio.volume, audio.pitch);
        base.OnTransitionIn();
	}

	void SetupLevelUpScreen()
	{
		LevelUpRewards.SetupRewards(Player.Instance.Level);

        // Starting RewardGiven as true when there are no rewards makes OnClick skip the gems block
        // and go straight to the character screen.
        RewardGiven = LevelUpRewards.HasNoRewards;
		


		GemsLabel.text = "" + LevelUpRewards.gems;
		// The cursors must be reset before the simulated tap, or a later level-up would resume
		// past the end of the lists.
		currentUnlockedItemIndex = 0;
		currentRewardItemIndex = 0;
		playAudioCount = 0;

		// simulate tap, which will trigger showing the first item in the list
		OnClick();

		LevelLabel.text = "" + Player.Instance.Level;

	}

	void ShowCurrencyReward()
	{
		PlayShowItemAudio();
        NGUITools.SetActive(WonBlock, true);
        NGUITools.SetActive(UnlockBlock, false);
        NGUITools.SetActive(ItemCell.gameObject, false);
        NGUITools.SetActive(GemsCell.gameObject, true);
		RewardGrid.Reposition();
	}

	void SetItemReward(int index)
	{
		NGUITools.SetActive(GemsCell.gameObject, false);
		NGUITools.SetActive(ItemCell.gameObject, true);
        NGUITools.SetActive(WonBlock, true);
        NGUITools.SetActive(UnlockBlock, false);

		if(index < LevelUpRewards.rewardItems.Count)
		{
			PlayShowItemAudio();
			LevelUpData.RewardItem rewardItem = LevelUpRewards.rewardItems[index];
            NGUITools.SetActive(WonBlock, true);
            NGUITools.SetActive(UnlockBlock, false);
            NGUITools.SetActive(ItemCell.gameObject, true);
			NGUITools.SetActive(RewardCountLabel.gameObject, true);

			if(rewardItem.baseItem != null)
			{
				string countText = rewardItem.baseItem.NameAlt;

				// The quantity is shown only above one; three items give the name followed by "
				// x3".
				if(rewardItem.numItems > 1)
				{
					countText += " x"+rewardItem.numItems;
				}

				RewardCountLabel.text = countText;
				RewardItem.atlas = rewardItem.baseItem.iconAtlas;
				RewardItem.spriteName = rewardItem.baseItem.iconName;
			}
		}
		else
		{
			// An index past the reward list hides the item cell instead of leaving old contents
			// visible.
			NGUITools.SetActive(ItemCell.gameObject, false);
		}

		RewardGrid.Reposition();
	}

	public void OnClick()
	{
		// Order of precedence: unlocked items, then reward items, then the gems block, then
		// leaving the screen. Each call advances one step, and ShowUnlockedItems moves its own
		// cursor.
		if(currentUnlockedItemIndex < LevelUpRewards.unlockedItems.Count && LevelUpRewards.unlockedItems.Count > 0)
		{
			ShowUnlockedItems(currentUnlockedItemIndex);
		}
		else if(currentRewardItemIndex < LevelUpRewards.rewardItems.Count && LevelUpRewards.rewardItems.Count > 0)
		{
			SetItemReward(currentRewardItemIndex);
			currentRewardItemIndex++;
		}
		else if(RewardGiven)
		{
			ScreenManager.Instance.SetCharacterScreen();
		}
		else
		{
			ShowCurrencyReward();
			RewardGiven = true;
	
		}
	}

	void ShowUnlockedItems(int itemIndex)
	{
		if(itemIndex < LevelUpRewards.unlockedItems.Count)
		{
			PlayShowItemAudio();
            NGUITools.SetActive(WonBlock, false);
            NGUITools.SetActive(UnlockBlock, true);
			BaseItem unlockedItem = LevelUpRewards.unlockedItems[itemIndex];
			ItemIcon.atlas = unlockedItem.iconAtlas;
			ItemIcon.spriteName = unlockedItem.iconName;
			ItemLabel.text = unlockedItem.NameAlt;
            currentUnlockedItemIndex++;
		}
	}

    void OnTweenComplete()
    {
		ScreenManager.Instance.SetCharacterScreen();
    }

	void PlayShowItemAudio()
	{
		// The first reveal stays silent because it happens during setup, just before the
		// LevelUpAppear sound.
		if(playAudioCount > 0)
		{
			AudioClipInfo audio = GameUISounds.Instance.GetAudioClip(GameUISounds.SoundFXs.LevelUpUnlockItem);
			NGUITools.PlaySound(audio.audioClip, audio.volume, audio.pitch);
		}
		playAudioCount++;
	}
}
