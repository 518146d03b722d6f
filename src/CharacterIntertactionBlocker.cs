/*
 * Enables this object's collider while the current character is locked and disables it once
 * unlocked, refreshing on enable and on the unlock message. A tap while locked sends a
 * locked-character popup message instead.
 */
using UnityEngine;

public class CharacterIntertactionBlocker : MonoBehaviour {


	// Use this for initialization
	void Awake () {
        MessageManager.RegisterListener( new Listener( MessageID.OnNewCharacterUnlocked , gameObject , "OnCharacterUnlocked" ) );
	}
	
	public void OnTap()
	{
		if (GameModule.Instance.CurrentCharacter.IsUnlocked)
			gameObject.collider.enabled = false;
		else
			MessageManager.SendToListeners (new Message (gameObject, MessageID.PopupMessageCharacterLocked, "ShowPopUp"));
	}

    void OnCharacterUnlocked()
    {
        UpdateCollider();
    }

    void UpdateCollider() 
    {
        gameObject.collider.enabled = !GameModule.Instance.CurrentCharacter.IsUnlocked;
    }

    void OnEnable()
    {
        UpdateCollider();
    }
}
