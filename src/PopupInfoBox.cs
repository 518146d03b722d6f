using UnityEngine;


/// <summary>
/// This class is used to show popup information to players
/// - Donkey's not unlock yet
/// </summary>
public class PopupInfoBox : MonoBehaviour 
{
	public GameObject donkeyUnlockPopup;
	public UILabel	donkeUnlockLevelLabel;					// Donkey unlock level
	public UILabel	donkeyUnlockEarlyCost;					// Donkey unlock cost

	public CharacterDownloadPopup characterDownloadPopup;
	
	public GameObject allPopups;
	public TweenAlpha tweenPopup;
	
	
	/// <summary>
	/// Lets the donkey sound play at most once every 2.5 seconds, however often the popup is shown.
	/// </summary>
	private float nextPlayTime = 0;		// Earliest time the sound may play again

	public UIWidget popupsAlpha;
	
    // Use this for initialization
	void Start () 
	{
		// Deactivate all popups first.
		this.SetAllInactive();
		
		// Register interest in the following messages
		MessageManager.RegisterListener(new Listener(MessageID.PopupMessageDonkeyLocked, this.gameObject, "ShowDonkeyLocked"));
		MessageManager.RegisterListener(new Listener(MessageID.PopupMessageCharacterDownloading, this.gameObject, "ShowCharacterDownloading"));
		// A completed purchase closes whichever popup is open.
		MessageManager.RegisterListener(new Listener(MessageID.PurchaseCompleteEvent, this.gameObject, "Dismiss"));
	}
	
	/// <summary>
	/// Labels are filled once here, so later changes to unlock level or cost do not show until this
	/// object is created again.
	/// </summary>
	void Awake()
	{
		// Update labels etc.
		int donkeyLevelUnlock = Player.Instance.GetUnlockItemLevel("Character.Donkey");
		int donkeyEarlyUnlockCost = Player.Instance.GetUnlockItemEarlyCost("Character.Donkey");
		
		donkeUnlockLevelLabel.text = donkeyLevelUnlock.ToString();
		donkeyUnlockEarlyCost.text = donkeyEarlyUnlockCost.ToString();
	}
	
	
	/// <summary>
	/// Set invisible all popup children under this game object.
	/// </summary>
	void SetAllInactive()
	{
		for (int i=0; i < this.allPopups.transform.childCount; i++)
		{
			Transform child = this.allPopups.transform.GetChild(i);
			
			NGUITools.SetActive(child.gameObject, false);
		}
		
		// The collider is enabled only while a popup is shown.
		this.allPopups.collider.enabled = false;
	}
	
	/// <summary>
	/// Dismiss the popup.
	/// </summary>
	public void Dismiss()
	{
		// Cancel any schedule "Dismiss" functions.
		this.CancelInvoke("Dismiss");
	
		this.allPopups.collider.enabled = false;
		
		// Play sets the direction, ResetToBeginning then rewinds to the start of that direction,
		// and the second Play runs the fade out from full alpha.
		this.tweenPopup.Play(false);
		this.tweenPopup.ResetToBeginning();
		this.tweenPopup.Play(false);
		
		// Notify anyone who is listening that the popup is closed.
		MessageManager.SendToListeners(new Message(gameObject, MessageID.PopupMessageDonkeyLocked, "ClosePopUp"));
	}
	
	
	/// <summary>
	/// Shows the popup with donkey locked message.
	/// </summary>
	void ShowDonkeyLocked(Message msg)
	{
		if(msg.MessageValue == "ShowPopUp")
		{
			this.ShowPopup(this.donkeyUnlockPopup, false);
		
			// Delayed 0.2 seconds after the popup starts to show.
			this.Invoke("PlayDonkeySoundBite", 0.2f);
		}
	}
	
	private void PlayDonkeySoundBite()
	{
		if (Time.time > this.nextPlayTime)
		{
			SoundShot.PlaySoundShot(GameUISounds.SoundFXs.DonkeySoundBite);
			
			this.nextPlayTime = Time.time + 2.5f;
		}
	}
    
	
	/// <summary>
	/// Shows the character download popup.
	/// </summary>
	
	void ShowCharacterDownloading(Message message)
	{
		// The int is cast to the enum without a range check.
		CharacterType scriptableCharacter = (CharacterType)message.intMessageValue;
		
		characterDownloadPopup.SetCharacter(scriptableCharacter);
		
		this.ShowPopup(characterDownloadPopup.gameObject, false);
	}
	
	
	
	/// <summary>
	/// Shows a popup to the user.
	/// </summary>
	/// 
	/// <param name='go'>
	/// The popup object to show (owned by the passed in object).
	/// </param>
	/// 
	/// <param name='autoDismiss'>
	/// If set to <c>true</c> the popup will auto-dismiss after some period of time.
	/// </param>
	void ShowPopup(GameObject go, bool autoDismiss)
	{
		// Hide all popups first, so only one displays at a time.
		this.SetAllInactive();

		NGUITools.SetActive(go, true);
				
		this.tweenPopup.Play(true);
		this.tweenPopup.ResetToBeginning();
		this.tweenPopup.Play(true);
		
		
		this.allPopups.collider.enabled = true;

		if (autoDismiss)
		{
			// Auto dismiss after delay.			
			this.Invoke("Dismiss", 5f);
		}
	}
	
	/// <summary>
	/// Called when finish any finish tween event. (called from editor).
	/// </summary>
	public void OnFinishTween()
	{
		// Fires at the end of both fades. Alpha 0 means the fade out has finished.
		if (this.popupsAlpha.alpha == 0)
		{
			// All transitions have completed, now deactivate the game objects.
			this.SetAllInactive();
		}
	}
	
	public void OnPurchaseDonkeyUnlockEarly()
	{
		this.OnPurchaseCharacterUnlockEarly("Character.Donkey");
	}
	
	public void OnPurchasePussUnlockEarly()
	{
		this.OnPurchaseCharacterUnlockEarly("Character.Puss");
	}
	
	
	private void OnPurchaseCharacterUnlockEarly(string unlockCharacter)
	{
		// Closes first, so a failure's shop prompt appears without the popup over it.
		this.Dismiss();

		Player.PurchaseResult result = Player.Instance.PurchaseUnlockItemEarly(unlockCharacter);
		
		if(result == Player.PurchaseResult.FailNotEnoughGold)
		{
			MessageManager.SendToListeners(new Message(gameObject, MessageID.PopupMessageDonkeyLocked, "NoGold"));
			ScreenManager.Instance.ShowPromptIAPOverlay(CurrencyTypes.Gold);
		}
		else if(result == Player.PurchaseResult.FailNotEnoughGems)
		{
			MessageManager.SendToListeners(new Message(gameObject, MessageID.PopupMessageDonkeyLocked, "NoGems"));
			ScreenManager.Instance.ShowPromptIAPOverlay(CurrencyTypes.Gems);
		}
	}
}
