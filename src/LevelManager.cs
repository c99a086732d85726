/*
 * Keeps the game's level flow in static state shared by callers across the game: which level is
 * current, whether a load is in progress and whether play is live. Loading takes several calls in
 * a fixed order. LoadLevel records the requested level and shows the loading screen,
 * continueLoading instantiates the "lev_" prefab, RegisterLevelDidLoad spawns the plane, and once
 * RegisterBikeDidLoad has also run, LoadingComplete starts play. LevelComplete and LevelCrash end
 * play, record results in PlayerPrefs and show the result screens. ClearLevel resets every
 * subsystem before each load.
 */
using System;
using UnityEngine;


/** 
 * @brief Controls progress through levels.
 * @warning Let the player just for heavens sake
 * progress through levels! Stop removing functionality!
 * Let the player easily select any level to play when
 * unlocked! Dummies!
 */
public class LevelManager : MonoBehaviour {
	public static void checkInterstitial() {
		retryCount++;
		AdHandler.showInterstitialIfReady();
	}
	
	/// <summary>
	/// Sets the static instance that other code reaches through self; until a LevelManager has
	/// woken, self is null.
	/// </summary>
	private void Awake() {
		self = this;
	}
	
	public static int currentWorld = 0;
	public static int currentLevelID = -1;
	public static int levelCache = -1;
	private static int retryCount = 0;
	
	public static LevelManager self;
	public static bool playing = false;
	public static bool loading = false;
	public static bool has_selected_one_level = false;
	public static bool showTutorialBits = false;
	
	static bool level_has_loaded = false;
	static bool bike_has_loaded = false;
	
	static GameObject bikeInstance;
	static GameObject levelInstance;
	
	#region numPlays
	private static int _numplays_cache = -1;
	
	/// <summary>
	/// True only while a scene object exists, the vehicle select screen is closed, play is live, no
	/// load is pending and at least one level has been chosen since start.
	/// </summary>
	public static bool playerInGame {
		get {
			if(DeleteTestStuff.current == null) return false;
			if(Moo_VSelect.isShowing == true) return false;
			if(playing == false) return false;
			if(loading == true) return false;
			if(has_selected_one_level == false) return false;
			return true;
		}
	}
	
	public static bool playerInGarage {
		get {
			return Moo_VSelect.isShowing;
		}
	}
	
	/// <summary>
	/// Reads the stored count lazily and caches it; -1 means the cache has not been read yet.
	/// </summary>
	public static int numPlays {
		get {
			if(_numplays_cache == -1) {
				_numplays_cache = PlayerPrefs.GetInt("numPlays", 0);
			}
			return _numplays_cache;
		}
		// The assigned value is ignored, so any assignment adds exactly one to the stored count.
		// Clearing the cache first makes the getter reload from PlayerPrefs, so for a stored count
		// of 5, numPlays++ writes 6. The cache is cleared again so the next read picks up the new
		// value.
		set {
			_numplays_cache = -1;
			PlayerPrefs.SetInt("numPlays", numPlays + 1);
			_numplays_cache = -1;
			PlayerPrefs.Save();
		}
	}
	#endregion
	
	public static void doNextLevelAndInvokeRateScreen() {
		if(DeleteTestStuff.current != null) {
			ClearLevel();
		}

		Moo_LevelSelectSimple.forceSandbox(false, false);
	}
	
	public static void restartLevel() {
		// The ID is read before LoadLevel clears the level, so the same level is requested again.
		GoogleAnalytics.Instance.LogEvent("Restarting Level: " + currentLevelID);
		checkInterstitial();
		MooHud.hideEverything();
		LoadLevel(currentLevelID);
	}
	
	public void FixedUpdate() {
		if(Persistent.inEditor && Input.GetKeyDown(KeyCode.C)) {
			LevelComplete();
		}
		
		if(playerInGame) {
			// Counts fixed steps of live play; LoadingComplete resets it to zero.
			framesSinceLoading ++;
		}
	}
	
	public static void loadFromBrief() {
		ClearLevel();
		LoadLevel(briefCache);
	}
	
	public static int briefCache = -1;
	
	/// <summary>
	/// Stores the level so that loadFromBrief can load it once the brief screen is confirmed.
	/// </summary>
	public static void ShowBrief(int inLevel, bool backButtonReturnsToMenu = false) {
		briefCache = inLevel;
		Moo_Brief.show(backButtonReturnsToMenu);
	}
	
	static int lastRequestedLevel = -1;
	public static void LoadLevel(int inLevel) {
		ClearLevel();
		
		// The tutorial flag is raised only when a level different from the last request is asked
		// for, so retrying the same level keeps its earlier value.
		if(inLevel != lastRequestedLevel) {
			lastRequestedLevel = inLevel;
			showTutorialBits = true;
		}
		
		// Any level above 0 that has already been passed skips the tutorial. Level 0 is never
		// suppressed this way.
		if(inLevel > 0 && PlayerPrefs.GetInt("level_passed_" + inLevel, 0) > 0) {
			showTutorialBits = false;
		}
		
		GoogleAnalytics.Instance.LogEvent("Loading Level: " + inLevel);
		has_selected_one_level = true;
		Moo_LoadingScreen.show();
		// The level object itself is not created here; continueLoading does that later from
		// levelCache.
		loading = true;
		levelCache = inLevel;
		
		LoopScript.reset();
		
		MooManager.hideAllMenus();
		Moo_LoadingScreen.show();
	}
	
	public static void continueLoading() {
		continueLoadingLevel(levelCache);
	}
	
	private static void continueLoadingLevel(int inLevel) {
		// ClearLevel resets currentLevelID to -1, so the check below instantiates the prefab for
		// any level other than -1.
		ClearLevel();
		levelCache = -1;
		
		if(currentLevelID != inLevel) {
			string path = "lev_" + inLevel;

			levelInstance = (GameObject)Instantiate(Resources.Load(path, typeof(GameObject)));
		}
		
		currentLevelID = inLevel;
	}
	
	public static void RegisterLevelDidLoad() {
		level_has_loaded = true;
		// Needs levelInstance from continueLoadingLevel, so this must be called after it.
		AirportManager.findPoints(levelInstance.transform);
		
		bikeInstance = (GameObject)Instantiate(Resources.Load("planeglobal", typeof(GameObject)));
		bikeInstance.GetComponent<Motorcycle_Controller>().warmStart();
	}
	
	/// <summary>
	/// Play starts only when both the level flag and the plane flag are set. ClearLevel resets both
	/// flags before each load.
	/// </summary>
	public static void RegisterBikeDidLoad() {
		bike_has_loaded = true;
		if(bike_has_loaded == true && level_has_loaded == true) {
			LoadingComplete();
		}
	}
	
	private static void LoadingComplete() {
		MooManager.hideAllMenus();
		MooHud.hideEverything();
		MooHud.showGameStuff();
		
		CameraFollow2D.self.menumode = false;
		
		Persistent.toastTimer = 1;
		
		numPlays++;
		GoogleAnalytics.Instance.LogEvent("Total Levels Loaded: " + numPlays);
		
		// Spawns the landing and pickup triggers at the end and mid points found in
		// RegisterLevelDidLoad, copying each point's position and facing.
		if(AirportManager.currentEndPoint != null) {
			GameObject temp = (GameObject)GameObject.Instantiate(Resources.Load("trig_landing", typeof(GameObject)));
			temp.transform.position = AirportManager.currentEndPoint.gameObject.transform.position;
			temp.transform.forward = AirportManager.currentEndPoint.gameObject.transform.forward;
		}
		
		if(AirportManager.currentMidPoint != null) {
			GameObject temp = (GameObject)GameObject.Instantiate(Resources.Load("trig_pickup", typeof(GameObject)));
			temp.transform.position = AirportManager.currentMidPoint.gameObject.transform.position;
			temp.transform.forward = AirportManager.currentMidPoint.gameObject.transform.forward;
		}
		
		playing = true;
		loading = false;
		framesSinceLoading = 0;
		
		BoatScript.cleanup();
		
		// Mission start markers are shown only in freeplay, level 40 by default, and hidden in
		// every other level.
		if(isFreeplay) {
			MissionStarter.showRegularMissions();
		} else {
			MissionStarter.hideRegularMissions();
		}
	}
	
	public static bool isFreeplay {
		get {
			return currentLevelID == freeplayID;
		}
	}
	
	public static bool isDriving {
		get {
			return currentLevelID == 41;
		}
	}

    public static bool isTutorial
    {
        get
        {
            return currentLevelID == 0;
        }
    }

    static float lastAdHideTime = 0;
	
	static public int freeplayID = 40;
	
	public static int framesSinceLoading = 0;
	
	public static void LevelComplete() {
		playing = false;
		Motorcycle_Controller.setFinished();
		PlayerPrefs.SetInt("level_passed_" + currentLevelID, 1);
		PlayerPrefs.Save();

        if (isDriving) {
            GoogleAnalytics.Instance.LogEvent("Level Passed: Driving");
    } else if (isFreeplay) {
			GoogleAnalytics.Instance.LogEvent("Level Passed: Freeplay");
	} else {
			// Raises levelMax only when the stored maximum is no higher than this level and is not
			// 44. For example, with a stored 5, passing level 7 stores 7, while passing level 3
			// leaves it at 5.
			if(PlayerPrefs.GetInt("levelMax", 0) <= currentLevelID && PlayerPrefs.GetInt("levelMax") != 44) {
				PlayerPrefs.SetInt("levelMax", currentLevelID);
			}
			
			GoogleAnalytics.Instance.LogEvent("Level Passed: " + currentLevelID);
		}

        MooHud.hideEverything();
        Moo_LevelPassed.show();
    }
	
	public static void LevelCrash() {
		// The flag tells the scene to move the player back when freeplay is entered again after
		// this crash.
		if(isFreeplay == true) {
			DeleteTestStuff.resetPositionWhenReturningToFreeplay = true;
		}
		
		playing = false;
		Motorcycle_Controller.setCrashed();
		
		// A too-close reason is shown as a plain crash.
		if(Persistent.crash_reason == Persistent.CRASH_REASON_TOOCLOSE) {
			Persistent.crash_reason = Persistent.CRASH_REASON_CRASH;
		}
		
		SoundHandler.playClip(SoundHandler.self.clip_crash, true);
		SoundHandler.playClip(SoundHandler.self.clip_crash_2, true);
        Moo_LevelFailed.show();
        if (isDriving) {
            GoogleAnalytics.Instance.LogEvent("Level Failed: Driving");
        } else if(isFreeplay) {
			GoogleAnalytics.Instance.LogEvent("Level Failed: Freeplay");
		} else {
			GoogleAnalytics.Instance.LogEvent("Level Failed: " + currentLevelID);
		}
		
        MooHud.hideEverything();
	}
	
	public static void ClearLevel(bool reloadingSameLevel = false) {
		LevelScript.clearMe();
		
		Game_Passenger.cleanUp();
		Game_Hoopy.cleanup();
		Game_Missile.cleanup();
		Game_Tutorial.cleanup();
		Game_Seaplane.cleanUp();
		Game_Grabbing.cleanUp();
		Game_Magnet.cleanUp();
		Game_Nudge.cleanup();
        Game_Drive.cleanup();
        Game_Herc.cleanUp();

		Missile.cleanup();
		MissileHandler.cleanUp();

		TargetLocator.cleanup();
		TargetDisplay.cleanup();
		// The level script is cleared a second time after the mode cleanups have run.
		LevelScript.clearMe();
		
		DeleteTestStuff.cleanup();
		
		Moo_LevelFailed.reasonString = Moo_LevelFailed.reasonStringDefault;
		
		Persistent.self.fakePlane.gameObject.SetActive(false);
		Persistent.self.fakePlane2.gameObject.SetActive(false);
		
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		
		Bezier.clearBeziers();
		BoardingTriggers.cleanup();
		
		MooHud.hideEverything();	

		MeshRadar.clearTargets();
		MeshRadar.clearTargets();

		CameraFollow2D.self.menumode = true;
		CameraFollow2D.gotoIntroPosition();
		CameraFollow2D.cleanup();
		
		AdHandler.hideAdvert();
		
		CameraFollow2D.disableWind();
		
		Persistent.doHintPause();
		ControlHandler.resetJoysticks();
		
		// The parameter is overwritten here, so both checks below always take their branch: the
		// level object is always destroyed and currentLevelID is always reset to -1.
		reloadingSameLevel = false;
		ControlHandler.throttleDown = false;
		
		if(bikeInstance != null) {
			// Destroy removes the plane at the end of the frame, while DestroyImmediate removes
			// the level at once, before continueLoadingLevel creates the next one.
			Destroy(bikeInstance);
		}
		bike_has_loaded = false;
		
		if(reloadingSameLevel == false) {
			if(levelInstance != null) {
				DestroyImmediate(levelInstance);
			}
		}
		level_has_loaded = false;
		
		Instructor.hideAll();
		Persistent.Toast("");

		if(reloadingSameLevel == false) {
			currentLevelID = -1;
		}
		ControlHandler.hideControls();
		playing = false;
		LoopScript.reset();
		
		Resources.UnloadUnusedAssets();
		// Frees assets the destroyed level used and forces a generation-0 collection.
		System.GC.Collect(0, System.GCCollectionMode.Forced);
	}
}
