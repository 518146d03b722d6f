/*
 * Plain data for one leaderboard row: name, texture, score, stars and whether the row is the
 * current user, which defaults to false.
 */
using UnityEngine;

public class LeaderBoardEntry{
	
	public string _name;
	public Texture _texture;
	public int _score;
	public int _stars;
	public bool _isUser;
	
	public LeaderBoardEntry(string name, Texture texture, int score, int stars, bool isUser = false){
		
		_name = name;
		_texture = texture; 
		_score = score;
		_stars = stars;
		_isUser = isUser;
	}

}
