/*
 * Holds the current game state and owns every screen manager. Awake publishes the static Instance
 * and WhitePixel and fetches the managers from the same GameObject, and Start calls each manager's
 * MyStart. Update counts down the shared timers, then runs each manager's MyUpdate in a fixed
 * order. OnGUI draws every manager in turn. SetGS is the single transition point: entering a state
 * triggers tile resets, banner or interstitial handling, screen resets and sounds.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

	public static GameManager Instance;

	public static Rect ScreenRect;
	public Texture2D whitePixel;
	public static Texture2D WhitePixel;
	/// <summary>
	/// Set by SetGS on DEAD or WIN when an interstitial is loaded and timeSinceAds has reached 0;
	/// cleared by DeathManager when a tap shows the ad.
	/// </summary>
	public static bool GiveMeTheAds = false;

	public enum GS {MORE, MENU, GAME, DEAD, WIN, THEME}
	public static GS CurrentGS = GS.MENU;

	public GUISkin skin;
	//Managers
	public TileManager TileManager;
	public HudManager HudManager;
	public DeathManager DeathManager;
	public VictoryManager VictoryManager;
	public ModeManager ModeManager;
	public MoreHudManager MoreHudManager;
	public ThemeManager ThemeManager;
	public SoundManager SoundManager;
	/// <summary>
	/// Counted down to 0 in Update and set to 20 after each interstitial. Because it starts at 10,
	/// no interstitial is flagged in the first 10 seconds.
	/// </summary>
	public float timeSinceAds = 10;


	public static Color GetTileColor()
	{
		// Reads through the static Instance, so this is only valid after Awake has run.
		return Instance.ThemeManager.colors[Instance.ThemeManager.SelectionIndex];
	}


	public static bool InMore
	{
		get {return CurrentGS == GS.MORE;}
	}
	public static bool InMenu
	{
		get {return CurrentGS == GS.MENU;}
	}
	public static bool InGame
	{
		get {return CurrentGS == GS.GAME;}
	}
	public static bool InDead
	{
		get {return CurrentGS == GS.DEAD;}
	}
	public static bool InWin
	{
		get {return CurrentGS == GS.WIN;}
	}
	public static bool InTheme {
		get {return CurrentGS == GS.THEME;}
	}
	
	public static void SetGS(GS NewGS)
	{
		// The state is assigned before the side effects, so the In* properties already report the
		// new state while they run.
		CurrentGS = NewGS;
		if (NewGS == GS.MENU) {
			AdmobAd.Instance().HideBannerAd();
			Instance.TileManager.Reset();
		}
		if (NewGS == GS.GAME) {
			NoteManager.RandomizeSong();
			Instance.TileManager.Reset();
			// Banner handling runs only when OptionRemovedAds differs from 1337. It shows a loaded
			// banner, or else starts one load, and BannerIsLoading stops repeat load requests.
			if (global::MoreHudManager.OptionRemovedAds != 1337) {
				if (AdmobAdListener.BannerLoaded) {
					AdmobAd.Instance().ShowBannerAd();
				} else if (!AdmobAdListener.BannerIsLoading) {
					AdmobAdListener.BannerIsLoading = true;
					AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SMART_BANNER,
					                                AdmobAd.AdLayout.BOTTOM, true);
				}
			}
		}
		// DEAD and WIN share the interstitial logic: a loaded ad only sets GiveMeTheAds once
		// timeSinceAds is 0, while an unloaded one starts a single load.
		if (NewGS == GS.DEAD) {
			if (global::MoreHudManager.OptionRemovedAds != 1337) {
				if (AdmobAdListener.InterstitialLoaded) {
					if (Instance.timeSinceAds <= 0) {
						GiveMeTheAds = true;
					}
				} else if (!AdmobAdListener.InterstitialIsLoading) {
					AdmobAdListener.InterstitialIsLoading = true;
					AdmobAd.Instance().LoadInterstitialAd(true);
				}
			}

			Instance.DeathManager.Reset();
			Instance.DeathManager.Init();
			Instance.SoundManager.Play(ScoreManager.NewHighScore ? Instance.SoundManager.aHighscore : Instance.SoundManager.aDead, false, 1, 1);
		}
		if (NewGS == GS.WIN) {
			if (global::MoreHudManager.OptionRemovedAds != 1337) {
				if (AdmobAdListener.InterstitialLoaded) {
					if (Instance.timeSinceAds <= 0) {
						GiveMeTheAds = true;
					}
				} else if (!AdmobAdListener.InterstitialIsLoading) {
					AdmobAdListener.InterstitialIsLoading = true;
					AdmobAd.Instance().LoadInterstitialAd(true);
				}
			}
			
			
			Instance.VictoryManager.Reset();
			Instance.VictoryManager.Init();
			Instance.SoundManager.Play(ScoreManager.NewHighScore ? Instance.SoundManager.aHighscore : Instance.SoundManager.aDead, false, 1, 1);
		}
		// Event.current is null outside OnGUI. Inside it, Use() marks the triggering event as
		// consumed so later OnGUI handlers in the same pass ignore it.
		if (Event.current != null) {
			Event.current.Use();
		}
	}
	
	/// <summary>
	/// Coroutine to be run with StartCoroutine: it blocks input for 1 second, shows the
	/// interstitial after 0.9 seconds, and restarts the ad timer at 20.
	/// </summary>
	public IEnumerator LaunchAds ()
	{
		Util.IgnoreInputTime = 1;
		yield return new WaitForSeconds(0.9f);
		AdmobAdListener.InterstitialLoaded = false;
		AdmobAd.Instance().ShowInterstitialAd();
		Instance.timeSinceAds = 20;
	}
	
	/// <summary>
	/// Every manager is fetched with GetComponent, so each must sit on this same GameObject. Unity
	/// runs all Awake calls before any Start, so the MyStart calls can rely on Instance.
	/// </summary>
	private void Awake()
	{
		WhitePixel = whitePixel;

		ScreenRect = new Rect (0, 0, Screen.width, Screen.height);

		Instance = this; 

		TileManager = GetComponent<TileManager>();
		HudManager = GetComponent<HudManager>();
		DeathManager = GetComponent<DeathManager>();
		ModeManager = GetComponent<ModeManager>();
		VictoryManager = GetComponent<VictoryManager>();
		MoreHudManager = GetComponent<MoreHudManager>();
		ThemeManager = GetComponent<ThemeManager>();
		SoundManager = GetComponent<SoundManager>();
	}
	
	// Use this for initialization
	void Start () {
		TileManager.MyStart ();
		HudManager.MyStart ();
		DeathManager.MyStart ();
		ModeManager.MyStart ();
		VictoryManager.MyStart ();
		MoreHudManager.MyStart ();
		ThemeManager.MyStart ();
		SoundManager.MyStart ();

		GG.Login();

		SmartIAP.Instance().RestoreCompletedTransactions();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Both timers decrease by frame time and are clamped at 0.
		Util.IgnoreInputTime = Mathf.Max (0, Util.IgnoreInputTime - Time.deltaTime);
		
		timeSinceAds = Mathf.Max(0, timeSinceAds - Time.deltaTime);
		//Keep track of last gamestate so it exits if state changed
		GS LastGS = CurrentGS;
		TileManager.MyUpdate ();
		//Update Manager only in current state
		if (LastGS != CurrentGS) { return; }
		HudManager.MyUpdate ();
		if (LastGS != CurrentGS) { return; }
		DeathManager.MyUpdate ();
		if (LastGS != CurrentGS) { return; }
		ModeManager.MyUpdate ();
		if (LastGS != CurrentGS) { return; }
		VictoryManager.MyUpdate ();
		if (LastGS != CurrentGS) { return; }
		MoreHudManager.MyUpdate ();
		if (LastGS != CurrentGS) { return; }
		ThemeManager.MyUpdate();
		if (LastGS != CurrentGS) { return; }
		SoundManager.MyUpdate();
		if (LastGS != CurrentGS) { return; }
	}

	/// <summary>
	/// The skin is assigned on every GUI pass, and later calls draw over earlier ones, so
	/// SoundManager's GUI ends up on top.
	/// </summary>
	void OnGUI () {
		GUI.skin = skin;
		TileManager.MyOnGUI ();
		TileManager.MyOnGUI3D ();
		ModeManager.MyOnGUI ();
		DeathManager.MyOnGUI ();
		VictoryManager.MyOnGUI ();
		HudManager.MyOnGUI ();
		MoreHudManager.MyOnGUI ();
		ThemeManager.MyOnGUI ();
		SoundManager.MyOnGUI ();
	}

}
