/*
 * Shows whether a character download can proceed by polling connectivity. Each time the popup is
 * enabled it asks the system module to test the connection. The success and failure messages,
 * whose listeners are registered in Awake, switch between the downloading label and the
 * connection-problem label. On failure another test is scheduled one second later, so the tests
 * repeat once a second for as long as failures keep arriving.
 */
using UnityEngine;

public class CharacterDownloadPopup : MonoBehaviour 
{
	public BundleDownloadStatus characterDownloadStatus;
	public UILabel	downloadingNowLabel;
	public UILabel	internetConnectionProblemLabel;

	void Awake()
	{
		MessageManager.RegisterListener( new Listener( MessageID.OnTestInternetConnectivitySuccess, gameObject, "OnInternetConnection" ) );
		MessageManager.RegisterListener( new Listener( MessageID.OnTestInternetConnectivityFailure, gameObject, "OnNoInternetConnection" ) );
	}	

	void OnEnable()
	{
		TestInternetConnection();
	}

	void TestInternetConnection()
	{
		SystemModule.Instance.OnCheckInternetConnection();
	}

	public void SetCharacter( CharacterType characterType )
	{
		characterDownloadStatus.SetCharacter( characterType );

		downloadingNowLabel.enabled				= true;
		internetConnectionProblemLabel.enabled	= false;
	}

	private void OnNoInternetConnection()
	{
		downloadingNowLabel.enabled				= false;
		internetConnectionProblemLabel.enabled	= true;

		// Cancelling before scheduling keeps at most one retry pending, even when several failure
		// messages arrive close together.
		CancelInvoke( "TestInternetConnection" );
		Invoke( "TestInternetConnection", 1.0f );
	}

	private void OnInternetConnection()
	{
		downloadingNowLabel.enabled				= true;
		internetConnectionProblemLabel.enabled	= false;
	}

}
