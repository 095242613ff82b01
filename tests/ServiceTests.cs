/*
 * Checks the GG service calls and the banner and interstitial ads by reading the lines they print
 * to the console.
 */
using System;
using System.IO;
using Xunit;

public class ServiceTests
{
	[Fact]
	public void GGDropsWhatComesWhileSignedOutAndPassesItOnOnceSignedIn()
	{
		// The Session is built only to put the static state back; the test then takes the console
		// over.
		new Session("unscramble");
		StringWriter shown = new StringWriter();
		Console.SetOut(shown);
		GG.UnlockAchievement("early");
		GG.IncrementAchievement("taps", 5);
		GG.SubmitScore("board", 9f);
		GG.Login();
		GG.UnlockAchievement("first");
		GG.IncrementAchievement("taps", 2);
		GG.SubmitScore("board", 12.345f, 100);
		GG.ShowAchievements();
		GG.ShowAllLeaderboards();
		// Nothing sent before Login is kept, and the score 12.345 with 100 prints as 1234.
		Assert.Equal("achievements: 2\nachievement first: unlocked\nachievement taps: 2\nleaderboards: 1\nleaderboard board: 1234\n", shown.ToString());
	}

	[Fact]
	public void BannersShowFromTheSecondRoundAndALoadedInterstitialTakesTheFirstTap()
	{
		Session game = new Session("game");
		string first = game.Start(1, 0);
		Assert.Contains("ad: banner loaded", first);
		Assert.DoesNotContain("ad: banner shown", first);
		Assert.Contains("ad: interstitial loaded", game.Lose());

		// The second round ends once 10 s have passed since the start.
		game.Do("wait 10");
		Assert.Contains("ad: banner shown", game.Do(Session.Again, "wait 0.1"));
		Assert.DoesNotContain("ad:", game.Lose());
		// The loaded interstitial takes the Again tap, so only the ad prints and the result screen
		// with its Again button stays.
		Assert.Equal("ad: interstitial shown\n", game.Do("wait 1", Session.Again, "wait 0.3"));
		Assert.Contains("label 240 520 221 120 Again", game.Do("show"));
		Assert.Contains("ad: banner hidden", game.Do(Session.Exit));
	}
}
