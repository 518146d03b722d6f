// Stand-in for the Facebook Unity SDK (v5/6: FB, FBResult, FbDebug, Facebook.HttpMethod): a local player logs in with no friends; every call answers a frame later with an empty result.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }
	public Texture2D Texture { get; private set; }

	/// <summary>
	/// Error and Texture are never set in this stub. The SDK fills them on a failure or an image
	/// reply.
	/// </summary>
	public FBResult(string text) { Text = text; }
}

public static class FbDebug
{
	public static void Error(string msg) { Debug.LogError(msg); }
}

public static class FB
{
	const string EmptyResult = "{\"data\":[]}";

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		StandInDriver.Later(() =>
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		});
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		StandInDriver.Later(() =>
		{
			IsLoggedIn = true;
			if (callback != null) callback(new FBResult(EmptyResult));
		});
	}

	public static void Logout()
	{
		IsLoggedIn = false;
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		Answer(callback);
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		Answer(callback);
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		Answer(callback);
	}

	static void Answer(FacebookDelegate callback)
	{
		if (callback != null)
			StandInDriver.Later(() => callback(new FBResult(EmptyResult)));
	}
}
