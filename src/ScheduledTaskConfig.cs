using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class holds the data we read from config files
/// This information will be used if the given tasks fulfull all restrictions
/// Refer to the design spec Managers> Scheduled Task Config for more information
/// </summary>
public class ScheduledTask
{
    public delegate void VoidTaskDelegate();

    public string taskName;
    public ScheduledTask.VoidTaskDelegate function;
    public List<MessageID> triggers = new List<MessageID>();
    public List<CharacterType> allowedCharacters = new List<CharacterType>();
    public int numberOfTimesCalled;
    public int maxOccurrences;
    public int firstCallDelay;// in minutes
    public int repeatInterval;// in minutes
    public int lastTimeCalled;// in seconds
    public bool hasDelay;// delay if the scheduled task has been triggered but the character needs to finish the given message (example, still need to play the goodbye after sleep)
    public int delay;// in seconds
    public int minLevel;
    public bool isFirstTime;
};

/// <summary>
/// ScheduledTask represents tasks that the app will handle (message, video or simple action) based on
/// data located on config files, see the Scheduled Tasks Config Spec for more detailed information
/// </summary>
public class ScheduledTaskConfig : ConfigMonoBehaviour
{
    public Dictionary<string, ScheduledTask.VoidTaskDelegate> functionsToCall = new Dictionary<string, ScheduledTask.VoidTaskDelegate>();
    public List<ScheduledTask> tasks = new List<ScheduledTask>();

    protected override void Awake()
    {
        // The function map must be filled before base.Awake, because SetConfig resolves each
        // task's function by name from it.
        SetupFunctions();
        base.Awake();
    }

    //Make sure here you add the function name on config
    private void SetupFunctions()
    {
        // Clearing first lets this run again without Dictionary.Add throwing on a duplicate key.
        functionsToCall.Clear();

        // Keys must match the task names in column 0 of the config exactly. An unknown name makes
        // the lookup in SetConfig throw.
        functionsToCall.Add("AskForRating", ScreenManager.Instance.ShowRateMe);
        functionsToCall.Add("ShowDailyAfterInteraction", ShowDailyAfterFirstInteraction);
        functionsToCall.Add("DebugCall", DebugTask);
    }

    #region Callable Functions

    public void ShowDailyAfterFirstInteraction()
    {
        // This only shows on the first run, when GameModule's count is 1. Any other value makes it a
        // no-op, even though the task still counts as called.
        if (GameModule.Instance.Runs != 1)
            return;

        ScreenManager.Instance.SetDailyRewardScreen();
    }

    #endregion
    protected override void SetConfig(ConfigFile.CSVData data)
    {
        // Reloading replaces every task, so counters come back only through RestoreDataFromPrefs.
        tasks = tasks ?? new List<ScheduledTask>();
        tasks.Clear();

        bool triggerOn;
        int value;
        for (int i = 0; i < data.numRows; i++)
        {
            //We start to read data from config
            ScheduledTask task = new ScheduledTask();

            string temp;
            data.GetStringValue(0, i, out temp);
            task.taskName = temp;
            // The Dictionary indexer throws KeyNotFoundException for a name missing from
            // functionsToCall. Duplicate task names share one set of prefs keys.
            task.function = functionsToCall[task.taskName];

            data.GetEnumListValue<CharacterType>(1, i, ref task.allowedCharacters);
            // Columns 2 and 3 are not read. Delay is in seconds, and a value of 0 or less leaves
            // hasDelay false.
            data.GetIntValue(4, i, out value);
            task.delay = value;
            if (value > 0)
                task.hasDelay = true;

            data.GetIntValue(5, i, out value);
            // firstCallDelay and repeatInterval are in minutes. A maxOccurrences of 0 means no
            // limit (see EvaluateTask).
            task.firstCallDelay = value;
            data.GetIntValue(6, i, out value);
            task.repeatInterval = value;
            data.GetIntValue(7, i, out value);
            task.maxOccurrences = value;
            data.GetIntValue(8, i, out value);
            task.minLevel = value;

            //Read tiggers
            data.GetBoolValue(9, i, out triggerOn);
            // Each true column from 9 to 14 adds one MessageID. A task with none of them set can
            // never be queued.
            if (triggerOn)
                task.triggers.Add(MessageID.OnEnterIdleState);
            data.GetBoolValue(10, i, out triggerOn);
            if (triggerOn)
                task.triggers.Add(MessageID.OnFinishCharacterGame);
            data.GetBoolValue(11, i, out triggerOn);
            if (triggerOn)
                task.triggers.Add(MessageID.CharacterFallAsleep);
            data.GetBoolValue(12, i, out triggerOn);
            if (triggerOn)
                task.triggers.Add(MessageID.CharacterWakeUp);
            data.GetBoolValue(13, i, out triggerOn);
            if (triggerOn)
                task.triggers.Add(MessageID.OnLevelUp);
            data.GetBoolValue(14, i, out triggerOn);
            if (triggerOn)
                task.triggers.Add(MessageID.OnCharacterTap);

            // Prefs are read after the config values, so the saved call history survives a config
            // reload.
            RestoreDataFromPrefs(task);

            tasks.Add(task);
        }
    }

    private void RestoreDataFromPrefs(ScheduledTask task)
    {
        if (PlayerPrefs.HasKey(ScheduledTaskManager.prefIsFirstTime + task.taskName))
        {
            task.isFirstTime = System.Convert.ToBoolean(PlayerPrefs.GetInt(ScheduledTaskManager.prefIsFirstTime + task.taskName));
        }
        else
        {
            // With no saved flag, the task is treated as never run, so firstCallDelay applies. The
            // missing call time and count stay 0.
            task.isFirstTime = true;
        }
        if (PlayerPrefs.HasKey(ScheduledTaskManager.prefLasTimeCalled + task.taskName))
        {
            task.lastTimeCalled = PlayerPrefs.GetInt(ScheduledTaskManager.prefLasTimeCalled + task.taskName);
        }
        if (PlayerPrefs.HasKey(ScheduledTaskManager.prefNumTimesCalled + task.taskName))
        {
            task.numberOfTimesCalled = PlayerPrefs.GetInt(ScheduledTaskManager.prefNumTimesCalled + task.taskName);
        }
    }

    private void ParseCharacterList(string data, ScheduledTask task)
    {
        // The match is a case-insensitive substring test. "anycharacter" wins outright, and any
        // other enum name found anywhere in the text is added.
        data = data.ToLower();
        if (data.Contains("anycharacter"))
        {
            task.allowedCharacters.Add(CharacterType.AnyCharacter);
            return;
        }
        foreach (CharacterType type in System.Enum.GetValues(typeof(CharacterType)))
        {
            if (data.Contains(type.ToString().ToLower()))
            {
                task.allowedCharacters.Add(type);
            }
        }
    }

    private void DebugTask()
    {
    }
}
