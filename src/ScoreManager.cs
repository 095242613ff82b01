using UnityEngine;

/// <summary>
/// The round that just ended and the best for its mode and difficulty, kept in PlayerPrefs.
/// Classic counts the time (lower is better, and only a won round counts), Rush the speed, every
/// other mode the taps (higher is better). The Best fields keep the best from before the round.
/// </summary>
public static class ScoreManager
{
	public static float CurrentTime;
	public static int CurrentTap;
	public static float CurrentSpeed;

	public static float BestTime;
	public static int BestTap;
	public static float BestSpeed;

	public static bool NewHighScore;

	public static void Init()
	{
		TileManager tileManager = GameManager.Instance.TileManager;
		ModeManager modeManager = GameManager.Instance.ModeManager;

		CurrentTime = tileManager.s_CurrentTime;
		CurrentTap = tileManager.s_TapCount;
		CurrentSpeed = tileManager.s_RushSpeed;

		string key = "Best_" + modeManager.ModeIndex + "_" + modeManager.DifficultyIndex;
		string leaderboard = modeManager.Mode + " " + modeManager.Difficulty;

		if(modeManager.ModeIndex == 0)
		{
			// No best yet is 0.
			BestTime = PlayerPrefs.GetFloat(key, 0);
			NewHighScore = GameManager.InWin && (BestTime == 0 || CurrentTime < BestTime);
			if(NewHighScore)
			{
				PlayerPrefs.SetFloat(key, CurrentTime);
				GG.SubmitScore(leaderboard, CurrentTime, 100);
			}
		}
		else if(modeManager.ModeIndex == 3)
		{
			BestSpeed = PlayerPrefs.GetFloat(key, 0);
			NewHighScore = CurrentSpeed > BestSpeed;
			if(NewHighScore)
			{
				PlayerPrefs.SetFloat(key, CurrentSpeed);
				GG.SubmitScore(leaderboard, CurrentSpeed, 100);
			}
		}
		else
		{
			BestTap = PlayerPrefs.GetInt(key, 0);
			NewHighScore = CurrentTap > BestTap;
			if(NewHighScore)
			{
				PlayerPrefs.SetInt(key, CurrentTap);
				GG.SubmitScore(leaderboard, CurrentTap, 1);
			}
		}
	}
}
