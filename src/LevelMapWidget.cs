/*
 * Drives the map's level and XP display: it binds labels to the player's level and XP, tweens an
 * XP gauge through iTween, and treats a drop in the gauge value as a wrap into a new level. When
 * the gauge wraps, it sets a flag that Update turns into the level-up screen once no overlay,
 * timed quest panel or busy character is in the way. A separate coroutine plays a "+XP" pop-up
 * with scale tweens and particles. A particle marker is shown while the story book has stickers
 * waiting to be displayed.
 */
using UnityEngine;
using System.Collections;

public class LevelMapWidget : MonoBehaviour {
    public PropertyBinding levelBinding;
    public PropertyBinding xpBinding;

    public UILabel LevelLabel;
    public UILabel XPLabel;

    public GameObject XpEffectParticles;
    public GameObject RejectXpEffectParticles;

    public TweenScale LevelScaleTween;
    public TweenScale XPScaleTween;

    public GameObject BookIcon;

    /// <summary>
    /// Seconds of tween time per unit of gauge change, added on top of MinTweenTime.
    /// </summary>
    float tweenSpeed = 6f;
    float MinTweenTime = 0.2f;

    float _gaugeValue = 0;
    /// <summary>
    /// Normalised gauge fill; the getter returns the value being animated, not the target.
    /// </summary>
    public float GaugeValue {
        get { return _gaugeValue; }
        set {
            // Writes are ignored while a tween runs; _tweeningGauge is raised by the update
            // callback and cleared on completion.
            if (value == _targetGaugeValue || _tweeningGauge) {
                return;
            }
            _targetGaugeValue = value;
            _initGaugeValue = _gaugeValue;

            string oncomplete = "OnGaugeValueCompleted"; 
            // A lower target means the XP has wrapped past a level. For example, going from 0.8 to
            // 0.3 first tweens 0.8→0.999 over 0.2+0.199×6≈1.39s, then the continue callback tweens
            // 0→0.3 over 0.2+0.3×6=2.0s.
            if (_initGaugeValue > _targetGaugeValue) {
                _continuedGaugeValue = _targetGaugeValue;
                _targetGaugeValue = 0.999f;
                oncomplete = "OnGaugeValueCompletedContinue";
            }

            Hashtable hash = new Hashtable();
            hash.Add("from", _initGaugeValue);
            hash.Add("to", _targetGaugeValue);
            hash.Add("time", MinTweenTime + Mathf.Abs(_targetGaugeValue - _initGaugeValue) * tweenSpeed);
            hash.Add("onupdate", "OnGaugeValueUpdated");
            hash.Add("oncomplete", oncomplete);
            hash.Add("easetype", iTween.EaseType.easeInOutQuad);
            iTween.ValueTo(gameObject, hash);
        }
    }
    float _targetGaugeValue = 0;
    float _initGaugeValue = 0;

    public ParticleSystem NewTileParticles;

    CharacterScreen characterScreen;

    /// <summary>
    /// iTween calls this each frame with the interpolated value.
    /// </summary>
    void OnGaugeValueUpdated(float val) {
        _gaugeValue = val;
        _tweeningGauge = true;
    }
    void OnGaugeValueCompleted() {
        _tweeningGauge = false;
    }

    bool showLevelUp = false;
    /// <summary>
    /// Runs after the gauge has filled to 0.999. It flags the level-up screen for Update and starts
    /// the second half of the wrap from 0 to the stored remainder.
    /// </summary>
    void OnGaugeValueCompletedContinue() {
        showLevelUp = true;

        Hashtable hash = new Hashtable();
        hash.Add("from", 0);
        hash.Add("to", _continuedGaugeValue);
        hash.Add("time", MinTweenTime + _continuedGaugeValue * tweenSpeed);
        hash.Add("onupdate", "OnGaugeValueUpdated");
        hash.Add("oncomplete", "OnGaugeValueCompleted");
        hash.Add("easetype", iTween.EaseType.easeInOutQuad);
        iTween.ValueTo(gameObject, hash);
    }

    void Start() {
        // iTween is initialised on this object first, so the ValueTo calls made later in the gauge
        // setter have a host.
        iTween.Init(gameObject);

        // The bindings read these members by name through reflection-style PropertyReference, so
        // renaming them on Player would silently break the display.
        levelBinding.source = new PropertyReference(Player.Instance, "Level");
        xpBinding.source = new PropertyReference(Player.Instance, "_XPThisLevel");


        SetXPImmediately();

        // On game restart the gauge snaps to the current XP by way of SetXPImmediately, which is
        // looked up by name.
        GameResetListener = new Listener(MessageID.OnGameRestart, gameObject, "SetXPImmediately");
        MessageManager.RegisterListener(GameResetListener);

        characterScreen = gameObject.FindInParents<CharacterScreen>();
    }
    void OnDestroy() {
        if (GameResetListener != null) {
            MessageManager.UnregisterListener(GameResetListener);
        }
    }
    Listener GameResetListener;
    void SetXPImmediately() {
        // The target and current values are set together without a tween, so the gauge setter's
        // equality check will ignore a later write of the same XP.
        _targetGaugeValue = _gaugeValue = Player.Instance._XPThisLevel;
    }

    void Update() {
        UpdateNewTileMarker();
        // The level-up screen waits while any of these is true, so showLevelUp can stay set across
        // many frames.
        if (showLevelUp && 
            !characterScreen.IsShowingTimedQuestPanel && 
            !ScreenManager.Instance.HasQueuedUpOverlay() && 
            !ScreenManager.Instance.IsShowingOverlayQueue() &&
            !GameModule.Instance.CurrentCharacter.IsBusy()) {//dont allow if other animations are happening

            // The flag is cleared before the tutorial check, so a level-up that happens during a
            // tutorial is dropped rather than deferred.
            showLevelUp = false;

            if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial) {
                return;
            }

            ScreenManager.Instance.SetLevelUpScreen();
        }
    }
    bool markerVisible = true;
    void UpdateNewTileMarker() {
        // The marker starts only after the tile reveal sequence has nothing left to show and some
        // sticker is still undisplayed, with -1 as the book argument.
        if (!StoryBookDataManager.Instance.AreThereAnyUndisplayedTilesForRevealSequence() &&
            StoryBookDataManager.Instance.AreThereAnyUndisplayedStickersForTheBook(-1) &&
            !markerVisible) {
            NewTileParticles.Play(true);
            markerVisible = true;
        }

        // The marker stops as soon as no undisplayed sticker remains, whatever the state of the
        // tiles.
        if (markerVisible && !StoryBookDataManager.Instance.AreThereAnyUndisplayedStickersForTheBook(-1)) {
            NewTileParticles.Stop(true);
            markerVisible = false;
        }
    }

    void OnEnable() {
        // Disabling the object halts its coroutines, so the playing flag is reset here; otherwise
        // PlayAddXPEffect would never start a sequence again.
        base.StopCoroutine("XPEffectSequence");
        _playingSequnce = false;

        LevelScaleTween.ResetToBeginning();
        XPScaleTween.ResetToBeginning();
        _targetGaugeValue = _gaugeValue = Player.Instance._XPThisLevel;
        // An X scale of zero hides the "+XP" label until the sequence tweens it open.
        XPLabel.transform.localScale = new Vector3(0.0f, 1, 1);
        LevelLabel.transform.localScale = Vector3.one;

        NewTileParticles.Stop(true);
        // With the marker marked as hidden, the next Update decides afresh whether to start the
        // particles.
        markerVisible = false;
    }

    public void PlayRejectXPEffect(int xp) {
        ParticleSystem particle = RejectXpEffectParticles.GetComponentInChildren<ParticleSystem>();
        if (particle != null) {
            particle.Play();
        }
    }

    /// <summary>
    /// Only the latest value is kept. While a sequence is already playing, a call just overwrites
    /// queuedXP, which that sequence clears to 0 when it ends.
    /// </summary>
    public void PlayAddXPEffect(int xp) {
        queuedXP = xp;
        if (NGUITools.GetActive(gameObject) && !_playingSequnce) {
            base.StartCoroutine("XPEffectSequence");
        }
    }

    int queuedXP = 0;
    bool _playingSequnce = false;
    float _continuedGaugeValue = 0;
    bool _tweeningGauge = false;

    /// <summary>
    /// Timeline: scale the level label up, pop the XP label open and play particles, hold 0.8s
    /// longer than the XP tween, then close the XP label and shrink the level label. Each step
    /// waits for its tween's duration.
    /// </summary>
    IEnumerator XPEffectSequence() {
        WelteTix.DebugLog.Info("PlayAddXPEffect " + queuedXP, WelteTix.DebugType.Game);

        _playingSequnce = true;

        XPLabel.text = "+" + queuedXP;

        LevelScaleTween.PlayForward();
        yield return new WaitForSeconds(LevelScaleTween.duration);

        XPScaleTween.ResetToBeginning();
        XPScaleTween.PlayForward();
        XpEffectParticles.GetComponentInChildren<ParticleSystem>().Play();

        yield return new WaitForSeconds(XPScaleTween.duration + 0.8f);

        XPScaleTween.PlayReverse();
        yield return new WaitForSeconds(XPScaleTween.duration);

        LevelScaleTween.PlayReverse();
        yield return new WaitForSeconds(LevelScaleTween.duration);

        queuedXP = 0;

        _playingSequnce = false;
    }
}
