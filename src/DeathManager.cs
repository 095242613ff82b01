/*
 * Runs the end-of-round screen that follows a failed round. While the game state is DEAD, MyUpdate
 * fades the screen in and handles taps on the "Exit" and "Again" areas. In any other state it
 * fades the screen back out. MyOnGUI draws the overlay, the title, the mode and difficulty, and
 * the score lines, all at the current Alpha. MyStart must run first so the two button rects exist.
 * GameManager calls Reset and then Init each time it enters DEAD.
 */
using UnityEngine;

public class DeathManager : MonoBehaviour {

	public Texture2D WhitePixel;

	/// <summary>
	/// Fade level from 0 to 1: it rises by 1 per second while in DEAD and falls by 2 per second
	/// otherwise, and MyOnGUI draws nothing at 0.
	/// </summary>
	private float Alpha;
	/// <summary>
	/// Computed once in MyStart from the screen size; used both to hit-test taps and to place the
	/// button labels.
	/// </summary>
	private Rect ExitRect, PlayRect;

	/// <summary>
	/// Seconds spent in the DEAD state since Init; it drives the blinking of the score on a new
	/// high score.
	/// </summary>
	private float TimeSinceState = 0;

	public void Init () {
		ScoreManager.Init ();
		TimeSinceState = 0;
	}
	
	public void MyStart () {
		float w = Screen.width;
		float h = Screen.height;

		// For a 1000x2000 screen, Exit covers x 40 to 500 and Play covers x 500 to 960, both at y
		// 1300 with height 300, so the two sit side by side with 40-pixel outer margins.
		ExitRect = new Rect (w * 0.04f, h * 0.65f, w * 0.46f, h * 0.15f);
		PlayRect = new Rect (w * 0.50f, h * 0.65f, w * 0.46f, h * 0.15f);
	}

	public void Reset ()
	{
		Alpha = 0;
	}
	
	public void MyUpdate ()
	{
		if (GameManager.InDead) {
			TimeSinceState += Time.deltaTime;
			// Starting from Reset's 0, Alpha reaches 0.5 after about half a second, and taps
			// before then are ignored.
			Alpha = Mathf.Min (1, Alpha + Time.deltaTime);
			if (Alpha >= 0.5f) {
				foreach (Vector3 vec in Util.GetTouchDownPositions()) {
					if (PlayRect.Contains (vec)) {
						// When GiveMeTheAds is set, the first tap on either button only shows the
						// interstitial and clears the flag. The next tap then performs the
						// button's action. timeSinceAds restarts at 20 and is counted down in
						// GameManager.Update.
						if (GameManager.GiveMeTheAds) {
							GameManager.GiveMeTheAds = false;
							Util.IgnoreInputTime = 0.2f;
							AdmobAdListener.InterstitialLoaded = false;
							AdmobAd.Instance ().ShowInterstitialAd ();
							GameManager.Instance.timeSinceAds = 20;
						} else {
							NoteManager.RandomizeSong ();
							// SetGS itself resets the tiles for GAME, and ModeManager.Init runs
							// after the state has already changed.
							GameManager.SetGS (GameManager.GS.GAME);
							GameManager.Instance.ModeManager.Init ();
							NoteManager.Tap ();
							GameManager.Instance.SoundManager.Play (
								GameManager.Instance.SoundManager.aWhoosh,
								false, 1, 1);
						}
					} else if (ExitRect.Contains (vec)) {
						if (GameManager.GiveMeTheAds) {
							GameManager.GiveMeTheAds = false;
							Util.IgnoreInputTime = 0.2f;
							AdmobAdListener.InterstitialLoaded = false;
							AdmobAd.Instance ().ShowInterstitialAd ();
							GameManager.Instance.timeSinceAds = 20;
						} else {
							GameManager.SetGS (GameManager.GS.MENU);
							NoteManager.Tap ();
							GameManager.Instance.SoundManager.Play (
								GameManager.Instance.SoundManager.aWhoosh,
								false, 1, 1);
						}
					}
				}
			}
		} else {
			// Fades out twice as fast as it fades in, so a full overlay disappears in half a
			// second.
			Alpha = Mathf.Max (0, Alpha - Time.deltaTime * 2);
		}
	}
	
	public void MyOnGUI ()
	{
		if (Alpha > 0) {
			ModeManager modeManager = GameManager.Instance.ModeManager;
			int ModeIndex = modeManager.ModeIndex;
			string Mode = modeManager.Mode;
			string Diff = modeManager.Difficulty;

			float w = Screen.width;
			float h = Screen.height;

			// Mode 0 uses a red overlay; other modes use the selected theme colour darkened to
			// 60%.
			if (ModeIndex == 0) {
				GUI.color = new Color (0.9f, 0, 0, Alpha);
			} else {
				Color col = GameManager.Instance.ThemeManager.colors [GameManager.Instance.ThemeManager.SelectionIndex] * 0.6f;
				col.a = Alpha;
				GUI.color = col;
			}
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), WhitePixel);
			GUI.color = Color.white;

			float titleSize = 0.036f * h;
			GUI.color = new Color (1, 1, 1, Alpha);
			GUI.skin.label.fontSize = (int)titleSize;
			GUI.skin.label.alignment = TextAnchor.UpperCenter;

			GUI.Label (new Rect (0, h * 0.002f, w, titleSize * 2 + (h * 0.10f)), "Don't tap the black tiles 3D");

			float modeSize = 0.1f * h;
			GUI.color = new Color (1, 1, 1, Alpha);
			GUI.skin.label.fontSize = (int)modeSize;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label (new Rect (0, h * 0.18f, w, modeSize), Mode);

			float difficultySize = 0.06f * h;
			GUI.color = new Color (1, 1, 1, Alpha);
			GUI.skin.label.fontSize = (int)difficultySize;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			// Example for h = 1000: the mode label spans y 180 to 280, and the difficulty label
			// starts at 230 with height 160, so its text centres at 310, just below the mode name.
			float y = h * 0.18f + modeSize - Screen.height * 0.05f;
			GUI.Label (new Rect (0, y, w, difficultySize + Screen.height * 0.05f * 2), Diff);

			GUI.skin.label.fontSize = (int)(h * 0.065f);
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label (ExitRect, "Exit");
			GUI.Label (PlayRect, "Again");

			string message = string.Empty;
			string bestText = string.Empty;
			// Mode 0 shows "Failed!" and the best time only when it is positive. Modes 1, 2, 4 and
			// 5 show tap counts, and mode 3 shows speeds with two decimals. Any other index leaves
			// both lines empty.
			if (ModeIndex == 0) {
				message = "Failed!";
				if (ScoreManager.BestTime > 0) {
					bestText = "Best: " + ScoreManager.BestTime.ToString ("F2") + "\"";
				}

			}
			if (ModeIndex == 1) {
				message = string.Empty + ScoreManager.CurrentTap;
				bestText = "Best: " + ScoreManager.BestTap;
			}
			if (ModeIndex == 2) {
				message = string.Empty + ScoreManager.CurrentTap;
				bestText = "Best: " + ScoreManager.BestTap;
			}
			if (ModeIndex == 3) {
				message = string.Empty + ScoreManager.CurrentSpeed.ToString ("F2") + "/s";
				bestText = "Best: " + ScoreManager.BestSpeed.ToString ("F2") + "/s";
			}
			if (ModeIndex == 4) {
				message = string.Empty + ScoreManager.CurrentTap;
				bestText = "Best: " + ScoreManager.BestTap;
			}
			if (ModeIndex == 5) {
				message = string.Empty + ScoreManager.CurrentTap;
				bestText = "Best: " + ScoreManager.BestTap;
			}

			if (ScoreManager.NewHighScore) {
				bestText = "Old " + bestText;
			}

			// During the first 1.5 seconds after a new high score, the score alternates black and
			// white every 0.05 s. For example, at TimeSinceState 0.23, 0.23 % 0.1 = 0.03 is below
			// 0.05, so it is drawn black. After that it stays black.
			if (ScoreManager.NewHighScore && TimeSinceState < 1.5f) {
				if (TimeSinceState % 0.1f < 0.05f) {
					GUI.color = new Color (0, 0, 0, Alpha);
				} else {
					GUI.color = new Color (1, 1, 1, Alpha);
				}
			} else {
				GUI.color = new Color (0, 0, 0, Alpha);
			}
			GUI.skin.label.fontSize = (int)(h * 0.12f);
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label (new Rect (0, h * 0.36f, w, h * 0.2f), message);

			GUI.color = new Color (0, 0, 0, Alpha);
			GUI.skin.label.fontSize = (int)(h * 0.05f);
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label (new Rect (0, h * 0.45f, w, h * 0.2f), bestText);
		}
	}
}
