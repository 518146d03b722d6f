/*
 * Turns uses of the sponge, bucket and bellow into a shrinking cleanliness gauge and XP. The
 * starting fill comes from the current character and is split into three equal shares; each tool
 * removes its share in proportion to its uses out of the number needed. Each use short of the
 * needed count fires OnXPAdded, and reaching that count doubles the tool's score, fires
 * OnMaxXPReached once and plays a finishing sound. The gauge value is written back to the
 * character after each use, and FinishGame hands the summed scores to the character to process
 * later.
 */
using UnityEngine;

public class PussGroomingInteraction : MonoBehaviour
{
    public class XpEvent : UnityEngine.Events.UnityEvent<ObjectType, int>{}
    public class MaxXPreachedEvent : UnityEngine.Events.UnityEvent<ObjectType, int> { }

    [Header("Current")]
    public float spongeInteraction;
    public float bucketInteraction;
    public float belowInteraction;

    /// <summary>
    /// Counts at which each tool's share is fully used; the equality test in UpdateInteraction
    /// needs the count to land exactly on this value, which the clamp in the Add methods ensures.
    /// </summary>
    [Header("Needed")]
    public float spongeInteractionNeeded = 20;
    public float bucketInteractionNeeded = 20;
    public float belowInteractionNeeded = 20;

    [Header("Gauge")]
    public UISprite gaugeFill;
    private float _itemFraction;
    public float originalFill;
    public ParticleSystem[] particles;
    public UILabel label;

    public AudioClip SpongeFinishedEffect;
    public AudioClip BucketFinishedEffect;
    public AudioClip BelowFinishedEffect;
    public int currentSpongeScore;
    public int currentBucketScore;
    public int currentBelowScore;
    public CharacterGameUI_PussGrooming pussGrooming;
    public int percentageAtStart;

    public GameObject BubbleCollider;
    public XpEvent OnXPAdded = new XpEvent();
    public MaxXPreachedEvent OnMaxXPReached = new MaxXPreachedEvent();
    private bool _spongeScoreMaxed = false;
    private bool _bucketScoreMaxed = false;
    private bool _belowScoreMaxed = false;

    private float _spongeInteractionRatio;
    private float _bucketInteractionRatio;
    private float _belowInteractionRatio;

    private bool _isGaugeEmpty = false;

    public AudioSource BellowFinalSting;

    void OnEnable()
    {
        pussGrooming = GetComponent<CharacterGameUI_PussGrooming>();
        gaugeFill.fillAmount = GameModule.Instance.CurrentCharacter.Custom;
        // A gauge at or below 5% subscribes to nothing, so tool events do not reach this
        // component.
        if (gaugeFill.fillAmount <= 0.05f) return;
        pussGrooming.FinishGameEvent.AddListener(FinishGame);
        pussGrooming.UseSpongeEvent.AddListener(AddSpongeInteraction);
        pussGrooming.UseBucketEvent.AddListener(AddBucketInteraction);
        pussGrooming.UseBelowEvent.AddListener(AddBellowInteraction);
    }

	// Use this for initialization
	void Start () 
	{
        originalFill = gaugeFill.fillAmount;
        UpdateLabel(gaugeFill.fillAmount);
        // Each tool's share is a third of the starting fill: a fill of 0.6 gives _itemFraction 0.2
        // and percentageAtStart 20.
        percentageAtStart = (int)((originalFill * 100f)/3f);
        _itemFraction = (originalFill) / 3f;

    }

    private void UpdateInteraction()
    {
        // Once the gauge has hit empty, further calls change neither the fill, the scores nor the
        // saved value.
        if (_isGaugeEmpty) return;

        _spongeInteractionRatio = spongeInteraction / spongeInteractionNeeded;
        _bucketInteractionRatio = bucketInteraction / bucketInteractionNeeded;
        _belowInteractionRatio = belowInteraction / belowInteractionNeeded;

        var SpongeFillDeduction = _itemFraction * -_spongeInteractionRatio;
        var BucketFillDeduction = _itemFraction * -_bucketInteractionRatio;
        var BelowFillDeduction = _itemFraction * -_belowInteractionRatio;

        // Fill is the start minus each share scaled by its ratio: with a 0.6 start and 10 of 20
        // sponge uses, 0.6 − 0.2 × 0.5 = 0.5.
        gaugeFill.fillAmount = originalFill + (SpongeFillDeduction) + (BucketFillDeduction) + (BelowFillDeduction);
        UpdateLabel(gaugeFill.fillAmount);

        if(!_spongeScoreMaxed)
        {
            // A tool's score is its deduction in percentage points, truncated; it stops being
            // recomputed once the tool is maxed, so the doubled value is kept.
            currentSpongeScore = (int)((SpongeFillDeduction) * -100f);
            _lastUsed = ObjectType.Sponge;
        }
        // The Add methods return early once a tool is maxed, so this branch runs at most once per
        // tool.
        if(spongeInteraction == spongeInteractionNeeded && !_spongeScoreMaxed)
        {
            currentSpongeScore = currentSpongeScore * 2;
            _spongeScoreMaxed = true;
            OnMaxXPReached.Invoke(ObjectType.Sponge, currentSpongeScore);
            SoundManager.Instance.PlaySFX(SpongeFinishedEffect);
        }
        
        if(!_bucketScoreMaxed)
        {
            currentBucketScore = (int)((BucketFillDeduction) * -100f);
            _lastUsed = ObjectType.Bucket;
        }
        if (bucketInteraction == bucketInteractionNeeded && !_bucketScoreMaxed)
        {
            currentBucketScore = currentBucketScore * 2;
            _bucketScoreMaxed = true;
            OnMaxXPReached.Invoke(ObjectType.Bucket, currentBucketScore);
            SoundManager.Instance.PlaySFX(BucketFinishedEffect);
        }

        if(!_belowScoreMaxed)
        {
            currentBelowScore = (int)((BelowFillDeduction) * -100f);
            _lastUsed = ObjectType.Below;
        }

        if (belowInteraction == belowInteractionNeeded && !_belowScoreMaxed)
        {
            currentBelowScore = currentBelowScore * 2;
            _belowScoreMaxed = true;
            OnMaxXPReached.Invoke(ObjectType.Below, currentBelowScore);
            BellowFinalSting.Play();
        }

        GameModule.Instance.CurrentCharacter.SetCustom1(gaugeFill.fillAmount);

        // Below 1% the gauge counts as empty; the cheer animation plays only when _lastUsed is
        // Below.
        if (gaugeFill.fillAmount < 0.01f)
        {
            if (_lastUsed == ObjectType.Below)
            {
                GameModule.Instance.CurrentCharacter.GetComponent<ModelEventHandler>().animator.SetTrigger("GroomCheerTrigger");
            }
            _isGaugeEmpty = true;
        }
        
    }

    private void UpdateLabel(float percentage)
    {
        label.text = ((int)(percentage * 100))  + "%";
    }

    public void AddSpongeInteraction()
    {
        if (_spongeScoreMaxed) return;

        spongeInteraction++;

        // The clamp makes the count land exactly on the needed value even when that is not whole,
        // e.g. with 20.5 needed, 20 → 21 is clamped to 20.5.
        spongeInteraction = Mathf.Clamp(spongeInteraction, 0, spongeInteractionNeeded);

        if (spongeInteraction < spongeInteractionNeeded)
        {
            // The ratio here is the one from the previous update, since UpdateInteraction
            // recalculates it afterwards; the first use therefore reports the whole share in
            // percent.
            OnXPAdded.Invoke(ObjectType.Sponge, (int)((1f - _spongeInteractionRatio) *  _itemFraction * 100f ));
            EmitParticles();
        }
        UpdateInteraction();
    }

    public void AddBucketInteraction()
    {
        if (_bucketScoreMaxed) return;

        bucketInteraction++;

        bucketInteraction = Mathf.Clamp(bucketInteraction, 0, bucketInteractionNeeded);

        currentBucketScore = (int)bucketInteraction;

        if (bucketInteraction < bucketInteractionNeeded)
        {
            OnXPAdded.Invoke(ObjectType.Bucket, (int)((1f - _bucketInteractionRatio) * _itemFraction * 100f));
            EmitParticles();
        }
        UpdateInteraction();
    }

    public void AddBellowInteraction()
    {
        if (_belowScoreMaxed) return;

        belowInteraction++;
        belowInteraction = Mathf.Clamp(belowInteraction, 0, belowInteractionNeeded);

        currentBelowScore = (int)belowInteraction;

        if (belowInteraction < belowInteractionNeeded)
        {
            OnXPAdded.Invoke(ObjectType.Below, (int)((1f - _belowInteractionRatio) * _itemFraction * 100f));
            EmitParticles();
        }

        UpdateInteraction();
    }

    private void EmitParticles()
    {
        for(int i = 0; i < particles.Length; i++)
        {
            particles[i].Emit(5);
        }
    }

    public enum ObjectType {Sponge, Bucket, Below, None};
    private ObjectType _lastUsed = ObjectType.None;

    public void FinishGame()
    {
        // Sums the three tool scores, including any doubling, and leaves their processing to the
        // character.
        var xpProcess = currentSpongeScore + currentBucketScore + currentBelowScore;
        GameModule.Instance.CurrentCharacter.SetXpToProcessLater(xpProcess);
    }
}
