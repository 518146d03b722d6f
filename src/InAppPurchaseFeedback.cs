/*
 * Holds the title and body labels of the purchase result popup and hides it on close.
 */
using UnityEngine;

public class InAppPurchaseFeedback : MonoBehaviour 
{
	public UILabel title;
	public UILabel messageBody;
	
	public void OnClose()
	{
		NGUITools.SetActive(this.gameObject, false);
	}
}
