using UnityEngine;
using Parse;
using WelteTix;

/// <summary>
/// Account sign-in for cloud saves (Parse, reached through Facebook).
/// </summary>
public class LoginUtility : MonoBehaviour
{
	/// <summary>
	/// Debug screen only: signs out of the cloud account and Facebook, so the next save goes to
	/// PlayerPrefs again.
	/// </summary>
	public void Logout_Debug()
	{
		DebugLog.Info("LoginUtility: debug logout", DebugType.Social);
		ParseUser.LogOut();

		if (FacebookUtility.Instance != null)
		{
			FacebookUtility.Instance.FacebookLogout();
		}
	}
}
