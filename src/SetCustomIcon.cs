/*
 * Shows the custom-icon sprite for the current character's type each time the object is enabled or
 * SetIcon is called. Both sprites are hidden first and then at most one is turned back on, so an
 * icon left over from an earlier character does not stay visible. A type with no case logs an
 * error and leaves both sprites hidden.
 */
using UnityEngine;
using WelteTix;

public class SetCustomIcon : MonoBehaviour
{
    public UISprite customIconShrek;
    public UISprite customIconDonkey;

	// Use this for initialization
	void OnEnable ()
    {
        SetIcon();
    }
	

    public void SetIcon()
    {
        this.DisableAll();

        switch ( GameModule.Instance.CurrentCharacter.GetCharacterType() )
        {
            case CharacterType.Shrek:
                NGUITools.SetActive( this.customIconShrek.gameObject, true );
                break;
            case CharacterType.Donkey:
                NGUITools.SetActive( this.customIconDonkey.gameObject, true );
                break;
            case CharacterType.Puss:
                NGUITools.SetActive( this.customIconDonkey.gameObject, true );
                break;
            default:
                DebugLog.Error( "Setting character custom icon: Unhandled character type", DebugType.UI );
                break;
        }
    }


    private void DisableAll()
    {
        NGUITools.SetActive( this.customIconShrek.gameObject, false );
        NGUITools.SetActive( this.customIconDonkey.gameObject, false );
    }
}
