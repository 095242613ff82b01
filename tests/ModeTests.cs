/*
 * Plays each game mode through Session.Start(mode, difficulty), where modes 0 to 5 are Classic,
 * Arcade, Zen, Rush, Relay and Arcade Plus. The tests read labels, textures and sounds from the
 * show and play lines. Tap clicks the lowest untapped target, Lose clicks a dark tile in the same
 * row, and each wait moves the game clock on. A round's end shows up as play aHighscore or play
 * aDead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class ModeTests
{
	[Fact]
	public void Classic25IsWonOnThe25thTileWithTheTimeAndProgressShown()
	{
		Session game = new Session("game");
		game.Start(0, 0);
		for (int i = 0; i < 24; i++)
		{
			game.Tap();
			game.Do("wait 0.2");
		}
		string shown = game.Do("show");
		// After 24 of 25 tiles the progress bar is 24/25 of 480 px, which is 460.8 and is shown as
		// 461.
		Assert.Contains("texture 0 0 461 16 ", shown);
		Assert.Matches("label 0 16 480 70 [1-9]\\.\\d\\d\"", shown);
		// The 25th tap ends the round at once, and a first win is a new best.
		Assert.Contains("play aHighscore", game.Tap());
		shown = game.Do("wait 1", "show");
		Assert.Contains("texture 0 0 480 800 0.00 0.70 0.23 1.00", shown);
		Assert.Matches("label 0 288 480 160 [1-9]\\.\\d\\d\"", shown);
		// Exit goes back to the menu, whose first button is Classic.
		game.Do(Session.Exit, "wait 1");
		Assert.Contains("label 0 0 240 200 Classic", game.Do("show"));
	}

	[Fact]
	public void ArcadeCountsTheTapsAndLosesOnceATargetLeavesTheScreen()
	{
		Session game = new Session("game");
		game.Start(1, 0);
		game.Tap();
		game.Tap();
		game.Tap();
		Assert.Contains("label 0 16 480 70 03\n", game.Do("show"));
		float lowest = 0;
		string ended = "";
		while (!ended.Contains("play aHighscore"))
		{
			// y grows down the screen, so the largest y belongs to the lowest target; while no
			// target shows, the last value is kept.
			lowest = game.Targets().Select(c => c[1]).DefaultIfEmpty(lowest).Max();
			ended = game.Do("wait 0.02");
		}
		// The screen is 800 px tall, so the round should end only once a target has passed y 780.
		Assert.True(lowest > 780, "the round ended with a target at " + lowest);
		Assert.Contains("label 0 288 480 160 3\n", game.Do("wait 1", "show"));
		game.Do(Session.Again, "wait 0.1");
		Assert.Contains("START", game.Do("show"));
	}

	[Fact]
	public void Zen15IsWonFifteenSecondsAfterTheFirstTap()
	{
		Session game = new Session("game");
		game.Start(2, 0);
		// Zen's clock starts at the first tap, so waiting before that tap ends nothing.
		Assert.Equal("", game.Do("wait 2"));
		game.Tap();
		Assert.Equal("", game.Do("wait 14.9"));
		Assert.Contains("play aHighscore", game.Do("wait 0.2"));
		string shown = game.Do("wait 1", "show");
		Assert.Contains("texture 0 0 480 800 0.00 0.70 0.23 1.00", shown);
		Assert.Contains("label 0 288 480 160 1\n", shown);
	}

	[Fact]
	public void RushSpeedRisesOnceTheFirstTileIsTapped()
	{
		Session game = new Session("game");
		game.Start(3, 0);
		// The speed reads 2.50/s before any tap, and 60 taps raise it to 2.54/s.
		Assert.Contains("label 0 16 480 70 2.50/s\n", game.Do("wait 1", "show"));
		for (int i = 0; i < 60; i++)
			game.Tap();
		Assert.Contains("label 0 16 480 70 2.54/s\n", game.Do("show"));
	}

	[Fact]
	public void RelayLosesWhenItsTimeRunsOut()
	{
		Session game = new Session("game");
		game.Start(4, 0);
		game.Tap();
		// A tap starts Relay's 8 s clock: 7.9 s later the round is still on, and by 8.0 s it is
		// lost.
		Assert.Equal("", game.Do("wait 7.9"));
		Assert.Contains("play aHighscore", game.Do("wait 0.1"));
		string shown = game.Do("wait 1", "show");
		Assert.Contains("label 0 16 480 70 0.00\"\n", shown);
		Assert.Contains("label 0 288 480 160 1\n", shown);
	}

	[Fact]
	public void RelayRefillsItsTimeEvery50Taps()
	{
		Session game = new Session("game");
		game.Start(4, 2);
		// When no target shows, Tap only waits a frame, so only the taps that beep are counted.
		for (int taps = 0; taps < 50; )
			if (game.Tap().Contains("aMicroWaveBeep"))
				taps++;
		string shown = game.Do("show");
		Assert.Contains("label 0 16 480 70 12.00\"\n", shown);
		// Right after the refill the clock reads a full 12 s and the progress bar starts over at
		// width 0.
		Assert.Contains("texture 0 0 0 16 ", shown);
	}

	// Taps the targets until a renderer fits, for up to 10 s.
	static float[] PlayUntil(Session game, Func<List<float[]>, float[]> fits)
	{
		for (int i = 0; i < 600; i++)
		{
			float[] found = fits(game.Cubes());
			if (found != null)
				return found;
			game.Tap();
		}
		return null;
	}

	[Fact]
	public void ArcadePlusBombRowsHoldRedTilesThatLose()
	{
		Session game = new Session("game");
		game.Start(5, 0);
		// A red tile has r 1 and g 0, and a y above 0 means it has fully entered the screen.
		float[] bomb = PlayUntil(game, cubes => cubes.FirstOrDefault(c => c[4] == 1 && c[5] == 0 && c[1] > 0));
		Assert.Contains("play aHighscore", game.Click(bomb));
	}

	[Fact]
	public void ArcadePlusLightningDarkensThenFlashes()
	{
		Session game = new Session("game");
		game.Start(5, 1);
		string played = "", shown = "";
		// Frames are gathered until the lightning sound plays; the all-black overlay must be among
		// them, and a white flash must follow within the next 20 frames of 0.02 s.
		for (int i = 0; i < 600 && !played.Contains("aLightning"); i++)
		{
			played += game.Tap();
			shown += game.Do("show");
		}
		Assert.Contains("play aLightning", played);
		Assert.Contains("texture 0 0 480 800 0.00 0.00 0.00 1.00", shown);
		for (int i = 0; i < 20; i++)
			shown += game.Do("wait 0.02", "show");
		Assert.Contains("texture 0 0 480 800 1.00 1.00 1.00 1.00", shown);
	}

	[Fact]
	public void ArcadePlusDoubleRowsHoldTwoTargetsAndAMissEndsTheRoundOnce()
	{
		Session game = new Session("game");
		game.Start(5, 2);
		Assert.NotNull(PlayUntil(game, cubes =>
		{
			List<float[]> targets = game.Targets();
			float[] lowest = targets.OrderBy(c => c[1]).LastOrDefault();
			// Two targets that share the lowest y mark a double row.
			return lowest != null && targets.Count(c => c[1] == lowest[1]) == 2 ? lowest : null;
		}));
		// Left alone for 3 s, both targets leave the screen, yet the round ends only once:
		// aHighscore plays and aDead does not.
		string ended = game.Do("wait 3");
		Assert.Contains("play aHighscore", ended);
		Assert.DoesNotContain("play aDead", ended);
		Assert.Contains("label 0 360 480 160 Old Best: 0\n", game.Do("show"));
	}

	[Fact]
	public void ADarkTileLosesAtOnceAndFlashesWhereStartMarkedTheTarget()
	{
		Session game = new Session("game");
		game.Start(0, 0);
		float[] target = game.Targets().OrderBy(c => c[1]).Last();
		// START is a 120 by 200 label placed 12 px left of and 8 px above the target's renderer,
		// so its position follows the target.
		Assert.Contains("label " + (target[0] - 12) + " " + (target[1] - 8) + " 120 200 START", game.Do("show"));
		Assert.Contains("play aDead", game.Lose());
		string shown = game.Do("show");
		for (int i = 0; i < 6; i++)
			shown += game.Do("wait 0.02", "show");
		Assert.Contains("label 0 288 480 160 Failed!", shown);
		// Over the next frames the dark tile that was clicked shows both red and its own dark
		// colour as it flashes.
		Assert.Contains(" 0.80 0.00 0.00 1.00", shown);
		Assert.Contains(" 0.07 0.07 0.12 1.00", shown);
	}

	[Fact]
	public void OnlyTheCurrentRowForgivesANearMiss()
	{
		Session game = new Session("game");
		game.Start(1, 0);
		// A click 150 px above the current target's centre still counts as a tap.
		Assert.Contains("play aMicroWaveBeep", game.Tap(-150));

		// 4 px beside a target of a later row, in the dark tile next to it.
		float current = game.Targets().Max(c => c[1]);
		float[] later = game.Targets().First(c => c[1] < current && c[1] > 0);
		// For a target at x 128 the click lands at 116, in the tile to its left; for one at x 8 it
		// lands at 124, in the tile to its right.
		float x = later[0] > 8 ? later[0] - 8 - 4 : later[0] - 8 + 120 + 4;
		// The same near miss on a later row is a loss, not a tap.
		Assert.Contains("play aHighscore", game.Do("click " + x + " " + (later[1] + 92)));
	}
}
