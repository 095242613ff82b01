/*
 * Checks which result each mode keeps as its best: the lower time in Classic, the higher speed in
 * Rush and the most taps in Arcade. A lost Classic round stores nothing. Win plays a full 25-tile
 * Classic round with the given wait between taps, then shows the result screen and exits to the
 * menu.
 */
using System.Text.RegularExpressions;
using Xunit;

public class ScoreTests
{
	static string Win(Session game, string waitBetweenTaps)
	{
		string played = game.Start(0, 0);
		for (int i = 0; i < 25; i++)
			played += game.Tap() + game.Do(waitBetweenTaps);
		return played + game.Do("wait 1", "show", Session.Exit, "wait 1");
	}

	[Fact]
	public void ClassicKeepsTheLowerTime()
	{
		Session game = new Session("game");
		// The winning time is read from the large result label.
		string first = Regex.Match(Win(game, "wait 0.2"), "label 0 288 480 160 (\\S+)").Groups[1].Value;
		string second = Win(game, "wait 0.3");
		// A slower win is not a new best, so aDead plays and the first time stays as Best.
		Assert.Contains("play aDead", second);
		Assert.Contains("label 0 360 480 160 Best: " + first + "\n", second);
	}

	[Fact]
	public void ALostClassicRoundIsNeverABest()
	{
		Session game = new Session("game");
		game.Start(0, 0);
		game.Tap();
		Assert.Contains("play aDead", game.Do("wait 0.3") + game.Lose());
		Assert.Contains("label 0 360 480 160 \n", game.Do("wait 1", "show"));
		// "click 120 700" on the menu opens the leaderboards, which list none after a lost Classic
		// round.
		Assert.Contains("leaderboards: 0", game.Do(Session.Exit, "wait 1", "click 120 700"));
	}

	[Fact]
	public void RushKeepsTheHigherSpeed()
	{
		Session game = new Session("game");
		game.Start(3, 0);
		game.Lose();
		Assert.Contains("label 0 288 480 160 2.50/s\n", game.Do("wait 1", "show"));
		game.Do(Session.Again, "wait 0.1");
		// 120 taps lift the speed above the first round's 2.50/s, so losing now is a new best.
		for (int i = 0; i < 120; i++)
			game.Tap();
		Assert.Contains("play aHighscore", game.Lose());
		Assert.Contains("label 0 360 480 160 Old Best: 2.50/s\n", game.Do("wait 1", "show"));
	}

	[Fact]
	public void ArcadeKeepsTheMostTapsAcrossARestartAndSubmitsThem()
	{
		Session game = new Session("game");
		game.Start(1, 0);
		game.Tap();
		game.Lose();
		game.Do("wait 1", Session.Again, "wait 0.1");
		game.Tap();
		game.Tap();
		Assert.Contains("play aHighscore", game.Lose());
		string shown = game.Do("wait 1", "show");
		Assert.Contains("label 0 288 480 160 2\n", shown);
		Assert.Contains("label 0 360 480 160 Old Best: 1\n", shown);
		// Both Arcade results were submitted, 1 and then 2.
		Assert.Contains("leaderboard Arcade Normal: 1 2\n", game.Do(Session.Exit, "wait 1", "click 120 700"));

		// keepPrefs carries the best of 2 into a new run, so a round of 0 taps is not a best.
		game = new Session("game", keepPrefs: true);
		game.Start(1, 0);
		Assert.Contains("play aDead", game.Lose());
		Assert.Contains("label 0 360 480 160 Best: 2\n", game.Do("wait 1", "show"));
	}
}
