using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#if DEBUG
using UnityDebug = UnityEngine.Debug;
#else
using System.Diagnostics;
using Debug = WelteTix.DummyDebug;
#endif

public class RevealTileController : MonoBehaviour
{
	public UITexture PictureTile;
	public UITexture GlowObject;

	public TweenScale ScaleTween;
	public TweenPosition SwingTween;

	public GameObject BookTarget;
	public UIWidget DeselectButton;

	public UIWidget PictureTileAnchor;

	public ParticleSystem BurstParticles;
	public ParticleSystem TrailParticles;

	public ParticleFollowPath particlePath;
	
	private bool canBeClicked = false;
	
	// clock face rotation relative to image origin in uvspace
	private Rect[] texCoords = new Rect[] 
	{
		new Rect(0, 0.5f, 1/3f, 0.5f),
		new Rect(1/3f, 0.5f, 1/3f, 0.5f),
		new Rect(2/3f, 0.5f, 1/3f, 0.5f),

		new Rect(0, 0f, 1/3f, 0.5f),
		new Rect(1/3f, 0f, 1/3f, 0.5f),
		new Rect(2/3f, 0f, 1/3f, 0.5f)
	};
	
	private StickerData currentSticker;
	
	public Texture2D DefaultTileTexture;
	
	private Rect normalUVs = new Rect(0,0,1,1);
	
	private int revealSequence = 0;
	
	private Texture2D pictureTexture;
	private int lastPageLoaded = -1;


	private List<string> TutorialTextList = new List<string>();
	private int currentTutorialStep;
	
	void Awake ()
	{
		DeselectButton.SetAnchor(ScreenManager.Instance.gameObject);
		PictureTileAnchor.SetAnchor(ScreenManager.Instance.gameObject);

		/// This is called here instead of the start method,
		/// because we want the tile to be ready once we move from another scene to the animation screen
		if (ScreenManager.Instance.ActiveScreen != null && ScreenManager.Instance.ActiveScreen._ScreenType == ScreenType.ReferralScreen)
		{
			Setup ();
		}
	}
	
	private void Setup ()
	{
		if (Player.Instance.IsStickerTutorialCompleted () == false)
		{
			currentTutorialStep = 0;
			TutorialTextList = new List<string> ();

			int i=0;
			while (Localization.Exists ("TUTORIAL_STICKER_PANEL_" + (i+1))) {
				TutorialTextList.Add ("TUTORIAL_STICKER_PANEL_" + (i+1));
				i++;
				// prevent infinite loop
				if (i > 10)
					break;
			}

			if (i > 0) {
				MessageManager.RegisterListener( new Listener(MessageID.TutorialInfoOverlayClosed, gameObject, "OnTutorialInfoOverlayClosed"));
				ScreenManager.Instance.ShowInfoOverlay(TutorialTextList[currentTutorialStep], true, UIWidget.Pivot.Center);
			}
		}

		LevelMapWidget mapWidget = ScreenManager.Instance.GetComponentInChildren<LevelMapWidget>(); // Find the BackToMapButton widget if it exists. Each map will have one
		if (mapWidget == null)
		{
			UnityEngine.Debug.LogError("Cant find level map widget");
		}
		BookTarget = mapWidget.BookIcon;
		
		if (StoryBookDataManager.Instance.AreThereAnyUndisplayedTilesForRevealSequence())
		{
			currentSticker = StoryBookDataManager.Instance.PopStickerForRevealSequence();
			
			// Page should be set by now. It only doesn't get set if the last level in a story was just completed
			if ((GameModule.Instance.CurrentPage >= 0) && (currentSticker.Index >= 0) && (currentSticker.Index < 6))
			{
				if (CreateTileTexture(currentSticker.Page))
				{
					StartCoroutine(FirstRevealTileSequence());
				}
				else
				{
					ScreenManager.Instance.HideOverlay(this.gameObject, 0);
				}
			}
			else
			{
				UnityEngine.Debug.LogError("illegal currentTileIndex :" + currentSticker);
				ScreenManager.Instance.HideOverlay(this.gameObject, 0);
			}
		}
		else
		{
			// close the overlay instantly
			ScreenManager.Instance.HideOverlay(this.gameObject, 0);
		}
	}

	void OnDestroy()
	{
		MessageManager.UnregisterListeners(gameObject);
	}
	
	private IEnumerator FirstRevealTileSequence()
	{
		revealSequence = 0;
		
		MessageManager.SendToListeners(new Message(this.gameObject, MessageID.FirstRevealTileSequence));
		
		PictureTile.width = 0;
		PictureTile.height = 0;
		
		GlowObject.width = 0;
		GlowObject.height = 0;
		
		SetRevealTile();
		
		SoundShot.PlaySoundShot(GameUISounds.SoundFXs.StickerAppear);
		
		TweenWidth.Begin(PictureTile, 0.2f, 400);
		TweenWidth.Begin(GlowObject, 0.2f, 580);
		
		TweenHeight.Begin(PictureTile, 0.2f, 400);
		TweenHeight.Begin(GlowObject, 0.2f, 580);
		
		yield return new WaitForSeconds(0.2f);
		
		SwingTween.enabled = true;
		SwingTween.ResetToBeginning();
		SwingTween.PlayForward();
		
		revealSequence = 1;
		canBeClicked = true;
	}
	
	private IEnumerator SecondRevealTileSequence()
	{
		SoundShot.PlaySoundShot(GameUISounds.SoundFXs.StickerPress);
		
		particlePath.size = 80f;
		particlePath.Stop();
		
		canBeClicked = false;
		
		SwingTween.enabled = false;
		
		TweenWidth.Begin(PictureTile, 0.2f, 0);
		TweenWidth.Begin(GlowObject, 0.2f, 0);
		
		TweenHeight.Begin(PictureTile, 0.2f, 300);
		TweenHeight.Begin(GlowObject, 0.2f, 400);
		
		yield return new WaitForSeconds(0.2f);
		
		SetPictureTile(currentSticker);
		
		BurstParticles.Play(true);
		
		TweenHeight.Begin(PictureTile, 0.2f, 500);
		TweenWidth.Begin(PictureTile, 0.2f, 500);
		
		TweenHeight.Begin(GlowObject, 0.2f, 720);
		TweenWidth.Begin(GlowObject, 0.2f, 720);
		
		yield return new WaitForSeconds(0.4f);
		
		BurstParticles.Stop(true);
		
		revealSequence = 2;
		canBeClicked = true;
	}
	
	private IEnumerator ThirdRevealTileSequence()
	{
		canBeClicked = false;
		
		SoundShot.PlaySoundShot(GameUISounds.SoundFXs.StickerPress);
		
		TrailParticles.Play(true);
		
		TweenWidth.Begin(PictureTile, 0.2f, 100);
		TweenWidth.Begin(GlowObject, 0.2f, 120);
		
		TweenHeight.Begin(PictureTile, 0.2f, 100);
		TweenHeight.Begin(GlowObject, 0.2f, 120);
		
		TweenPosition.Begin(PictureTile.gameObject, 0.7f, BookTarget.transform.position, true).method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(0.6f);
		
		TrailParticles.Stop(true);
		
		DeselectButton.collider.enabled = false;
		
		ScreenManager.Instance.HideOverlay(this.gameObject, 1.25f);
		
		PictureTile.enabled = false;
		
		/// Client Update 1.2 -- increased delay to ensure book spawns
		yield return new WaitForSeconds(0.3f);
		
		TweenScale.Begin(BookTarget, 0.1f, Vector3.one * 1.05f);
		yield return new WaitForSeconds(0.1f);
		TweenScale.Begin(BookTarget, 0.25f, Vector3.one).method = UITweener.Method.BounceIn;
	}
	
	public void OnDeselectButtonClick()
	{
		if (canBeClicked)
		{
			if (revealSequence == 1)
			{
				StartCoroutine(SecondRevealTileSequence());
			}
			else if (revealSequence == 2)
			{
				StartCoroutine(ThirdRevealTileSequence());
			}
		}
	}
	
	private bool CreateTileTexture(int page)
	{
		StoryBookLevelData pageData = StoryBookDataManager.Instance.GetPageData(page);
		if ((pageData == null) || (pageData.HasImage() == false) )
		{
			return false;
		}
		if(lastPageLoaded != page)
		{
			lastPageLoaded = page;
			LoadTextureUtility.LoadBestTextureFromTextAsset(pageData.MinigameAsset, ref pictureTexture, false);
		}
		
		if (pictureTexture == null)
		{
			UnityEngine.Debug.LogWarning("Unexpected null texture, load from resources?");
			return false;
		}

		return true;
	}
	
	private void SetPictureTile(StickerData sticker)
	{
		if(lastPageLoaded != sticker.Page)
		{
			CreateTileTexture(sticker.Page);
		}

		PictureTile.uvRect = texCoords[sticker.Index];
		PictureTile.mainTexture = pictureTexture;
	}
	
	private void SetRevealTile()
	{
		PictureTile.uvRect = normalUVs;
		PictureTile.mainTexture = DefaultTileTexture;
	}




	private void OnTutorialInfoOverlayClosed ()
	{
		currentTutorialStep++;
		if (currentTutorialStep < TutorialTextList.Count)
		{
			// display next step
			ScreenManager.Instance.ShowInfoOverlay(TutorialTextList[currentTutorialStep], true, UIWidget.Pivot.Center);
		}
		else
		{
			// No more steps => Tutorial is completed
			Player.Instance.MarkStickerTutorialAsCompleted ();
			ScreenManager.Instance.DestroyInfoOverlay();
		}
	}



}
