using UnityEngine;

/// <summary>
/// Plays the game's sounds and the piano notes. The clips are set in the editor.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public AudioClip aWhoosh;
	public AudioClip aDead;
	public AudioClip aHighscore;
	public AudioClip aMicroWaveBeep;
	public AudioClip aLightning;
	/// <summary>
	/// The piano notes, indexed as the songs of NoteManager and the level editor number them.
	/// </summary>
	public AudioClip[] aNotes;

	public void MyStart()
	{
	}

	public void MyUpdate()
	{
	}

	public void MyOnGUI()
	{
	}

	/// <summary>
	/// Plays the clip once on a temporary object that is destroyed when the clip ends. randomPitch
	/// varies the pitch a little.
	/// </summary>
	public void Play(AudioClip clip, bool randomPitch = false, float volume = 1f, float pitch = 1f)
	{
		if(randomPitch)
			pitch *= Random.Range(0.9f, 1.1f);

		GameObject go = new GameObject("Audio: " + clip.name);
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		GameObject.Destroy(go, clip.length);
	}
}
