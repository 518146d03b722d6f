/*
 * Drives one daily reward chest. SetItem fetches the prize for chestIndex from DailyRewardManager
 * and fills the won-item sprite and count label. A permitted tap claims the reward and runs the
 * opening sequence, which broadcasts OnDailyPrizeSelected so other chests listening for it run
 * their reveal-not-won sequence. OnEnable returns tweens, layers, light and colour to the closed
 * state. The isOpen and isAnimating flags stop repeat opens.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class DailyPrizeItem : MonoBehaviour 
{
    /// <summary>
    /// Passed to DailyRewardManager both to claim the reward and to fetch this chest's prize.
    /// </summary>
    public int chestIndex;
    bool isOpen = false;
    public TweenRotation tweenChestRotation;
    public GameObject chestCenter;
    public GameObject radial;
    public Animator chestAnimator;
    public AudioClip spinChest;
    public AudioClip openChest;

    public Transform tweenChestPos;
    public Color32 chestFadeToCol;
    public Renderer chestBodyRenderer;
    public Renderer chestLidRenderer;

    public ParticleSystem confetti;
    public Light chestGlow;

    public TweenAlpha questionMarkAlphaTween;
    public TweenAlpha revealItemNotWon;

    bool isAnimating = false;

    public GameObject layerObject;

    /// <summary>
    /// The chest renderers get layerSelected when this chest is opened and layerNotSelected when
    /// another chest was opened.
    /// </summary>
    int layerSelected = 12;
    int layerNotSelected = 13;

    #region RewardItem
    BaseItem item;
    #endregion
    public FaceCamera faceCamera;

    #region WonItem
    public TweenPosition tweenItemUpDown;
    public TweenScale tweenItemScale;

    public UISprite wonItemSprite;
    #endregion

      #region ItemNum
        public TweenAlpha numItemTweenAlpha;
        public UILabel numItemText;
        /// <summary>
        /// Filled through ref by GetPrize and shown as "x" plus this count unless the item gives
        /// gold, gems or an XP boost.
        /// </summary>
        int numItems = 0;
    #endregion
    
    public void OnTap()
    {
        // Taps are ignored mid-animation and whenever the manager reports that no reward can be
        // claimed.
        if (isAnimating || !DailyRewardManager.Instance.CanClaimReward()) 
        {
            return;
        }
        
        if (!isOpen)
            StartCoroutine(OpenChest());
    }


    void Start()
    {
        faceCamera.cam = NGUITools.FindInParents<DailyPrizeScreen>(gameObject).screenCamera;

        MessageManager.RegisterListener(MessageID.OnDailyPrizeSelected, gameObject, "OnPrizeSelected");
    }

    void OnPrizeSelected(Message message)
    {
        // The opening chest also receives its own broadcast, so the source check leaves the reveal
        // to the other chests.
        if (message.Source != gameObject)
        {
            StartCoroutine(RevealClosedChestItem());
        }
    }

    /// <summary>
    /// Pushes the chest 0.51 units away from the camera, fades its added colour in, then shows the
    /// icon of the item it held.
    /// </summary>
    IEnumerator RevealClosedChestItem()
    {
        chestBodyRenderer.gameObject.layer = layerNotSelected;
        chestLidRenderer.gameObject.layer = layerNotSelected;

        tweenChestPos.DOMove(tweenChestPos.transform.position + ChestCentreToCamera * -0.51f, 0.5f);

        yield return new WaitForSeconds(0.2f);

        questionMarkAlphaTween.PlayReverse();

        float tweenTime = 1f;
        float endTweenCol = Time.time + tweenTime;
        while (Time.time < endTweenCol)
        {
            // tweenPos runs from 1 down to 0, so the colour starts at black and ends at
            // chestFadeToCol; 0.25s in, tweenPos is 0.75. The final set after the loop lands on
            // the exact end colour.
            float tweenPos = (endTweenCol - Time.time) / tweenTime;
            SetChestColour(Color32.Lerp(chestFadeToCol, Color.black, tweenPos));
            yield return new WaitForEndOfFrame();
        }
        SetChestColour(chestFadeToCol);

        yield return new WaitForSeconds(0.75f);

        revealItemNotWon.GetComponent<UISprite>().atlas = item.iconAtlas;
        revealItemNotWon.GetComponent<UISprite>().spriteName = item.iconName;
        revealItemNotWon.gameObject.SetActive(true);
        revealItemNotWon.PlayForward();

        numItemTweenAlpha.PlayForward();
    }

    /// <summary>
    /// Sets the "_AddColor" shader property on both the body and lid materials.
    /// </summary>
    void SetChestColour(Color32 col)
    {
        chestBodyRenderer.material.SetColor("_AddColor", col);
        chestLidRenderer.material.SetColor("_AddColor", col);
    }

    void OnDestroy()
    {
        // Drops this chest's listener registrations so later broadcasts do not target a destroyed
        // object.
        MessageManager.UnregisterListeners(gameObject);
    }

    /// <summary>
    /// Raises intensity from 0 to 8 over fadeInTime, holds 0.3s, then lowers it from 8 to 2 over
    /// fadeOutTime. The light stays at 2 until ResetChest.
    /// </summary>
    IEnumerator AnimateLight(float fadeInTime, float fadeOutTime)
    {
        if (chestGlow != null)
        {
            chestGlow.gameObject.SetActive(true);
            float endFadeIn = Time.time + fadeInTime;
            while (Time.time < endFadeIn)
            {
                float tweenPos = (endFadeIn - Time.time) / fadeInTime;
                chestGlow.intensity = Mathf.Lerp(8f, 0f, tweenPos);
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(0.3f);

            float endFadeOut = Time.time + fadeOutTime;
            while (Time.time < endFadeOut)
            {
                float tweenPos = (endFadeOut - Time.time) / fadeOutTime;
                chestGlow.intensity = Mathf.Lerp(2f, 8f, tweenPos);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    IEnumerator OpenChest()
    {
        // The claim is made before any animation runs.
        DailyRewardManager.Instance.ClaimDailyReward(chestIndex);

        NGUITools.PlaySound(spinChest);

        isOpen = true;

        isAnimating = true;

        chestBodyRenderer.gameObject.layer = layerSelected;
        chestLidRenderer.gameObject.layer = layerSelected;

        MessageManager.SendToListeners(MessageID.OnDailyPrizeSelected, this.gameObject );
        
        // Moves the chest 0.65 units toward the camera over 0.5s.
        tweenChestPos.DOMove(tweenChestPos.transform.position + ChestCentreToCamera * 0.65f, 0.5f);
        
        tweenChestRotation.PlayForward();

        questionMarkAlphaTween.PlayReverse();

        // Waits until 0.3s before the spin ends, so the lid trigger overlaps the end of the
        // rotation.
        yield return new WaitForSeconds(tweenChestRotation.duration-0.3f);

        chestAnimator.SetTrigger("OpenChest");
        
        StartCoroutine(AnimateLight(0.3f, 2.5f));
        
        // Matches the 0.3s light fade-in before the won item appears.
        yield return new WaitForSeconds(0.3f);

        wonItemSprite.gameObject.SetActive(true);

        tweenItemUpDown.PlayForward();
        tweenItemScale.PlayForward();

        yield return new WaitForSeconds(0.15f);

        confetti.Stop(true);
        confetti.Clear(true);
        confetti.Play(true);

        NGUITools.PlaySound(openChest);

        yield return new WaitForSeconds(tweenItemScale.duration);
        numItemTweenAlpha.PlayForward();

        numItemTweenAlpha.ResetToBeginning();
        numItemTweenAlpha.PlayForward();
        

        isAnimating = false;
    }

    void Log(string str)
    {
    }

    public void ResetChest()
    {
        // layerObject is moved to the not-selected layer only when it sits on neither chest layer,
        // so a layer set by an earlier open or reveal is kept.
        if(layerObject.layer != layerNotSelected && layerObject.layer !=layerSelected)
        {
          NGUITools.SetLayer(layerObject, layerNotSelected);
        }

        isOpen = false;
        chestAnimator.Play("ClosedLoop");
        wonItemSprite.gameObject.SetActive(false);

        // Zeroing local positions undoes the DOMove offsets from opening or revealing.
        tweenChestPos.transform.localPosition = Vector3.zero;

        tweenChestRotation.ResetToBeginning();

        tweenItemUpDown.ResetToBeginning();
        tweenItemScale.ResetToBeginning();

        if (chestGlow != null)
        {
            chestGlow.gameObject.SetActive(false);
            chestGlow.intensity = 0;
        }

        SetChestColour(Color.black);

        questionMarkAlphaTween.PlayReverse();
        questionMarkAlphaTween.ResetToBeginning();
        questionMarkAlphaTween.enabled = false;

        tweenChestRotation.transform.localPosition = Vector3.zero;

        revealItemNotWon.ResetToBeginning();
        revealItemNotWon.enabled = false;

        Log("Object Layer" + gameObject.layer);

        numItemTweenAlpha.PlayForward();
        numItemTweenAlpha.ResetToBeginning();
        numItemTweenAlpha.enabled = false;
    }

    /// <summary>
    /// Unit vector from the radial's world position to the prize screen's cameraPos, or
    /// Vector3.back when no DailyPrizeScreen parent exists. With the camera at (0,0,-10) and the
    /// radial at the origin, it is (0,0,-1).
    /// </summary>
    Vector3 ChestCentreToCamera
    {
        get
        {
            DailyPrizeScreen prizeScreen = NGUITools.FindInParents<DailyPrizeScreen>(gameObject);
            if (prizeScreen != null)
            {
                Log("Chest center to camera: cam[" + prizeScreen.cameraPos.ToString("F3") + "] radial pos[" + radial.transform.position.ToString("F3") + "] normalised[" + (prizeScreen.cameraPos - radial.transform.position).normalized.ToString("F3"));
                return (prizeScreen.cameraPos - radial.transform.position).normalized;
            }
            return Vector3.back;
        }
    }

    public void SetItem()
    {

        if ( DailyRewardManager.Instance != null )
        {
            DailyRewardManager.Instance.GetPrize(chestIndex, ref item, ref numItems);
        }

        // With no prize, the label and sprite keep their previous contents.
        if (item == null) return;

        string itemNumber = "x" + numItems;

        // Gold or gems show the larger of the two, and an XP boost overrides both. For example,
        // 250 gold and 0 gems gives "+250", a 10 boost gives "+10%", and 3 plain items give "x3".
        if( item.rewardGold > 0 || item.rewardGems > 0)
        {
            itemNumber = "+" + Mathf.Max(item.rewardGems, item.rewardGold).ToString();
        }
        if( item.rewardXPBoost > 0 ) 
        {
            itemNumber = "+" + item.rewardXPBoost + "%";
        }

        numItemText.text = (itemNumber);

        wonItemSprite.atlas = item.iconAtlas;
        wonItemSprite.spriteName = item.iconName;


    }

    void OnEnable()
    {
        ResetChest();
    }

    /// <summary>
    /// Draws an editor line from the chest centre to the prize screen's camera position.
    /// </summary>
    void OnDrawGizmos()
    {
        DailyPrizeScreen prizeScreen = NGUITools.FindInParents<DailyPrizeScreen>(gameObject);
        if (prizeScreen != null)
        {
            Gizmos.DrawLine(chestCenter.transform.position, prizeScreen.cameraPos);
        }        
    }
}
