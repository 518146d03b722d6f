/*
 * Message box announcing a currency reward: Awake shows the gem or gold icon and "+amount" using
 * the type and amount last stored on ScreenManager, and OK and Cancel both just return true.
 */
using UnityEngine;


public class PromptCurrencyAwarded : MessageBoxBase
{
    Vector3 rotateGem = new Vector3(0, 0, -15);
    
	public override void Awake ()
	{
		base.Awake();


        if (ScreenManager.Instance.lastCurrencyTypeAwarded == CurrencyTypes.Gems)
        {
            messageBox.iconSprite.spriteName = "gem_icon";
            // Only the gem icon is tilted, by -15 degrees about z; the gold branch resets the
            // angle to zero.
            messageBox.iconSprite.transform.localEulerAngles = rotateGem;
        }
        else if (ScreenManager.Instance.lastCurrencyTypeAwarded == CurrencyTypes.Gold)
        {
            messageBox.iconSprite.spriteName = "shrek_coin";
            messageBox.iconSprite.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            WelteTix.DebugLog.Error("Unhandled currency type", WelteTix.DebugType.General);
        }
        // An award of 50 reads "+50"; the label is set even when the currency type is unhandled.
        messageBox.TextLabel.text = "+" + ScreenManager.Instance.lastCurrencyAwarded.ToString();
	}

    //call when the 'yes' button is selected
    public override bool OnOK()
    {
        return true;
    }

    //call when the 'no' button is selected
    public override bool OnCancel()
    {
        return true;
    }
}
