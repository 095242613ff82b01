/*
 * Runs the falling four-column board: rows of four tiles share one flat list, scroll down each
 * frame and are mirrored onto a pool of 3D cubes. MyStart must run first, since it caches the
 * sound manager and builds the opening rows through Reset. After that, each MyUpdate moves the
 * rows, reads taps, checks for a miss, spawns a row whenever the scroll passes one row height and
 * recolors the cubes. The public s_ fields hold mode settings and progress that Reset clears, and
 * a game ends through GameManager.SetGS.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// This script manages the little squares and how tapping them comes to fruition.
public class TileManager : MonoBehaviour
{
    #region Properties
    /// <summary>
    /// A row is a quarter of the screen height and XStep a quarter of its width, so the board has
    /// four columns; rects use pixels with y growing downward.
    /// </summary>
    private float YStep
    {
        get { return Screen.height * 0.25f; }
    }
    private float XStep
    {
        get { return Screen.width * 0.25f; }
    }
    private float GridWidth
    {
        get { return Screen.height * 0.005f; }
    }
	
    public int TilesCount
    {
        get { return tiles.Count; }
    }
    public bool AllTapped
    {
        get
        {
            for (int i = 0; i < tiles.Count; i++)
                if (tiles[i].IsTarget && !tiles[i].IsTap)
                    return false;
            return true;
        }
    }
    
    /// <summary>
    /// Measured against 50 relay taps: with 30 still remaining this gives (50 - 30) / 50 = 0.4.
    /// </summary>
    public float RelayTappedRatio
    {
        get { return (50 - s_Relay_TapRemaining) / 50f; }
    }
    
    public float TimeRemainingRatio
    {
		get { return (s_TimeLimit - s_CurrentTime) / s_TimeLimit; }
	}
    
    /// <summary>
    /// The cast avoids integer division, so 10 taps out of 50 spawns gives 0.2; while s_MaxSpawn is
    /// -1 the result is negative.
    /// </summary>
    public float TappedRatio
    {
		get { return (float)s_TapCount / s_MaxSpawn; }
	}
    
    /// <summary>
    /// The list runs from the bottom row upward, so this is the lowest untapped target, or a zero
    /// rect when none is left.
    /// </summary>
    public Rect FirstTargetRect
    {
        get
        {
            for (int i = 0; i < tiles.Count; i++)
                if (tiles[i].IsTarget && !tiles[i].IsTap)
                	return tiles[i].rect;
            return new Rect(0, 0, 0, 0);
        }
    }
    #endregion
    
    public bool IsDouble = false;
    public bool IsLighting = false;
    public bool IsBomb = false;

    private int BombCD = 12;
    private int DoubleCD = 12;
    private int LightningCD = 12;

    private bool CastingLightning = false;
    private bool PlayedLightningSound;
    public float LightningChargeTime = 0;
    
    /// <summary>
    /// True after a tap on a wrong tile and false after a missed target; MyUpdate picks the death
    /// rebound from it.
    /// </summary>
    public bool IsTapDeath = false;


    public void Reset()
    {
        IsDouble = false;
        IsLighting = false;
        IsBomb = false;

        // Integer Random.Range excludes its maximum, so the first double row comes after 3 to 9
        // rows and the first bomb row after 5 to 9.
        DoubleCD = UnityEngine.Random.Range(3, 10);
        LightningCD = 10;
        CastingLightning = false;
        LightningChargeTime = 0;
        BombCD = UnityEngine.Random.Range(5, 10);

        s_Speed = s_MaxSpeed = 1.0f;
        s_Snap = false;
        s_MaxSpawn = -1;
        s_TimeLimit = -1;
        s_CurrentTime = 0f;
        s_CurrentSpawn = 0;

        s_RushSpeed = 0;
        s_TapCount = 0;
        s_Relay_TapRemaining = 0;
        s_Relay_RemainingTime = 0f;
        s_Relay_TimeIncrease = 0;

        s_HasDouble = false;
        YOffset = 0;

        WaitForInput = true;

        BadTapIndex = -1;

        tiles.Clear();

        // Builds rows at -1, 0, 1 and 2 row heights, then reverses the list so the bottom row
        // comes first, as the i / 4 row numbering in HandleInput and the snap ranges in MyUpdate
        // expect; columns inside a row flip too, which is harmless because each tile keeps its own
        // rect.
        for (int i = -1; i < 3; i++)
            SpawnNewTile(i * YStep);

        tiles.Reverse();
    }

    public void MyStart()
    {
        sm = GameManager.Instance.SoundManager;
        Application.targetFrameRate = 60;

        Reset();
    }
    
    public void CalculateRushSpeed()
    {
        // s_Speed is in pixels per second, so an s_RushSpeed of 2 moves the board 2 × 0.35 = 0.7
        // screen heights per second.
        s_Speed = s_RushSpeed * Screen.height * 0.35f;
    }

    public Texture2D WhitePixel;
    public GameObject cubePrefab;
    float YOffset = 0;
    List<GameObject> cubes = new List<GameObject>();
    float DeathReboundSpeed = 9;
    bool WaitForInput = true;
    SoundManager sm;
    List<Tile> tiles = new List<Tile>();
    int BadTapIndex = -1;


    public float s_Speed = 1.0f;
    public float s_MaxSpeed = 1.0f;
    public int s_MaxSpawn = -1;
    public int s_TimeLimit = -1;
    public bool s_Snap = false;
    public float s_CurrentTime = 0f;
    public int s_CurrentSpawn = 0;

    public float s_RushSpeed = 0;
    public int s_TapCount = 0;
    public int s_Relay_TapRemaining = 0;
    public float s_Relay_RemainingTime = 0f;
    public int s_Relay_TimeIncrease = 0;

    public bool s_HasDouble = false;

    public void MyUpdate()
    {
        if (CastingLightning)
        {
            // Charge rises 1.25 per second, so the sound plays after 0.8 s and casting stops after
            // 1.6 s.
            LightningChargeTime += Time.deltaTime * 1.25f;
            if (!PlayedLightningSound && LightningChargeTime > 1)
            {
                sm.Play(sm.aLightning, true);
                PlayedLightningSound = true;
            }
            if (LightningChargeTime > 2)
                CastingLightning = false;
        }

        // Outside snap mode and after the first tap, speed climbs by 1% of the screen height per
        // second until it reaches 1.5 times s_MaxSpeed.
        if (!s_Snap)
            if (s_TapCount > 0 && s_Speed < s_MaxSpeed * 1.5f)
                s_Speed += 0.01f * Time.deltaTime * Screen.height;

        // Move tiles down ..
        float YMove = Time.deltaTime * s_Speed;

        // Track Time
        if (s_TapCount > 0 && GameManager.InGame)
        {
            s_CurrentTime += Time.deltaTime;
        }

        // .. move a set amount if you ded
        if (GameManager.InDead)
        	YMove = ((IsTapDeath ? 0 : (-YStep)) - YOffset) * Time.deltaTime * DeathReboundSpeed;

        // .. don't move if waiting for input
        if (WaitForInput)
            YMove = 0f;

        // Don't move in menu
        if (GameManager.InMenu)
            YMove = 0f;
        
        // While dead, the move eases YOffset toward 0 after a wrong tap or toward -YStep after a
        // miss, closing deltaTime × 9 of the gap each frame, about 15% at 60 fps; the wait and
        // menu checks above override it.
        YOffset += YMove;
        for (int i = 0; i < tiles.Count; i++)
            tiles[i].rect.y += YMove;

        HandleInput();
        CheckDeath();

        // After a full row height the leftover offset is kept and the new row spawns at YOffset -
        // YStep, flush above the current top row.
        if (YOffset > YStep)
        {
            YOffset -= YStep;

            if (s_Snap)
            {
                // Snap mode checks list indices 4 to 7 while only Reset's 16 tiles exist and 8 to
                // 11 otherwise; an untapped target there pulls every tile back by the leftover
                // offset, aligning rows to the grid, and halts scrolling until the next correct
                // tap.
                int snapRange_A = (tiles.Count == 16) ? 4 : 8;
                int snapRange_B = (tiles.Count == 16) ? 8 : 12;

                if (tiles.Count >= snapRange_B)
                {
                    for (int i = snapRange_A; i < snapRange_B; i++)
                    {
                        if (tiles[i].IsTarget && !tiles[i].IsTap)
                        {

                            for (int j = 0; j < tiles.Count; j++)
                                tiles[j].rect.y -= YOffset;

                            YOffset = 0;
                            WaitForInput = true;

                            break;
                        }
                    }
                }
            }

            SpawnNewTile(YOffset - YStep);
        }

        // Animations
        for (int i = 0; i < tiles.Count; i++)
        {
            // Tiles shrunk by a tap grow back at 1.5 per second, so from 0.8 they reach full size
            // in about 0.13 s.
            if (tiles[i].Scale < 1.0f)
            {
                tiles[i].Scale = Mathf.Min(1.0f, tiles[i].Scale + Time.deltaTime * 1.5f);
            }
        }

        Update3DCubes();
    }
    
    /// <summary>
    /// Flips y back to Unity's bottom-left screen origin and intersects the camera ray with a plane
    /// facing the camera 10 units ahead, so every tile lands on one flat sheet.
    /// </summary>
    private Vector3 Screen2ToWorld3(Vector2 pt)
    {
        float dist = 10;

        Transform camT = Camera.main.transform;
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(pt.x, Screen.height - pt.y, 0));
        float dir = 0;
        new Plane(-camT.forward, camT.position + camT.forward * dist).Raycast(ray, out dir);
        Vector3 position = ray.GetPoint(dir);

        return position;
    }

    private Vector3 Screen2ToWorld3Wheel(Vector2 pt)
    {
        float dist = 10;

        Ray ray = Camera.main.ScreenPointToRay(new Vector3(pt.x, Screen.height - pt.y, 0));
        Vector3 position = ray.GetPoint(dist);

        return position;
    }

    private void Update3DCubes()
    {
        if (tiles.Count == 0)
            return;

        while (cubes.Count < tiles.Count)
            cubes.Add(Instantiate(cubePrefab) as GameObject);

        Vector3 pos = new Vector3(0, 10, 0);
        for (int i = 0; i < cubes.Count; i++)
            cubes[i].transform.position = pos; // Move those starting cubes out of the way

        // All tiles share one size, so the scale comes from projecting the first tile's corners;
        // depth is fixed at 0.5 and width and height each lose 8% of the height to leave gaps
        // between cubes.
        Vector3 worldMin = Screen2ToWorld3(tiles[0].rect.min);
        Vector3 worldMax = Screen2ToWorld3(tiles[0].rect.max);
        Vector3 scale = worldMax - worldMin;
        scale.x = Mathf.Abs(scale.x);
        scale.y = Mathf.Abs(scale.y);
        scale.z = Mathf.Abs(scale.z);
        scale.z = 0.5f;

        float shrinkZoom = scale.y * 0.08f;
        scale.x -= shrinkZoom;
        scale.y -= shrinkZoom;

        Color TileColor = GameManager.GetTileColor();
        Color TappedColor = TileColor * 0.35f;
        Color UnseenTile = new Color(0.07f, 0.07f, 0.12f, 1);

        for (int i = 0; i < tiles.Count; i++)
        {
            cubes[i].transform.position = Screen2ToWorld3(tiles[i].rect.center);
            cubes[i].transform.localScale = scale * tiles[i].Scale;

            Color color = TileColor;
            Tile tile = tiles[i];

            if (tile.IsTarget)
                color = tile.IsTap ? TappedColor : TileColor;
            else if (tile.IsBomb)
                color = Color.red;
            else
                color = UnseenTile;

            if (!tile.IsTarget && !tile.IsBomb)
                color = UnseenTile;

            cubes[i].gameObject.renderer.material.color = color;
        }

        if (BadTapIndex != -1)
        {
            // The wrongly tapped tile alternates between near-black and red, each shown for 0.1 s.
            Color flash = Time.timeSinceLevelLoad % 0.2f < 0.1f ? UnseenTile : new Color(0.8f, 0, 0, 1f);
            cubes[BadTapIndex].gameObject.renderer.material.color = flash;
        }
    }

    class Tile { public Rect rect; public bool IsTap; public bool IsTarget; public bool IsBomb; public float Scale = 1f; }

    public void MyOnGUI()
    {
    }

    public void MyOnGUI3D()
    {
    }

    void HandleInput()
    {
        if (!GameManager.InGame)
            return;

        if (tiles.Count > 0)
        {
            List<Vector3> touches = Util.GetTouchDownPositions();
            foreach (Vector3 touch in touches)
            {
                // Rows are counted from the bottom of the list, four tiles each, so WhichRow is
                // the lowest row with an untapped target, or -1 when none is left.
                int WhichRow = -1;
                for (int i = 0; i < tiles.Count; i++)
                    if (WhichRow == -1 && tiles[i].IsTarget && !tiles[i].IsTap)
                        WhichRow = i / 4;

                bool HitTarget = false;
                for (int y = 0; y * 4 < tiles.Count; y++)
                {
                    for (int x = 0; x < 4; x++)
                    {
                        int tileIndex = y * 4 + x;
                        if (tiles[tileIndex].IsTarget)
                        {
                            Rect hitBox = tiles[tileIndex].rect;

                            if (y == WhichRow && !tiles[tileIndex].IsTap)
                            {
                                // Untapped targets in that row get a larger hit box, 5% of a
                                // column wider on each side and 40% of a row taller above and
                                // below, so a slightly off touch still scores.
                                hitBox.x -= XStep * 0.05f;
                                hitBox.y -= YStep * 0.4f;
                                hitBox.width += XStep * 0.1f;
                                hitBox.height += YStep * 0.8f;
                            }

                            if (hitBox.Contains(touch))
                            {
                                // Touches on targets in other rows score nothing but still count
                                // as hits, so they never end the game.
                                if (y == WhichRow)
                                {
                                    s_TapCount++;
                                    s_Relay_TapRemaining--;

                                    tiles[tileIndex].IsTap = true;

                                    if (MoreHudManager.HasTapAnimation)
                                        tiles[tileIndex].Scale = 0.8f;

                                    NoteManager.Tap();
                                    sm.Play(sm.aMicroWaveBeep, false);

                                    WaitForInput = false;
                                }
                                HitTarget = true;
                            }
                        }
                    }
                }

                // Fail condition
                if (!HitTarget)
                {
                    // Without a target hit, only an untapped non-target tile under the touch ends
                    // the game, bombs included; a touch on no tile does nothing.
                    for (int i = 0; i < tiles.Count; i++)
                    {
                        if (!tiles[i].IsTarget && !tiles[i].IsTap && tiles[i].rect.Contains(touch))
                        {
                            tiles[i].IsTap = true;

                            WaitForInput = false;
                            IsTapDeath = true;
                            BadTapIndex = i;

                            GameManager.SetGS(GameManager.GS.DEAD);
                        }
                    }
                }
            }
        }
    }

    void CheckDeath()
    {
        if (GameManager.InDead)
            return;

        // Death Condition
        for (int i = 0; i < tiles.Count; i++)
        {
            if (tiles[i].rect.y > Screen.height)
            {
                if (tiles[i].IsTarget && !tiles[i].IsTap)
                {
                    IsTapDeath = false;
                    GameManager.SetGS(GameManager.GS.DEAD);
                    return;
                }
            }
        }

        if (!GameManager.InDead)
        {
            for (int i = 0; i < tiles.Count; i++)
            {
                // Tiles are dropped once their top is more than a row below the screen; stepping i
                // back after RemoveAt keeps the next tile from being skipped.
                if (tiles[i].rect.y > Screen.height + YStep)
                {
                    tiles.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    void SpawnNewTile(float yPos)
    {
        int Spawn_A = UnityEngine.Random.Range(0, 4);

        // Handle limited spawn count
        if (s_MaxSpawn != -1 && s_CurrentSpawn >= s_MaxSpawn)
            Spawn_A = -1;

        int Spawn_B = -1;

        // A second target only fits while the spawn limit leaves room for two.
        if (IsDouble && (s_MaxSpawn == -1 || s_CurrentSpawn + 2 <= s_MaxSpawn))
        if (--DoubleCD <= 0)
        {
            // Adding 1 to 3 modulo 4 always picks a column other than Spawn_A: with Spawn_A 3 and
            // an offset of 2 the second target goes in column 1.
            Spawn_B = (Spawn_A + UnityEngine.Random.Range(1, 4)) % 4;

            DoubleCD = UnityEngine.Random.Range(3, 13);
        }

        bool bomb_all = false;
        if (IsBomb)
            if (--BombCD <= 0)
            {
                // On a bomb row the chosen columns hold bombs instead of targets, and the row is
                // not counted in s_CurrentSpawn.
                bomb_all = true;
                BombCD = UnityEngine.Random.Range(3, 13);
            }

        if (IsLighting)
        {
            if (--LightningCD <= 0)
            {
                CastingLightning = true;
                LightningChargeTime = 0;
                PlayedLightningSound = false;
                LightningCD = 20;
            }
        }

        for (int i = 0; i < 4; i++)
        {
            Tile tile = new Tile();
            tile.rect = new Rect(i * XStep, yPos, XStep, YStep);
            tile.IsTap = false;
            tile.IsTarget = false;
            tiles.Add(tile);

            if (Spawn_A == i || Spawn_B == i)
            {
                if (bomb_all)
                    tile.IsBomb = true;
                else
                    tile.IsTarget = true;
            }
        }

        if (!bomb_all)
        {
            if (Spawn_A != -1)
            s_CurrentSpawn++;

            if (Spawn_B != -1)
            s_CurrentSpawn++;
        }

    }
}
