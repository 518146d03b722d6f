using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Manages Schedulted Tasks triggering based on messages or actions (buttons taps, level ups, idles, etc.)
/// </summary>
/// <example>
/// Example of the use of Scheduled Tasks:
/// 1. Ask for rating the game after 20 minutes of gameplay (only show once)
/// 2. Ask for rating the game after the player tries a new character if applicable and if 20 minutes have passed
/// 3. Ask for rating after the player has played with that character for X amount of minutes and the character is in it's idle state
/// </example>
public class ScheduledTaskManager : Singleton<ScheduledTaskManager>
{
    public static ScheduledTaskManager Instance
    {
        get
        {
            return mInstance;
        }
        set
        {
            mInstance = value;
        }
    }

    //Exposed in the iNspector for easy reference when checking for erorrs
    public ScheduledTaskConfig sheduledTaskConfig;
    public bool isWaitingDelay;
    public int currentDelayWait;
    public int targetDelay;
    public Queue<ScheduledTask> taskQueue = new Queue<ScheduledTask>();

    public static string prefIsFirstTime = "SHEDULEDTASK_IS_FIRST_TIME_";
    public static string prefLasTimeCalled = "SHEDULEDTASK_LAST_CALL_TIME";
    public static string prefNumTimesCalled = "SHEDULEDTASK_NUMBER_OF_CALLS";

    int timeStamp;
    private void Start()
    {
        // Each ID a task can trigger on must be registered here, or tasks using that trigger never
        // queue.
        MessageManager.RegisterListener(new Listener(MessageID.CharacterFallAsleep, gameObject, "ProcessMessage"));
        MessageManager.RegisterListener(new Listener(MessageID.CharacterWakeUp, gameObject, "ProcessMessage"));
        MessageManager.RegisterListener(new Listener(MessageID.OnFinishCharacterGame, gameObject, "ProcessMessage"));
        MessageManager.RegisterListener(new Listener(MessageID.OnLevelUp, gameObject, "ProcessMessage"));
        MessageManager.RegisterListener(new Listener(MessageID.OnEnterIdleState, gameObject, "ProcessMessage"));
        MessageManager.RegisterListener(new Listener(MessageID.OnScreenChanged, gameObject, "ProcessMessage"));
        MessageManager.RegisterListener(new Listener(MessageID.OnCharacterTap, gameObject, "ProcessMessage"));

        //Will run tasks every 3 seconds (or not, based on certain criteria)
        InvokeRepeating("RunTasks", 0, 3);
    }

    private void ProcessMessage(Message msg)
    {
        //Check posibble tasks to queue
        foreach (ScheduledTask task in sheduledTaskConfig.tasks)
        {
            // A task already waiting in the queue is not queued twice by a second message.
            if (taskQueue.Contains(task))
                continue;
            if (EvaluateTask(msg, task))
            {
                taskQueue.Enqueue(task);
            }
        }
        // Tasks are tried right away on a message, as well as by the 3-second InvokeRepeating
        // poll.
        RunTasks();
    }

    private bool EvaluateTask(Message msg, ScheduledTask task)
    {
        //conditions needed to add a task into the queue

        if (!task.triggers.Contains(msg.ID))
            return false;

        // The max-occurrence check is skipped when maxOccurrences is 0.
        if (task.minLevel > Player.Instance.Level)
            return false;

        //Has reached the max number of calls for the given task
        if (task.maxOccurrences != 0 && task.numberOfTimesCalled >= task.maxOccurrences)
            return false;

        //Check if we should run this task, by checking a combination of isFirstTime the game has launched since it was installed (used prefs to keep track) and lastTimeCalled and repeatInterval (in minutes)
        if (task.isFirstTime)
        {
            // PlayTimeTotal is floored to whole seconds, then integer-divided into minutes. For
            // example, firstCallDelay 20 needs at least 1200 s of total play time.
            if (Mathf.FloorToInt(GameModule.Instance.PlayTimeTotal) / 60 < task.firstCallDelay)
                return false;
        }
        else
        {
            // lastTimeCalled is stored in seconds and converted here. For example, last call at
            // 1500 s (25 min) with repeatInterval 10 waits until 35 min, which is 2100 s.
            if (Mathf.FloorToInt(GameModule.Instance.PlayTimeTotal) / 60 < (task.repeatInterval + task.lastTimeCalled / 60))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Run this instance.
    /// </summary>
    private void RunTasks()
    {
        // Only the front of the queue is considered. If it cannot run, every task behind it waits
        // too.
        if (taskQueue.Count == 0) //No more tasks, don't waste time
            return;

        if (isWaitingDelay) //if this is true, it means we are waiting some time before the actual task should play and we don't wish to run this process
            return;
            

        ModelEventHandler eventHandler = GameModule.Instance.CurrentCharacter.GetComponent<ModelEventHandler>();
        // This runs only while the current character is idle, hungry, or tired on the menu screen.
        // Otherwise the task stays queued for a later poll or message.
        if (eventHandler.IsInTheIdleState() || eventHandler.IsInHungryState() || (eventHandler.IsInTiredState() && ScreenManager.Instance.ActiveScreen._ScreenType == ScreenType.MenuScreen))
        {
            // This is the first pass for a delayed task. Its delay moves into targetDelay and is
            // zeroed, so after the coroutine clears isWaitingDelay the next pass falls through and
            // runs it.
            if (taskQueue.Peek().delay > 0 )
            {
                targetDelay = taskQueue.Peek().delay;
                taskQueue.Peek().delay = 0;
                isWaitingDelay = true;
                StartCoroutine("Delay");
                return;
            }

                // This is the second pass. The config delay is restored from targetDelay so the
                // next occurrence waits again. targetDelay is shared, so only one delay can be
                // pending at a time.
                if(taskQueue.Peek().hasDelay)//if we had a delay on this task, recover the value stored on the config for future calls on this task
                {
                    taskQueue.Peek().delay = targetDelay;
                }


            // The run is recorded before the call, so the count and time are saved even if the
            // prompt never shows.
            SetTaskAsRan(taskQueue.Peek());

            taskQueue.Dequeue().function();

            //We are asumming that the actual video will play or the message will be prompted on the UI
            //That's why we keep track of the data here and not on the success of the action.

            
        }
    }

    private void SetTaskAsRan(ScheduledTask task)
    {
        task.isFirstTime = false;// good since we are assuming that the game has been running for X amount of time
        task.numberOfTimesCalled++;
        // This is in seconds, matching the /60 conversion in EvaluateTask.
        task.lastTimeCalled = Mathf.FloorToInt(GameModule.Instance.PlayTimeTotal);

        // The prefs keys are the prefix plus the task name, matching RestoreDataFromPrefs. 0
        // converts back to isFirstTime false.
        PlayerPrefs.SetInt(prefIsFirstTime + task.taskName, 0);
        PlayerPrefs.SetInt(prefLasTimeCalled + task.taskName, Mathf.FloorToInt(GameModule.Instance.PlayTimeTotal));
        PlayerPrefs.SetInt(prefNumTimesCalled + task.taskName, task.numberOfTimesCalled);

    }

    void OnDestroy()
    {
        //Cleanup when destroyed
        MessageManager.UnregisterListeners(gameObject);
    }

    /// <summary>
    /// The wait is counted in whole seconds of Time.timeSinceLevelLoad. It is started by name
    /// through StartCoroutine("Delay"), so renaming this method breaks that call.
    /// </summary>
    IEnumerator Delay()
    {
        timeStamp = Mathf.FloorToInt(Time.timeSinceLevelLoad);
        while (currentDelayWait < targetDelay)
        {
            currentDelayWait = Mathf.FloorToInt(Time.timeSinceLevelLoad) - timeStamp;
            yield return null;
        }
        currentDelayWait = 0;
        isWaitingDelay = false;
    }

}
