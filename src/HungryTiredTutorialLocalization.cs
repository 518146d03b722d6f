/*
 * Sets its UILabel to the localized hungry or tired hint for the current character. It picks one
 * of six inspector keys by tutorialType and character type. The text refreshes on enable, in Start
 * and on each character switch message, and the listeners are removed on destroy.
 */
using UnityEngine;

public class HungryTiredTutorialLocalization : MonoBehaviour {
	
	public enum TutType {HUNGRY, TIRED};
	
	[Header("Type")]
	public TutType tutorialType;
	
	[Header("Hungry Keys")]
	public string shrekHungry;
	public string donkeyHungry;	
	public string pussHungry;
	
	[Header("Tired Keys")]
	public string shrekTired;
	public string donkeyTired;	
	public string pussTired;
	
	// Use this for initialization
	void Start () 
	{ 
		MessageManager.RegisterListener(new Listener(MessageID.OnCharacterSwitch, gameObject, "UpdateText"));
		UpdateText();	
	}
	
	void OnDestroy()
	{
		MessageManager.UnregisterListeners(gameObject);
	}
	
	void OnEnable()
	{
		UpdateText();	
	}
	
	void UpdateText()
	{
		// A character type without a case here leaves the label text unchanged.
		switch(GameModule.Instance.CurrentCharacter.GetCharacterType())
		{
		  case CharacterType.Shrek:
			{	
				// The label is fetched with GetComponent on every call, so it must sit on this
				// same object.
				if(tutorialType == TutType.HUNGRY) { GetComponent<UILabel>().text = Localization.Get(shrekHungry); }
				if(tutorialType == TutType.TIRED) { GetComponent<UILabel>().text = Localization.Get(shrekTired); }
				break;
			}	
		  case CharacterType.Donkey:
			{	
				if(tutorialType == TutType.HUNGRY) { GetComponent<UILabel>().text = Localization.Get(donkeyHungry); }
				if(tutorialType == TutType.TIRED) { GetComponent<UILabel>().text = Localization.Get(donkeyTired); }
				break;
			}
		  case CharacterType.Puss:
			{	
				if(tutorialType == TutType.HUNGRY) { GetComponent<UILabel>().text = Localization.Get(pussHungry); }
				if(tutorialType == TutType.TIRED) { GetComponent<UILabel>().text = Localization.Get(pussTired); }
				break;
			}
		}
	}
}
