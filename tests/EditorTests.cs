/*
 * Checks the note editor and the unscramble scene through Session, which starts each test from the
 * launch state and returns what the key, click, wait and show commands printed. Letter keys and
 * clicks on note rows append note indices, each followed by a semicolon, to the full-screen 1280
 * by 720 label. B takes the last one back, P plays them, Q saves them to test.txt, and the arrow
 * keys move the rows and are kept in prefs.
 */
using System.IO;
using System.Linq;
using Xunit;

public class EditorTests
{
	// The click point of a note row, from the renderer that the row's collider is named after.
	static string Row(Session editor, int index)
	{
		string[] row = editor.Do("show").Split('\n').First(l => l.StartsWith("renderer " + index + " ")).Split(' ');
		// After the word renderer the fields are index, x, y, width and height, so a row at y 300
		// with height 40 gives "click 640 320".
		return "click 640 " + (int.Parse(row[3]) + int.Parse(row[5]) / 2);
	}

	[Fact]
	public void KeysAppendTheirNoteIndices()
	{
		Session editor = new Session("editor");
		Assert.Equal("play note0\nplay note1\n", editor.Do("key A", "key S"));
		Assert.Contains("label 0 0 1280 720 0;1;\n", editor.Do("show"));
	}

	[Fact]
	public void AClickOnANoteRowAppendsThatRow()
	{
		Session editor = new Session("editor");
		Assert.Equal("play note7\n", editor.Do(Row(editor, 7)));
		Assert.Contains("label 0 0 1280 720 7;\n", editor.Do("show"));
	}

	[Fact]
	public void BTakesTheLastNoteBack()
	{
		Session editor = new Session("editor");
		editor.Do("key A", Row(editor, 10));
		Assert.Equal("play note10\n", editor.Do("key B"));
		Assert.Contains("label 0 0 1280 720 0;\n", editor.Do("show"));
	}

	[Fact]
	public void PPlaysTheNotesAQuarterSecondApart()
	{
		Session editor = new Session("editor");
		editor.Do("key D", "key F");
		// The first note plays within 0.2 s, and the second only after another 0.05 s, so the two
		// are a quarter second apart.
		Assert.Equal("play note2\n", editor.Do("key P", "wait 0.2"));
		Assert.Equal("play note3\n", editor.Do("wait 0.05"));
	}

	[Fact]
	public void QAppendsTheSequenceAfterASongLine()
	{
		File.WriteAllText("test.txt", "before");
		Session editor = new Session("editor");
		editor.Do("key A", "key Quote", "key Q");
		// The Quote key added note 10, and saving clears the label.
		Assert.Equal("before\nSong:\n0;10;", File.ReadAllText("test.txt"));
		Assert.Contains("label 0 0 1280 720 \n", editor.Do("show"));
	}

	[Fact]
	public void ArrowsMoveTheRowsAndAreKeptForTheNextRun()
	{
		Session editor = new Session("editor");
		string row2 = Row(editor, 2);
		editor.Do("key UpArrow");
		// After UpArrow, row 3 sits where row 2 was, and a new Session with keepPrefs still finds
		// it there.
		Assert.Equal(row2, Row(new Session("editor", keepPrefs: true), 3));
	}

	[Fact]
	public void UnscrambleFindsAllThreeHashes()
	{
		string shown = new Session("unscramble").Do("show");
		Assert.StartsWith("label 0 0 800 600 Dehashed \"945924806726376\" as \"", shown);
		Assert.Contains("\\nDehashed \"914117715920704\" as \"", shown);
		Assert.Contains("\\nDehashed \"680131659347\" as \"", shown);
	}
}
