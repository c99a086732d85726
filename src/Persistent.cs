/*
 * Singleton scene object holding global game flags and driving shared per-frame work. Awake keeps
 * the first instance, clearing loading-screen objects and initialising pools, and destroys any
 * later copies. FixedUpdate ticks the level and game-mode systems and counts down the toast.
 * LateUpdate eases Time.timeScale toward targetTimeScale, and while time is frozen it ticks those
 * systems itself, because Unity stops FixedUpdate at timeScale 0. It also times the first second
 * of frames to fall back to low quality, shows the intro once, and opens or closes the back screen
 * that Escape triggers.
 */
using UnityEngine;

public class Persistent : MonoBehaviour {
	public GameObject sourceFire;
	public static bool disableHints = true;
	public static bool inBackScreen = false;
	public MooMenu backScreen;
	public GameObject gui_main;
	public GameObject fakePlane;
	public GameObject fakePlane2;
	public GameObject radar_quad;
	public GameObject velo_quad;
	public GameObject altimeter_quad;
	public AudioSource hitSource;
	public GameObject introMenu;
	public static bool inEditor
	{
		get
		{
			return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor;
		}

	}
	/// <summary>
	/// Static, so it survives scene loads; it marks that the first Persistent has already claimed
	/// self.
	/// </summary>
	static bool m_created;
	public static bool forceTutorial;
	public static bool debugButtons;
	public static bool testing;
	public static bool disableIntroHints;
	public static bool disableAds;
	public static bool disableIAS;
	public static bool debug_enable_levels;
	public static bool debug_disable_arrows;
	public static bool lockCamera;
	public static bool isShowingInterstitial = false;
	public static bool frustration = true;
	public static Persistent self;
	public static bool shownRateScreen;
	public MooSubText toastie;
    public static int toastTimer = -1;

	public static int crash_reason = 0;
		public static int CRASH_REASON_CRASH = 1;
		public static int CRASH_REASON_TOOCLOSE = 0;
		public static int CRASH_REASON_ROUGH_LANDING = 2;
		public static int CRASH_REASON_OUT_OF_MISSILES = 3;
		public static int CRASH_REASON_OOB = 4;

	public PhysicMaterial mat_slippy;
	public PhysicMaterial mat_notslippy;
	public static bool paused = false;
	bool did_show_intro = false;

	// Use this for initialization
	void Awake () 
	{
		if (inEditor) {
			Application.targetFrameRate = -1;
			RootLoader.StoreType storeType = RootLoader.getStore;
		}

		if (!m_created) 
		{
			var loadingTextGO = GameObject.Find("GUIText_Loading");
			if( loadingTextGO ){
				Destroy( loadingTextGO.gameObject );
			}
			var loadingObject = GameObject.Find("GUITexture_Loading");
			if (loadingObject ) {
				Destroy(loadingObject.gameObject);
			}
			var loadingCameraObject = GameObject.Find("CAM_Loading");
			if (loadingCameraObject ) {
				Destroy(loadingCameraObject.gameObject);
			}

			m_created = true;
			self = this;
			PoolManager.init();
			Resources.UnloadUnusedAssets();
		}
		else 
		{
			// Any later Persistent, for example from reloading the scene, removes itself so self
			// stays the first instance.
			Destroy(this.gameObject);
		}
		
		
	}
	void OnApplicationFocus(bool focusStatus) {
		if( !focusStatus ){
			// Only records focus in the paused flag; Time.timeScale is not touched here.
			paused = true;
		}
		else {
			paused = false;
		}
	}

	static float targetTimeScale = 1f;

	public static bool isPausedForHint {
		// Exactly 0 only after doHintPause, since undoHintPause and the initial value use 1.
		get { return targetTimeScale == 0;
		}
	}
	public static void doHintPause() {
		// Only the target changes; LateUpdate eases the real timeScale toward it over many frames.
		targetTimeScale = 0;
		SoundHandler.pauseAll();
	}
	public static void undoHintPause() {
		targetTimeScale = 1;
		SoundHandler.unPauseAll();
	}
    public static bool analogue = true;   	public static bool lowQuality = false;
    public static bool isMobile()
    {
        return (Application.platform == RuntimePlatform.Android
               || Application.platform == RuntimePlatform.IPhonePlayer);
    }
	// Quality Settings
	[Header("Quality Settings - Lighting")]
	public Light light_high;

	public Terrain mainTerrain;
	public Camera mainCamera;
	public Material terrainMaterial;
	public GameObject skyboxObject;
	public Camera minimapCamera;
	public GameObject minimapCameraTexture;
	public GameObject minimapPrerenderedTexture;
	/// <summary>
	/// Trades visuals for speed: no shadows, half-resolution textures (masterTextureLimit 1),
	/// coarser terrain and trees, a 1000-unit far plane, and the prerendered minimap in place of
	/// the live minimap camera. Every referenced Inspector field must be assigned.
	/// </summary>
	public void setLowQuality(){
		lowQuality = true;
		light_high.shadows = LightShadows.None;
		// Texture settings

		QualitySettings.masterTextureLimit = 1;//1
			mainTerrain.heightmapPixelError = 128;

			mainTerrain.treeMaximumFullLODCount /= 2;//2

			mainTerrain.treeLODBiasMultiplier = 4;//4

			mainCamera.farClipPlane = 1000;
			
			skyboxObject.transform.localScale = new Vector3(32,40,40);

			mainTerrain.basemapDistance = 880f;

			mainTerrain.treeBillboardDistance *= 0.3f;
			mainTerrain.treeCrossFadeLength *= 0.3f;

			mainTerrain.detailObjectDistance *= 0.4f;
			mainTerrain.detailObjectDensity *= 0.4f;

			mainTerrain.materialType = Terrain.MaterialType.Custom;
			mainTerrain.materialTemplate = terrainMaterial;


			minimapCamera.enabled = false;
			minimapCameraTexture.gameObject.SetActive(false);

			minimapPrerenderedTexture.gameObject.SetActive(true);

			CameraFollow2D.disableEffects();
	}
	
	void LateUpdate () {
		// Debug readout: once spamTime exceeds 8 it flashes the timescale and average FPS, then
		// resets both counters.
		if (spamTime > 8) {
			spamTimeFrames++;
			spamTime += Time.deltaTime;
			float frameRate = spamTimeFrames / spamTime;
			Instructor.flash(
					"TIMESCALE " + Time.timeScale + 
					" FPS " + 
				frameRate
					);
			spamTime = 0;
			spamTimeFrames = 0;
		}
		float checkFramerateTimeMax = 1f;
		// Runs only until countedTime reaches 1 second, so the check happens once; for example, 30
		// frames in 1.0 s gives 30 FPS, which is below 36, so low quality is applied.
		if (countedTime < checkFramerateTimeMax) {
			numFrames++;
			countedTime += Time.deltaTime;
			if (countedTime >= checkFramerateTimeMax) {
				float detectedFrameRate = numFrames / countedTime;
				Debug.Log( "Detected Framerate: " + detectedFrameRate + " ( " + numFrames + " in " + countedTime + " )" );
				if( detectedFrameRate < 36 ){
					setLowQuality();
				}
			}
		}

		// On the first LateUpdate the intro is shown and tilt control is read from PlayerPrefs,
		// where the default 0 means off.
		if (!did_show_intro) {
			did_show_intro = true;
			inBackScreen = false;
			ControlHandler.tilt_enabled = PlayerPrefs.GetInt("tilt_enabled",0)>0;
			Moo_Intro.show();
		}
		if (!inBackScreen) {
			if (Time.timeScale != targetTimeScale) {
				// Closes 1/20 of the gap each frame and snaps once within 0.05; going from 1 to 0,
				// the value runs 0.95, 0.9025, and so on, and snaps after 59 frames.
				Time.timeScale += (targetTimeScale - Time.timeScale) / 20f;
				if( Mathf.Abs( Time.timeScale - targetTimeScale ) < 0.05f ){
					Time.timeScale = targetTimeScale;
				}
			}
			// FixedUpdate stops at timeScale 0, so during a hint pause these ticks run here once
			// per rendered frame instead, plus Instructor's FixedUpdate.
			if (Time.timeScale == 0) {
				LevelScript.fixedTick();
				Instructor.self.FixedUpdate();
				Game_Grabbing.fixedTick();
				Game_Missile.fixedTick();
				Game_Nudge.fixedTick();
				Game_Seaplane.fixedTick();
				Game_Passenger.fixedTick();
				Game_Hoopy.fixedTick();
				Game_Magnet.fixedTick();
				Game_Tutorial.fixedTick();
				Game_Herc.fixedTick();
			}
		}
		
				// These run every frame, even while the back screen is open.
				BoatScript.staticUpdate();
				Billboarder.StaticUpdate();
	}
	/// <summary>
	/// -1 means Escape is being listened for; after the back screen opens, the next 10 calls are
	/// ignored.
	/// </summary>
	static int ignoreEscapeCount = -1;

	[Header("Framerate (READONLY)")]
	public float countedTime;
	public float numFrames;
	public float spamTime;
	public float spamTimeFrames;
	public static void checkEscapeKeyForExitScreen(){
			if( ignoreEscapeCount > -1 ){
				ignoreEscapeCount--;
			}
			if( ignoreEscapeCount == -1 && self != null ){
				if (!inBackScreen) {
						if (!inBackScreen) {
							if (Input.GetKeyUp(KeyCode.Escape) ) {
								// A release counts only if this method also saw the matching key
								// press, so a press that began elsewhere does not open the screen.
								if( escWasDown ) {
									ignoreEscapeCount = 10;
									escWasDown = false;
									showBackScreen();
								}
								escWasDown = false;
							}
							if (Input.GetKeyDown(KeyCode.Escape) ) {
								escWasDown = true;
							}
						}
				}
			}
	}
	static bool escWasDown = false;
	public static string lastToastText = "";

	public static bool isToastShowing {
		get { return toastTimer > -1; }
	}

	/// <summary>
	/// Shows the text only when no toast is active, but always logs it as an error.
	/// </summary>
	public static void ToastIfEmpty( string inString ){
		if( toastTimer < 0 ){
			Toast(inString);
		}
		Debug.LogError( "ERROR: " + inString );
	}
	public static void Toast( string inString ){
		if (self != null) {
			lastToastText = inString;
			self.toastie.text = inString;
			self.toastie.gameObject.SetActive(true);
			// The toast lasts 80 fixed steps; FixedUpdate hides it when the timer reaches -1, that
			// is 81 steps later.
			toastTimer = 80;
		}
	}

	int fixedFrameCount = 0;
	void FixedUpdate () {
		
		LevelScript.fixedTick();
		Game_Grabbing.fixedTick();
		Game_Missile.fixedTick();
		Game_Nudge.fixedTick();
		Game_Seaplane.fixedTick();
		Game_Passenger.fixedTick();
		Game_Hoopy.fixedTick();
		Game_Magnet.fixedTick();
		Game_Tutorial.fixedTick();
		Game_Herc.fixedTick();
		if (toastTimer > -1) {
			toastTimer--;
			if (toastTimer == -1) {
				self.toastie.gameObject.SetActive(false);
			}
		}
		// Chatter plays at step 10 and then at each multiple of 800 with an 80% chance, only while
		// a level is playing; the counter freezes while the back screen is open.
		if (((fixedFrameCount % 800) == 0 && fixedFrameCount != 0 && Random.value > 0.2f && fixedFrameCount > 2) || fixedFrameCount == 10){
				if( LevelManager.playing ){
					SoundHandler.playChatter();
				}
		}
		if (!inBackScreen) {
			fixedFrameCount++;
		}
	}
	bool shiftDown = false;
	// Update is called once per frame
	void Update () {
		shiftDown =  Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
			// Editor-only shortcuts: R restarts the current level, and Shift+F1 wipes all saved
			// PlayerPrefs.
			if (inEditor) {
				if(Input.GetKeyDown(KeyCode.R) && LevelManager.playing)
				{
					LevelManager.restartLevel();
				}
				if(Input.GetKeyDown(KeyCode.F1) && shiftDown )
				{
					PlayerPrefs.DeleteAll();
					PlayerPrefs.Save();
				}
			}
	}

	/// <summary>
	/// Requires self and the other singletons to exist. It turns off the game camera, pauses the
	/// bike and hides the radar when playing, hides the current menu, pops the back screen and
	/// hides the advert.
	/// </summary>
	public static void showBackScreen()
	{
		inBackScreen = true;
		CameraFollow2D.self.thisCamera.enabled = false;
		StateManager.backScreenOpened();
		FrameTicker.doBackScreen( true );
		if( LevelManager.playing ){
			Motorcycle_Controller.pause();
			MooHud.hide( MooHud.self.radar_quad );
		}
		if( MooManager.self.currentMenu != null ){
			MooManager.self.currentMenu.gameObject.SetActive(false);
		}
		self.backScreen.set_popped_by_manager();
		self.backScreen.gameObject.SetActive(true);
		self.backScreen.popUp();
		AdHandler.hideAdvert( false, false );
	}

	/// <summary>
	/// Reverses showBackScreen; the radar returns only if the briefing is not showing, and the
	/// restored menu refreshes its ad state.
	/// </summary>
	public static void hideBackScreen()
	{
		inBackScreen = false;
		CameraFollow2D.self.thisCamera.enabled = true;
		StateManager.backScreenClosed();
		FrameTicker.doBackScreen( false );
		if( LevelManager.playing ){
			Motorcycle_Controller.unpause();
			if( !Moo_Brief.showing ){
				MooHud.show( MooHud.self.radar_quad );
			}
		}
		self.backScreen.gameObject.SetActive(false);
		self.backScreen.popDown( true );
		if( MooManager.self.currentMenu != null ){
			MooManager.self.currentMenu.gameObject.SetActive(true);
		}
		if( MooManager.self.currentMenu != null ){
			MooManager.self.currentMenu.updateAdMob();
		}
	}
}
