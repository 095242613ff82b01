/*
 * Shows the win screen: a green overlay fades in during the win state and out otherwise, labels
 * show the mode, difficulty, result and best result, and taps on Again or Exit restart the mode or
 * return to the menu. MyStart must run before taps can register, since it lays out both button
 * rects from the screen size. Init calls ScoreManager.Init and restarts the timer behind the
 * new-record flash. While GameManager.GiveMeTheAds is set, the first tap on either button shows an
 * interstitial ad instead and a later tap performs the action.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// This is the win screen.
public class VictoryManager : MonoBehaviour
{
    float Alpha = 0;
    Rect ExitRect, PlayRect;
    public Texture2D WhitePixel;
    /// <summary>
    /// Seconds spent in the win state since Init; drives the new-record flash.
    /// </summary>
    float TimeSinceState;

    public void Init()
    {
        ScoreManager.Init();
        TimeSinceState = 0;
    }
    
    public void MyStart()
    {
        float w = Screen.width;
        float h = Screen.height;
        // Two buttons side by side in the lower part of the screen: Exit spans 4% to 50% of the
        // width and Again 50% to 96%, both from 65% to 80% of the height.
        ExitRect = new Rect(w * 0.04f, h * 0.65f, w * 0.46f, h * 0.15f);
        PlayRect = new Rect(w * 0.50f, h * 0.65f, w * 0.46f, h * 0.15f);
    }

    public void Reset()
    {
        Alpha = 0;
    }

    public void MyUpdate()
    {
        if (GameManager.InWin)
        {
            TimeSinceState += Time.deltaTime;

            // Fades in at 1 per second, so taps are read once the overlay is half opaque, half a
            // second after entering from fully faded out.
            Alpha = Mathf.Min(1, Alpha + Time.deltaTime);
            if (Alpha >= 0.5f)
            {
                List<Vector3> touches = Util.GetTouchDownPositions();
                foreach (Vector3 touch in touches)
                {
                    if (PlayRect.Contains(touch))
                    {
                    	// This tap only shows the ad, clears the flag and sets IgnoreInputTime,
                    	// which keeps GetTouchDownPositions empty while positive; a later tap
                    	// restarts the mode.
                    	if (GameManager.GiveMeTheAds)
                    	{
                    		GameManager.GiveMeTheAds = false;
                    		Util.IgnoreInputTime = 0.2f;
                    		AdmobAdListener.InterstitialLoaded = false;
                    		AdmobAd.Instance().ShowInterstitialAd();
                    		GameManager.Instance.timeSinceAds = 20f;
                    	}
                    	else
                    	{
	                        NoteManager.RandomizeSong();
	                        GameManager.SetGS(GameManager.GS.GAME);
	                        GameManager.Instance.ModeManager.Init();
                            NoteManager.Tap();
                            GameManager.Instance.SoundManager.Play(GameManager.Instance.SoundManager.aWhoosh);
                        }
                    }
                    else if (ExitRect.Contains(touch))
                    {
	                    if (GameManager.GiveMeTheAds)
	                    {
	                    	GameManager.GiveMeTheAds = false;
	                    	Util.IgnoreInputTime = 0.2f;
	                    	AdmobAdListener.InterstitialLoaded = false;
	                    	AdmobAd.Instance().ShowInterstitialAd();
	                    	GameManager.Instance.timeSinceAds = 20f;
	                    }
	                    else
	                    {
		                    GameManager.SetGS(GameManager.GS.MENU);
                            NoteManager.Tap();
                            GameManager.Instance.SoundManager.Play(GameManager.Instance.SoundManager.aWhoosh);
                        }
                    }
                }
            }
        }
        else
        {
            // Leaving the win state fades out twice as fast as it faded in, and MyOnGUI draws
            // nothing once Alpha is 0.
            Alpha = Mathf.Max(0, Alpha - Time.deltaTime * 2);
        }
    }

    public void MyOnGUI()
    {
        if (Alpha > 0)
        {
            ModeManager mode = GameManager.Instance.ModeManager;
            int ModeIndex = mode.ModeIndex;
            string ModeText = mode.Mode;
            string ModeDif = mode.Difficulty;

            float w = Screen.width;
            float h = Screen.height;

            GUI.color = new Color(0, 0.7f, 0.23f, Alpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), WhitePixel);
            GUI.color = Color.white;

            float titleSize = h * 0.036f;
            GUI.color = new Color(1, 1, 1, Alpha);
            // Font size and alignment are set on the shared GUI.skin, so each label block sets its
            // own before drawing.
            GUI.skin.label.fontSize = (int)titleSize;
            GUI.skin.label.alignment = TextAnchor.UpperCenter;
            GUI.Label(new Rect(0, h * 0.008f, w, titleSize * 2), "Don't tap the black tile 3D");

            float modeSize = h * 0.100f;
            GUI.color = new Color(1, 1, 1, Alpha);
            GUI.skin.label.fontSize = (int)modeSize;
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            GUI.Label(new Rect(0, h * 0.18f, w, modeSize), ModeText);

            float difficultySize = h * 0.06f;
            GUI.color = new Color(1, 1, 1, Alpha);
            GUI.skin.label.fontSize = (int)difficultySize;
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            GUI.Label(new Rect(0, h * 0.18f + modeSize, w, difficultySize), ModeDif);

            GUI.skin.label.fontSize = (int)(h * 0.065f);
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            GUI.Label(ExitRect, "Exit");
            GUI.Label(PlayRect, "Again");

            string message = string.Empty;
            string bestText = string.Empty;

            // Mode 0 shows a time in seconds with two decimals, mode 3 a rate per second, and
            // modes 1, 2, 4 and 5 a tap count; any other index leaves both texts empty.
            if (ModeIndex == 0)
            {
                message = string.Empty + ScoreManager.CurrentTime.ToString("F2") + "\"";
                // No best time is shown until one above 0 exists; the check at the bottom hides
                // the best line in that case too.
                if (ScoreManager.BestTime > 0)
                    bestText = "Best: " + ScoreManager.BestTime.ToString("F2") + "\"";
            }
            if (ModeIndex == 1)
            {
                message = string.Empty + ScoreManager.CurrentTap;
                bestText = "Best: " + ScoreManager.BestTap;
            }
            if (ModeIndex == 2)
            {
                message = string.Empty + ScoreManager.CurrentTap;
                bestText = "Best: " + ScoreManager.BestTap;
            }
            if (ModeIndex == 3)
            {
                message = string.Empty + ScoreManager.CurrentSpeed.ToString("F2") + "/s";
                bestText = "Best: " + ScoreManager.BestSpeed.ToString("F2") + "/s";
            }
            if (ModeIndex == 4)
            {
                message = string.Empty + ScoreManager.CurrentTap;
                bestText = "Best: " + ScoreManager.BestTap;
            }
            if (ModeIndex == 5)
            {
                message = string.Empty + ScoreManager.CurrentTap;
                bestText = "Best: " + ScoreManager.BestTap;
            }

            // On a new record the best is labelled as the old one, and the result flashes between
            // black and white every 0.05 s for the first 1.5 s in the win state.
            if (ScoreManager.NewHighScore)
                bestText = "Old " + bestText;

            if (ScoreManager.NewHighScore && TimeSinceState < 1.5f)
                if (TimeSinceState % 0.1f < 0.05f)
                    GUI.color = new Color(0, 0, 0, Alpha);
                else
                    GUI.color = new Color(1, 1, 1, Alpha);
            else
                GUI.color = new Color(0, 0, 0, Alpha);

            GUI.skin.label.fontSize = (int)(h * 0.12f);
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;

            GUI.Label(new Rect(0, h * 0.36f, w, h * 0.2f), message);
            if (ModeIndex != 0 || ScoreManager.BestTime > 0)
            {
                GUI.color = new Color(0, 0, 0, Alpha);
                GUI.skin.label.fontSize = (int)(h * 0.05f);
                GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                GUI.Label(new Rect(0, h * 0.45f, w, h * 0.2f), bestText);
            }


        }
    }
}
