/*
 * Panel for one timed quest: title, description, icon, rewards, a countdown to the next quest and
 * a paid unlock. SetQuest rebuilds the contents only when the quest, its started flag or its
 * completed flag differs from the last call. It also fades the panel in when something changed or
 * the panel is nearly invisible. A completed quest queues a sound that Update plays once the game
 * is unpaused, and its shown rewards animate in turn. Closing fades the panel out; the fade's
 * finish handler deactivates it at zero alpha and notifies listeners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimedQuestPanel : MonoBehaviour
{
    public UILabel QuestTitleLabel;
    public UILabel QuestDescriptionLabel;
    public UISprite QuestIcon;
    public GameObject UnlockNextQuestWidget;
    public UISprite LockIcon;
    public UILabel TimeLabel;
    public GameObject ItemRewardWidget;
    public UILabel itemRewardCounterLabel;
    public UISprite itemRewardIcon;
    public GameObject XPRewardWidget;
    public UILabel XPRewardCounterLabel;
    public GameObject goldRewardWidget;
    public UILabel goldRewardCounterLabel;
    public GameObject CompletedRadial;
    public TweenScale exitButtonScaleTween;
    public TweenScale tweenScaleTitle;
    public ParticleSystem awardBurst;
    public UITable rewardTable;
    GameUISounds.SoundFXs completeString = GameUISounds.SoundFXs.None;

    TimedQuest quest;
    TweenAlpha alphaInTween;
    TweenScale scaleInTween;

    bool lastStartedFlag;
    bool lastCompletedFlag;
    public TweenScale rewardItemIconScaleTween;
    public TweenScale xpIconScaleTween;
    public TweenScale goldIconScaleTween;
    void Awake()
    {     
        alphaInTween = gameObject.GetComponent<TweenAlpha>();
        scaleInTween = gameObject.GetComponent<TweenScale>();
    }

    void Start()
    {
        // The handler is found by method name, so renaming OnQuestStarted silently breaks this
        // message.
        MessageManager.RegisterListener(new Listener(MessageID.OnTimedQuestStared, gameObject, "OnQuestStarted")); 
    }

    /// <summary>
    /// The first PlayForward sets each tween's direction, so ResetToBeginning rewinds it to its
    /// start values; the second PlayForward then replays the fade and scale in from there.
    /// </summary>
    void TweenIn()
    {
        alphaInTween.PlayForward();
        alphaInTween.ResetToBeginning();
        alphaInTween.PlayForward();

        scaleInTween.PlayForward();
        scaleInTween.ResetToBeginning();
        scaleInTween.PlayForward();
    }

    public void OnEnable()
    {
        if (TutorialManager.Instance != null)
        {
            TutorialManager.Instance.IsDailyChallengeBlocked = false;
        }
        // Refreshes the countdown once a second while the panel is enabled; OnDisable cancels it
        // by the same name.
        InvokeRepeating("UpdateTimer", 0.0f, 1.0f);

        rewardTable.Reposition();
    }

    public void OnDisable()
    {
        CancelInvoke("UpdateTimer");
    }

    void OnQuestStarted()
    {
        SetQuest(quest);
    }

    public void SetQuest(TimedQuest timedQuest)
    {
        if (timedQuest == null)
        {
            return;
        }

        // A completed quest whose completion dialog has already been shown is ignored, and the
        // panel stays as it was.
        bool questCompleted = timedQuest.IsComplete && timedQuest.HasDisplayedCompleteDialog;
        if (questCompleted)
        {
            return;
        }

        bool justChanged = timedQuest != quest ||
            lastStartedFlag != quest.Started ||
            !(lastCompletedFlag == quest.IsComplete);

        // An alpha under 0.2 means the panel is faded out or nearly so, so it fades in again even
        // when nothing changed.
        if (alphaInTween.value < .2f || justChanged)
        {
            TweenIn();
        }

        quest = timedQuest;
        lastStartedFlag = timedQuest.Started;
        lastCompletedFlag = timedQuest.IsComplete;

        // The stored flags are updated before this return, so a later call with the same state
        // also stops here.
        if (!justChanged)
        {
            // No point proceeding, -nothing to update
            return;
        }

        TimedQuestActivity currentActivity = quest.CurrentActivity;

        InvokeRepeating("UpdateTimer", 0.0f, 1.0f);

        QuestDescriptionLabel.text = currentActivity.GetDescription();

        QuestIcon.atlas = quest.QuestBase.atlas;
        QuestIcon.spriteName = quest.QuestBase.iconName;

        QuestTitleLabel.text = GetQuestTitle(quest);

        NGUITools.SetActive(CompletedRadial, quest.IsComplete);

        if (quest.IsComplete)
        {
            if (quest.QuestBase.questType != QuestType.Story)
            {
                // Story quests get the short completion sound; all other quests get the full one.
                this.completeString = GameUISounds.SoundFXs.QuestComplete;
            }
            else
            {
                this.completeString = GameUISounds.SoundFXs.QuestCompleteShort;
            }

            exitButtonScaleTween.PlayForward();
            tweenScaleTitle.PlayForward();
            QuestDescriptionLabel.text = quest.QuestBase.CompleteDesc;
        }
        else
        {
            // Rewinding and then disabling leaves the exit button and title at their tween start
            // values without animating them.
            exitButtonScaleTween.PlayForward();
            exitButtonScaleTween.ResetToBeginning();
            exitButtonScaleTween.enabled = false;

            tweenScaleTitle.PlayForward();
            tweenScaleTitle.ResetToBeginning();
            tweenScaleTitle.enabled = false;
            // Base text "Find items" plus activity text "3 left" gives the two joined by a
            // newline; an empty base leaves only the activity text.
            string description = quest.QuestBase.Description;
            if (!string.IsNullOrEmpty(description))
            {
                description += "\n";
            }

            description += quest.CurrentActivity.GetDescription();
            QuestDescriptionLabel.text = description;
        }

        NGUITools.SetActive(UnlockNextQuestWidget, !quest.Started);
        NGUITools.SetActive(LockIcon.gameObject, !quest.Started);

        SetUpRewards();

        if (quest.IsComplete)
        {
            StartCoroutine(AnimateAwards());
        }
    }

    void Update()
    {
        // The queued sound waits while the game is paused and is cleared before playing, so it
        // sounds once.
        if (this.completeString != GameUISounds.SoundFXs.None )
        {
            if (!GameModule.Instance.Paused)
            {
                GameUISounds.SoundFXs sound = this.completeString;
                this.completeString = GameUISounds.SoundFXs.None;
                SoundShot.PlaySoundShot(sound);
            }
        }
    }

    /// <summary>
    /// After a 0.75 s pause, rewards play one at a time in item, XP, gold order. Hidden rewards are
    /// skipped with no wait, and the burst is hidden at the end.
    /// </summary>
    IEnumerator AnimateAwards()
    {
        NGUITools.SetActive(this.awardBurst.gameObject, true);
        yield return new WaitForSeconds(0.75f);
        yield return StartCoroutine(AnimateAward(ItemRewardWidget.gameObject, rewardItemIconScaleTween));
        yield return StartCoroutine(AnimateAward(XPRewardWidget.gameObject, xpIconScaleTween));
        yield return StartCoroutine(AnimateAward(goldRewardWidget.gameObject, goldIconScaleTween));
        NGUITools.SetActive(this.awardBurst.gameObject, false);
    }
    /// <summary>
    /// The splash and burst fire 30 percent into the icon's scale tween, for example 0.15 s into a
    /// 0.5 s tween; 0.8 s then pass before the next reward.
    /// </summary>
    IEnumerator AnimateAward(GameObject award, TweenScale tweenscale)
    {
        if (NGUITools.GetActive(award))
        {
            tweenscale.ResetToBeginning();
            tweenscale.PlayForward();
            yield return new WaitForSeconds(tweenscale.duration * 0.30f);
            SoundShot.PlaySoundShot(GameUISounds.SoundFXs.QuestParticleSplash);
            this.awardBurst.transform.position = award.transform.position;
            this.awardBurst.Play();
            yield return new WaitForSeconds(0.8f);
        }
    }

    private void SetUpRewards()
    {
        //moves the table between the right and left
        if (!quest.Started)
        {
            // Before the quest starts, the unlock widget is visible, so the rewards table moves
            // left to x -44; otherwise it sits at 44.
            rewardTable.transform.SetLocalX(-44);
        }
        else
        {
            rewardTable.transform.SetLocalX(44);
        }


        NGUITools.SetActive(ItemRewardWidget, quest.RewardItem != null);
        if (quest.RewardItem != null)
        {
            itemRewardCounterLabel.text = quest.RewardItemQuantity.ToString();
            itemRewardIcon.atlas = quest.RewardItem.iconAtlas;
            itemRewardIcon.spriteName = quest.RewardItem.iconName;
        }

        // XP and gold show only when the boost exceeds 1, but their labels are always filled; a
        // multiplier boost of 2 reads "x2".
        NGUITools.SetActive(XPRewardWidget, quest.QuestBase.XPBoost >  1);
        XPRewardCounterLabel.text = GetRewardPrefix(quest.QuestBase.xpRewardBonusType) + quest.QuestBase.XPBoost.ToString();

        NGUITools.SetActive(goldRewardWidget, quest.QuestBase.goldBoost > 1);
        goldRewardCounterLabel.text = GetRewardPrefix(quest.QuestBase.goldRewardBonusType) + quest.QuestBase.goldBoost.ToString();

        rewardTable.Reposition();
    }

    /// <summary>
    /// Picks one of six keys: not started, complete or in progress, each with a story and a
    /// non-story variant. Not started is checked first.
    /// </summary>
    private string GetQuestTitle(TimedQuest quest)
    {
        if (!quest.Started)
        {
            if (quest.QuestBase.questType == QuestType.Story)
            {
                return Localization.Get("UI_TIMED_STORY_QUEST_NEXT_TITLE");
            }
            return Localization.Get("UI_TIMED_QUEST_NEXT_TITLE");
        }

        if (quest.IsComplete)
        {
            if (quest.QuestBase.questType == QuestType.Story)
            {
                return Localization.Get("UI_TIMED_STORY_QUEST_COMPLETE");
            }
            return Localization.Get("UI_TIMED_QUEST_COMPLETE");
        }

        if (quest.QuestBase.questType == QuestType.Story)
        {
            return Localization.Get("UI_TIMED_STORY_QUEST_TITLE");
        }
        return Localization.Get("UI_TIMED_QUEST_TITLE"); ;
    }

    /// <summary>
    /// Any type other than these two logs a warning and gets no prefix.
    /// </summary>
    string GetRewardPrefix(RewardBonusType rewardBonusType)
    {
        if (rewardBonusType == RewardBonusType.MiniGameMultiplier)
        {
            return "x";
        }
        else if (rewardBonusType == RewardBonusType.GlobalXPModifier)
        {
            return "+";
        }

        WelteTix.DebugLog.Warning("Unhandled reward bonus type", WelteTix.DebugType.Game);
        return string.Empty;
    }

    public void OnClosePanel()
    {
        SoundShot.PlaySoundShot(GameUISounds.SoundFXs.QuestPanelClosed);
        // Only a completed quest is marked dismissed with the manager, but every quest fades out.
        if (quest != null && quest.IsComplete)
        {
            TimedQuestManager.Instance.SetCompletedQuestDismissed(quest);            
        }
        alphaInTween.PlayReverse();
    }

    public void OnClosePanelOpenQuest()
    {
        if (!quest.IsComplete)
        {            
            alphaInTween.PlayReverse();
        }
    }

    /// <summary>
    /// Runs at the end of the alpha tween in either direction. The panel is deactivated only when
    /// its alpha has reached 0, but listeners are notified both times.
    /// </summary>
    public void OnAlphaTweenFinished()
    {
        if (GetComponent<UIPanel>().alpha == 0)
        {
            NGUITools.SetActive(gameObject, false);
        }

        MessageManager.SendToListeners(new Message(
                gameObject,
                MessageID.OnTimedQuestChanged));
    }

    void UpdateTimer()
    {
        // Only a quest not yet started shows a countdown, and the label keeps its last text once
        // the remaining time reaches zero.
        if (quest != null && !quest.Started)
        {
            if (TimedQuestManager.Instance.GetNextTimedQuestTime().TotalSeconds > 0)
            {
                TimeLabel.text = TimedQuestManager.Instance.GetNextTimedQuestTimeStr();
            }
        }
    }

    public void UnlockNextQuest()
    {
        // Unlocking costs one gem; without one, the gem purchase prompt opens instead.
        if (Player.Instance._Gems >= 1)
        {
            Player.Instance.AddGems(-1);
            TimedQuestManager.Instance.UnlockNextQuest();
        }
        else
        {
            ScreenManager.Instance.ShowPromptIAPOverlay(CurrencyTypes.Gems);
        }
    }
}

public static class TransformExtensions
{
    public static void SetLocalX(this Transform transform, float x)
    {
        // localPosition and localEulerAngles return Vector3 structs by value, so the copy is
        // edited and assigned back, and all three setters use this pattern. Assigning a field
        // straight through the property would not compile.
        Vector3 temp = transform.localPosition;
        temp.x = x;
        transform.localPosition = temp;
    }

    public static void SetLocalY(this Transform transform, float y)
    {
        Vector3 temp = transform.localPosition;
        temp.y = y;
        transform.localPosition = temp;
    }

    public static void SetLocalRotZ(this Transform transform, float z)
    {
        Vector3 temp = transform.localEulerAngles;
        temp.z = z;
        transform.localEulerAngles = temp;
    }
}
