using UnityEngine;
using KiiCorp.Cloud.Storage;

/// <summary>
/// On the Kii object beside LeaderBoardController: posts a finished game's result to the leaderboard.
/// </summary>
public class PELNOZAKiiScores : MonoBehaviour {
	// The background is the leaderboard's mode, and the signed-in user's name goes with the result.
	public void AddScore (int background, int height, int score) {
		KiiUser user = KiiUser.CurrentUser;
		string username = user == null ? null : user.Username;
		GetComponent<LeaderBoardController>().AddScore(username, background.ToString(), height, score);
	}
}
