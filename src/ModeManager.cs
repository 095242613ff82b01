/*
 * Turns the menu choice of mode and difficulty into TileManager settings, checks each mode's end
 * condition during play, and draws the in-game counter and progress bar. HudManager calls the
 * four-argument Init, which stores the indices and then runs Init(); ModeIndex 0 to 5 match the
 * menu order Classic, Arcade, Zen, Rush, Relay and Arcade+, and DifficultyIndex 0 to 2 the three
 * inner choices. MyUpdate and MyOnGUI then switch on the same ModeIndex and read back the
 * TileManager fields that Init set.
 */
using UnityEngine;

public class ModeManager : MonoBehaviour 
{
	public int ModeIndex;
	public int DifficultyIndex;
	public string Mode = string.Empty;
    public string Difficulty = string.Empty;

	/// <summary>
	/// Only the chosen mode's fields are written; a DifficultyIndex outside 0 to 2 leaves the
	/// difficulty-specific field unchanged.
	/// </summary>
	public void Init()
	{
		TileManager tileManager = GameManager.Instance.TileManager;

		// Classic
		if(ModeIndex == 0)
		{
		    tileManager.s_Snap = true;
            // Speed is proportional to screen height, so tiles cross the screen in the same time
            // at any resolution.
            tileManager.s_Speed = tileManager.s_MaxSpeed = Screen.height * 1.65f;
			// Tile counts 25, 50 and 100, the last for the Pro choice.
			if(DifficultyIndex == 0)
				tileManager.s_MaxSpawn = 25;
			else if(DifficultyIndex == 1)
				tileManager.s_MaxSpawn = 50;
			else if(DifficultyIndex == 2)
				tileManager.s_MaxSpawn = 100;
		}
		// Arcade
		else if(ModeIndex == 1)
		{
			tileManager.s_Snap = false;
			
			if(DifficultyIndex == 0)
				tileManager.s_Speed = tileManager.s_MaxSpeed = Screen.height * 0.75f;
			else if(DifficultyIndex == 1)
				tileManager.s_Speed = tileManager.s_MaxSpeed = Screen.height * 1f;
			else if(DifficultyIndex == 2)
				tileManager.s_Speed = tileManager.s_MaxSpeed = Screen.height * 1.5f;
		}
		// Zen
		else if(ModeIndex == 2)
		{
		    tileManager.s_Snap = true;
            tileManager.s_Speed = tileManager.s_MaxSpeed = Screen.height * 1.65f;
			// Time limits 15, 30 and 60, the last for the Pro choice.
			if(DifficultyIndex == 0)
				tileManager.s_TimeLimit = 15;
			else if(DifficultyIndex == 1)
				tileManager.s_TimeLimit = 30;
			else if(DifficultyIndex == 2)
				tileManager.s_TimeLimit = 60;			
		}
		// Rush
		else if(ModeIndex == 3)
		{
			tileManager.s_Snap = false;
			
			if(DifficultyIndex == 0)
				tileManager.s_RushSpeed = 2.5f;
			else if(DifficultyIndex == 1)
				tileManager.s_RushSpeed = 3.2f;
			else if(DifficultyIndex == 2)
				tileManager.s_RushSpeed = 4.0f;

			// Derives TileManager's speed from the base rush speed just set.
			tileManager.CalculateRushSpeed();
		}
		// Relay
		else if(ModeIndex == 4)
		{
			tileManager.s_Snap = true;
            tileManager.s_Speed = tileManager.s_MaxSpeed = Screen.height * 1.65f;
			// Each leg needs 50 taps; the starting time and the refill per leg are both 8, 10 or
			// 12.
			tileManager.s_Relay_TapRemaining = 50;
			
			if(DifficultyIndex == 0)
				tileManager.s_Relay_RemainingTime = tileManager.s_Relay_TimeIncrease = 8;
			else if(DifficultyIndex == 1)
				tileManager.s_Relay_RemainingTime = tileManager.s_Relay_TimeIncrease = 10;
			else if(DifficultyIndex == 2)
				tileManager.s_Relay_RemainingTime = tileManager.s_Relay_TimeIncrease = 12;
		}
        // Arcade+
        else if(ModeIndex == 5)
        {
            tileManager.s_Snap = false;
            tileManager.s_Speed = tileManager.s_MaxSpeed = Screen.height * 0.88f;

            // Each difficulty turns on exactly one special effect.
            if(DifficultyIndex == 0) 
                tileManager.IsBomb = true;
            else if(DifficultyIndex == 1)
                tileManager.IsLighting = true;
            else if(DifficultyIndex == 2)
                tileManager.IsDouble = true;
        }
	}
	
	public void Init(string _Mode, string _Difficulty, int _ModeIndex, int _DifficultyIndex)
	{
		Mode = _Mode;
		Difficulty = _Difficulty;
		ModeIndex = _ModeIndex;
		DifficultyIndex = _DifficultyIndex;
		
		Init();
	}
	
	public void MyStart()
	{
	}
	
	public void MyUpdate()
	{
		if (GameManager.CurrentGS != GameManager.GS.GAME)
			return;
		
		TileManager tileManager = GameManager.Instance.TileManager;

		switch(ModeIndex)
		{
		case 0:
			// Classic wins once every tile has spawned and all of them are tapped.
			if(tileManager.s_CurrentSpawn == tileManager.s_MaxSpawn && tileManager.AllTapped)
				GameManager.SetGS(GameManager.GS.WIN);
			break;
		case 1:
			break;
		case 2:
			if(tileManager.s_CurrentTime > tileManager.s_TimeLimit)
				GameManager.SetGS(GameManager.GS.WIN);
			break;
		case 3:
			// Rush speeds up only after the first tap, e.g. difficulty 1 from 3.2 reaches about
			// 3.5 after six seconds (0.05 × 6).
			if(tileManager.s_TapCount > 0)
			{

				if(DifficultyIndex == 0) 
					tileManager.s_RushSpeed += 0.04f * Time.deltaTime;
				else if(DifficultyIndex == 1)
					tileManager.s_RushSpeed += 0.05f * Time.deltaTime;
				else if(DifficultyIndex == 2)
					tileManager.s_RushSpeed += 0.06f * Time.deltaTime;

				tileManager.CalculateRushSpeed();
			}
			break;
		case 4:
			// The relay clock only runs after the first tap; finishing a leg's taps restores 50
			// taps and refills the time, and running out clamps the time to 0 and ends the game.
			if(tileManager.s_TapCount > 0) 
				tileManager.s_Relay_RemainingTime -= Time.deltaTime;
			
			if(tileManager.s_Relay_TapRemaining <= 0)
			{
				tileManager.s_Relay_TapRemaining = 50;
				tileManager.s_Relay_RemainingTime = tileManager.s_Relay_TimeIncrease;
			}
			
			if(tileManager.s_Relay_RemainingTime <= 0)
			{
				tileManager.s_Relay_RemainingTime = 0;
				
				GameManager.SetGS(GameManager.GS.DEAD);
			}
			
			break;
		case 5:
			break;
		}
	}

	string FormatedTime(float time)
	{
		// Pads to two integer digits, e.g. 7.5 gives "07.50".
		return (time < 10 ? "0" : "") + time.ToString("F2");
	}
	
	public void MyOnGUI()
	{
		// The counter stays visible on the death screen as well as during play.
		if (!GameManager.InGame && !GameManager.InDead)
			return;
		
		TileManager tileManager = GameManager.Instance.TileManager;

		float height = Screen.height * 0.040f;
		string text = string.Empty;
		switch(ModeIndex)
		{
		case 0:
			// Classic shows elapsed time, Rush the current speed, Relay the time left, and the
			// other modes the tap count padded to two digits.
			text = tileManager.s_CurrentTime.ToString("F2") + "\"";
			break;
		case 1:
			text = (tileManager.s_TapCount < 10 ? "0" : string.Empty) + tileManager.s_TapCount;
			break;
		case 2:
			text = (tileManager.s_TapCount < 10 ? "0" : string.Empty) + tileManager.s_TapCount;
			break;
		case 3:
			text = tileManager.s_RushSpeed.ToString("F2") + "/s";
			break;
		case 4:
			text = tileManager.s_Relay_RemainingTime.ToString("F2") + "\"";
			break;
		case 5:
			text = (tileManager.s_TapCount < 10 ? "0" : string.Empty) + tileManager.s_TapCount;
			break;
		}
		
		// Only Classic, Zen and Relay have a progress bar.
		if(ModeIndex == 0)
		{
			DrawProgress(tileManager.TappedRatio);
		}
		else if(ModeIndex == 2)
		{
			DrawProgress(tileManager.TimeRemainingRatio);
		}
		else if(ModeIndex == 4)
		{
			DrawProgress(tileManager.RelayTappedRatio);
		}
		
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.skin.label.fontSize = (int)(height * 2f);
		Rect rect = new Rect(0, Screen.height * 0.02f, Screen.width, height * 2.2f);
		GUI.color = Color.black;
		// A black copy shifted by OffsetRect is drawn first, giving the yellow text a drop shadow.
		GUI.Label(OffsetRect(rect), text);
		GUI.color = Color.yellow;
		GUI.Label(rect, text);
		
		// Labels the first target with START until the first tap.
		if(tileManager.s_TapCount == 0 && tileManager.TilesCount > 0)
		{
			GUI.color = Color.black;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.skin.label.fontSize = (int)(height);
			Rect startRect = tileManager.FirstTargetRect;
			startRect.x -= Screen.height * 0.005f; // Circle font offset
			GUI.Label(startRect, "START");
		}
	}
	
	Rect OffsetRect(Rect rect)
	{
		// Shadow shift of 0.6% of screen height on both axes, e.g. about 6.5 pixels at 1080 tall.
		float offset = Screen.height * (0.012f / 2f);
		
		rect.x += offset;
		rect.y += offset;
		
		return rect;
	}
	
	void DrawProgress(float ratio)
	{
		GUI.color = Color.black;
		float border = Screen.height * (0.003f * 2f);
		// With an empty bar the border is dropped so no black strip shows.
		if(ratio <= 0) border = 0;
		GUI.DrawTexture(new Rect(-border, -border, Screen.width * ratio + border * 2f, Screen.height * 0.02f + border * 2f), GameManager.Instance.TileManager.WhitePixel);
		// The bar shifts from red to green: ratio 0 has red only, 0.5 equal red and green, 1 green
		// only.
		GUI.color = new Color(2 - ratio * 2, ratio * 2, 0, 1);
		GUI.DrawTexture(new Rect(0, 0, Screen.width * ratio, Screen.height * 0.02f), GameManager.Instance.TileManager.WhitePixel);
	}
}
