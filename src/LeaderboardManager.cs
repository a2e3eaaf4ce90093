/*
 * Reports a score to the Unity Social leaderboard, then, once the report callback fires, loads
 * that leaderboard's scores, logs each one and opens the platform leaderboard UI.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LeaderboardManager : MonoBehaviour 
{
	ILeaderboard m_Leaderboard;
	
	private void DoLeaderboard()
	{
		m_Leaderboard = Social.CreateLeaderboard();
		m_Leaderboard.id = "YOUR_LEADERBOARD_ID";
		m_Leaderboard.LoadScores(result => DidLoadLeaderboard (result));
	}
	
	void DidLoadLeaderboard(bool result)
	{
		Debug.Log ("Received " + m_Leaderboard.scores.Length + " scores");
		foreach (IScore score in m_Leaderboard.scores)
			Debug.Log (score);
		Social.ShowLeaderboardUI();
	}
	
	public void ReportScore(long score)
	{
		Debug.Log ("Reporting score " + score + " on leaderboard LeaderTest");
		// The leaderboard reload runs whether or not the report succeeded.
		Social.ReportScore(score, "YOUR_LEADERBOARD_ID", success => { DoLeaderboard();  } );
	} 
}
