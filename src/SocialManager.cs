/*
 * Wraps Unity's Social API as a singleton that signs the local user in, reports leaderboard scores
 * and opens the platform's leaderboard and achievement screens; the callbacks' outcomes go only to
 * the log.
 */
using UnityEngine;

/// <summary>
/// Sign-in, leaderboard scores and the platform's leaderboard and achievement screens.
/// </summary>
public class SocialManager : MonoBehaviour
{
	#region - Singleton -
	private static SocialManager _reference = null;
	public static SocialManager Instance { get { return _reference; } }
	
	void Awake()
	{
		// The last Awake to run wins, and Instance is null until one runs.
		_reference = this;
	}
	#endregion
	
	public void AuthenticateLocalUser()
	{
		Social.localUser.Authenticate(onAuthenticate);
	}
	
	private void onAuthenticate(bool success)
	{
		Debug.Log("Social: local user " + (success ? "signed in" : "not signed in"));
	}
	
	public void ReportScore(string board, long score)
	{
		// Social takes the score first and the board id second, the reverse of this method's
		// parameters.
		Social.ReportScore(score, board, onReportScore);
	}
	
	private void onReportScore(bool success)
	{
		if (!success)
			Debug.Log("Social: score not reported");
	}
	
	public void ShowLeaderboardUI()
	{
		Social.ShowLeaderboardUI();
	}
	
	public void ShowAchievementUI()
	{
		Social.ShowAchievementsUI();
	}
}
