/*
 * Connects the game to Facebook. Init starts the SDK. Once the player is signed in, either at init
 * or through FacebookLogin, OnLoggedIn asks for the first name and a 128×128 picture. The name is
 * announced with OnSocialFetchedUserDetails and the picture is kept in UserTexture. While signed
 * out, invites and story posts only start a login, so the player has to ask again afterwards.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using WelteTix;

/// <summary>
/// Wraps the Facebook SDK: sign-in, the player's first name and picture, invites, story posts and
/// the page link.
/// </summary>
public class FacebookUtility : Singleton<FacebookUtility>
{
	public FacebookFriends _Friends;
	/// <summary>
	/// Asked for at every login: the public profile and the friends list.
	/// </summary>
	const string Permissions = "public_profile,user_friends";

	[HideInInspector]
	public string userFirstName = string.Empty;
	[HideInInspector]
	public Texture UserTexture;

	public static FacebookUtility Instance
	{
		// The as cast gives null when the singleton holds something other than a FacebookUtility.
		get { return mInstance as FacebookUtility; }
		set { mInstance = value; }
	}

	public bool IsLoggedIn
	{
		get { return FB.IsLoggedIn; }
	}

	public static string GetPictureURL(string fbId, int width, int height)
	{
		// A Graph path: GetPictureURL("me", 128, 128) gives "/me/picture?width=128&height=128".
		return string.Format("/{0}/picture?width={1}&height={2}", fbId, width, height);
	}

	public void Init()
	{
		// Once the SDK is initialised, further Init calls do nothing.
		if (!FB.IsInitialized)
		{
			FB.Init(OnInitComplete, OnHideUnity);
		}
	}

	void OnInitComplete()
	{
		DebugLog.Info("Facebook: initialised, logged in: " + FB.IsLoggedIn, DebugType.Social);
		// A session still signed in from before fetches the player's details just as a fresh login
		// does.
		if (FB.IsLoggedIn)
		{
			OnLoggedIn();
		}
	}

	void OnHideUnity(bool isGameShown)
	{
		SystemModule.Instance.OnHide(isGameShown);
	}

	public void FacebookLogin()
	{
		FB.Login(Permissions, LoginCallback);
	}

	void LoginCallback(FBResult result)
	{
		// A failed login only logs a warning; with no error, details are fetched only if the SDK
		// reports a session.
		if (result.Error != null)
		{
			DebugLog.Warning("Facebook: login failed: " + result.Error, DebugType.Social);
			return;
		}

		if (FB.IsLoggedIn)
		{
			OnLoggedIn();
		}
	}

	void OnLoggedIn()
	{
		// The name and picture requests answer independently, so one failing leaves the other's
		// result in place.
		FB.API("/me?fields=first_name", Facebook.HttpMethod.GET, UserDetailsCallback);
		FB.API(GetPictureURL("me", 128, 128), Facebook.HttpMethod.GET, UserPictureCallback);
	}

	void UserDetailsCallback(FBResult result)
	{
		if (result.Error != null)
		{
			DebugLog.Warning("Facebook: user details failed: " + result.Error, DebugType.Social);
			return;
		}

		// Only a reply that names the player updates it; an empty reply keeps the saved name.
		Match firstName = Regex.Match(result.Text, "\"first_name\"\\s*:\\s*\"([^\"]*)\"");
		if (firstName.Success)
		{
			userFirstName = firstName.Groups[1].Value;
			MessageManager.SendToListeners(new Message(gameObject, MessageID.OnSocialFetchedUserDetails));
		}
	}

	void UserPictureCallback(FBResult result)
	{
		// A failed picture request keeps the previous texture.
		if (result.Error == null)
		{
			UserTexture = result.Texture;
		}
	}

	public void FacebookLogout()
	{
		FB.Logout();
		// Cleared so a later player doesn't see the signed-out player's name or picture.
		userFirstName = string.Empty;
		UserTexture = null;
	}

	public void Like()
	{
		Application.OpenURL(SystemModule.Instance.AppURL);
	}

	public void OnInviteFriendsToPlayGame()
	{
		if (!FB.IsLoggedIn)
		{
			FacebookLogin();
			return;
		}

		FB.AppRequest(Localization.Get("FACEBOOK_INVITE_MESSAGE"), title: Localization.Get("FACEBOOK_INVITE_TITLE"), callback: InviteCallback);
	}

	void InviteCallback(FBResult result)
	{
		DebugLog.Info("Facebook: invite result: " + (result.Error ?? result.Text), DebugType.Social);
	}

	/// <summary>
	/// Posts the story to the player's feed. Its gold and gem reward is paid only when Facebook
	/// answers with the id of the new post.
	/// </summary>
	public void OnPublishStorey(StoryType type = default(StoryType))
	{
		if (!FB.IsLoggedIn)
		{
			FacebookLogin();
			return;
		}

		FacebookStory story = FacebookStorys.Instance.GetStory(type);
		// The lambda carries this story along, so the reward paid is the one for the post just
		// made.
		FB.Feed(
			link: story.ActionLink,
			linkName: story.LinkName,
			linkCaption: story.LinkCaption,
			linkDescription: story.LinkDescription,
			picture: story.PictureLink,
			mediaSource: story.MediaSource,
			actionName: story.ActionName,
			actionLink: story.ActionLink,
			reference: story.Reference,
			callback: result => OnStoryPublished(result, story));
	}

	void OnStoryPublished(FBResult result, FacebookStory story)
	{
		// A reply with an error, or without an "id" or "post_id" key, pays nothing.
		if (result.Error != null || !Regex.IsMatch(result.Text, "\"(post_)?id\"\\s*:"))
		{
			DebugLog.Info("Facebook: story not posted: " + (result.Error ?? result.Text), DebugType.Social);
			return;
		}

		// For example, GoldReward 50 and GemReward 2 give "gold:50;gems:2".
		string reward = string.Format("gold:{0};gems:{1}", story.GoldReward, story.GemReward);
		MessageManager.SendToListeners(new Message(gameObject, MessageID.SocialReward, reward));
	}
}
