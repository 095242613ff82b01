using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays a song one note per tap. The songs are read from Resources/Songs.txt, in the format that
/// LevelEditor saves: a "Song:" line, then "index;" for each note.
/// </summary>
public static class NoteManager
{
	private static List<int[]> Songs;
	private static int SongIndex = 0;
	private static int NoteIndex = 0;

	private static void LoadSongs()
	{
		Songs = new List<int[]>();
		TextAsset asset = Resources.Load("Songs") as TextAsset;
		foreach(string song in asset.text.Split(new string[]{"Song:"}, System.StringSplitOptions.None))
		{
			List<int> notes = new List<int>();
			foreach(string note in song.Split(';'))
				if(note.Trim() != string.Empty)
					notes.Add(int.Parse(note.Trim()));

			if(notes.Count > 0)
				Songs.Add(notes.ToArray());
		}
	}

	/// <summary>
	/// Picks a song at random and starts it from its first note.
	/// </summary>
	public static void RandomizeSong()
	{
		if(Songs == null)
			LoadSongs();

		SongIndex = Random.Range(0, Songs.Count);
		NoteIndex = 0;
	}

	/// <summary>
	/// Plays the current note and moves on; after the last note the song starts over.
	/// </summary>
	public static void Tap()
	{
		if(Songs == null)
			LoadSongs();

		SoundManager sm = GameManager.Instance.SoundManager;
		sm.Play(sm.aNotes[Songs[SongIndex][NoteIndex]]);

		NoteIndex = (NoteIndex + 1) % Songs[SongIndex].Length;
	}
}
