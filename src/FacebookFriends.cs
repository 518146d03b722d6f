/*
 * Builds a list of friend entries from Parse users. Each new user, identified by its "fbId" field,
 * gets a child instance of friendPrefab under this object, and a user whose fbId is already listed
 * is skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookFriends : MonoBehaviour
{
    public GameObject friendPrefab;
    public List<Friend> FriendsList = new List<Friend>();
    public int NumFriends{get{ return FriendsList.Count;}}
    
    public void Add(Parse.ParseUser friendUser)
    {
        if(AlreadyExist(friendUser))
            return;

        GameObject friendGO = NGUITools.AddChild(gameObject, friendPrefab);
        Friend friend = friendGO.GetComponent<Friend>();
        friend.SetParseUser(friendUser);
        FriendsList.Add(friend);
    }

    private bool AlreadyExist(Parse.ParseUser user)
    {
        foreach (var friend in FriendsList)
        {
            if(string.Compare(user["fbId"] as string, friend.fbId) == 0)
                return true;
        }
        return false;
    }
}
