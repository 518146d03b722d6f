/*
 * Modal shown while the store library is not yet initialised. It shows the check-connection label
 * and asks the system module to test connectivity. A failure schedules another test one second
 * later through Invoke, and a success switches to the contacting-store label.
 */
using UnityEngine;

public class IAPNotReadyDialog : MonoBehaviour 
{
	public UILabel checkInternetConnectionLabel;
	public UILabel contactingStore;
	
	void Awake()
	{
		MessageManager.RegisterListener(new Listener(MessageID.OnTestInternetConnectivitySuccess, gameObject, "OnInternetConnection"));
		MessageManager.RegisterListener(new Listener(MessageID.OnTestInternetConnectivityFailure, gameObject, "OnNoInternetConnection"));
	}
	
	void OnNoInternetConnection()
	{
		WelteTix.DebugLog.Info ("IAPNotReady.OnNoInternetConnection", WelteTix.DebugType.IAP);
		NGUITools.SetActive(checkInternetConnectionLabel.gameObject, true);
		NGUITools.SetActive(contactingStore.gameObject, false);
		// Cancelling first keeps at most one pending retest even when several failure messages
		// arrive.
		CancelInvoke ("TestInternetConnection");
		Invoke ("TestInternetConnection", 1f);
	}
	
	void OnInternetConnection()
	{
		WelteTix.DebugLog.Info ("IAPNotReady.OnInternetConnection", WelteTix.DebugType.IAP);
		NGUITools.SetActive(checkInternetConnectionLabel.gameObject, false);
		NGUITools.SetActive(contactingStore.gameObject, true);
	}
	
	void OnDestroy()
	{
		MessageManager.UnregisterListeners(gameObject);
	}
	
	/// <summary>
	/// Each opening resets the dialog to the check-connection state before running the first test.
	/// </summary>
	void OnEnable()
	{
		WelteTix.DebugLog.Info ("IAPNotReady.Enable", WelteTix.DebugType.IAP);
		NGUITools.SetActive(checkInternetConnectionLabel.gameObject, true);
		NGUITools.SetActive(contactingStore.gameObject, false);
		TestInternetConnection();
	}
	
	void TestInternetConnection()
	{
		WelteTix.DebugLog.Info ("IAPNotReady.TestInternetConnection", WelteTix.DebugType.IAP);
		SystemModule.Instance.OnCheckInternetConnection();
	}
	
	public void OnClose()
	{
		WelteTix.DebugLog.Info ("IAPNotReady.OnClose", WelteTix.DebugType.IAP);
		NGUITools.SetActive(this.gameObject, false);
	}
	
	void Update()
	{
		// Checked every frame while active, so the dialog closes as soon as the library is ready
		// without waiting for any message.
		if(Unibiller.Initialised)
		{
			WelteTix.DebugLog.Info ("IAPNotReady.Update Unibiller now ready, closing", WelteTix.DebugType.IAP);
			OnClose();
		}
	}
}
