/*
 * Animates the displayed coin and gem counts toward new values with iTween, and binds gold, gems
 * and, if present, level displays to the Player instance. Setting CoinsValue or GemsValue starts a
 * value tween whose length grows with the size of the change, clamped between MinTweenTime and
 * MaxTweenTime. iTween feeds each interpolated value to the update handlers and calls the complete
 * handlers at the end. While a tween runs, further sets of that value are ignored. OnEnable snaps
 * both counts to the player's totals without animating.
 */
using UnityEngine;
using System.Collections;

public class StoreWidget : MonoBehaviour {
    public bool PlaySounds = true;
    public PropertyBinding goldBinding;
    public PropertyBinding gemsBinding;
    public PropertyBinding levelBinding;

    public int CoinsValue {
        get { return Mathf.RoundToInt(_coinsValue); }
        set {
            // A set is ignored when the shown value already equals the new one or a coin tween is
            // under way; the new value is dropped, not queued.
            if (_coinsValue == value || _tweeningCoins)
                return;

            _targetCoinsValue = value;
            Hashtable args = new Hashtable();
            args.Add("from", _coinsValue);
            args.Add("to", _targetCoinsValue);
            // For example, going from 100 to 120 gives 0.2 + 20 × 0.05 = 1.2 s, and any change of
            // 36 or more reaches the 2 s cap.
            float time = MinTweenTime + Mathf.Abs(_targetCoinsValue - _coinsValue) * tweenSpeed;
            if (time > MaxTweenTime) time = MaxTweenTime;
            args.Add("time", time);
            // iTween calls these handlers by method name on this GameObject, so renaming the
            // handlers stops the count from updating.
            args.Add("onupdate", "OnCoinsValueUpdated");
            args.Add("oncomplete", "OnCoinsValueComplete");
            args.Add("easetype", iTween.EaseType.easeOutQuad);
            iTween.ValueTo(gameObject, args);

            if (PlaySounds)
            {
                AudioClipInfo currency = GameUISounds.Instance.GetAudioClip(GameUISounds.SoundFXs.CurrencyTickLoop);
                SoundManager.Instance.PlaySFXLooped(currency.audioClip);
            }
        }
    }

    public int GemsValue {
        get { return Mathf.RoundToInt(_gemsValue); }
        set {
            if (_gemsValue == value || _tweeningGems)
                return;

            _targetGemsValue = value;
            Hashtable args = new Hashtable();
            args.Add("from", _gemsValue);
            args.Add("to", _targetGemsValue);

            float time = MinTweenTime + Mathf.Abs(_targetGemsValue - _gemsValue) * tweenSpeed;
            if (time > MaxTweenTime) time = MaxTweenTime;
            args.Add("time", time);

            args.Add("onupdate", "OnGemsValueUpdated");
            args.Add("oncomplete", "OnGemsValueComplete");
            args.Add("easetype", iTween.EaseType.easeOutQuad);
            iTween.ValueTo(gameObject, args);

            if (PlaySounds)
            {
                AudioClipInfo currency = GameUISounds.Instance.GetAudioClip(GameUISounds.SoundFXs.CurrencyTickLoop);
                SoundManager.Instance.PlaySFXLooped(currency.audioClip);
            }
		}
	}

	#region Private Members
	private float _coinsValue;
	private float _targetCoinsValue;

	private float _gemsValue;
	private float _targetGemsValue;

	private float tweenSpeed = 0.05f;
	private float MaxTweenTime = 2.0f;
	private float MinTweenTime = 0.2f;

	private bool _tweeningCoins;
	private bool _tweeningGems;
	#endregion

	void OnGemsValueUpdated(float val) {
		_gemsValue = val;
        // The flag is raised from the first update onward and is cleared only in the matching
        // complete handler.
        _tweeningGems = true;
	}

	void OnCoinsValueUpdated(float val) {
		_coinsValue = val;
        _tweeningCoins = true;
	}

	/// <summary>
	/// Plays the closing tick sound, then lets GemsValue accept new values again.
	/// </summary>
	void OnGemsValueComplete() {
        if (PlaySounds)
        {
			SoundManager.Instance.StopSFX(true);
            AudioClipInfo currencyComplete = GameUISounds.Instance.GetAudioClip(GameUISounds.SoundFXs.CurrencyTickEnd);
            NGUITools.PlaySound(currencyComplete.audioClip, currencyComplete.volume, currencyComplete.pitch);
        }
        _tweeningGems = false;
	}

	void OnCoinsValueComplete() {
        if (PlaySounds)
        {
			SoundManager.Instance.StopSFX(true);
            AudioClipInfo currencyComplete = GameUISounds.Instance.GetAudioClip(GameUISounds.SoundFXs.CurrencyTickEnd);
            NGUITools.PlaySound(currencyComplete.audioClip, currencyComplete.volume, currencyComplete.pitch);
        }
        _tweeningCoins = false;
    }

    void Start(){
		// The bindings read Player members by these name strings, so the strings must match the
		// Player members.
		goldBinding.source = new PropertyReference(Player.Instance, "_Gold");
		gemsBinding.source = new PropertyReference(Player.Instance, "_Gems");
        if (levelBinding != null){
            levelBinding.source = new PropertyReference(Player.Instance, "Level");
        }
		
        iTween.Init(gameObject);
    }

    void OnEnable(){
        // Copying the totals into both the current and target values makes the next set animate
        // from the real balance.
        if (Player.Instance != null) {
            _coinsValue = Player.Instance._Gold;
            _targetCoinsValue = Player.Instance._Gold;

            _targetGemsValue = Player.Instance._Gems;
            _gemsValue = Player.Instance._Gems;
        }
    }
}
