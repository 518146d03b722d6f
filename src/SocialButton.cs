/*
 * Turns a button click into one of three FacebookUtility calls, chosen by the public socialAction
 * field; a value with no case only logs a warning.
 */
using UnityEngine;

public class SocialButton : MonoBehaviour 
{
		public enum SocialAction
		{
				Login,
				InviteFriendsToPlayGame,
				PublishStory,
		}
	
		public SocialAction socialAction;
		public void OnClick()
		{
				switch (socialAction) 
				{
				case SocialAction.Login:
						FacebookUtility.Instance.FacebookLogin();
						break;
				case SocialAction.PublishStory:
						FacebookUtility.Instance.OnPublishStorey();
						break;
				case SocialAction.InviteFriendsToPlayGame:
						FacebookUtility.Instance.OnInviteFriendsToPlayGame();
						break;
				default:
						UnityEngine.Debug.LogWarning("Unhandled social action type");
						break;
				}

	
		}
	
}
