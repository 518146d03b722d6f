/*
 * Holds one friend's Facebook id, first name, profile picture and mini-game high scores, all
 * filled from a ParseUser by SetParseUser. That call copies the name fields, starts an
 * asynchronous picture request through FB.API, and reads one high score per mini game into a
 * dictionary that GetScoreMiniGame later reads.
 */
using UnityEngine;
using Parse;
using System.Collections.Generic;

public class Friend : MonoBehaviour 
{
	public string fbId;
	public string firstName;
	public string lastName;
	public Texture profilePicture;
	public bool profilePictureAvailable;
	private bool pictureRetried;
	
	private Dictionary<Actions, int> miniGameHighScores = new Dictionary<Actions, int>();
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	public void SetParseUser(ParseUser friend)
	{
		fbId 		= (string)friend["fbId"];
		firstName 	= (string)friend["PlayerFirstName"];

		RequestPicutre();
		
		
		Serialiser friendSerialiser = new Serialiser(friend);
		// Walks every Actions value from MiniGameBegin up to but not including MiniGameEnd, so
		// those two bounds delimit which games get an entry.
		for(Actions a = Actions.MiniGameBegin;a < Actions.MiniGameEnd;++a)
		{
			int friendHighScore = 0;
			friendSerialiser.GetInt(Player.GetMiniGameHighScoreTag(a), out friendHighScore, 0);
			
			miniGameHighScores.Add(a, friendHighScore);
		}
	}
	
	public int GetScoreMiniGame(Actions miniGame)
	{
		int ret = 0;
		// TryGetValue leaves ret at 0 when the game has no entry, so an unknown game scores 0.
		miniGameHighScores.TryGetValue(miniGame, out ret);
		
		return ret;
	}
	
	
	#region PROFILE_PICTURE
	
	
	private void RequestPicutre()
	{
		FB.API (	FacebookUtility.GetPictureURL(fbId,100,100), Facebook.HttpMethod.GET, GetPictureCallback);	
	}
	
	private void GetPictureCallback(FBResult result)
	{
		if (result.Error != null) 
		{
			FbDebug.Error (result.Error);
			// The first error issues one more request at once; later errors are not retried.
			if (!pictureRetried)
			{
				pictureRetried = true;
				RequestPicutre();
			}
			// Let's just try again
			return;
		}
		
		profilePicture = result.Texture;
		// A successful reply with a null texture still leaves the flag false.
		profilePictureAvailable = profilePicture != null;
	}
	#endregion 
}
