/*
 * Drives a two-column tapping game. After the tutorial and a stretch delay it builds the left
 * column of buttons. Whenever a column is completed or a wrong button is tapped, it hides that
 * column, destroys the opposite one, advances round and wave, then builds and reveals a new
 * opposite column. Each column holds the wave's number of correct buttons in a shuffled order that
 * differs from that side's previous one when another order exists, and fills the other slots with
 * wrong, gold or time buttons. Buttons report taps to HitButton, and a repeating timer may hide
 * buttons by itself until a tap cancels it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CharacterGameUI_GetFit : BaseCharacterGameUI
{
    #region Classes
    /// <summary>
    /// One difficulty step. Chances are percentages tested as Random.Range(0, 100) &lt; chance, so
    /// 0 never fires and 100 or more always does.
    /// </summary>
    [Serializable]
    public class GetFitWave
    {
        /// <summary>
        /// CheckNewWave advances the wave only once currentRoundIndex exceeds this value. With 3,
        /// the first wave covers round indices 0 to 4 and later waves 1 to 4.
        /// </summary>
        public int numOfRounds;
        /// <summary>
        /// Number of correct buttons per column. It must not exceed numberOfButtons, since
        /// GetSideBoolShuffledArray sets that many flags in an array of numberOfButtons. Reaching
        /// it through taps ends the column.
        /// </summary>
        public int numOfHitsPerSide;
        public int chanceOfGold;
        /// <summary>
        /// Gold granted per collected coin; also the score amount and the number shown on the
        /// floating label.
        /// </summary>
        public int goldPerCoin;
        /// <summary>
        /// Percent chance, rolled once per revealed column, that the repeating hide timer is armed.
        /// </summary>
        public int chanceOfHiding;
        /// <summary>
        /// Seconds before the first automatic hide and between later ones.
        /// </summary>
        public float hideInerval;
        /// <summary>
        /// Only rolled in slots where the gold roll failed, so its real share is reduced. For
        /// example, gold 20 and time 50 give time buttons in 40% of the wrong slots.
        /// </summary>
        public int chanceOfTimeButton;
    }
    #endregion

    #region Enums
    public enum Sides
    {
        LEFT,
        RIGHT,
    }
    #endregion

    #region Public members
    /// <summary>
    /// distanceBetweenButtons and hiddenPosition are divided by 100 once in Start, so the inspector
    /// values are 100 times the world-space spacing and slide-out offset.
    /// </summary>
    [Header("Button's Options: ")]
    public Transform leftStartPosition;
    public Transform rightStartPosition;
    public float distanceBetweenButtons;
    public float hiddenPosition;
    public int numberOfButtons;
    public float animationTime;

    /// <summary>
    /// Two sprite names; each button built gets one of them at random.
    /// </summary>
    [Header("Buttons BG")]
    public string buttonBackgroundType1;
    public string buttonBackgroundType2;

    /// <summary>
    /// Start replaces each of these with an instance parked at (0, -300, 0), and every column is
    /// then cloned from those instances.
    /// </summary>
    [Header("Button's Prefabs")]
    public GameObject positiveButton;
    public GameObject negativeButton;
    public GameObject goldButton;
    public GameObject timeButton;
    public GameObject goldCoinBonus;
    public GameObject timeBonus;

    /// <summary>
    /// Waves are used in list order. Going past the last one logs an error and keeps repeating the
    /// last wave.
    /// </summary>
    [Header("Waves")]
    public List<GetFitWave> waveList = new List<GetFitWave>();
    public GetFitWave currentWave;
    public int currentWaveIndex = 0;
    public int currentRoundIndex = 0;

    /// <summary>
    /// Correct buttons counted in the current column, from taps and from automatic hides; reset to
    /// 0 on each column switch.
    /// </summary>
    [Header("Rounds")]
    public int currentHits;

    /// <summary>
    /// Column currently shown. It starts as LEFT (the enum's default), which is why HideSide's
    /// first switch builds the right column.
    /// </summary>
    [Header("Control")]
    public Sides currentSide;
    public float showDelay;
    public float hitDelay;

    [Header("Fill Bars")]
    public UISprite fillBarXp;
    public UISprite fillBarTime;

    [Header("Particles")]
    public GameObject positiveParticle;
    public GameObject negativeParticle;
    public GameObject lostGoldParticle;

    [Header("Pools")]
    public SimplePool goodParticlePool = null;
    public SimplePool badParticlePool = null;
    public SimplePool goldParticlePool = null;
    public SimplePool movingLabelPool = null;
    public SimplePool goldFadedLabelPool = null;

    public SimplePool timeParticlePool = null;
    public SimplePool timeFadedLabelPool = null;

    [Header("Strech Delay")]
    public float strechDelay;

    /// <summary>
    /// Prefab that InvokeCounter replaces with its spawned instance.
    /// </summary>
    [Header("Counter")]
    public GameObject counter;


    #endregion

    #region Private members
    private CharacterGame_GetFit game;
    private AnimateUI_InOut uiAnim;
    [Header("Buttons")]
    public List<GetFitButton> leftButtons = new List<GetFitButton>();
    public List<GetFitButton> rightButtons = new List<GetFitButton>();
    /// <summary>
    /// Gold and time buttons from every column built so far. Entries destroyed by ClearButtons stay
    /// in the list but compare equal to null under Unity's equality, so the hide loops skip them.
    /// </summary>
    private List<GameObject> currentGoldCoins = new List<GameObject>();
    private List<GameObject> currentTimeButtons = new List<GameObject>();
    /// <summary>
    /// Column watched by the repeating HideSingleButton timer.
    /// </summary>
    private List<GetFitButton> singleHideList;

    /// <summary>
    /// Last flag layout used on each side, null until that side's first column. Used to avoid
    /// repeating a layout.
    /// </summary>
    private bool[] lastRandLeft;
    private bool[] lastRandRight;
    /// <summary>
    /// One instance shared across all shuffles, so successive calls draw from a single sequence.
    /// </summary>
    private static readonly System.Random shuffleRandom = new System.Random();
    public bool firstNegative = false;
    public bool firstPositive = false;
    #endregion

    /// <summary>
    /// Clones the counter prefab under this UI. Start schedules this 3 seconds before its stretch
    /// wait ends, so the counter appears ahead of the buttons.
    /// </summary>
    private void InvokeCounter()
    {
        counter = NGUITools.AddChild(this.gameObject, counter);
    }

    /// <summary>
    /// The tutorial finishes, the start animation event is sent and the stretch delay elapses
    /// before the UI animates in and the first column is built.
    /// </summary>
    private IEnumerator Start()
    {
        base.Start();
        goodParticlePool.original = positiveParticle;
        badParticlePool.original = negativeParticle;

        uiAnim = GetComponent<AnimateUI_InOut>();
        uiAnim.DisableAll();

        yield return StartCoroutine(ShowTutorial());

        Invoke("InvokeCounter", strechDelay - 3f);
        Message m = new Message(this.gameObject, MessageID.AnimEvent, Character.AnimEvent.GETFIT_START.ToString());
        MessageManager.SendToListeners(m);
        yield return new WaitForSeconds(strechDelay);

        uiAnim.SaveData();
        uiAnim.EnableAll();
        uiAnim.InAll();
        InstantiateCounters();

        game = (CharacterGame_GetFit)this.gameController;

        game.UIControl = this;
        // Each prefab field is overwritten by an off-screen instance, which the later AddChild
        // calls clone instead of the asset.
        positiveButton = NGUITools.AddChild(this.gameObject, positiveButton);
        positiveButton.transform.position = new Vector3(0, -300, 0);
        negativeButton = NGUITools.AddChild(this.gameObject, negativeButton);
        negativeButton.transform.position = new Vector3(0, -300, 0);
        goldButton = NGUITools.AddChild(this.gameObject, goldButton);
        goldButton.transform.position = new Vector3(0, -300, 0);
        timeButton = NGUITools.AddChild(this.gameObject, timeButton);
        timeButton.transform.position = new Vector3(0, -300, 0);

        distanceBetweenButtons /= 100f;
        hiddenPosition /= 100f;

        // Current wave must be set before CreateLeft, whose shuffle and gold/time rolls read it.
        currentWave = waveList[currentWaveIndex];

        leftButtons.Clear();
        rightButtons.Clear();

        // Only the left column is built here; HideSide builds the right one when the left column
        // ends.
        CreateLeft();

        ShowScore();

        game.StartInteraction();
    }

    /// <summary>
    /// Runs before each round increment. When currentRoundIndex exceeds numOfRounds, the wave
    /// advances and the index resets to 0, so GoToNextRound's increment starts the new wave at
    /// round 1.
    /// </summary>
    private void CheckNewWave()
    {
        if (currentRoundIndex > currentWave.numOfRounds)
        {
            currentWaveIndex++;
            // Past the end of the list, the index is clamped back to the last wave.
            if (waveList.Count <= currentWaveIndex)
            {
                Debug.LogError("You should never get to the end of the Wave List");
                currentWaveIndex = waveList.Count - 1;
            }
            currentWave = waveList[currentWaveIndex];
            currentRoundIndex = 0;
        }
    }

    private void GoToNextRound()
    {
        CheckNewWave();
        currentRoundIndex++;
    }

    #region Button generation methods
    /// <summary>
    /// True with chanceOfGold percent probability. Range(0, 100) returns 0 to 99, so a chance of 30
    /// passes for 30 of the 100 values.
    /// </summary>
    private bool HasGoldCoin()
    {
        if (UnityEngine.Random.Range(0, 100) < currentWave.chanceOfGold)
        {
            return true;
        }
        return false;
    }

    private bool HasTimeButton()
    {
        if (UnityEngine.Random.Range(0, 100) < currentWave.chanceOfTimeButton)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region Buttons handling
    /// <summary>
    /// Rolls once per call. If the roll passes, HideSingleButton repeats every hideInerval seconds
    /// on the given column.
    /// </summary>
    public void HideAfterDelay(List<GetFitButton> buttonList)
    {
        if (UnityEngine.Random.Range(0, 100) < currentWave.chanceOfHiding)
        {
            InvokeRepeating("HideSingleButton", currentWave.hideInerval, currentWave.hideInerval);
            singleHideList = buttonList;
        }
    }

    /// <summary>
    /// Each tick hides one random, still-enabled button of the watched column, and stops the timer
    /// once a single enabled button remains. Ticks during a mistake are skipped without cancelling.
    /// A correct button hidden this way counts as a hit, but the tick is skipped when that hit
    /// would reach numOfHitsPerSide, so the final counted hit always comes from a tap. With 3 hits
    /// per side, the timer can add at most 2.
    /// </summary>
    public void HideSingleButton()
    {
        if (game.isOnMistake)
        {
            return;
        }
        List<GetFitButton> tempList = new List<GetFitButton>();
        foreach (GetFitButton button in singleHideList)
        {
            if (button.isEnabled)
            {
                tempList.Add(button);
            }
        }

        if (tempList.Count == 1)
        {
            CancelInvoke("HideSingleButton");
        }
        else
        {
            // Integer Range excludes the upper bound, so any index of tempList can be picked.
            GetFitButton currentToHide = tempList[UnityEngine.Random.Range(0, tempList.Count)];

            if (currentToHide != null)
            {
                if (currentToHide.type == GetFitButton.buttonType.RIGHT)
                {
                    if (currentHits + 1 >= currentWave.numOfHitsPerSide)
                    {
                        return;
                    }
                    currentHits++;
                }
                currentToHide.Hide();
            }
        }
    }
    #endregion

    #region Left side logic
    /// <summary>
    /// Builds numberOfButtons buttons downward from leftStartPosition, spaced
    /// distanceBetweenButtons apart. Slot i is correct where the shuffled flag is true, otherwise
    /// gold, time or wrong. Each button spawns at its hidden position, hiddenPosition to the left
    /// of its revealed one, and receives both positions plus animationTime for its own slide.
    /// Example: start y 1 and spacing 0.5 reveal slot 2 at y 0.
    /// </summary>
    private void CreateLeft()
    {
        bool[] left = GetSideBoolShuffledArray(Sides.LEFT);
        Vector3 posCalc;
        GetFitButton button;
        GameObject go;
        Vector3 revealPosCalc = Vector3.zero;
        Vector3 hidePosCalc = Vector3.zero;

        for (int i = 0; i < numberOfButtons; i++)
        {
            posCalc = leftStartPosition.transform.position;
            if (left[i])
            {
                go = NGUITools.AddChild(this.gameObject, positiveButton);

                posCalc.y += distanceBetweenButtons * -i;
                revealPosCalc = new Vector3(posCalc.x, posCalc.y, posCalc.z);

                posCalc.x -= hiddenPosition;
                hidePosCalc = new Vector3(posCalc.x, posCalc.y, posCalc.z);

                go.transform.position = posCalc;

            }
            else
            {
                // Gold is rolled first and time only when gold fails, so one slot never carries
                // both.
                if (HasGoldCoin())
                {
                    go = NGUITools.AddChild(this.gameObject, goldButton);
                    currentGoldCoins.Add(go);
                }
                else if (HasTimeButton())
                {
                    go = NGUITools.AddChild(this.gameObject, timeButton);
                    currentTimeButtons.Add(go);
                }
                else
                {
                    go = NGUITools.AddChild(this.gameObject, negativeButton);
                }

                posCalc.y += distanceBetweenButtons * -i;
                revealPosCalc = new Vector3(posCalc.x, posCalc.y, posCalc.z);

                posCalc.x -= hiddenPosition;
                hidePosCalc = new Vector3(posCalc.x, posCalc.y, posCalc.z);

                go.transform.position = posCalc;
            }

            // Range(0, 2) on ints returns 0 or 1, giving each background an even chance.
            if (UnityEngine.Random.Range(0, 2) > 0)
            {
                go.GetComponent<UISprite>().spriteName = buttonBackgroundType1;
            }
            else
            {
                go.GetComponent<UISprite>().spriteName = buttonBackgroundType2;
            }

            //Pegar o button script
            button = go.GetComponent<GetFitButton>();
            button.fitUI = this;
            button.revealedPosition = revealPosCalc;
            button.hiddenPosition = hidePosCalc;
            button.time = animationTime;

            //Colocar botao na lista
            leftButtons.Add(button);
        }
    }
    #endregion

    #region Right side logic
    /// <summary>
    /// Same layout as CreateLeft but from rightStartPosition. Here the hidden position lies
    /// hiddenPosition to the right, and every button is mirrored by negating its x scale.
    /// </summary>
    private void CreateRight()
    {
        bool[] right = GetSideBoolShuffledArray(Sides.RIGHT);
        Vector3 posCalc;
        GetFitButton button;
        GameObject go;
        Vector3 revealPosCalc = Vector3.zero;
        Vector3 hidePosCalc = Vector3.zero;

        for (int i = 0; i < numberOfButtons; i++)
        {
            posCalc = rightStartPosition.transform.position;
            if (right[i])
            {
                go = NGUITools.AddChild(this.gameObject, positiveButton);

                posCalc.y += distanceBetweenButtons * -i;
                revealPosCalc = new Vector3(posCalc.x, posCalc.y, posCalc.z);

                posCalc.x += hiddenPosition;
                hidePosCalc = new Vector3(posCalc.x, posCalc.y, posCalc.z);

                go.transform.position = posCalc;
            }
            else
            {
                if (HasGoldCoin())
                {
                    go = NGUITools.AddChild(this.gameObject, goldButton);
                    // The icon child is flipped here and flipped again with its parent below, so
                    // its net x scale is unchanged and it is not drawn mirrored.
                    Vector3 goldSpriteScale = go.transform.GetChild(0).transform.localScale;
                    goldSpriteScale.x *= -1;
                    go.transform.GetChild(0).transform.localScale = goldSpriteScale;
                    currentGoldCoins.Add(go);
                }
                else if (HasTimeButton())
                {
                    go = NGUITools.AddChild(this.gameObject, timeButton);
                    Vector3 timeSpriteScale = go.transform.GetChild(0).localScale;
                    timeSpriteScale.x *= -1;
                    go.transform.GetChild(0).localScale = timeSpriteScale;
                    currentTimeButtons.Add(go);
                }
                else
                {
                    go = NGUITools.AddChild(this.gameObject, negativeButton);
                }

                posCalc.y += distanceBetweenButtons * -i;
                revealPosCalc = new Vector3(posCalc.x, posCalc.y, posCalc.z);

                posCalc.x += hiddenPosition;
                hidePosCalc = new Vector3(posCalc.x, posCalc.y, posCalc.z);

                go.transform.position = posCalc;
            }

            // Mirrors the whole button to face the left column.
            Vector3 mirroredScale = go.transform.localScale;
            mirroredScale.x *= -1;
            go.transform.localScale = mirroredScale;

            if (UnityEngine.Random.Range(0, 2) > 0)
            {
                go.GetComponent<UISprite>().spriteName = buttonBackgroundType1;
            }
            else
            {
                go.GetComponent<UISprite>().spriteName = buttonBackgroundType2;
            }


            //Pegar o button script
            button = go.GetComponent<GetFitButton>();
            button.fitUI = this;
            button.revealedPosition = revealPosCalc;
            button.hiddenPosition = hidePosCalc;
            button.time = animationTime;

            //Colocar botao na lista
            rightButtons.Add(button);
        }


    }

    /// <summary>
    /// Returns numberOfButtons flags with numOfHitsPerSide of them true, in random order. Example:
    /// 4 buttons and 2 hits give one of 6 orders. A draw equal to that side's last layout (1 chance
    /// in 6) is redrawn, so consecutive columns on one side differ.
    /// </summary>
    private bool[] GetSideBoolShuffledArray(Sides side)
    {
        bool[] finalResult = new bool[numberOfButtons];

        // Setting the positive buttons
        for (int j = 0; j < currentWave.numOfHitsPerSide; j++)
            finalResult[j] = true;

        Shuffle(finalResult);

        bool canDiffer = currentWave.numOfHitsPerSide > 0 && currentWave.numOfHitsPerSide < numberOfButtons;

        if (side == Sides.LEFT)
        {
            // Rerolls by recursion until the order differs. If every flag is the same (hits 0 or
            // all), no other order exists, so no reroll is made.
            if (canDiffer && ArraysEqual(finalResult, lastRandLeft))
                finalResult = GetSideBoolShuffledArray(Sides.LEFT);
            else
                lastRandLeft = finalResult;
        }

        if (side == Sides.RIGHT)
        {
            if (canDiffer && ArraysEqual(finalResult, lastRandRight))
                finalResult = GetSideBoolShuffledArray(Sides.RIGHT);
            else
                lastRandRight = finalResult;
        }

        return finalResult;
    }


    /// <summary>
    /// Fisher-Yates shuffle in place, using one shared System.Random for all calls.
    /// </summary>
    public static void Shuffle<T>(T[] array)
    {
        var random = shuffleRandom;

        // Walks from the end, swapping position i − 1 with a random index from 0 to i − 1, which
        // makes every order equally likely. For 3 items, i takes 3 then 2, so two swaps.
        for (int i = array.Length; i > 1; i--)
        {
            // Pick random element to swap.
            int j = random.Next(i); // 0 <= j <= i-1
            // Swap.
            T temp = array[j];
            array[j] = array[i - 1];
            array[i - 1] = temp;
        }
    }


    /// <summary>
    /// The same instance, or two nulls, count as equal. A null against an array does not, which
    /// lets the first layout on each side pass unchanged.
    /// </summary>
    private static bool ArraysEqual<T>(T[] a1, T[] a2)
    {
        if (ReferenceEquals(a1, a2))
            return true;

        if (a1 == null || a2 == null)
            return false;

        if (a1.Length != a2.Length)
            return false;

        EqualityComparer<T> comparer = EqualityComparer<T>.Default;
        for (int i = 0; i < a1.Length; i++)
        {
            if (!comparer.Equals(a1[i], a2[i])) return false;
        }
        return true;
    }
    #endregion

    /// <summary>
    /// Editor preview of each slot: spheres at the revealed and hidden positions joined by a line,
    /// for both columns. It divides by 100 as Start does, using the fields as they are at draw
    /// time.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        for (int i = 0; i < numberOfButtons; i++)
        {
            //Left
            Vector3 posCalc = leftStartPosition.transform.position;
            posCalc.y += (distanceBetweenButtons / 100) * -i;
            Gizmos.DrawSphere(posCalc, 0.05f);


            Vector3 pastCalc = posCalc;
            posCalc.x -= hiddenPosition / 100;
            Gizmos.DrawSphere(posCalc, 0.05f);

            //Line between
            Gizmos.DrawLine(pastCalc, posCalc);

            //Right
            posCalc = rightStartPosition.transform.position;
            posCalc.y += (distanceBetweenButtons / 100) * -i;
            Gizmos.DrawSphere(posCalc, 0.05f);

            pastCalc = posCalc;
            posCalc.x += hiddenPosition / 100;
            Gizmos.DrawSphere(posCalc, 0.05f);

            Gizmos.DrawLine(pastCalc, posCalc);
        }
    }

    /// <summary>
    /// Spawns a pooled burst and a floating "+XP" label at the button. On the right column the
    /// label's horizontal drift is negated so it moves mirrored.
    /// </summary>
    void ShowPositiveParticle(GetFitButton gfb)
    {
        GameObject go = goodParticlePool.CreateObject(gfb.transform.position, Quaternion.identity, true);

        go.transform.position = gfb.transform.position;

        if (currentSide == Sides.LEFT)
        {
            GameObject go2 = movingLabelPool.CreateObjectWithOgRot(gfb.transform.position);
            go2.transform.position = gfb.transform.position;
            go2.GetComponent<MovingFadedLabel>().Reset();
            go2.GetComponent<MovingFadedLabel>().SetLabel("+" + gameController.XP_Success.ToString());
            go2.GetComponent<MovingFadedLabel>().ResetMoveValue();
            go2.GetComponent<MovingFadedLabel>().Animate();
        }
        else
        {
            GameObject go2 = movingLabelPool.CreateObjectWithOgRot(gfb.transform.position);
            go2.transform.position = gfb.transform.position;
            go2.GetComponent<MovingFadedLabel>().Reset();
            go2.GetComponent<MovingFadedLabel>().SetLabel("+" + gameController.XP_Success.ToString());
            go2.GetComponent<MovingFadedLabel>().ResetMoveValue();
            go2.GetComponent<MovingFadedLabel>().moveBy.x *= -1;
            go2.GetComponent<MovingFadedLabel>().Animate();
        }
    }

    /// <summary>
    /// Spawns the pooled mistake burst at the button.
    /// </summary>
    void ShowNegativeParticle(GetFitButton gfb)
    {
        GameObject go = badParticlePool.CreateObject(gfb.transform.position, Quaternion.identity, true);
        go.transform.position = gfb.transform.position;
    }

    #region Hit and miss handling
    /// <summary>
    /// Passes the cancel to the game, then disables this component.
    /// </summary>
    public void CancellPlaying()
    {
        game.CancellPlaying();
        this.enabled = false;
    }

    /// <summary>
    /// Also cancels the hide timer, so it cannot keep hiding buttons after the UI has gone.
    /// </summary>
    public void FinishUI()
    {
        uiAnim.OutAll();
        HideCounter();
        HideAll();
        HideScore();
        CancelInvoke("HideSingleButton");
    }

    /// <summary>
    /// Enables and reveals the left column built by Start; currentSide remains LEFT.
    /// </summary>
    public void RevealFirstSide()
    {
        foreach (GetFitButton g in leftButtons)
        {
            g.EnableButton();
            g.Reveal();
        }
    }

    public void HideAll()
    {
        foreach (GetFitButton g in leftButtons)
        {
            g.DisableButton();
            g.Hide();
        }
        foreach (GetFitButton g in rightButtons)
        {
            g.DisableButton();
            g.Hide();
        }
    }

    /// <summary>
    /// Any tap cancels the automatic hide timer first. A correct tap hides every tracked gold and
    /// time button and counts a hit. The hit that makes currentHits equal numOfHitsPerSide scores
    /// and switches columns; earlier hits score and hide only the tapped button. A wrong tap
    /// registers a mistake and still switches columns. Example: with 3 hits and one already hidden
    /// by the timer, the second tap brings currentHits to 3 and switches.
    /// </summary>
    public void HitButton(GetFitButton button)
    {
        CancelInvoke("HideSingleButton");
        switch (button.type)
        {
            case GetFitButton.buttonType.RIGHT:
                HideAllGoldCoins();
                HideAllTimeButtons();
                currentHits++;
                if (ValidateHide())
                {
                    ShowPositiveParticle(button);
                    gameController.AddXP();
                    gameController.AddScoreXPMultiplier(game.XP_Success);
                    HideSide();
                }
                else
                {
                    button.HideHit();
                    ShowPositiveParticle(button);
                    gameController.AddXP();
                    gameController.AddScoreXPMultiplier(game.XP_Success);
                }
                // Score label is refreshed after either branch adds XP.
                scoreLabel.text = game.currentScore.ToString();
                break;
            case GetFitButton.buttonType.WRONG:
                ((CharacterGame_GetFit)gameController).Mistake();
                HideSide();
                ShowNegativeParticle(button);
                break;
            case GetFitButton.buttonType.GOLD:
                GoldCoinHit(button.gameObject);
                break;
            case GetFitButton.buttonType.TIME:
                TimeButtonHit(button.gameObject);
                break;


            default:
                Debug.LogError("Unexpected button kind: " + button.type.ToString());
                break;
        }
    }

    /// <summary>
    /// True only on exact equality with the per-column target.
    /// </summary>
    private bool ValidateHide()
    {
        if (currentWave.numOfHitsPerSide == currentHits)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Destroys that side's button objects and empties its list, so the next build starts from
    /// none.
    /// </summary>
    private void ClearButtons(Sides side)
    {
        if (side == Sides.LEFT)
        {
            foreach (GetFitButton g in leftButtons)
            {
                GameObject.Destroy(g.gameObject);

            }
            leftButtons.Clear();
        }
        if (side == Sides.RIGHT)
        {
            foreach (GetFitButton g in rightButtons)
            {
                GameObject.Destroy(g.gameObject);
            }
            rightButtons.Clear();
        }
    }

    /// <summary>
    /// Disables and hides the shown column and resets the hit count. It then destroys the opposite
    /// column, hidden since the previous switch, and advances the round before building a new
    /// opposite column, so that column uses the current wave's settings. The column just hidden is
    /// kept until the next switch.
    /// </summary>
    private void HideSide()
    {
        if (currentSide == Sides.LEFT)
        {
            foreach (GetFitButton g in leftButtons)
            {
                g.DisableButton();
                g.Hide();
            }
            currentHits = 0;
            ClearButtons(Sides.RIGHT);
            GoToNextRound();
            CreateRight();
            ShowSide();
        }
        else
        {
            foreach (GetFitButton g in rightButtons)
            {
                g.DisableButton();
                g.Hide();
            }
            currentHits = 0;
            ClearButtons(Sides.LEFT);
            GoToNextRound();
            CreateLeft();

            ShowSide();
        }
    }

    /// <summary>
    /// Reveals and enables the column opposite currentSide, makes it current, and rolls the hide
    /// timer for it. During a mistake it returns at once, leaving the new column at its hidden
    /// spawn positions. currentSide is set inside the loop, so an empty column leaves it unchanged.
    /// </summary>
    public void ShowSide()
    {
        if (game.isOnMistake)
        {
            return;
        }

        if (currentSide == Sides.LEFT)
        {
            foreach (GetFitButton g in rightButtons)
            {
                g.Reveal();
                currentSide = Sides.RIGHT;
                g.EnableButton();
            }
            HideAfterDelay(rightButtons);
        }
        else
        {
            foreach (GetFitButton g in leftButtons)
            {
                g.Reveal();
                currentSide = Sides.LEFT;
                g.EnableButton();
            }
            HideAfterDelay(leftButtons);
        }
    }

    /// <summary>
    /// Adds the wave's gold to the game and to the score, and shows a pooled burst and a "+gold"
    /// label that drifts mirrored on the right column. It then hides the coin and all tracked time
    /// buttons, so collecting gold forfeits the time bonuses.
    /// </summary>
    public void GoldCoinHit(GameObject coin)
    {
        gameController.AddGold(currentWave.goldPerCoin);

        GameObject go = goldParticlePool.CreateObject(coin.transform.position, Quaternion.identity, true);
        go.transform.position = coin.transform.position;

        if (currentSide == Sides.LEFT)
        {
            GameObject go2 = goldFadedLabelPool.CreateObjectWithOgRot(coin.transform.position);
            go2.transform.position = coin.transform.position;
            go2.GetComponent<MovingFadedLabel>().Reset();
            go2.GetComponent<MovingFadedLabel>().SetLabel("+" + currentWave.goldPerCoin.ToString());
            go2.GetComponent<MovingFadedLabel>().ResetMoveValue();
            go2.GetComponent<MovingFadedLabel>().Animate();
        }
        else
        {
            GameObject go2 = goldFadedLabelPool.CreateObjectWithOgRot(coin.transform.position);
            go2.transform.position = coin.transform.position;
            go2.GetComponent<MovingFadedLabel>().Reset();
            go2.GetComponent<MovingFadedLabel>().SetLabel("+" + currentWave.goldPerCoin.ToString());
            go2.GetComponent<MovingFadedLabel>().ResetMoveValue();
            go2.GetComponent<MovingFadedLabel>().moveBy.x *= -1;
            go2.GetComponent<MovingFadedLabel>().Animate();
        }

        game.AddScoreGoldMultiplier(currentWave.goldPerCoin);
        scoreLabel.text = game.currentScore.ToString();

        coin.GetComponent<GetFitButton>().DisableButton();
        coin.GetComponent<GetFitButton>().Hide();
        HideAllTimeButtons();
    }

    /// <summary>
    /// Counterpart of GoldCoinHit for time: adds time, labels with time_Success, hides this button,
    /// then hides all tracked gold coins.
    /// </summary>
    public void TimeButtonHit(GameObject timeButtonHit)
    {
        gameController.AddTime();
        GameObject go = timeParticlePool.CreateObject(timeButtonHit.transform.position, Quaternion.identity, true);
        go.transform.position = timeButtonHit.transform.position;

        if (currentSide == Sides.LEFT)
        {
            GameObject go2 = timeFadedLabelPool.CreateObjectWithOgRot(timeButtonHit.transform.position);
            go2.transform.position = timeButtonHit.transform.position;
            go2.GetComponent<MovingFadedLabel>().Reset();
            go2.GetComponent<MovingFadedLabel>().SetLabel("+" + gameController.time_Success.ToString());
            go2.GetComponent<MovingFadedLabel>().ResetMoveValue();
            go2.GetComponent<MovingFadedLabel>().Animate();
        }
        else
        {
            GameObject go2 = timeFadedLabelPool.CreateObjectWithOgRot(timeButtonHit.transform.position);
            go2.transform.position = timeButtonHit.transform.position;
            go2.GetComponent<MovingFadedLabel>().Reset();
            go2.GetComponent<MovingFadedLabel>().SetLabel("+" + gameController.time_Success.ToString());
            go2.GetComponent<MovingFadedLabel>().ResetMoveValue();
            go2.GetComponent<MovingFadedLabel>().moveBy.x *= -1;
            go2.GetComponent<MovingFadedLabel>().Animate();
        }

        timeButtonHit.GetComponent<GetFitButton>().DisableButton();
        timeButtonHit.GetComponent<GetFitButton>().Hide();
        HideAllGoldCoins();
    }


    /// <summary>
    /// Disables and hides each tracked coin not yet destroyed, and leaves a lostGoldParticle at
    /// each one, destroyed after 2.5 seconds.
    /// </summary>
    public void HideAllGoldCoins()
    {
        foreach (GameObject g in currentGoldCoins)
        {
            if (g != null)
            {
                g.GetComponent<GetFitButton>().DisableButton();
                g.GetComponent<GetFitButton>().Hide();
                GameObject particle = GameObject.Instantiate(lostGoldParticle, g.transform.position, Quaternion.identity) as GameObject;
                GameObject.Destroy(particle, 2.5f);
            }
        }
    }

    /// <summary>
    /// Same as HideAllGoldCoins but for time buttons, reusing lostGoldParticle.
    /// </summary>
    public void HideAllTimeButtons()
    {
        foreach (GameObject g in currentTimeButtons)
        {
            if (g != null)
            {
                g.GetComponent<GetFitButton>().DisableButton();
                g.GetComponent<GetFitButton>().Hide();
                GameObject particle = GameObject.Instantiate(lostGoldParticle, g.transform.position, Quaternion.identity) as GameObject;
                GameObject.Destroy(particle, 2.5f);
            }
        }
    }
    #endregion
}
