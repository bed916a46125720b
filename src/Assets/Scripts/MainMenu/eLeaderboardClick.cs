using UnityEngine;

// the main menu's leaderboard button, and its achievements button (achievements = true)
public class eLeaderboardClick : MonoBehaviour
{
	/// <summary>
	/// Set per button in the inspector; false opens the leaderboard.
	/// </summary>
	public bool achievements = false;

	void OnClick()
	{
		if (achievements)
			cLeaderboards.ShowAchievements();
		else
			cLeaderboards.ShowLeaderboard();
	}
}
