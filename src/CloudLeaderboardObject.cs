/*
 * Holds one leaderboard entry; ToString joins idx, uid, name and score with commas.
 */
using UnityEngine;

class CloudLeaderboardObject
{
	public string name;
	public string uid;
	public string idx;
	public int score;
	public SimpleJSON.JSONClass info;	
	public CloudLeaderboardObject()
	{
	}

	public override string ToString ()
	{
		return idx + ", " + uid + ", " + name + ", " + score;
	}

}
