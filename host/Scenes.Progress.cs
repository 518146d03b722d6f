// Progression wiring as the prefabs hold it: the tutorial's info box, the timed quests' database, menu and panel, and the
// sign-post badges on the hub's buttons.
using UnityEngine;

public static partial class Scenes
{
	/// The tutorial's info box: a label, the tick and a full-screen button whose click hides the box (so the step goes on).
	static void ProgressOverlays(ScreenManager manager)
	{
		var overlay = Prefab("InfoOverlay", typeof(InfoOverlay)).GetComponent<InfoOverlay>();
		Transform t = overlay.transform;
		overlay.DeselectButton = Clickable(Make("DeselectButton", t, typeof(UIWidget)), overlay, "Hide").GetComponent<UIWidget>();
		overlay.InfoBox = Child<UISprite>("InfoBox", t);
		overlay.InfoLabel = Child<UILabel>("InfoLabel", overlay.InfoBox.transform);
		overlay.CheckWidget = Child<UISprite>("CheckWidget", overlay.InfoBox.transform);
		overlay.CheckIcon = Child<UISprite>("CheckIcon", overlay.CheckWidget.transform);
		overlay.TopAnchor = Child<UIWidget>("TopAnchor", t);
		overlay.CenterAnchor = Child<UIWidget>("CenterAnchor", t);
		overlay.BottomAnchor = Child<UIWidget>("BottomAnchor", t);
		manager.InfoOverlayPrefab = overlay.gameObject;

		var hub = manager.screenPrefabs[(int)ScreenType.CharacterScreen].GetComponent<CharacterScreen>();
		hub.timedQuestMenuPrefab = QuestMenuPrefab();
		hub.timedQuestPanelPrefab = QuestPanelPrefab();
		Badge(hub.transform, "ShopButton", SignPostManager.SignPostType.ItemShop);
		Badge(hub.transform, "MapButton", SignPostManager.SignPostType.MapButton);
		Badge(hub.transform, "BookButton", SignPostManager.SignPostType.StoryBook);
		Badge(hub.transform, "FoodPanel/ItemsGauge", SignPostManager.SignPostType.Chest);
	}

	/// The attention badge on a hub button: shown while the sign post manager has its sign on.
	static void Badge(Transform hub, string button, SignPostManager.SignPostType type)
	{
		Transform parent = hub.Find(button);
		if (parent == null) return;
		var badge = Child<SignPostToggle>("SignPost", parent, typeof(UISprite));
		badge.type = type;
		badge.hideSprite = badge.tweenScale = badge.getTweenFromManager = true;
		badge.tweenType = type == SignPostManager.SignPostType.Chest ? SignPostTweenType.chestTweenScale : SignPostTweenType.defaultTweenScale;
	}

	/// The quest menu: a toggle, the clipped list of quest buttons (each opens its quest's panel) and its first-time tip.
	static GameObject QuestMenuPrefab()
	{
		var menu = Prefab("TimedQuestMenu", typeof(UIWidget), typeof(TimedQuestMenu)).GetComponent<TimedQuestMenu>();
		Clickable(Make("QuestMenuButton", menu.transform), menu, "Toggle");
		menu.scrollview = Child<UIPanel>("ScrollView", menu.transform);
		menu.scrollview.baseClipRegion = new Vector4(0f, 0f, 150f, 441f);
		menu.scrollContents = Make("Contents", menu.scrollview.transform);
		menu.tutorialPanel = Clickable(Make("QuestTip", menu.transform, typeof(TweenAlpha)), menu, "OnTutorialInfoOverlayClosed");
		menu.tutorialPanel.SetActive(false);
		var button = Prefab("TimedQuestButton", typeof(UISprite), typeof(SoundShot)).GetComponent<UISprite>();
		var quest = button.gameObject.AddComponent<TimedQuestButton>();
		Clickable(button.gameObject, quest, "OnClick");
		quest.icon = Child<UISprite>("Icon", button.transform);
		quest.completeIcon = Make("CompleteIcon", button.transform, typeof(UISprite));
		quest.timeUntilStartLabel = Child<UILabel>("TimeLabel", button.transform);
		menu.questButtonPrefab = button.gameObject;
		Inspector.Fill(button.gameObject);
		Inspector.Fill(menu.gameObject);
		return menu.gameObject;
	}

	/// The quest panel: what to do, the rewards, the close button (claims a completed quest) and the 1-gem start of the next quest.
	static GameObject QuestPanelPrefab()
	{
		var panel = Prefab("TimedQuestPanel", typeof(UIPanel), typeof(TweenAlpha), typeof(TweenScale), typeof(TimedQuestPanel)).GetComponent<TimedQuestPanel>();
		Transform t = panel.transform;
		Fade(panel.GetComponent<TweenAlpha>(), 0f, 1f, 0.3f).onFinished.Add(new EventDelegate(panel, "OnAlphaTweenFinished"));
		panel.QuestTitleLabel = Child<UILabel>("QuestTitle", t);
		panel.QuestDescriptionLabel = Child<UILabel>("QuestDescription", t);
		panel.UnlockNextQuestWidget = Clickable(Make("UnlockNextQuest", t), panel, "UnlockNextQuest");
		panel.TimeLabel = Child<UILabel>("TimeLabel", panel.UnlockNextQuestWidget.transform);
		panel.rewardTable = Child<UITable>("Rewards", t);
		panel.ItemRewardWidget = Make("ItemReward", panel.rewardTable.transform, typeof(UISprite));
		panel.itemRewardCounterLabel = Child<UILabel>("Count", panel.ItemRewardWidget.transform);
		panel.XPRewardWidget = Make("XPReward", panel.rewardTable.transform, typeof(UISprite));
		panel.XPRewardCounterLabel = Child<UILabel>("Count", panel.XPRewardWidget.transform);
		panel.goldRewardWidget = Make("GoldReward", panel.rewardTable.transform, typeof(UISprite));
		panel.goldRewardCounterLabel = Child<UILabel>("Count", panel.goldRewardWidget.transform);
		panel.exitButtonScaleTween = Clickable(Make("CloseButton", t, typeof(TweenScale)), panel, "OnClosePanel").GetComponent<TweenScale>();
		Inspector.Fill(panel.gameObject);
		return panel.gameObject;
	}

	/// The timed quests over the activities of TimedQuestActivityConfig.csv: story quests first (in order), then repeatable ones.
	static GameObject QuestDatabasePrefab()
	{
		var database = Prefab("TimedQuestDatabase", typeof(TimedQuestDatabase)).GetComponent<TimedQuestDatabase>();
		const RewardBonusType reward = RewardBonusType.UnlockRewardCompletion, multiplier = RewardBonusType.MiniGameMultiplier;
		database.Quests.AddRange(new[]
		{
			Quest(1, QuestType.Story, 3, 1, 50, reward, 0, reward, 0, 0),
			Quest(2, QuestType.Story, 3, 7, 3, multiplier, 2, multiplier, 0, 0),
			Quest(3, QuestType.Story, 3, 2, 0, reward, 20, reward, 81, 1),
			Quest(4, QuestType.Timed, 3, 6, 20, reward, 10, reward, 0, 0),
			Quest(5, QuestType.Timed, 3, 3, 30, reward, 0, reward, 0, 0),
			Quest(6, QuestType.Timed, 3, 5, 40, reward, 0, reward, 1, 2),
			Quest(7, QuestType.Timed, 4, 4, 40, reward, 20, reward, 0, 0),
		});
		return database.gameObject;
	}

	static TimedQuestBase Quest(int id, QuestType type, int level, int activity, int xp, RewardBonusType xpType, int gold, RewardBonusType goldType, int itemId, int items)
	{
		var quest = new TimedQuestBase { id = id, questType = type, unlockLevel = level, XPBoost = xp, xpRewardBonusType = xpType, goldBoost = gold,
			goldRewardBonusType = goldType, rewardItemID16 = itemId, rewardItemQuantity = items, iconName = "quest" + id };
		quest.activityIDs.Add(activity);
		return quest;
	}
}
