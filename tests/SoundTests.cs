/*
 * Checks the sounds of play: a song written in the editor and copied over Resources/Songs.txt
 * plays one note per tap, and taps, losses and new bests each have their own sound.
 */
using System;
using System.IO;
using Xunit;

public class SoundTests
{
	[Fact]
	public void ASongSavedInTheEditorPlaysInOrderOneNoteATapAndStartsOver()
	{
		// The shipped song list is saved here and written back in finally, whatever the assertions
		// do.
		string songs = Path.Combine(AppContext.BaseDirectory, "Resources", "Songs.txt");
		string shipped = File.ReadAllText(songs);
		try
		{
			File.Delete("test.txt");
			new Session("editor").Do("key D", "key G", "key Q");
			File.WriteAllText(songs, File.ReadAllText("test.txt"));

			Session game = new Session("game");
			// Keys D and G made notes 2 and 4: the round's start plays the first, each tap plays
			// the next, and after the last one the song starts over at note 2.
			Assert.EndsWith("play aWhoosh\nplay note2\n", game.Start(0, 0));
			Assert.Equal("play note4\nplay aMicroWaveBeep\n", game.Tap());
			game.Do("wait 0.2");
			Assert.Equal("play note2\nplay aMicroWaveBeep\n", game.Tap());
		}
		finally
		{
			File.WriteAllText(songs, shipped);
		}
	}

	[Fact]
	public void ATapBeepsALossSoundsDeadAndANewBestHighscore()
	{
		Session game = new Session("game");
		game.Start(1, 0);
		Assert.EndsWith("play aMicroWaveBeep\n", game.Tap());
		Assert.EndsWith("play aHighscore\n", game.Lose());
		game.Do("wait 1", Session.Again, "wait 0.1");
		Assert.EndsWith("play aDead\n", game.Lose());
	}
}
