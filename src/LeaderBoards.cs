/*
 * Builds a mini-game leaderboard from the player's own high score plus every friend with a
 * non-negative score for that game, sorted highest first, and returns an empty list when no player
 * exists.
 */
using UnityEngine;
using System.Collections.Generic;

public static class LeaderBoards {
    public static List<LeaderBoardEntry> GetLeaderBoardMiniGame(Actions miniGame) {
        if (Player.Instance == null) {
            return new List<LeaderBoardEntry>();
        }

        List<LeaderBoardEntry> entries = new List<LeaderBoardEntry>();

        int score = Player.Instance.GetMiniGameHighScore(miniGame);
        // The player's own entry is the only one created with the final flag set to true, and is
        // added even when its score is zero.
        LeaderBoardEntry newEntry = new LeaderBoardEntry(Player.Instance.FirstName, FacebookUtility.Instance.UserTexture, score, 0, true);
        entries.Add(newEntry);

        FacebookFriends friends = FacebookUtility.Instance._Friends;
        foreach (Friend friend in friends.FriendsList) {
            int scoreFriend = friend.GetScoreMiniGame(miniGame);
            // A negative friend score drops that friend from the list entirely.
            if (scoreFriend < 0) {
                continue;
            }

            LeaderBoardEntry frEntry = new LeaderBoardEntry(friend.firstName, friend.profilePicture, scoreFriend, 0, false);
            entries.Add(frEntry);
        }

        // Comparing entry2 to entry1 reverses the order, so 300, 900, 500 become 900, 500, 300;
        // List.Sort is not stable, so tied entries may come out in any order.
        entries.Sort(delegate(LeaderBoardEntry entry1, LeaderBoardEntry entry2) {
            return entry2._score.CompareTo(entry1._score);
        });

        return entries;
    }
}
