/*
 * Puss-specific character behaviour. It reports its own type and stat name, and turns Fiona's
 * Favor animation events into Mecanim parameters. It moves a sword between spine and hand, keeps a
 * guitar animator in step, and toggles a grooming collider. Consumed items are handled by running
 * each of the item's actions in order, so a single item can trigger several effects.
 */
using UnityEngine;

/// <summary>
/// Puss character
/// </summary>
public class Puss : Character 
{
	/// <summary>
	/// Get Custom Stat.
	/// </summary>
	/// <returns>The custom stat name.</returns>
	public override string GetCustomStatName(){
		return "puss";
	}
	
	/// <summary>
	/// Gets the type of the character.
	/// </summary>
	/// <returns>The character type.</returns>
	public override CharacterType GetCharacterType(){
		return CharacterType.Puss;
	}

	/// <summary>
	/// The trigger custom action.
	/// </summary>
	public override void TriggerCustomAction(){
	}

	#region Fiona's Favor Sword Handling
	[Header("Sword Handling")]
	public GameObject spineRoot;
	public GameObject rightHand;
	public GameObject swordObject;

	/// <summary>
	/// Captured by PutSwordInHand and restored by DropSword, so the two calls must be made in that
	/// order for the sword to return to its resting pose.
	/// </summary>
	private Vector3 swordOgLocalPosition;
	private Quaternion swordOgLocalRotation;

	public void PutSwordInHand() {
		swordOgLocalPosition = swordObject.transform.localPosition;
		swordOgLocalRotation = swordObject.transform.localRotation;
		// Setting Transform.parent keeps the world pose, so the sword stays put visually until the
		// hand moves it.
		swordObject.transform.parent = rightHand.transform;
	}

	public void DropSword() {
		swordObject.transform.parent = spineRoot.transform;
		swordObject.transform.localPosition = swordOgLocalPosition;
		swordObject.transform.localRotation = swordOgLocalRotation;
	}
	#endregion

	#region Fiona's Favor Hat Handling
	[Header("Hat Handling")]
	public GameObject hatObject;
	
	#endregion

	#region Guitar and Grooming
	[Header("Guitar")]
	public GameObject GuitarTutorialHand;
	public Animator guitarAnimator;

	[Header("Grooming")]
	public GameObject groomCollider;

	/// <summary>
	/// Keeps the guitar's own loop at the same point as Puss's Guitar_Loop state.
	/// </summary>
	public void UpdateGuitarLoopNormalizedTime(float normalizedTime) {
		// A zero-length CrossFade on layer 0 jumps straight to the given point of the loop, so
		// both animators show the same frame.
		guitarAnimator.CrossFade("Guitar_Loop", 0f, 0, normalizedTime);
	}

	public void ToggleGroomCollider(bool toggle) {
		groomCollider.SetActive(toggle);
	}
	#endregion
	public override void OnAnimationEvent(Message message){
		// Enum.Parse throws if the message value does not name an AnimEvent member; names that
		// parse but are not handled only log.
		AnimEvent animEvent = (AnimEvent)System.Enum.Parse(typeof(AnimEvent), message.MessageValue);
		switch(animEvent){
		default:
			Debug.Log("Animation Event " + animEvent.ToString() + " not implemented by this character");
			break;

		case AnimEvent.FIONA_START:
			AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_FionasFavor, true);
			IsPlayingFionasFavor = true;
			break;

		// TYPE1 and TYPE2 differ only in the variant integer (0 or 1). Both clear the Fiona's
		// Favor bool and fire the trigger, so the animator picks the branch.
		case AnimEvent.FIONA_PUSS_TYPE1:
			IsPlayingFionasFavor = true;
			AnimationController.animator.SetInteger(ModelEventHandler.MecanimParams.INT_FionasFavorType, 0);
			AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_FionasFavor, false);
			AnimationController.animator.SetTrigger(ModelEventHandler.MecanimParams.TRG_FionasFavor);
			break;

		case AnimEvent.FIONA_PUSS_TYPE2:
			IsPlayingFionasFavor = true;
			AnimationController.animator.SetBool(ModelEventHandler.MecanimParams.BOOL_FionasFavor, false);
			AnimationController.animator.SetInteger(ModelEventHandler.MecanimParams.INT_FionasFavorType, 1);
			AnimationController.animator.SetTrigger(ModelEventHandler.MecanimParams.TRG_FionasFavor);

			break;

		case AnimEvent.FIONA_END:
			AnimationController.ForceIdleState();
			break;
		}
	}

	#region ConsumeItems


	protected override void ConsumeItem(GameItem item)
	{
		if(item == null){
			return;
		}		
		// Mini-game items queue their energy and food rewards for later instead of applying them
		// here.
		if(item.baseItem.itemType == BaseItem.ItemType.MiniGameObjects){
			GameModule.Instance.CurrentCharacter.SetEnergyToProcessLater(item.baseItem.rewardEnergy);
			GameModule.Instance.CurrentCharacter.SetFoodToProcessLater(item.baseItem.rewardFood);
		}
		
		foreach(Actions act in item.baseItem.actions){
			switch(act){
			case Actions.Potion_Fill_Up_Food:
				AnimationController.PlayPotionParticleEffect();
				AddFood(100);
				break;
			
			case Actions.Potion_Empty_Food:
				AnimationController.PlayPotionParticleEffect();
				AddFood(-100);
				break;
			
			case Actions.Potion_Fill_Up_Custom:
				AnimationController.PlayPotionParticleEffect();
				AddCustom1(100);
				break;
			
			case Actions.Potion_Fly:
				ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, 32);
				Debug.Log("This item animations are handled by Animation event messages");
				break;
			
			case Actions.Potion_Frost:
				Debug.Log("Frost snow!!!");
				IsFrosty = true;
				break;
			
			case Actions.Potion_Rain:
				Debug.Log("Start rain!!");
				IsRaining = true;
				break;
			
			case Actions.Potion_Wind:
				Debug.Log("Start Wind!!!");
				IsWindy = true;
				break;
			
			case Actions.Potion_WakeUp:
				AnimationController.PlayPotionParticleEffect();
				// Adds the gap to 100 on a 0–100 scale; with Energy 0.37 this adds 63.
				AddEnergy(100-Mathf.RoundToInt(Energy*100));
				break;
			
			case Actions.Potion_Angry:
				isPlayingAngryGame = true;
				break;
			
			case Actions.EnterMiniGame_Match3Tier1:
			case Actions.EnterMiniGame_Match3Tier2:
			case Actions.EnterMiniGame_Match3Tier3:
			case Actions.EnterMiniGame_Match3Tier4:
			case Actions.EnterMiniGame_Match3Tier5:
			case Actions.EnterMiniGame_Match3Tier6:
				// The tier is the action's distance from Match3Tier1, so Tier1 gives 0.
				int tier = (int)act - (int)Actions.EnterMiniGame_Match3Tier1;
				Match3Screen.item = item.baseItem;
				ScreenManager.Instance.SetScreen(ScreenType.Match3Screen, tier);
				break;
			
			case Actions.EnterMiniGame_MagicMirrorMixUp:
				int randomPage = StoryBookDataManager.Instance.GetRandomUnlockedMiniGameImagePage();
				// If no unlocked page is returned (0 or less), page 3 is used instead.
				StoryBookLevelData data = StoryBookDataManager.Instance.GetPageData(randomPage > 0 ? randomPage : 3);
				GameModule.Instance.StartMiniGame(data, -1);
				break;
			
			case Actions.EnterMiniGame_FionasFavor:
				ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, 36);
				break;
			
			default:
				Debug.LogError("Not implemented");
				break;
			}
		}
	}
	#endregion
	
}
