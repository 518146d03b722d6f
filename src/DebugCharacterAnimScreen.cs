/*
 * Gives a debug screen for scrubbing and previewing the current character's animations. OnEnable
 * takes the animator from the character's ModelEventHandler and starts the preview state. Update
 * either lets that state play and restarts it after each loop, or, at zero speed, holds it at the
 * position from the slider. OnGUI draws sliders and buttons that change the animation index,
 * speed, camera field of view and sequence mode. OnDisable puts back the idle state, normal speed,
 * anti-aliasing and the FPS counter.
 */
using UnityEngine;

public class DebugCharacterAnimScreen : ScreenBase
{
	string DebugAnimPreview = "Base Layer.DebugAnimPreview";
	string DebugAnimSequenceTrigger = "DebugAnimSequenceTrigger";
	
	private AnimatorWrapper animator;
	/// <summary>
	/// Once true, CrossFade does nothing, so Update stops forcing the preview state while a
	/// triggered sequence plays.
	/// </summary>
	public bool Sequence = false;
	
	private GameObject fpsCounter;
	
	public bool showGui = true;

	private int currentAnim = 0;
	private float animationPos = 0;

	void OnEnable()
	{
		ModelEventHandler modelEvents = GameModule.Instance.CurrentCharacter.GetComponent<ModelEventHandler>();
		animator = modelEvents.animator;
		
		// The counter is looked up by name only once and then kept, so it can be shown again on
		// disable.
		if(fpsCounter == null)
		{
			fpsCounter = GameObject.Find("FPSCounter");
		}
		
        QualitySettings.antiAliasing = 4;
        NGUITools.SetActive(fpsCounter, false);
		
		Sequence = false;
		CrossFade(0,-1,0);
	}
	
	/// <summary>
	/// Wrapper that jumps to the preview state only outside sequence mode. With a zero duration it
	/// snaps straight to normalisedTime rather than blending.
	/// </summary>
	void CrossFade(float transitionDuration, int layer, float normalisedTime)
	{
		if(Sequence == false)
		{
			animator.CrossFade(DebugAnimPreview,transitionDuration,layer,normalisedTime);
		}
	}
	
	void OnDisable()
	{
		animator.CrossFade("Base Layer.IdleBreath",0,-1,0);
		animator.Speed = 1.0f;

        QualitySettings.antiAliasing = 0;
        NGUITools.SetActive(fpsCounter, true);
	}
	
	void Update()
	{
		// Sent every frame, so pressing Prev or Next changes which clip the animator picks with no
		// other call.
		animator.SetFloat("DebugAnim", currentAnim);
		
		if(animator.Speed > 0)
		{
			animationPos = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
			// normalizedTime passes 1 once the state has played through. For example, 1.02 resets
			// the position to 0 and restarts the state from its start.
			if(animationPos > 1)
			{
				animationPos = 0;
				CrossFade(0,-1,animationPos);
			}
		}
		else
		{
			// With speed at 0 the state is re-entered each frame at the slider position, which is
			// how scrubbing works.
			CrossFade(0,-1,animationPos);
		}	
	}
	
	void OnGUI()
	{
		if(showGui == true)
		{
			GUILayout.BeginVertical();
			// Pushes the controls down so they begin 350 pixels above the bottom of the screen.
			GUILayout.Space(Screen.height - 350); 
			GUILayout.EndVertical();
			
			GUILayout.BeginHorizontal();
			GUILayout.Label("Position:");
			animationPos = GUILayout.HorizontalSlider(animationPos, 0.0f, 1.0f, GUILayout.Width(0.75f * Screen.width), GUILayout.Height(50)); 
			GUILayout.EndHorizontal();
			
			GUILayout.BeginVertical();
			GUILayout.Space(20);
			GUILayout.EndVertical();
			
			GUILayout.BeginHorizontal();
			GUILayout.Label("Speed:");
			animator.Speed = GUILayout.HorizontalSlider(animator.Speed, 0.0f, 1.0f, GUILayout.Width(0.75f * Screen.width), GUILayout.Height(50)); 
			GUILayout.EndHorizontal();

			GUILayout.BeginVertical();
			GUILayout.Space(20);
			GUILayout.EndVertical();

			GUILayout.BeginHorizontal();
			GUILayout.Label("CamFOV:");
			ParralaxCameraEffect.camera3DInstance.camera.fieldOfView = GUILayout.HorizontalSlider(ParralaxCameraEffect.camera3DInstance.camera.fieldOfView, 25f, 60f, GUILayout.Width(0.75f * Screen.width), GUILayout.Height(50)); 
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();

			// Prev is disabled at 0, so the buttons never take the index below zero. Next has no
			// upper bound.
			GUI.enabled = (currentAnim != 0);
			if (GUILayout.Button("Prev", GUILayout.Height(50)))
			{
				currentAnim--;
			}
			GUI.enabled = true;
			
			GUILayout.TextField("Anim " + currentAnim);
			
			if (GUILayout.Button("Next", GUILayout.Height(50)))
			{
				currentAnim++;
			}
			
			if (GUILayout.Button("PlaySequence", GUILayout.Height(50)))
			{
				animator.SetTrigger(DebugAnimSequenceTrigger);
				Sequence = true;
			}
			
			GUILayout.EndHorizontal();
			
			GUILayout.BeginVertical();
			GUILayout.Space(20);
			GUILayout.EndVertical();

			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Hide GUI", GUILayout.Height(50)))
			{
				// Once hidden, the GUI comes back only through OnShowGUI.
				showGui = false;
			}
			GUILayout.Space(50);
			if (GUILayout.Button("Exit", GUILayout.Height(50)))
			{
				ScreenManager.Instance.SetScreen(ScreenType.CharacterScreen,0);
			}
			GUILayout.EndHorizontal();
		}
	}
	
	public void OnShowGUI()
	{
		showGui = true;
	}
}
