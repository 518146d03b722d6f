/*
 * Steps through a fixed list of panels. All panels start transparent and the one at currentPanel
 * fades in. Each NextPanelHit ticks its check icon, fades it out and shows the next, ending the
 * tutorial after the last.
 */
using UnityEngine;
using System.Collections.Generic;


    public class Tutorial_Panels : BaseCharacterGameTutorial
    {
		public int currentPanel;
        public List<GameObject> panelList = new List<GameObject>();
		public List<GameObject> checkIcon;

        void Start()
        {
			foreach (GameObject g in panelList)
				g.GetComponent<UIWidget>().alpha = 0;
			FadeUp(panelList[currentPanel]);
        }
        
		void Update()
		{
		
		}

		public void NextPanelHit()
		{
			// The icon is set to 1.6 times normal size, then bounces back over 0.2 seconds;
			// checkIcon needs one entry per panel.
			checkIcon[currentPanel].transform.localScale = Vector3.one * 1.6f;
			TweenScale.Begin(checkIcon[currentPanel], 0.2f, Vector3.one).method = UITweener.Method.BounceIn;
			FadeDown(panelList[currentPanel]);
			currentPanel++;

			if (currentPanel < panelList.Count) {
				FadeUp(panelList[currentPanel]);
			} else {
				FinishTutorial();
			}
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
