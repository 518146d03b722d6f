// The screens' own buttons and popups as their prefabs hold them: the debug screen's button and cheats, back, the character
// switch and its locked popup; each screen's music; and the Android build's first scene (the OBB check).
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] debugButtons = { "OnAddXP", "AddOneLevels", "AddGoldAndGems", "UnlockDonkey", "UnlockPuss", "ResetCharacterGameTutorials", "LoadDonkey", "LoadShrek" };

	static void InfraScreen(ScreenBase screen)
	{
		Transform t = screen.transform;
		screen.BackgroundMusic = new AudioClip { name = screen.GetType().Name + "Music" };
		if (screen is CharacterScreen)
		{
			Make("DebugButton", t, typeof(ChangeScreenButton)).GetComponent<ChangeScreenButton>().screenType = ScreenType.DebugScreen;
			var select = Make("SelectCharacterButton", t, typeof(SelectCharacterButton));
			InfraButton(select, select.GetComponent<SelectCharacterButton>(), "ToggleCharacter");
			var popups = Make("PopupInfoBox", t, typeof(PopupInfoBox)).GetComponent<PopupInfoBox>();
			popups.allPopups = InfraButton(Make("allPopups", popups.transform, typeof(BoxCollider), typeof(UIWidget), typeof(TweenAlpha)), popups, "Dismiss");
			popups.popupsAlpha = popups.allPopups.GetComponent<UIWidget>();
			popups.tweenPopup = popups.allPopups.GetComponent<TweenAlpha>();
			popups.tweenPopup.from = 0f;
			popups.tweenPopup.enabled = false;
			popups.tweenPopup.onFinished.Add(new EventDelegate(popups, "OnFinishTween"));
			popups.donkeyUnlockPopup = Make("donkeyUnlockPopup", popups.allPopups.transform);
			popups.donkeUnlockLevelLabel = Make("UnlockLevelLabel", popups.donkeyUnlockPopup.transform, typeof(UILabel)).GetComponent<UILabel>();
			popups.donkeyUnlockEarlyCost = Make("UnlockEarlyCostLabel", popups.donkeyUnlockPopup.transform, typeof(UILabel)).GetComponent<UILabel>();
			InfraButton(Make("UnlockEarlyButton", popups.donkeyUnlockPopup.transform), popups, "OnPurchaseDonkeyUnlockEarly");
			popups.characterDownloadPopup = Make("characterDownloadPopup", popups.allPopups.transform, typeof(CharacterDownloadPopup)).GetComponent<CharacterDownloadPopup>();
		}
		if (screen is SettingsScreen || screen is CustomizationScreen || screen is DebugScreen)
			InfraButton(Make("BackButton", t), Object.FindObjectOfType<ScreenManager>(), "SetPreviousScreen");
		if (screen is DebugScreen)
			foreach (string cheat in debugButtons) InfraButton(Make(cheat, t), screen, cheat);
	}

	/// An NGUI button whose click calls target's method, as the prefab's On Click list does.
	static GameObject InfraButton(GameObject go, MonoBehaviour target, string method)
	{
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		return go;
	}

	/// The Android build's first scene: DownloadAndroidObb finds the expansion file, then loads "Start".
	static void DownloadAndroidObb()
	{
		Make("DownloadAndroidObb", null, typeof(DownloadAndroidObb));
	}
}
