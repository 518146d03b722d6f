/*
 * Shows a game-specific tutorial as fading text pages. Setup builds one page per localization key
 * found for the game type, cloning the template panel for each extra page, then fades in the
 * first. Each ProcessHit fades out the current page and shows the next. After the last page it
 * disables the collider and ends the tutorial through the base class.
 */
using UnityEngine;
using System.Collections.Generic;


    public class Tutorial_Default : BaseCharacterGameTutorial
    {
	[Header("Panels")]
        public GameObject panel;
        private List<GameObject> tutorialPanels;
        private int currentPanel;
        private int NumberOfTutorialPanels;
        public GameObject collider;

        void Start()
        {
		
        }

        public override void Setup(CharacterMiniGameScreen.CharacterGameType characterGameType)
        {
		panel.GetComponentInChildren<UILabel>().text = "TUTORIAL_" + characterGameType.ToString().ToUpper() + "_PANEL_" + (NumberOfTutorialPanels + 1);
		currentPanel = 0;
		NumberOfTutorialPanels = 0;
		tutorialPanels = new List<GameObject>(){ panel };

		// Keys are numbered from 1 and probed in order, so a gap ends the loop; the break once the
		// count passes 10 caps it at 11 pages.
		while (Localization.Exists("TUTORIAL_" + characterGameType.ToString().ToUpper() + "_PANEL_" + (NumberOfTutorialPanels + 1)) == true) {

	                // The first page reuses the template panel itself.
	                if (NumberOfTutorialPanels > 0) {
	                    GameObject p = NGUITools.AddChild(gameObject, panel);
	                    tutorialPanels.Add(p);
	                }

	                UILabel l = tutorialPanels[NumberOfTutorialPanels].GetComponentInChildren<UILabel>();
	                l.text = Localization.Get("TUTORIAL_" + characterGameType.ToString().ToUpper() + "_PANEL_" + (NumberOfTutorialPanels + 1));

	                NumberOfTutorialPanels++;
	                if (NumberOfTutorialPanels > 10) break;
            	}

		FadeUp(tutorialPanels[currentPanel]);

		base.Setup(characterGameType);
        }

	public void ProcessHit()
	{
		currentPanel++;
		if (currentPanel >= NumberOfTutorialPanels) {
			FadeDown(tutorialPanels[currentPanel - 1]);
			Finish();
		} else {
			FadeDown(tutorialPanels[currentPanel - 1]);
			FadeUp(tutorialPanels[currentPanel]);
		}
		
	
	}

	void Finish()
	{
		collider.SetActive(false);
		FinishTutorial();
	}

	void FadeUp(GameObject g)
	{
		TweenAlpha ta = g.GetComponent<TweenAlpha>();
		ta.ResetToBeginning();
		ta.PlayForward();
	}

	void FadeDown(GameObject g)
	{
		TweenAlpha ta = g.GetComponent<TweenAlpha>();
		ta.PlayReverse();
	}
    }
