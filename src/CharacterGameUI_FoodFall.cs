/*
 * Runs a falling-food minigame: after a tutorial and a pre-game countdown, items drawn at random
 * from a good list or a bad list drop from above the screen. AddForce runs once per second and
 * makes the game harder by raising CurrentAddedForce and shrinking DelayBetweenFall, and
 * SpawnRoutine reads both values. A tapped item goes to ClickItem, which grants time or XP, or
 * takes XP, through gameController and shows pooled floating labels, particles and sounds. An item
 * that is lost goes to PreDestruction, which costs time and briefly shows a help panel after
 * repeated losses. FinishUI stops spawning and fades the UI out.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Parse;
using System.Linq;
using Facebook;

using System.Collections;

public class CharacterGameUI_FoodFall : BaseCharacterGameUI
{
    [Header("Counter")]
    public GameObject counter;

    [Header("Game System")]
    public UIWidget StartPosition;
    public GameObject DefaultItem;
    public GameObject particle;
    private GameObject _toCreate;
    [Header("Delay")]
    public float DelayBetweenFall = .5f;
    public List<GameObject> CreatedObjects = new List<GameObject>();

    [Header("Accel")]
    public float ForceMultiplier;
    public float AddedForcePerSecond;
    public float MaxTotalForce;
    public float CurrentAddedForce;
    public float MinusDelayPerSecond;
    public float MinDelay;
    public Vector2 forceRange;

    [Header("UI")]
    public float scaleMultiplier;
    public List<GameObject> GoodItems;
    public List<GameObject> BadItems;

    [Header("Particles")]
    public SimplePool GoodParticles;
    public SimplePool BadParticles;
    public SimplePool AddXpParticles;
    public SimplePool LoseXpParticles;
    public SimplePool TimeParticles;

    [Header("Audio")]
    public SoundShot GoodShot;
    public SoundShot BadShot;
    public SoundShot FoodLostShot;
    public SoundShot AddTime;

    [Header("Control")]
    public GameObject CakeObject;
    public GameObject BigXPParticle;
    public TweenAlpha InAlpha;
    public TweenAlpha OutAlpha;
    public TweenAlpha helpPanel;
    public int[] LastTwo = new int[2];
    public int foodLost;
    private FoodFallItem.FoodType _type;
    public int SpawnIndex;
    private bool showingPanel;

    /// <summary>
    /// Order matters here: the tutorial must finish and the countdown must report hasFinished
    /// before isRunning is set and difficulty and spawning begin.
    /// </summary>
    IEnumerator Start()
    {
        Message m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.MUSICBOX_START_DW.ToString());
        MessageManager.SendToListeners(m);

        AnchorMe();
        base.Start();

        yield return StartCoroutine(ShowTutorial());

        // The field is replaced by the spawned countdown instance, which the loop below polls once
        // per frame.
        counter = NGUITools.AddChild(gameObject, counter);
        while (true)
        {
            yield return null;
            if (counter.GetComponent<PreGameCounter>().hasFinished)
                break;
        }

        InAlpha.PlayForward();
        InstantiateCounters();

        gameController.isRunning = true;
        LastTwo = new int[2];
        // The difficulty ramp starts 2 seconds in and then repeats every second.
        InvokeRepeating("AddForce", 2, 1);
        // The coroutine is started by name so that StopCoroutine("SpawnRoutine") in FinishUI can
        // stop it.
        StartCoroutine("SpawnRoutine");
    }


    /// <summary>
    /// The force cap is checked before the increment, so the total can overshoot the cap by one
    /// step: with a step of 2 and a cap of 5, the total goes 2, 4, 6. The delay is clamped so it
    /// never falls below MinDelay.
    /// </summary>
    void AddForce()
    {
        if (CurrentAddedForce < MaxTotalForce)
        {
            CurrentAddedForce += AddedForcePerSecond;
        }

        DelayBetweenFall -= MinusDelayPerSecond;
        if (DelayBetweenFall < MinDelay)
        {
            DelayBetweenFall = MinDelay;
        }

    }

    /// <summary>
    /// DelayBetweenFall is read again on each pass, so changes made by AddForce take effect at the
    /// next wait.
    /// </summary>
    IEnumerator SpawnRoutine()
    {
        while (true)
        {
            LastTwo[0] = -1000;
            LastTwo[1] = -1000;
            SpawnIndex = 0;

            yield return new WaitForSeconds(DelayBetweenFall);

            CreateNewFallingItem();

            yield return null;
        }
    }

    void CreateNewFallingItem()
    {
        // Each kind has an even chance. The int overload of Random.Range excludes its max, so
        // indexes run from 0 to Count-1, and each list must be non-empty.
        if (UnityEngine.Random.Range(0, 2) == 0) //GOOD
        {
            _toCreate = GoodItems[UnityEngine.Random.Range(0, GoodItems.Count)];
            _type = FoodFallItem.FoodType.Sweet;
        }
        else
        {
            _toCreate = BadItems[UnityEngine.Random.Range(0, BadItems.Count)];
            _type = FoodFallItem.FoodType.Swamp;
        }

        // The DefaultItem wrapper carries the rigidbody and the FoodFallItem, and the chosen food
        // prefab becomes its visual child.
        GameObject go = NGUITools.AddChild(gameObject, DefaultItem);
        go.SetActive(true);
        GameObject default_go = NGUITools.AddChild(go, _toCreate);

        go.transform.localPosition = GetStartPosition();
        
        // This restores the food prefab's own scale on the new child.
        default_go.transform.localScale = _toCreate.transform.localScale;
        // The downward impulse is a random value from forceRange times ForceMultiplier, plus the
        // ramped force. For example, a range of (1,2), a multiplier of 3 and an added force of 4
        // give a y impulse between -7 and -10.
        go.rigidbody.AddForce(new Vector3(0, -UnityEngine.Random.Range(forceRange.x, forceRange.y) * ForceMultiplier - CurrentAddedForce, 0), ForceMode.Impulse);
        go.rigidbody.angularVelocity = new Vector3(0, 0, UnityEngine.Random.Range(-1f, 1f));
        go.GetComponent<FoodFallItem>().type = _type;


        // The cake is recognised by reference to the prefab, and its FoodType comes from whichever
        // list it was drawn from.
        if (_toCreate == CakeObject)  //BIG XP
        {
            go.GetComponent<FoodFallItem>().isCake = true;
            default_go.GetComponent<UISprite>().height = 100;
            default_go.GetComponent<UISprite>().width = 100;
        }

        CreatedObjects.Add(go);
    }
    Vector3 GetStartPosition()
    {
        // x runs from -500 to 499 and y sits 600 above StartPosition, both in local space.
        return new Vector3(GetNiceRandom(), StartPosition.transform.localPosition.y + 600, StartPosition.transform.localPosition.z); ;

    }
    public int GetNiceRandom()
    {
         int r = UnityEngine.Random.Range(-500, 500);
        return r;
    }
    
    /// <summary>
    /// canInteract is cleared before any reward is given, so a second tap or a tap after the game
    /// stops scores nothing.
    /// </summary>
    public void ClickItem(FoodFallItem item)
    {
        if (!item.canInteract || !gameController.isRunning)
            return;

        item.canInteract = false;

        GameObject particle_go;
        if (item.type == FoodFallItem.FoodType.Sweet)
        {
            // The cake adds time instead of XP, and its floating label shows the controller's
            // time_Success amount.
            if (item.isCake)
            {
                
                particle_go = NGUITools.AddChild(gameObject, BigXPParticle);
                particle_go.SetActive(true);

                 GoodShot.PlaySoundShot();

                GameObject timeGo = TimeParticles.CreateObjectWithOgRot(Vector3.zero);
                timeGo.transform.position = item.transform.position;
                timeGo.GetComponent<MovingFadedLabel>().Reset();
                timeGo.transform.localScale = timeGo.transform.localScale * 1.4f;
                timeGo.GetComponent<MovingFadedLabel>().SetLabel("+" + gameController.time_Success);
                timeGo.GetComponent<MovingFadedLabel>().Animate();

                AddTime.PlaySoundShot();

                gameController.AddTime();
            }
            else
            {
                particle_go = GoodParticles.CreateObject(gameObject, item.transform.position, new Quaternion());
                
                GameObject timeGo = AddXpParticles.CreateObjectWithOgRot(Vector3.zero);
                timeGo.transform.position = item.transform.position;
                timeGo.GetComponent<MovingFadedLabel>().Reset();
                timeGo.transform.localScale = timeGo.transform.localScale * 1.4f;
                timeGo.GetComponent<MovingFadedLabel>().SetLabel("+" + gameController.XP_Success);
                timeGo.GetComponent<MovingFadedLabel>().Animate();

                GoodShot.PlaySoundShot();

                gameController.AddXP();
            }
        }
        else
        {
            particle_go = BadParticles.CreateObject(gameObject, item.transform.position, new Quaternion());

            GameObject timeGo = LoseXpParticles.CreateObjectWithOgRot(Vector3.zero);
            timeGo.transform.position = item.transform.position;
            timeGo.GetComponent<MovingFadedLabel>().Reset();
            timeGo.transform.localScale = timeGo.transform.localScale * 1.4f;
            timeGo.GetComponent<MovingFadedLabel>().SetLabel("-" + gameController.XP_Mistake);
            timeGo.GetComponent<MovingFadedLabel>().Animate();

            BadShot.PlaySoundShot();

            gameController.LoseXP();
        }

        // The particle is aligned to the item's local position.
        particle_go.transform.localPosition = item.transform.localPosition;

        // The item fades and stops at once but is destroyed only after 1.5 seconds, leaving time
        // for the fade.
        item.GetComponent<TweenAlpha>().PlayForward();
        item.rigidbody.velocity = Vector3.zero;
        Destroy(item.gameObject, 1.5f);
    }

    /// <summary>
    /// Handles a food that is lost: it is punched, faded and stopped, and time is deducted.
    /// </summary>
    public void PreDestruction(GameObject food)
    {
        iTween.PunchScale(food, new Vector3(1.4f, 1.4f, 1.4f), 0.5f);
        food.GetComponent<TweenAlpha>().PlayForward();
        food.rigidbody.velocity = Vector3.zero;

         FoodLostShot.PlaySoundShot();


        GameObject timeGo = TimeParticles.CreateObjectWithOgRot(Vector3.zero);
        timeGo.transform.position = food.transform.position;
        timeGo.GetComponent<MovingFadedLabel>().Reset();
        timeGo.transform.localScale = timeGo.transform.localScale * 1.4f;
        timeGo.GetComponent<MovingFadedLabel>().SetLabel("-" + gameController.time_Mistake);
        timeGo.GetComponent<MovingFadedLabel>().Animate();

                    BadShot.PlaySoundShot();

        gameController.LoseTime();

        foodLost++;
        // The panel first appears on the fourth loss. ShowHelpBox resets the count when it ends,
        // so the next panel needs four more losses. showingPanel prevents overlapping runs.
        if (foodLost > 3 && !showingPanel)
        {
            showingPanel = true;
            StartCoroutine("ShowHelpBox");
        }
    }

    /// <summary>
    /// The help panel stays visible for 3 seconds before it is reversed.
    /// </summary>
    private IEnumerator ShowHelpBox()
    {
        helpPanel.ResetToBeginning();
        helpPanel.PlayForward();
        yield return new WaitForSeconds(3f);
        helpPanel.ResetToBeginning();
        helpPanel.PlayReverse();
        showingPanel = false;
        foodLost = 0;
    }

    /// <summary>
    /// Only new spawning stops here, and items already falling keep moving.
    /// </summary>
    public void FinishUI()
    {
        StopCoroutine("SpawnRoutine");

        OutAlpha.PlayForward();
        Message m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.MUSICBOX_END.ToString());
        MessageManager.SendToListeners(m);
    }

    /// <summary>
    /// Ending the game is left to the controller.
    /// </summary>
    public void CancelGame()
    {
        gameController.Finishgame();
    }
}
