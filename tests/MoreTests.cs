/*
 * Checks the More page, opened from the menu with Session.More. Its four buttons, stacked down the
 * 480 px wide screen, toggle the tap animation, pick a theme, buy ad removal and go back. Each
 * setting is checked again in a new Session with keepPrefs, which keeps the stored prefs while the
 * static state goes back to launch.
 */
using System.Linq;
using Xunit;

public class MoreTests
{
	const string TapAnimation = "click 240 100", Theme = "click 240 300", RemoveAds = "click 240 500", Back = "click 240 700";

	// The width of the tile tapped last, once the tap's frame and 0.3 s later.
	static float[] TappedWidths(Session game)
	{
		game.Start(0, 0);
		game.Tap();
		// The tapped tile is the one drawn with alpha below 1, and index 2 is its width.
		float tapped = game.Cubes().First(c => c[7] < 1)[2];
		game.Do("wait 0.3");
		return new[] { tapped, game.Cubes().First(c => c[7] < 1)[2] };
	}

	[Fact]
	public void TheTapAnimationToggleIsShownAndKept()
	{
		Session game = new Session("game");
		// With the animation on, a tapped tile starts at 86 px and has grown to 104 px 0.3 s
		// later; with it off, the tile is 104 px at once.
		Assert.Equal(new float[] { 86, 104 }, TappedWidths(game));
		game.Lose();
		// Losing, leaving the result screen and opening More brings the toggle up.
		game.Do("wait 1", Session.Exit, "wait 1", Session.More);
		Assert.Contains("label 0 0 480 200 Tap Animation: On\n", game.Do("show"));
		game.Do(TapAnimation);
		Assert.Contains("label 0 0 480 200 Tap Animation: Off\n", game.Do("show"));

		game = new Session("game", keepPrefs: true);
		Assert.Equal(new float[] { 104, 104 }, TappedWidths(game));
	}

	[Fact]
	public void APickedThemeColoursTheTilesAndIsKept()
	{
		Session game = new Session("game");
		game.Do(Session.More, Theme);
		// The Theme button shows a row of swatches; clicking the orange one at y 400 picks it and
		// returns to the page.
		Assert.Contains("texture 0 320 480 160 1.00 0.55 0.10 1.00\n", game.Do("show"));
		game.Do("click 240 400");
		Assert.Contains("label 0 200 480 200 Theme\n", game.Do("show"));

		game = new Session("game", keepPrefs: true);
		Assert.Contains(" 1.00 0.55 0.10 1.00\n", game.Do("show"));
	}

	[Fact]
	public void BackReturnsToTheMenu()
	{
		Session game = new Session("game");
		game.Do(Session.More, Back, "wait 0.5");
		string shown = game.Do("show");
		Assert.DoesNotContain("Tap Animation", shown);
		Assert.Contains("label 240 600 240 200 More\n", shown);
	}

	[Fact]
	public void RemoveAdsUnpaidKeepsTheAds()
	{
		Session game = new Session("game");
		Assert.Contains("store: remove_ads not paid\n", game.Do(Session.More, RemoveAds, Back));
		Assert.Contains("ad: banner loaded", game.Start(1, 0));
		Assert.Contains("ad: interstitial loaded", game.Lose());
	}

	[Fact]
	public void RemoveAdsPaidLoadsAndShowsNoAd()
	{
		Session game = new Session("game");
		// Paid is static state, which the next Session puts back to its launch value.
		SmartIAP.Paid = true;
		game.Do(Session.More, RemoveAds, Back);
		// Two rounds and a restart print no ad line, while the game's own sounds still play.
		string played = game.Start(1, 0) + game.Lose() + game.Do("wait 10", Session.Again, "wait 0.1") + game.Lose() + game.Do("wait 1", Session.Again);
		Assert.DoesNotContain("ad:", played);
		Assert.Contains("play aWhoosh", played);
	}
}
