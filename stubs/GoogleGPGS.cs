// Stand-in for the sign-in, leaderboard and achievement service's plug-in. It keeps the scores,
// unlocks and counts in memory and prints them where the service would show its own screens.
using System;
using System.Collections.Generic;

public class GoogleGPGS
{
	static GoogleGPGS instance;

	bool loggedIn;
	readonly Dictionary<string, List<long>> leaderboards = new Dictionary<string, List<long>>();
	readonly List<string> unlocked = new List<string>();
	readonly Dictionary<string, int> increments = new Dictionary<string, int>();

	public static GoogleGPGS Instance()
	{
		if (instance == null)
			instance = new GoogleGPGS();
		return instance;
	}

	public void Login()
	{
		// Sign-in succeeds at once in this stub, with no prompt or callback, unlike the real
		// service, where sign-in runs asynchronously.
		loggedIn = true;
	}

	public bool IsUserLoggedIn()
	{
		return loggedIn;
	}

	public void SubmitScore(string id, long score)
	{
		if (!leaderboards.ContainsKey(id))
			leaderboards[id] = new List<long>();
		leaderboards[id].Add(score);
	}

	public void ShowAllLeaderboards()
	{
		Console.WriteLine("leaderboards: " + leaderboards.Count);
		foreach (KeyValuePair<string, List<long>> board in leaderboards)
			Console.WriteLine("leaderboard " + board.Key + ": " + string.Join(" ", board.Value));
	}

	public void UnlockAchievement(string id)
	{
		if (!unlocked.Contains(id))
			unlocked.Add(id);
	}

	public void IncrementAchievement(string id, int amount)
	{
		int count;
		increments.TryGetValue(id, out count);
		increments[id] = count + amount;
	}

	public void ShowAchievements()
	{
		Console.WriteLine("achievements: " + (unlocked.Count + increments.Count));
		foreach (string id in unlocked)
			Console.WriteLine("achievement " + id + ": unlocked");
		foreach (KeyValuePair<string, int> increment in increments)
			Console.WriteLine("achievement " + increment.Key + ": " + increment.Value);
	}
}
