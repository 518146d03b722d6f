/*
 * Drives the daily prize screen. Awake builds four chest items from a prefab under the chestPos
 * anchors, listens for the prize-selected message and fits the camera's field of view to the
 * screen's aspect ratio. Each time the screen is enabled, the chests get a shuffled order and both
 * tweens are snapped to a start or end state depending on whether a reward can be claimed. A
 * once-a-second repeat then refreshes the countdown label until the screen is disabled. Choosing a
 * prize fades the prompt and, two seconds later, slides the timer in.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DailyPrizeScreen : ScreenBase {

    public GameObject prizeItemPrefab;
    public UILabel TimeLabel;
    public UILabel TimeLeftLabel;
    public UILabel firstLineLabel;
    public Camera screenCamera;
    public Vector3 cameraPos;
    public GameObject[] chestPos;
    public TweenAlpha pickRewardTextAlphaTween; 
    public TweenPosition nextGiftTimerTween;

    List<DailyPrizeItem> dailyPrizeItems = new List<DailyPrizeItem>();
  
    #region standard unity callbacks

    public override void Awake()
    {
        cameraPos = screenCamera.transform.position;
        MessageManager.RegisterListener(new Listener(MessageID.OnDailyPrizeSelected, this.gameObject, "OnDailyPrizeSelected"));

        // chestPos must hold at least four anchors; each item starts with chestIndex equal to its
        // slot, which SetupPrizes later replaces.
        for (int i = 0; i < 4;i++ )
        {
            DailyPrizeItem dpi = NGUITools.AddChild(chestPos[i], prizeItemPrefab).GetComponent<DailyPrizeItem>();
            dpi.chestIndex = i;
            dailyPrizeItems.Add(dpi);
        }

        foreach (DailyPrizeItem dpi in dailyPrizeItems)
        {
            dpi.ResetChest();
            dpi.radial.SetActive(true);
        }

        //THE FOLLOWING PART MAKES SURE EVERYTHING IS FITTING ON THE SCREEN, INDEPENDENT OF THE RESOLUTION
        screenCamera.fieldOfView = (33f * Screen.height) / Screen.width;

        base.Awake();
    }

    protected override void Update()
    {
        base.Update();
    }
    #endregion

    void OnDailyPrizeSelected()
    {
        pickRewardTextAlphaTween.PlayForward();
        // The timer tween starts two seconds after the prompt fade begins.
        Invoke("ShowTimeLeft", 2f);
    }

    void ShowTimeLeft()
    {
        nextGiftTimerTween.PlayForward();
    }

    protected override void OnBackButtonPressed()
    {
        ScreenManager.Instance.SetScreen(ScreenType.CharacterScreen);
    }

    void SetupPrizes()
    {
        // The deck holds each chest index once and shuffling only swaps entries, so it stays a
        // permutation; for example {0,1,2,3} may become {2,0,3,1}, and item slot i then gets
        // chestIndex deck[i].
        int[] deck = new int[] {0,1,2,3};
        Shuffle(deck);

        for (int i = 0; i < 4; i++)
        {
            dailyPrizeItems[i].chestIndex = deck[i];
            dailyPrizeItems[i].SetItem();
        }

    }

    void Shuffle(int[] deck)
    {
        for (int i = 0; i < deck.Length; i++)
        {
            int tmp = deck[i];
            // The int overload of Range excludes the maximum, so rndNr is 0 to Length-1.
            int rndNr = UnityEngine.Random.Range(0, deck.Length);
            deck[i] = deck[rndNr];
            deck[rndNr] = tmp;
        }
    }

    public void OnEnable()
    {
        Debug.Log("Daily prize Screen camera pos: " + screenCamera.transform.position.ToString() + " rot: " + screenCamera.transform.rotation.ToString());
        Debug.Log("Daily prize Screen light pos: " + screenCamera.transform.GetChild(0).position.ToString() + " rot: " + screenCamera.transform.rotation.ToString());

        //HACK FOR TUTORIAL
        if(TutorialManager.Instance!=null)
            TutorialManager.Instance.IsDailyChallengeBlocked = false;

        SetupPrizes();

        if(setupData == (int) ScreenEntryType.Settings && SignPostManager.Instance)
        {
            SignPostManager.Instance.EnterDailyViaSettings();
        }

        // When a reward can be claimed, PlayForward sets the forward direction so ResetToBeginning
        // samples each tween's starting state. The else branch reverses first, so the tweens rest
        // at their end state. Disabling each tween keeps it still until it is played again.
        if (DailyRewardManager.Instance.CanClaimReward())
        {
            nextGiftTimerTween.PlayForward();
            nextGiftTimerTween.ResetToBeginning();
            nextGiftTimerTween.enabled = false;

            pickRewardTextAlphaTween.PlayForward();
            pickRewardTextAlphaTween.ResetToBeginning();
            pickRewardTextAlphaTween.enabled = false;
        }
        else
        {
            nextGiftTimerTween.PlayReverse();
            nextGiftTimerTween.ResetToBeginning();
            nextGiftTimerTween.enabled = false;

            pickRewardTextAlphaTween.PlayReverse();
            pickRewardTextAlphaTween.ResetToBeginning();
            pickRewardTextAlphaTween.enabled = false;
        }

        // Runs at once and then every second; OnDisable cancels it so re-enabling does not add a
        // second repeat.
        InvokeRepeating("UpdateTimer",0, 1);
    }

    void OnDestroy()
    {
        // Removes the listener registered in Awake.
        MessageManager.UnregisterListeners(this.gameObject);
    }

    public void OnDisable()
    {
        CancelInvoke("UpdateTimer");
    }

    private void UpdateTimer()
    {
        TimeSpan ts = DailyRewardManager.Instance.TimeLeftToNextPrize;
        // Example: 3 h 5 min 9 s shows as 03:05:09.
        TimeLeftLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
    }
}
