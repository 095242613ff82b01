/*
 * Records a sequence of note indices from keys or mouse clicks, plays them back, and appends them
 * to a text file. Each note is added both to currentNoteString as "index;" and to BeatsIndexs, and
 * Reset, Save and the B undo key keep the two in step. Update also lays out the last 16 recorded
 * notes as a row of pooled models and places one preview model and one clickable row collider per
 * audio clip, all shifted vertically by an offset kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelEditor : MonoBehaviour {
	
	/// <summary>
	/// Vertical shift in half-unit steps, stored under "range_0" so it persists between runs.
	/// </summary>
	int offset;
	
	/// <summary>
	/// Note indices index this array, so note i plays acs[i].
	/// </summary>
	public AudioClip[] acs;
	public GameObject BeatsPrefab;
	public GameObject HitPrefab;
	
	public Vector3[] BeatsPreviewPos;
	public List<KeyCode> keys = new List<KeyCode>();
	
	public List<GameObject> BeatsModels = new List<GameObject>();
	public List<int> BeatsIndexs = new List<int>();
	public List<GameObject> BeatsPreviewGo = new List<GameObject>();
	public List<GameObject> BeatsPreviewCol = new List<GameObject>();
	
	string currentNoteString = string.Empty;

	void Reset ()
	{
		BeatsIndexs.Clear();
		
		currentNoteString = string.Empty;
	}
	
	void Save ()
	{
		if(currentNoteString == string.Empty)
			return;

		string path = "test.txt";
		
		// The second argument appends, so each save adds a "Song:" header and the notes after
		// earlier recordings instead of replacing them.
		using(System.IO.StreamWriter sw = new System.IO.StreamWriter(path, true))
		{
			sw.Write("\nSong:\n");
			sw.Write(currentNoteString);
		}
		
		BeatsIndexs.Clear();
		
		currentNoteString = string.Empty;
	}

	/// <summary>
	/// Started by name from Update when P is pressed; plays the recorded notes in order, one every
	/// 0.25 seconds.
	/// </summary>
	IEnumerator PlayAllNotes()
	{
		for(int i = 0; i < BeatsIndexs.Count; i++)
		{
			Play(acs[BeatsIndexs[i]], 1f, 1f);
			
			yield return new WaitForSeconds(0.25f);
		}
		
		yield return 0;
	}

	void Start ()
	{
		offset = PlayerPrefs.GetInt("range_0", 0);
		
		keys.Add(KeyCode.A);
		keys.Add(KeyCode.S);
		keys.Add(KeyCode.D);
		keys.Add(KeyCode.F);
		keys.Add(KeyCode.G);
		keys.Add(KeyCode.H);
		keys.Add(KeyCode.J);
		keys.Add(KeyCode.K);
		keys.Add(KeyCode.L);
		keys.Add(KeyCode.Semicolon);
		keys.Add(KeyCode.Quote);

		// Pool of 20 models, of which Update shows at most 16 at a time.
		for(int i = 0; i < 20; i++)
			BeatsModels.Add((GameObject)Instantiate(BeatsPrefab));
		
		for(int i = 0; i < acs.Length; i++)
			BeatsPreviewGo.Add((GameObject)Instantiate(BeatsPrefab));

		for(int i = 0; i < acs.Length; i++)
		{
			BeatsPreviewCol.Add((GameObject)Instantiate(HitPrefab));
			
			// Each row collider is named with its index so Update can parse the clicked note back
			// out of the name.
			BeatsPreviewCol[BeatsPreviewCol.Count - 1].name = string.Empty + i;
		}
			
		BeatsPreviewPos = new Vector3[acs.Length];
		for(int i = 0; i < acs.Length; i++)
			BeatsPreviewPos[i] = Vector3.zero;
	}

	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			var ray = Camera.main.ScreenPointToRay (Input.mousePosition);

			RaycastHit hit;

			if(Physics.Raycast(ray, out hit))
			{
				// int.Parse relies on the hit collider having a numeric name like those set in
				// Start.
				int index = int.Parse(hit.collider.gameObject.name);
				
				currentNoteString += (string.Empty + index) + ";";
				
				BeatsIndexs.Add(index);
				
				Play(acs[index]);
			}
		}

		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			offset++;
			PlayerPrefs.SetInt("range_0", offset);
		}
		
		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			offset--;
			PlayerPrefs.SetInt("range_0", offset);
		}

		if(Input.GetKeyDown(KeyCode.R))
		{
			Reset();
		}
		else if(Input.GetKeyDown(KeyCode.Q))
		{
			Save();
		}
		else if(Input.GetKeyDown(KeyCode.P))
		{
			StartCoroutine("PlayAllNotes");
		}
		else if(Input.GetKeyDown(KeyCode.B))
		{
			if(currentNoteString.Length > 0)
			{
				// Undo drops the trailing ';' and then trims back to the previous ';', e.g.
				// "3;10;" becomes "3;10" and then "3;"; the removed note is played and popped from
				// BeatsIndexs to keep both records matching.
				currentNoteString = currentNoteString.Substring(0, currentNoteString.Length - 1);
			
				while(currentNoteString.Length > 0 && currentNoteString[currentNoteString.Length - 1] != ';')
					currentNoteString = currentNoteString.Substring(0, currentNoteString.Length - 1);
					                  
				Play(acs[BeatsIndexs[BeatsIndexs.Count - 1]]);
				
				BeatsIndexs.RemoveAt(BeatsIndexs.Count - 1);
			}
		}
		else
		{
			// Key i records note i, following the order the keys were added in Start.
			for(int i = 0; i < keys.Count; i++)
			{
				if(Input.GetKeyDown(keys[i]))
				{
					currentNoteString += (string.Empty + i) + ";";
					BeatsIndexs.Add(i);
					Play(acs[i]);
				}
			}
		}
		
		
		int end = BeatsIndexs.Count - 1;
		// Only the newest 16 notes are shown, the newest at x = 8 and each older one 2 units
		// further left.
		int start = Mathf.Max(0, BeatsIndexs.Count - 16);
		
		for(int i = 0; i < BeatsModels.Count; i++)
			BeatsModels[i].SetActive(false);
		
		float x = 8f;
		
		int count = 0;
		for(int i = end; i >= start; i--)
		{
			// Row height: note n sits at -(11 - n + offset) * 0.5, e.g. n = 0 with offset 0 gives
			// -5.5 and n = 11 gives 0; the preview rows use the same formula so each model lines
			// up with its row.
			float y = - ((11 - BeatsIndexs[i] + offset) * 0.5f);
			
			BeatsModels[count].transform.position = new Vector3(x, y, 0);
			BeatsModels[count].SetActive(true);
			
			count++;
			
			x -= 2f;
		}
		
		for(int i = 0; i < acs.Length; i++)
		{
			BeatsPreviewPos[i] = new Vector3(0, - ((11 - i + offset) * 0.5f), 0);

			BeatsPreviewGo[i].transform.position = BeatsPreviewPos[i] + new Vector3(9, 0, 0);
			BeatsPreviewGo[i].transform.localScale = Vector3.one * 0.2f;
			BeatsPreviewCol[i].transform.position = BeatsPreviewPos[i] + new Vector3(0, 0, -1f);
			// A strip 30 wide and 0.5 tall, matching the 0.5 row spacing, so a click anywhere
			// along a row hits that row's collider.
			BeatsPreviewCol[i].transform.localScale = new Vector3(30f, 0.5f, 1f);
		}
	}

	void OnGUI ()
	{
		GUI.color = Color.black;
		
		GUI.skin.label.wordWrap = true;
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), currentNoteString);
	}
	
	/// <summary>
	/// One-shot sound on a temporary GameObject that is destroyed once the clip has had time to
	/// finish.
	/// </summary>
	AudioSource Play (AudioClip clip, float volume = 1f, float pitch = 1f)
	{
		GameObject go = new GameObject("Audio: " + clip.name);
		go.transform.position = Vector3.zero;
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		GameObject.Destroy(go, clip.length);
		
		return source;
	}
}
