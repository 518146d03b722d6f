// The screens' own buttons and popups as their prefabs hold them: the debug screen's button, a button for each of its
// actions and its log checkboxes, back, the character switch and its locked popup; each screen's music; and the Android
// build's first scene (the OBB check).
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static void InfraScreen(ScreenBase screen)
	{
		Transform t = screen.transform;
		screen.BackgroundMusic = new AudioClip { name = screen.GetType().Name + "Music" };
		if (screen is CharacterScreen)
		{
			Nav(Make("DebugButton", t), ScreenType.DebugScreen, bare: true);
			var select = Child<SelectCharacterButton>("SelectCharacterButton", t);
			Clickable(select.gameObject, select, "ToggleCharacter", true);
			var popups = Child<PopupInfoBox>("PopupInfoBox", t);
			popups.allPopups = Clickable(Make("allPopups", popups.transform, typeof(BoxCollider), typeof(UIWidget), typeof(TweenAlpha)), popups, "Dismiss");
			popups.popupsAlpha = popups.allPopups.GetComponent<UIWidget>();
			popups.tweenPopup = Fade(popups.allPopups.GetComponent<TweenAlpha>(), 0f, 1f, 1f);
			popups.tweenPopup.onFinished.Add(new EventDelegate(popups, "OnFinishTween"));
			popups.donkeyUnlockPopup = Make("donkeyUnlockPopup", popups.allPopups.transform);
			popups.donkeUnlockLevelLabel = Child<UILabel>("UnlockLevelLabel", popups.donkeyUnlockPopup.transform);
			popups.donkeyUnlockEarlyCost = Child<UILabel>("UnlockEarlyCostLabel", popups.donkeyUnlockPopup.transform);
			Clickable(Make("UnlockEarlyButton", popups.donkeyUnlockPopup.transform), popups, "OnPurchaseDonkeyUnlockEarly", true);
			popups.characterDownloadPopup = Child<CharacterDownloadPopup>("characterDownloadPopup", popups.allPopups.transform);
		}
		if (screen is SettingsScreen || screen is CustomizationScreen || screen is DebugScreen)
			Clickable(Make("BackButton", t), Object.FindObjectOfType<ScreenManager>(), "SetPreviousScreen", true);
		if (screen is DebugScreen debug)
		{
			foreach (MethodInfo action in typeof(DebugScreen).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				if (action.GetParameters().Length == 0 && !action.IsVirtual) Clickable(Make(action.Name, t), screen, action.Name, true);
			var log = Prefab("DebugCheckBox", typeof(UIToggle), typeof(DebugLogToggle), typeof(UILabel));
			log.GetComponent<UIToggle>().onChange.Add(new EventDelegate(log.GetComponent<DebugLogToggle>(), "OnToggle"));
			debug.debugCheckBoxPrefab = log;
		}
	}

	/// The Android build's first scene: DownloadAndroidObb finds the expansion file, then loads "Start".
	static void DownloadAndroidObb()
	{
		Make("DownloadAndroidObb", null, typeof(DownloadAndroidObb));
	}
}
