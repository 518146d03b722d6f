// Progression wiring as the prefabs hold it: the tutorial's info box, the timed quests' database, menu and panel, and the
// sign-post badges on the hub's buttons.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// The tutorial's info box: a label, the tick and a full-screen button whose click hides the box (so the step goes on).
	static void ProgressOverlays(ScreenManager manager)
	{
		var overlay = Prefab("InfoOverlay", typeof(InfoOverlay)).GetComponent<InfoOverlay>();
		Transform t = overlay.transform;
		overlay.DeselectButton = Make("DeselectButton", t, typeof(UIWidget), typeof(BoxCollider), typeof(UIButton)).GetComponent<UIWidget>();
		overlay.DeselectButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(overlay, "Hide"));
		overlay.InfoBox = Make("InfoBox", t, typeof(UISprite)).GetComponent<UISprite>();
		overlay.InfoLabel = Make("InfoLabel", overlay.InfoBox.transform, typeof(UILabel)).GetComponent<UILabel>();
		overlay.CheckWidget = Make("CheckWidget", overlay.InfoBox.transform, typeof(UISprite)).GetComponent<UISprite>();
		overlay.CheckIcon = Make("CheckIcon", overlay.CheckWidget.transform, typeof(UISprite)).GetComponent<UISprite>();
		overlay.TopAnchor = Make("TopAnchor", t, typeof(UIWidget)).GetComponent<UIWidget>();
		overlay.CenterAnchor = Make("CenterAnchor", t, typeof(UIWidget)).GetComponent<UIWidget>();
		overlay.BottomAnchor = Make("BottomAnchor", t, typeof(UIWidget)).GetComponent<UIWidget>();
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
		var badge = Make("SignPost", parent, typeof(UISprite), typeof(SignPostToggle)).GetComponent<SignPostToggle>();
		badge.type = type;
		badge.hideSprite = badge.tweenScale = badge.getTweenFromManager = true;
		badge.tweenType = type == SignPostManager.SignPostType.Chest ? SignPostTweenType.chestTweenScale : SignPostTweenType.defaultTweenScale;
	}

	/// A child with a collider and an NGUI button whose click calls target's method.
	static GameObject Tappable(string name, Transform parent, MonoBehaviour target, string method, params Type[] components)
	{
		GameObject go = Make(name, parent, components);
		if (go.GetComponent<UIWidget>() == null) go.AddComponent<UISprite>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		return go;
	}

	/// The quest menu: a toggle, the clipped list of quest buttons (each opens its quest's panel) and its first-time tip.
	static GameObject QuestMenuPrefab()
	{
		var menu = Prefab("TimedQuestMenu", typeof(UIWidget), typeof(TimedQuestMenu)).GetComponent<TimedQuestMenu>();
		Tappable("QuestMenuButton", menu.transform, menu, "Toggle");
		menu.scrollview = Make("ScrollView", menu.transform, typeof(UIPanel)).GetComponent<UIPanel>();
		menu.scrollview.baseClipRegion = new Vector4(0f, 0f, 150f, 441f);
		menu.scrollContents = Make("Contents", menu.scrollview.transform);
		menu.tutorialPanel = Tappable("QuestTip", menu.transform, menu, "OnTutorialInfoOverlayClosed", typeof(TweenAlpha));
		menu.tutorialPanel.SetActive(false);
		var button = Prefab("TimedQuestButton", typeof(UISprite), typeof(SoundShot)).GetComponent<UISprite>();
		var quest = button.gameObject.AddComponent<TimedQuestButton>();
		button.gameObject.AddComponent<BoxCollider>();
		button.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(quest, "OnClick"));
		quest.icon = Make("Icon", button.transform, typeof(UISprite)).GetComponent<UISprite>();
		quest.completeIcon = Make("CompleteIcon", button.transform, typeof(UISprite));
		quest.timeUntilStartLabel = Make("TimeLabel", button.transform, typeof(UILabel)).GetComponent<UILabel>();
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
		var fade = panel.GetComponent<TweenAlpha>();
		fade.from = 0f; fade.to = 1f; fade.duration = 0.3f; fade.enabled = false;
		fade.onFinished.Add(new EventDelegate(panel, "OnAlphaTweenFinished"));
		panel.QuestTitleLabel = Make("QuestTitle", t, typeof(UILabel)).GetComponent<UILabel>();
		panel.QuestDescriptionLabel = Make("QuestDescription", t, typeof(UILabel)).GetComponent<UILabel>();
		panel.UnlockNextQuestWidget = Tappable("UnlockNextQuest", t, panel, "UnlockNextQuest");
		panel.TimeLabel = Make("TimeLabel", panel.UnlockNextQuestWidget.transform, typeof(UILabel)).GetComponent<UILabel>();
		panel.rewardTable = Make("Rewards", t, typeof(UITable)).GetComponent<UITable>();
		panel.ItemRewardWidget = Make("ItemReward", panel.rewardTable.transform, typeof(UISprite));
		panel.itemRewardCounterLabel = Make("Count", panel.ItemRewardWidget.transform, typeof(UILabel)).GetComponent<UILabel>();
		panel.XPRewardWidget = Make("XPReward", panel.rewardTable.transform, typeof(UISprite));
		panel.XPRewardCounterLabel = Make("Count", panel.XPRewardWidget.transform, typeof(UILabel)).GetComponent<UILabel>();
		panel.goldRewardWidget = Make("GoldReward", panel.rewardTable.transform, typeof(UISprite));
		panel.goldRewardCounterLabel = Make("Count", panel.goldRewardWidget.transform, typeof(UILabel)).GetComponent<UILabel>();
		panel.exitButtonScaleTween = Tappable("CloseButton", t, panel, "OnClosePanel", typeof(TweenScale)).GetComponent<TweenScale>();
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
