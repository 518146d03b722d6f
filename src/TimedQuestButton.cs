/*
 * Shows a single timed quest as a button in the quest menu: it slides to a given local height,
 * takes its icon from the quest's base data and shows a countdown only for a quest that has not
 * started or finished. While enabled it refreshes the countdown once a second, and a click opens
 * the quest's panel on the parent CharacterScreen and broadcasts that it did.
 */
using UnityEngine;

public class TimedQuestButton : MonoBehaviour {

    public UISprite icon;
    public GameObject completeIcon;
    public UILabel timeUntilStartLabel;

    TimedQuest timedQuest;

    public void SetQuest(TimedQuest quest, float YPosition)
    {
        // Moves in local space over 0.2 seconds, so a button that is reused for another slot
        // animates to the new row.
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0.0f, YPosition, 0.0f),
                                                        "time", 0.2f,
                                                        "delay", 0.0f,
                                                        "easetype", iTween.EaseType.linear,
                                                        "islocal", true));

        timedQuest = quest;
        icon.atlas= timedQuest.QuestBase.atlas;
        icon.spriteName = timedQuest.QuestBase.iconName;
        // The countdown label is visible only when the quest is neither complete nor started.
        NGUITools.SetActive(timeUntilStartLabel.gameObject, !timedQuest.IsComplete && !timedQuest.Started);

        if(!quest.Started)
        {
            timeUntilStartLabel.text = TimedQuestManager.Instance.GetNextTimedQuestTimeStr();
        }

        if(completeIcon != null)
        {
            NGUITools.SetActive(completeIcon, timedQuest.IsComplete);
        }
    }

    public TimedQuest TimedQuest
    {
        get { return timedQuest; }
    }

    public void OnClick()
    {
        // Assumes the button sits beneath a CharacterScreen in the hierarchy, since the result is
        // used without a null check.
        var charScreen = NGUITools.FindInParents<CharacterScreen>(this.gameObject);
        charScreen.ShowTimedQuestPanel(this.timedQuest, false);

        MessageManager.SendToListeners(new Message(this.gameObject, MessageID.OnShowTimedQuestPanel));
    }

    void OnEnable()
    {
        // Repeats every second starting immediately; OnDisable cancels it, so hidden buttons stop
        // refreshing.
        InvokeRepeating("UpdateTimer", 0.0f, 1.0f);
    }

    void OnDisable()
    {
        CancelInvoke("UpdateTimer");
    }

    void UpdateTimer()
    {
        if(timedQuest != null && !timedQuest.IsComplete && !timedQuest.Started)
        {
            timeUntilStartLabel.text = TimedQuestManager.Instance.GetNextTimedQuestTimeStr();
        }
    }
}
