/*
 * Shows a character's bundle download progress as a radial fill and sets both radial sprites to
 * that character's icon.
 */
using WelteTix;
using UnityEngine;

public class BundleDownloadStatus : MonoBehaviour
{
    public UISprite progressFill;
	
	void	Update()
	{
		// Reads the progress every frame; values run from 0 to 1, matching UISprite fillAmount.
		progressFill.fillAmount	= AssetBundleDownloader.Instance.GetDownloadProgress(character);
	}
	
	/// <summary>
	/// Call this before the status is shown, because until then character holds the enum's default
	/// value.
	/// </summary>
	public	void SetCharacter(CharacterType characterType)
	{
		character			= characterType;
        radialBack.spriteName = GetIconName(characterType);
        radialFront.spriteName = GetIconName(characterType);
	}
	
	private	string	GetIconName(CharacterType characterType)
	{
		if(characterType == CharacterType.Donkey)
		{
			return "object_icon_donkey";
		}
		if(characterType == CharacterType.Puss)
		{
			return "object_icon_puss";
		}
        WelteTix.DebugLog.Error("Unhandled CharacterType", WelteTix.DebugType.General);
		// Any other character gets an empty sprite name after an error is logged.
		return string.Empty;
	}

    public UISprite radialBack;
    public UISprite radialFront;

	private	CharacterType	character;
}
