/*
 * Builds, animates and handles the main menu: eight buttons in a two-column, four-row grid, six of
 * which open three inner choices for a difficulty, plus two plain buttons. MyStart must run before
 * MyUpdate and MyOnGUI, because both read the Buttons array it creates. MyUpdate moves each
 * button's offset toward 0 (shown) or 1 (hidden) depending on the game state and the selection,
 * then lets UpdateInput turn taps into a selection or, on a second tap over an inner choice, into
 * a game start through ModeManager.Init. MyOnGUI draws every button shifted sideways by its offset
 * and, on top, the full-screen lightning overlay.
 */
using UnityEngine;

public class HudManager : MonoBehaviour 
{
	private SoundManager sm;
	public Texture2D WhitePixel;
	
	private Button[] Buttons;
	/// <summary>
	/// -1 means no button is open; any other value is the index of the button whose inner choices
	/// are sliding in.
	/// </summary>
	public int SelectedIndex = -1;
	/// <summary>
	/// Palette indexed by Button.colorIndex; text is drawn with the other entry (1 - index) so it
	/// contrasts with its background.
	/// </summary>
	private Color[] colors = new Color[2];
	
	public void MyStart()
	{
		sm = GameManager.Instance.SoundManager;
		colors[0] = Color.white;
		colors[1] = Color.black;
		float width = Screen.width * 0.5f;
		float height = Screen.height * 0.25f;
		
		// Index j * 2 + i makes even indices the left column and odd ones the right, e.g. i = 1, j
		// = 2 gives index 5 at x = width, y = 2 * height; MyOnGUI relies on this to pick each
		// button's slide direction.
		Buttons = new Button[8];
		for(int i = 0; i < 2; i++)
			for(int j = 0; j < 4; j++)
				Buttons[j * 2 + i] = new Button(new Rect(i * width, j * height, width, height));
		
		Buttons[0].SetText("Classic", new string[]{"25", "50", "Pro"});

		Buttons[1].SetText("Arcade", new string[]{"Normal", "Faster", "Fastest"});

		Buttons[2].SetText("Zen", new string[]{"15\"", "30\"", "Pro"});

		Buttons[3].SetText("Rush", new string[]{"Slower", "Normal", "Faster"});
		
		Buttons[4].SetText("Relay", new string[]{"8\"", "10\"", "12\""});

        Buttons[5].SetText("Arcade+", new string[]{ "Bomb", "Lightning", "Double" });
        
		Buttons[6].SetText("Highscore");

        Buttons[7].SetText("More");

		// Colors alternate like a checkerboard across the grid, so neighbouring buttons never
		// share a background.
		Buttons[0].SetColor(0);
		Buttons[1].SetColor(1);
		Buttons[2].SetColor(1);
		Buttons[3].SetColor(0);
		Buttons[4].SetColor(0);
        Buttons[5].SetColor(1);
        Buttons[6].SetColor(1);
        Buttons[7].SetColor(0);
	}
	
	public void MyUpdate()
	{
		// At this speed a full slide between 0 and 1 takes about a third of a second.
		float speed = 3f;
		
		float dt = Time.deltaTime;
		
		// Inner choices of every button except the selected one slide out toward 1.
		for(int i = 0; i < Buttons.Length; i++)
			if(i != SelectedIndex)
				for(int j = 0; j < 3; j++)
					if(Buttons[i].innerOffset[j] < 1)
						Buttons[i].innerOffset[j] = Mathf.Min(1f, Buttons[i].innerOffset[j] + dt * speed);
		
		if(SelectedIndex != -1)
			for(int i = 0; i < 3; i++)
				if(Buttons[SelectedIndex].innerOffset[i] > 0)
					Buttons[SelectedIndex].innerOffset[i] = Mathf.Max(0f, Buttons[SelectedIndex].innerOffset[i] - dt * speed);

		// The two conditions are exact complements, so each frame main buttons either all slide in
		// or all slide out.
		if(GameManager.InMenu || GameManager.InMore)
			for(int i = 0; i < Buttons.Length; i++)
				if(Buttons[i].offset > 0)
					Buttons[i].offset = Mathf.Max (0f, Buttons[i].offset - dt * speed);

		if (!GameManager.InMenu && !GameManager.InMore)
			for (int i = 0; i < Buttons.Length; i++)
				if (Buttons[i].offset < 1)
					Buttons[i].offset = Mathf.Min(1f, Buttons[i].offset + dt * speed);
		
		UpdateInput();
	}

	void UpdateInput()
	{
		// Taps are ignored outside the menu state, including while the More screen is shown.
		if(!GameManager.InMenu) return;

		foreach(Vector3 t in Util.GetTouchDownPositions())
		{
			for(int i = 0; i < Buttons.Length; i++)
				if(Buttons[i].mainRect.Contains(t) && Buttons[i].offset <= 0)
				{
					// A second tap on the open button is tested against its three inner strips,
					// each of which must also have finished sliding in.
					if(SelectedIndex == i)
					{
						if(Buttons[SelectedIndex].HasInnerButtons)
							for(int j = 0; j < 3; j++)
								if(Buttons[i].inner[j].Contains(t) && Buttons[i].innerOffset[j] <= 0)
								{
									GameManager.SetGS(GameManager.GS.GAME);

									NoteManager.RandomizeSong();
										
									// Passes the labels and both indices; ModeManager uses the
									// indices to configure TileManager for the chosen mode and
									// difficulty.
									GameManager.Instance.ModeManager.Init(Buttons[i].mainText, Buttons[i].innerText[j], i, j);
									
									SelectedIndex = -1;
									
									sm.Play (sm.aWhoosh, false ,1f ,1f);
                                    NoteManager.Tap();
									
									break;
								}
					}
					else
					{
						// A first tap opens the button; its inner choices slide in over the
						// following frames.
						SelectedIndex = i;
						
						sm.Play (sm.aWhoosh, false ,1f ,1f);
                        NoteManager.Tap();
									
						// Plain buttons act at once and clear the selection, so they never stay
						// open and can be tapped again.
						if(!Buttons[SelectedIndex].HasInnerButtons) 
						{
							if(SelectedIndex == 6)
							{
								Debug.Log("Leaderboard button pressed");
                                GG.ShowAllLeaderboards();
							}
                            if(SelectedIndex == 7)
							{
								Debug.Log("More button pressed");
								GameManager.SetGS(GameManager.GS.MORE);
							}
							SelectedIndex = -1;
                        }
                    }
				}
		}
	}
                
	
	public void MyOnGUI()
	{
		float width = Screen.width * 0.5f;
		float height = Screen.height * 0.25f;
		// Sizes scale with screen height, e.g. 1080 pixels tall gives 49 and 41.
		int fontSize = (int)(Screen.height * 0.046f);
		int fontSize2 = (int)(Screen.height * 0.038f);
		
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.skin.label.fontSize = fontSize;
		// Main buttons are drawn in a first pass so the inner strips drawn in the second pass
		// cover them.
		for(int i = 0; i < Buttons.Length; i++)
			if(Buttons[i].offset < 1)
			{
				bool isLeft = (i % 2 == 0);
				
				Rect mainRect = Buttons[i].mainRect;
				// Left-column buttons slide left and right-column ones right; offset 1 moves a
				// button a full half-screen width, just off screen.
				float offset = Buttons[i].offset * width * (isLeft ? -1 : 1);
				mainRect.x += offset;
				
				GUI.color = colors[Buttons[i].colorIndex];
				GUI.DrawTexture(mainRect, WhitePixel);
				
				GUI.color = colors[1 - Buttons[i].colorIndex];
				GUI.Label(mainRect, Buttons[i].mainText);
			}
		
		GUI.skin.label.fontSize = fontSize2;
		for(int i = 0; i < Buttons.Length; i++)
		{
			if(Buttons[i].offset < 1 && Buttons[i].HasInnerButtons)
			{
				bool isLeft = (i % 2 == 0);
				
				for(int j = 0; j < 3; j++)
				{
					if(Buttons[i].innerOffset[j] < 1)
					{
						Rect innerRect = Buttons[i].inner[j];
						float offset = Buttons[i].innerOffset[j] * width * (isLeft ? -1 : 1);
						innerRect.x += offset;
						
						GUI.color = colors[Buttons[i].colorIndices[j]];
						GUI.DrawTexture(innerRect, WhitePixel);
						
						GUI.color = colors[1 - Buttons[i].colorIndices[j]];
						GUI.Label(innerRect, Buttons[i].innerText[j]);
					}
				}
			}
		}

		TileManager tileManager = GameManager.Instance.TileManager;

		if(tileManager.IsLighting)
		{
			Color lightningColor = Color.black;
			// Alpha grows with charge time and stays at 1 once the time reaches 1.
			lightningColor.a = Mathf.Min(1f, tileManager.LightningChargeTime);

			// Below 1.3 seconds the screen darkens; past that it flashes white, switching between
			// opaque and transparent every 0.05 seconds through the modulo.
			if(tileManager.LightningChargeTime < 0.65f * 2f)
			{
				GUI.color = lightningColor;
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), WhitePixel);
			}
			else
			{
				Color lightningColor2 = Color.white;
				if(tileManager.LightningChargeTime % 0.1f < 0.05f)
					lightningColor2.a = 0f;
				
				GUI.color = lightningColor2;
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), WhitePixel);
			}
		}
	}
	
	/// <summary>
	/// Layout, labels and slide state of one menu entry.
	/// </summary>
	public class Button
	{
		public int colorIndex;
		/// <summary>
		/// 0 means fully on screen, 1 fully off; starts at 0, so main buttons begin visible.
		/// </summary>
		public float offset;
		
		public Rect mainRect;
		public string mainText;
		
		public string[] innerText;
		public int[] colorIndices = new int[3];
		
		public float[] innerOffset = new float[3];
		public Rect[] inner = new Rect[3];
		
		/// <summary>
		/// Splits the rect into three equal horizontal strips, e.g. height 270 gives strips at y, y
		/// + 90 and y + 180, each 90 tall; inner offsets start at 1 so the strips begin hidden.
		/// </summary>
		public Button(Rect rect)
		{
			mainRect = rect;
			
			float height = rect.height / 3f;
			
			for(int i = 0; i < 3; i++)
			{
				inner[i] = rect;
				inner[i].height = height;
				inner[i].y += height * i;
				innerOffset[i] = 1;
			}
		}
		
		/// <summary>
		/// A button set up without inner labels is a plain button.
		/// </summary>
		public bool HasInnerButtons { get { return innerText != null; } }
		
		public void SetText(string main_txt, string[] inners_text = null)
		{
			mainText = main_txt;
			
			if(inners_text != null)
			{
				innerText = new string[inners_text.Length];
				for(int i = 0; i < inners_text.Length; i++)
					innerText[i] = inners_text[i];
			}
		}
		
		/// <summary>
		/// The middle strip gets the opposite color so the three strips alternate against each
		/// other.
		/// </summary>
		public void SetColor(int index)
		{
			colorIndex = index;
			
			colorIndices[0] = colorIndex;
			colorIndices[1] = 1 - colorIndex;
			colorIndices[2] = colorIndex;
		}
	}
}
