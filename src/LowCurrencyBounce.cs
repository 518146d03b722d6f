/*
 * On each enable, switches a scale "bounce" tween on when the player's chosen currency, gold or
 * gems, is at zero, and off otherwise.
 */
using UnityEngine;

public class LowCurrencyBounce : MonoBehaviour {
    public enum CurrencyType {
        Gold,
        Gems
    }
    public CurrencyType currencyType;
    public TweenScale tweenScale;

    void Start() {
        
    }

    void OnEnable() {
        if (Player.Instance == null) {
            return;
        }
        if (!tweenScale) {
            // If no tween was assigned in the inspector, one is taken from this object.
            tweenScale = GetComponent<TweenScale>();
        }
        if (Player.Instance._Gems == 0 && currencyType == CurrencyType.Gems) {
            tweenScale.enabled = true;
        } else if (Player.Instance._Gold == 0 && currencyType == CurrencyType.Gold) {
            tweenScale.enabled = true;
        } else {
            tweenScale.enabled = false;
            // Disabling the tween can leave the object part-way through a scale, so it is set back
            // to normal size.
            transform.localScale = Vector3.one;
        }
    }
}
