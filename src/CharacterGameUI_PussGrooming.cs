/*
 * Runs a grooming mini-game in which the player picks one of four tools (brush, sponge, bucket,
 * bellow) and drags it over the character. Start hides the hat and sword behind a black fade and
 * plays a tutorial; most input stays ignored until that sequence sets _finishedTutorial. Update
 * moves the held tool toward the pointer's ray hit each frame. EvaluateUse, repeated every 0.15 s,
 * scores the current tool through its Object3D counter and raises the matching events. FinishGame
 * releases the tool and runs the fade sequence in reverse to restore the hat and sword.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class CharacterGameUI_PussGrooming : BaseCharacterGameUI {
	#region Unity Editor References

	[HideInInspector]
	public UnityEvent FinishGameEvent;

	[HideInInspector]
	public UnityEvent OnScreenFadeBlack;

	[Space(30)]
	public LayerMask groomLayerMask;

	public Transform itemIdlePosition;
	public GroomingAudio GroomAudio;
	public AudioSource GroomAudioSource;

	[Header("Objects")]
	public Object3D brush;

	public Object3D bucket;
	public Object3D bellow;
	public Object3D sponge;
	public Object3D current3DObject;

	[Space(10)]
	public GameObject currentSelected;

	public Vector3 drawPosition;
	/// <summary>
	/// Default of 5 on every axis; ShowObject and ObjectReleased scale tools between zero and
	/// Vector3.one, not this value.
	/// </summary>
	public Vector3 originalScale = new Vector3(5, 5, 5);
	public bool useIdlePosition;


	/// <summary>
	/// World distance the contact point must move from lastHit before a sponge or brush stroke
	/// counts.
	/// </summary>
	public float minDistToRub = 2;

	[Space(10)]
	public Vector3 lastButtonHitPosition = Vector3.zero;
	public float lastButtonDistance;

	[Header("Puss Items")]
	public GameObject pussSword;

	public GameObject pussHat;
	/// <summary>
	/// Read by Update, LateUpdate and InternalToggleHatAndSword; true scales the hat and sword to
	/// zero.
	/// </summary>
	private bool hideHatAndSword;

	[Header("Control")]
	public bool isHoldingObject;

	public bool isDragging;


	[Header("Fade")]
	public GameObject blackOverlay;

	[Header("Interaction")]
	public float rubbingInterval;

	/// <summary>
	/// Shared by sponge and brush: the last contact point that scored a stroke.
	/// </summary>
	public Vector3 lastHit = Vector3.zero;
	public float dist;
	public float interactionInterval;
	public float interactionPerUpdate;
	public bool isFirstTimeSponge = true;

	[Header("Effects")]
	public GameObject bubbles;

	public ToggleParticleEmitter WaterParticleToggleEvent;
	public Transform WaterParticleObject;
	public Transform WaterParticlesEmitPosition;
	private AnimateUI_InOut animUI;
	public GameObject[] actualUI;
	public GameObject WindSoundEffect;

	#endregion

	#region Animation Strings

	/// <summary>
	/// Bool parameter names on the character's animator, set through SetCharacterAnimation.
	/// </summary>
	private const string WaterAnimationId = "GroomWaterBool";
	private const string StrokeAnimationId = "GroomStrokeBool";
	private const string WindAnimationId = "GroomWindBool";
	private const string GroomingAnimationId = "GroomingBool";
	private const string SpongeAnimationId = "GroomSpongeBool";
	private const string ForceGroomIdleId = "ForceGroomIdleBool";

	#endregion

	#region Custom Events

	[Serializable]
	public class UnityEventVector3 : UnityEvent<Vector3> { }

	public class UnityEventGameObject : UnityEvent<GameObject> { }

	[HideInInspector]
	public UnityEventGameObject OnObjectSelected = new UnityEventGameObject();
	[HideInInspector]
	public UnityEvent UseSpongeEvent = new UnityEvent();
	[HideInInspector]
	public UnityEvent UseBucketEvent = new UnityEvent();
	[HideInInspector]
	public UnityEvent UseBelowEvent = new UnityEvent();
	[HideInInspector]
	public UnityEvent OnWetEvent = new UnityEvent();
	[HideInInspector]
	public UnityEvent OnObjectReleasedEvent = new UnityEvent();

	[HideInInspector]
	public UnityEventVector3 OnCreateBubblesEvent = new UnityEventVector3();

	[HideInInspector]
	public UnityEventVector3 ObjectUpdateLocalPositionEvent = new UnityEventVector3();

	#endregion

	#region Unity Callbacks

	private ModelEventHandler _modelEventHandler;
	private int _bubbleLayer;
	private Vector3 tempPos;

	private void OnEnable() {
		// Keeps the tool audio silent until a tool sets a clip and raises the volume.
		GroomAudioSource.volume = 0;
	}

	private IEnumerator Start() {
		SoundManager.Instance.PlayMusic(GroomAudio.BackgroundMusic, true);
		WaterParticleToggleEvent.toggleParticle.Invoke(false);

		// The coroutine has no yield before its end, so this whole setup runs during the first
		// Start call, before the first Update reads _modelEventHandler.
		AnchorMe();
		pussHat = GameObject.Find("puss:jnt_c_head_hat");
		pussSword = GameObject.Find("puss:jntProp_c_torso_sword");
		ToggleActualUI(false);
		SetState();
		Setup3DObjects();
		// Passing false hides the hat and sword and plays the tutorial after the fade; see
		// InternalToggleHatAndSword.
		ToggleHatAndSword(false);
		SetupIdlePosition();
		GameModule.Instance.CurrentCharacter.GetComponent<Puss>().ToggleGroomCollider(true);
		SetCharacterAnimation(GroomingAnimationId, true);

		GameModule.Instance.CurrentCharacter.GetComponent<ModelEventHandler>().animator.SetTrigger("GroomTrigger");
		// Tool scoring runs on a 0.15 s timer starting after 1 s, separate from the per-frame
		// movement in Update.
		InvokeRepeating("EvaluateUse", 1, .15f);

		GameModule.Instance.CurrentCharacter.gameObject.BroadcastMessage("ResetBubbles", SendMessageOptions.DontRequireReceiver);
		_modelEventHandler = GameModule.Instance.CurrentCharacter.GetComponent<ModelEventHandler>();
		_bubbleLayer = LayerMask.NameToLayer("Groom");

		GameModule.Instance.CurrentCharacter.GetComponent<ModelEventHandler>().animator.SetFloat("RandomBreath", 1);

		yield break;
	}

	private void ToggleActualUI(bool toggle) {
		for (int i = 0; i < actualUI.Length; i++) {
			actualUI[i].SetActive(toggle);
		}
	}

	/// <summary>
	/// Starting state: clear overlay, no tool held, every tool hidden until its button is pressed.
	/// </summary>
	private void SetState() {
		SetupFadeOverlay();
		currentSelected = null;
		current3DObject = null;
		isHoldingObject = false;
		isDragging = false;
		brush.gameObject.SetActive(false);
		bucket.gameObject.SetActive(false);
		bellow.gameObject.SetActive(false);
		sponge.gameObject.SetActive(false);
	}

	private void SetupFadeOverlay() {
		blackOverlay.renderer.material.color = new Color(0, 0, 0, 0);
	}

	private void Setup3DObjects() {
		brush.SetupObject(this);
		bucket.SetupObject(this);
		bellow.SetupObject(this);
		sponge.SetupObject(this);
	}

	private void SetupIdlePosition() {
		itemIdlePosition = GameObject.Find("GroomingItemPosition").transform;
		Vector3 idlePosition = itemIdlePosition.position;
		idlePosition.z = -0.4f;
		itemIdlePosition.position = idlePosition;
	}

	/// <summary>
	/// Raycast from the 3D parallax camera against every layer; a miss leaves the default
	/// RaycastHit, whose point is zero and collider null.
	/// </summary>
	private RaycastHit RaycastUpdate() {
		RaycastHit hit;
		Ray ray = ParralaxCameraEffect.camera3DInstance.camera.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(ray, out hit, 1000)) { return hit; }
		return hit;
	}

	/// <summary>
	/// Same ray test but from the main camera and limited to groomLayerMask, so only the
	/// character's groom colliders count; callers check collider for null to detect a miss.
	/// </summary>
	private RaycastHit RaycastAgainstCharacter() {
		Ray ray = UnityEngine.Camera.main.camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 1000, groomLayerMask)) { return hit; }
		return hit;
	}

	private void Update() {
		// The hat and sword scale is forced here and again in LateUpdate, which runs after the
		// Animator is evaluated, so the zero scale holds over any animated scale.
		if (hideHatAndSword) {
			pussHat.transform.localScale = Vector3.zero;
			pussSword.transform.localScale = Vector3.zero;
		} else {
			pussHat.transform.localScale = Vector3.one;
			pussSword.transform.localScale = Vector3.one;
		}

		_modelEventHandler.UpdateGroomingIdle();
		if (!_finishedTutorial) { return; }
		// Its result is not used; the sponge and brush evaluations cast again themselves.
		RaycastAgainstCharacter();
		RaycastHit hitResult = RaycastUpdate();
		// On a miss the point is zero, so ConstrainPosition turns it into (0, 0.08, -0.4).
		drawPosition = ConstrainPosition(hitResult.point);
		if (hitResult.collider != null) {
		}

		if (currentSelected == null) { return; }

		Vector3 pos = useIdlePosition ? itemIdlePosition.position : drawPosition;


		// Eases the tool toward its target rather than snapping: at 60 fps the factor is 30/60 =
		// 0.5, closing half the gap each frame.
		currentSelected.transform.position = Vector3.Lerp(currentSelected.transform.position, pos, Time.deltaTime * 30);
		//Apply Item Rules
		if (current3DObject == bellow) {
			// The bellow never goes below y = 0.16.
			if (currentSelected.transform.position.y < .16f) {
				tempPos = currentSelected.transform.position;
				tempPos.y = .16f;
				currentSelected.transform.position = tempPos;
			}
		}

		//Bucket can only raise to a certain point.
		if (current3DObject == bucket) {
			// The bucket is tilted and clamped every frame here, while its scoring runs on the
			// slower EvaluateUse timer.
			EvaluateBucket();
		}

		ObjectUpdateLocalPositionEvent.Invoke(currentSelected.transform.localPosition);
	}

	private void LateUpdate() {
		if (hideHatAndSword) {
			pussHat.transform.localScale = Vector3.zero;
			pussSword.transform.localScale = Vector3.zero;
		} else {
			pussHat.transform.localScale = Vector3.one;
			pussSword.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Chooses one evaluation by the current tool; with no tool selected nothing happens.
	/// </summary>
	private void EvaluateUse() {
		if (current3DObject == sponge) {
			EvaluateSpongeUse();
			return;
		}

		if (current3DObject == brush) {
			EvaluateBrushUse();
			return;
		}

		if (current3DObject == bellow) {
			EvaluateBellow();
			return;
		}

		if (current3DObject == bucket) {
			EvaluateBucketScoring();
			return;
		}
	}

	private float bellowTimer;

	private void EvaluateSpongeUse() {
		if (isHoldingObject == false) { return; }
		ToggleAnimation(currentSelected, true);
		RaycastHit hit = RaycastAgainstCharacter();
		if (hit.collider != null) {
			// The first hit after start only sets the reference point, so the first sponge contact
			// never scores. The flag is not reset here, so later sponge uses measure from the
			// stored lastHit.
			if (isFirstTimeSponge) {
				lastHit = hit.point;
				isFirstTimeSponge = false;
			}
			dist = Vector3.Distance(lastHit, hit.point);
			// With minDistToRub 2, a contact 2.5 units from lastHit scores, adds bubbles at the
			// sponge and moves lastHit there; a 1.5-unit move does not score.
			if (dist > minDistToRub) {
				OnCreateBubblesEvent.Invoke(currentSelected.transform.position);
				sponge.AddInteractionPercentage();
				lastHit = hit.point;
				UseSpongeEvent.Invoke();

				GroomAudioSource.clip = GroomAudio.UseSpongeEffect;
				GroomAudioSource.volume = 1f;
				PlayAudioSource();
			}
		} else {
			// Leaving the character mutes the sponge sound without stopping the clip.
			GroomAudioSource.volume = 0f;
		}
	}

	private void EvaluateBrushUse() {
		if (isHoldingObject == false) { return; }
		RaycastHit hit = RaycastAgainstCharacter();
		if (hit.collider != null) {
			ToggleAnimation(currentSelected, true);
			// lastHit starts at Vector3.zero and may hold a sponge point, so the first brush
			// stroke is measured from there.
			dist = Vector3.Distance(lastHit, hit.point);
			if (dist > minDistToRub) {
				brush.AddInteractionPercentage();
				lastHit = hit.point;
			}
		} else {
			ToggleAnimation(currentSelected, false);
		}
	}

	private bool hasBlowAwayBubbles;

	private void EvaluateBellow() {
		if (useIdlePosition == false && isHoldingObject) {
			// Time.deltaTime is the current frame's delta, not the 0.15 s repeat interval: at 60
			// fps each call adds about 0.083, so the timer passes 0.2 on the third call and scores
			// roughly every 0.45 s.
			bellowTimer += Time.deltaTime * 5;
			if (bellowTimer > .2f) {
				bellowTimer = 0;
				bellow.AddInteractionPercentage();
				UseBelowEvent.Invoke();
				// The bubble container is told to fly away only once per tool selection;
				// ShowObject clears the flag.
				if (hasBlowAwayBubbles == false) {
					GameObject bubble = GameObject.Find("BubbleContainerHolder");
					if (bubble) {
						hasBlowAwayBubbles = true;
						bubble.BroadcastMessage("FlyBubbles", SendMessageOptions.DontRequireReceiver);
					}
				}

				TweenVolume.Begin(WindSoundEffect, 2, 1);
			}
			ToggleAnimation(currentSelected, true);
		}
	}

	private bool addUpBucketInteraction;
	private bool _finishedTutorial;

	private void EvaluateBucket() {
		// Moving away from the idle point tilts the bucket toward 300 degrees on x, turns on the
		// water particles and plays the pour sound; at the idle point it tilts back to 0 and stops
		// the water.
		ConstrainBucketHeight();
		ToggleAnimation(currentSelected, true);

		Quaternion rot = bucket.gameObject.transform.rotation;
		GroomAudioSource.volume = 0f;
		if (useIdlePosition == false) {
			rot = Quaternion.Slerp(rot, Quaternion.Euler(new Vector3(300, rot.y, rot.z)), Time.deltaTime * 15);
			WaterParticleToggleEvent.toggleParticle.Toggle(true);
			WaterParticleObject.transform.position = WaterParticlesEmitPosition.transform.position;

			GroomAudioSource.clip = GroomAudio.UseBucketEffect;
			GroomAudioSource.volume = 1f;
			PlayAudioSource();
		} else {
			rot = Quaternion.Slerp(rot, Quaternion.Euler(new Vector3(0, rot.y, rot.z)), Time.deltaTime * 15);
			WaterParticleToggleEvent.toggleParticle.Toggle(false);
		}

		bucket.gameObject.transform.rotation = rot;
	}

	/// <summary>
	/// Scores at most once per 0.15 s tick, and only if TriggerStay reported a bubble contact since
	/// the last tick.
	/// </summary>
	private void EvaluateBucketScoring() {
		if (addUpBucketInteraction) {
			UseBucketEvent.Invoke();
			addUpBucketInteraction = false;
		}
	}

	private void ConstrainBucketHeight() {
		// With the idle point at y = 0.5, any height below 0.44 is set to 0.43.
		if (currentSelected.transform.position.y < itemIdlePosition.transform.position.y - .06f) {
			Vector3 pos = currentSelected.transform.position;
			pos.y = itemIdlePosition.transform.position.y - .07f;
			currentSelected.transform.position = pos;
		}
	}

	private Vector3 ConstrainPosition(Vector3 pos) {
		// Dragged tools stay on the z = -0.4 plane, the same z that SetupIdlePosition gives the
		// idle point, and never drop below y = 0.08.
		pos.z = -.4f;
		if (pos.y < .08f) {
			pos.y = .08f;
			return pos;
		}
		return pos;
	}

	public void ButtonPressed(GameObject button) {
		if (!_finishedTutorial) { return; }
		useIdlePosition = false;
		// Records where the press happened so CanReleaseObject can tell a tap from a drag.
		lastButtonHitPosition = drawPosition;
		// The button's name must be one of Brush, Bucket, Sponge or Bellow; any other name makes
		// ShowObject get null and fail on SetActive.
		ShowObject(button);
		ToggleHoldingObject(true);
		isDragging = true;
	}

	public void ButtonReleased(GameObject button) {
		if (!_finishedTutorial) { return; }
		ObjectReleased(button);
	}

	private Object3D GetObject3DfromGameObject(GameObject obj) {
		if (obj == null) { return null; }
		// Maps by name only; the names must match the four tool cases exactly.
		switch (obj.name) {
			case "Brush":
				return brush;
			case "Bucket":
				return bucket;
			case "Sponge":
				return sponge;
			case "Bellow":
				return bellow;
			default:
				return null;
		}
	}

	/// <summary>
	/// Unlike ButtonPressed, this is not gated by the tutorial and does not show or reposition the
	/// tool.
	/// </summary>
	public void ObjectPressed(GameObject pressedObj) {
		current3DObject = GetObject3DfromGameObject(pressedObj);
		useIdlePosition = false;
		ToggleHoldingObject(true);
		isDragging = true;
	}

	private void ObjectReleased(GameObject obj) {
		GroomAudioSource.volume = 0f;
		// Cleared so the next use fires OnWetEvent again.
		_hasSetAsWet = false;
		OnObjectReleasedEvent.Invoke();

		WaterParticleToggleEvent.toggleParticle.Toggle(false);
		isDragging = false;
		ToggleAnimation(currentSelected, false);
		ToggleHoldingObject(false);
		// Audio, particles, animation and holding flags are reset above even when nothing is held.
		if (currentSelected == null) { return; }
		if (current3DObject == bellow) {
			bellow.gameObject.transform.GetChild(0).GetComponent<Animator>().SetBool("Animate", false);
			TweenVolume.Begin(WindSoundEffect, 2, 0);
		}

		// The tool shrinks to zero but stays active; ShowObject deactivates the old one on the
		// next selection.
		iTween.ScaleTo(currentSelected, Vector3.zero, .3f);
		currentSelected = null;
	}

	private void ToggleHoldingObject(bool toggle) {
		// Stopping any pending delay first means a quick press-release-press cannot let an older
		// timer set isHoldingObject after a release; the name-based stop matches the name-based
		// start below.
		StopCoroutine("SetHoldingWithDelay");
		if (toggle) {
			StartCoroutine("SetHoldingWithDelay");
		} else {
			isHoldingObject = false;
		}
	}

	private IEnumerator SetHoldingWithDelay() {
		// Tools do not score during their first 0.4 s after pickup.
		yield return new WaitForSeconds(.4f);
		isHoldingObject = true;
	}

	private void ShowObject(GameObject obj) {
		if (currentSelected != null) {
			currentSelected.SetActive(false);
		}

		currentSelected = GetObjectByName(obj.name);
		currentSelected.SetActive(true);
		// The tool appears at the pointer and grows from zero to full size over 0.3 s.
		currentSelected.transform.localScale = Vector3.zero;
		currentSelected.transform.position = drawPosition;
		iTween.ScaleTo(currentSelected, Vector3.one, .3f);
		hasBlowAwayBubbles = false;

		current3DObject = GetObject3DfromGameObject(obj);
		if (current3DObject == bellow) {
			bellow.gameObject.transform.GetChild(0).GetComponent<Animator>().SetBool("Animate", true);
		}
		OnObjectSelected.Invoke(currentSelected);
	}

	private bool CanReleaseObject() {
		// True once the pointer has moved more than 0.2 units from where the button was pressed.
		if (Vector3.Distance(lastButtonHitPosition, drawPosition) > .2f) { return true; }
		return false;
	}

	private void SetCurrentToIdlePosition() {
		useIdlePosition = true;
		// Needs current3DObject to be set; the coroutine eases it back to the rotation saved in
		// SetupObject.
		StartCoroutine(current3DObject.SetDefaultRotation());
	}

	private bool isSpongeButton(GameObject go) {
		return go.transform.name == "Sponge";
	}

	private GameObject GetObjectByName(string name) {
		switch (name) {
			case "Brush":
				current3DObject = brush;
				return brush.gameObject;
			case "Bucket":
				current3DObject = bucket;
				return bucket.gameObject;
			case "Sponge":
				current3DObject = sponge;
				return sponge.gameObject;
			case "Bellow":
				current3DObject = bellow;
				return bellow.gameObject;
			default:
				return null;
		}
	}

	private void OnGUI() {
	}

	private void OnDrawGizmos() {
		if (currentSelected != null) {
			Vector3 linePos = currentSelected.transform.position + new Vector3(0, 0, .1f);
			Gizmos.DrawLine(linePos, new Vector3(linePos.x, 0, linePos.z));
			linePos = currentSelected.transform.position + new Vector3(0, 0, .4f);
			Gizmos.DrawLine(linePos, new Vector3(linePos.x, 0, linePos.z));
		}
	}

	private void ToggleAnimation(GameObject item, bool toggle) {
		// The stroke, water and wind bools are cleared first, and then the held tool's bool is
		// set, so a null item only clears those three.
		SetCharacterAnimation(StrokeAnimationId, false);
		SetCharacterAnimation(WaterAnimationId, false);
		SetCharacterAnimation(WindAnimationId, false);

		if (item == null) {
			return;
		}
		
		switch (item.name) {
			case "Brush":
			SetCharacterAnimation(StrokeAnimationId, toggle);
				break;
			case "Bucket":
			SetCharacterAnimation(WaterAnimationId, toggle);
				break;
			case "Sponge":
			SetCharacterAnimation(SpongeAnimationId, toggle);
				break;
			case "Bellow":
			SetCharacterAnimation(WindAnimationId, toggle);
				break;
		}
	}


	private void SetCharacterAnimation(string animationID, bool toggle) {
		GameModule.Instance.CurrentCharacter.GetComponent<ModelEventHandler>().animator.SetBool(animationID, toggle);
	}

	private void ToggleHatAndSword(bool toggle) {
		StartCoroutine(InternalToggleHatAndSword(toggle));
	}

	private IEnumerator InternalToggleHatAndSword(bool toggle) {
		// The 0.5 s fade to black finishes before the 0.7 s wait ends, so the prop and UI swap
		// below happens off screen.
		FadeUp();
		yield return new WaitForSeconds(.7f);
		SetCharacterAnimation(ForceGroomIdleId, toggle);
		yield return new WaitForSeconds(.3f);
		ToggleActualUI(!toggle);
		// false (game start) hides the hat and sword and shows the game UI; true (finish) does the
		// reverse.
		hideHatAndSword = !toggle;
		GameModule.Instance.CurrentCharacter.gameObject.BroadcastMessage(Bubbles.Methods.hide, SendMessageOptions.DontRequireReceiver);
		if (hideHatAndSword) {
			pussHat.transform.localScale = Vector3.zero;
			pussSword.transform.localScale = Vector3.zero;
		} else {
			pussHat.transform.localScale = Vector3.one;
			pussSword.transform.localScale = Vector3.one;
		}
		OnScreenFadeBlack.Invoke();
		Resources.UnloadUnusedAssets();
		FadeDown();
		// Waits for the tutorial display, then enables input; the finish sequence sets
		// _finishedTutorial to true again too.
		yield return StartCoroutine(ShowTutorial());
		GetComponent<PussGroomingTutorial>().PlayTutorial(!toggle);
		_finishedTutorial = true;
		yield break;
	}

	private void ToggleFade(bool toggle) {
		float opacity = toggle == true ? 1 : 0;
		iTween.FadeTo(blackOverlay, opacity, .5f);
	}

	private void FadeUp() {
		iTween.FadeTo(blackOverlay, 1, .5f);
	}

	private void FadeDown() {
		iTween.FadeTo(blackOverlay, 0, .5f);
	}

	private bool hasFinished;

	public void FinishGame() {
		if (!_finishedTutorial) { return; }
		// The groom collider is switched off on every call, but the finish sequence starts only
		// once.
		GameModule.Instance.CurrentCharacter.GetComponent<Puss>().ToggleGroomCollider(false);
		if (hasFinished) { return; }
		hasFinished = true;
		StartCoroutine(InternalFinishGame());
	}

	private IEnumerator InternalFinishGame() {
		FinishGameEvent.Invoke();
		// The held tool is dropped before the fade so water, audio and animation stop.
		ObjectReleased(currentSelected);
		yield return StartCoroutine(InternalToggleHatAndSword(true));
		SetCharacterAnimation(GroomingAnimationId, false);
		yield return new WaitForSeconds(.5f);
		yield break;
	}

	private bool _hasSetAsWet;
	public void TriggerStay(Collider col) {
		// Only colliders on the Groom layer count. While in contact each call washes that object
		// and marks the bucket for scoring on the next EvaluateUse tick.
		if (col.gameObject.layer == _bubbleLayer) {
			if (!_hasSetAsWet) {
				OnWetEvent.Invoke();
				_hasSetAsWet = true;
			}

			addUpBucketInteraction = true;
			col.gameObject.SendMessage(Bubbles.Methods.wash, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void PlayAudioSource() {
		// Repeated calls on the 0.15 s timer do not restart a clip that is already playing.
		if (!GroomAudioSource.isPlaying)
			GroomAudioSource.Play();
	}

	#endregion

	#region 3D Object Helper Class

	[Serializable]
	public class Object3D {
		public GameObject gameObject;
		public Quaternion originalRotation;
		private bool isSetup;

		public float currentInteractions;
		public float requiredInteractions;
		public float currentPercentage;

		public UIPanel fillPanel;

		#region 3D Object Logic

		public void SetupObject(MonoBehaviour script) {
			originalRotation = gameObject.transform.rotation;
			// The tool object must carry a GroomingObjectLookAt component.
			gameObject.GetComponent<GroomingObjectLookAt>().pussGrooming = script as CharacterGameUI_PussGrooming;
			isSetup = true;
		}

		public IEnumerator SetDefaultRotation() {
			if (!isSetup) { Debug.LogError("Object not Setup"); }
			// Unity's Quaternion inequality is approximate, so the Lerp, which closes 15 times
			// deltaTime of the gap each frame, ends the loop once it is close enough.
			while (gameObject.transform.rotation != originalRotation) {
				yield return null;
				gameObject.transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, originalRotation,
					Time.deltaTime * 15);
			}
		}

		#endregion

		#region Progress Bar Logic

		public void AddInteractionPercentage() {
			currentInteractions += 1;
			// The ratio is not capped: with requiredInteractions 20, five strokes give 0.25 and 25
			// give 1.25; float division by a zero requiredInteractions gives Infinity, or NaN
			// before the first stroke.
			currentPercentage = currentInteractions / requiredInteractions;
		}

		public void AddCustomPercentage(float percentage) {
			currentInteractions += percentage;
			currentPercentage = currentInteractions / requiredInteractions;
		}

		private void ApplyValueToFillBar(Vector2 value) {
			fillPanel.clipOffset = value;
		}

		public void ApplySmoothedValueToFillBar() {
		}

		#endregion
	}

	#endregion
}
