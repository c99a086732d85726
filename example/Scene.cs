// The main scene and the prefabs the game loads by name, built from blank placeholders (empty
// objects, box colliders, empty clips and materials), as the Unity editor would have saved them.
// Only the values the scripts read are set here; the game's rules are all in src/.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// The scene's top-level objects. Each is built inactive, so no Awake runs before its fields
	/// are set, and all come alive together at the end, as when Unity loads the scene.
	/// </summary>
	static List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// The mission levels with a marker in free play, by kind: 0 tutorial, 1 rescue, 3 herc,
	/// 5 hoops, 6 missile, 7 nudge, 10 transport, 14 magnet, 16 seaplane, 41 driving.
	/// </summary>
	public static int[] missionLevels = { 0, 1, 3, 5, 6, 7, 10, 14, 16, 41 };

	/// <summary>
	/// The project's layers for the aircraft's boarding sensors and the airport zones: the pickup
	/// sensor and zones on one, the exit sensor and zones on the other.
	/// </summary>
	const int PickupLayer = 9, ExitLayer = 10;

	/// <summary>
	/// Builds the scene once, with its prefabs registered; the first frame then starts it.
	/// </summary>
	public static void build()
	{
		if(roots.Count > 0)
		{
			return;
		}
		// The project's physics settings: the two boarding layers do not meet.
		Physics.IgnoreLayerCollision(PickupLayer, ExitLayer);
		buildUi();
		buildWorld();
		buildPrefabs();
		buildLevels();
		foreach(GameObject go in roots)
		{
			go.SetActive(true);
		}
		IAS_Manager.Instance.BundleID = "com.example.choppers";
		IAS_Manager.Instance.SetBanner(0, false, asset<Texture>("banner"), "market://details?id=com.example.main");
		IAS_Manager.Instance.SetBanner(0, true, asset<Texture>("banner"), "market://details?id=com.example.back");
	}

	/// <summary>
	/// Runs n frames of 0.02 s each, or of the given length, as on a slower device.
	/// </summary>
	public static void frames(int n, float seconds = 0.02f)
	{
		for(int i = 0; i < n; i++)
		{
			EngineHost.Frame(seconds);
		}
	}

	/// <summary>
	/// One line: level, playing, aircraft position, altitude and speed, the car driven on a driving
	/// level, menu (with the brief's title and content as typed so far, or the failed menu's reason),
	/// toast and hint shown, and whether the graphics are on low quality.
	/// </summary>
	public static string status()
	{
		Motorcycle_Controller mc = Motorcycle_Controller.self;
		MooMenu menu = MooManager.self.currentMenu;
		return "status: level " + LevelManager.currentLevelID + " playing " + LevelManager.playing
			+ (mc == null ? " no aircraft" : " pos " + vec(mc.transform.position) + " alt " + f(Motorcycle_Controller.altitude) + " speed " + f(mc.body.velocity.magnitude))
			+ (DeleteTestStuff.driveObject == null ? "" : " car " + vec(DeleteTestStuff.driveObject.transform.position) + " car speed " + f(DeleteTestStuff.driveObject.GetComponent<Rigidbody>().velocity.magnitude))
			+ " menu " + (menu == null ? "none" : menu.name)
			+ (menu is Moo_Brief ? " brief " + quoted(BriefReader.self.titleFont.text) + " " + quoted(BriefReader.self.contentFont.text) : "")
			+ (menu is Moo_LevelFailed ? " reason " + quoted(Moo_LevelFailed.self.reasonText.text) : "")
			+ " toast \"" + (Persistent.isToastShowing ? Persistent.lastToastText : "") + "\""
			+ " hint \"" + hint() + "\""
			+ (Persistent.lowQuality ? " low quality" : "");
	}

	/// <summary>
	/// The hint's text while it is on screen, else empty.
	/// </summary>
	public static string hint()
	{
		MooSubText text = Instructor.self.instructorText;
		return text.gameObject.activeSelf ? text.text : "";
	}

	/// <summary>
	/// Sends the message to the object of that name shown on screen (active), as NGUI does.
	/// </summary>
	public static bool send(string name, string message, object value)
	{
		GameObject go = GameObject.Find(name);
		if(go == null)
		{
			Console.WriteLine("error: no object '" + name + "' on screen");
			return true;
		}
		go.SendMessage(message, value);
		return true;
	}

	static string f(float v)
	{
		return v.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
	}

	static string vec(Vector3 v)
	{
		return "(" + f(v.x) + ", " + f(v.y) + ", " + f(v.z) + ")";
	}

	// The brief's content breaks into lines; the status keeps to one.
	static string quoted(string s)
	{
		return "\"" + s.Replace("\n", "\\n") + "\"";
	}

	// ---- placeholders ----

	static GameObject make(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if(parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject root(string name, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = make(name, null, x, y, z);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	/// <summary>
	/// A prefab: an inactive hierarchy that Resources serves by name and never runs itself.
	/// </summary>
	static GameObject prefab(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		Resources.Register(name, go);
		return go;
	}

	static GameObject hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static BoxCollider box(GameObject go, float sx, float sy, float sz, float cy = 0, bool trigger = false, string tag = null)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(sx, sy, sz);
		b.center = new Vector3(0, cy, 0);
		b.isTrigger = trigger;
		if(tag != null)
		{
			go.tag = tag;
		}
		return b;
	}

	/// <summary>
	/// A trigger box standing on its object's position.
	/// </summary>
	static GameObject zone(GameObject go, float sx, float sy, float sz, string tag)
	{
		box(go, sx, sy, sz, sy / 2, true, tag);
		return go;
	}

	static MooSubText text(GameObject parent, string name)
	{
		GameObject go = make(name, parent);
		go.AddComponent<TextMesh>();
		return go.AddComponent<MooSubText>();
	}

	/// <summary>
	/// An NGUI button whose OnClick calls target.method, as wired in the editor.
	/// </summary>
	static GameObject button(GameObject parent, string name, MonoBehaviour target, string method)
	{
		GameObject go = make(name, parent);
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		return go;
	}

	static T menu<T>(GameObject parent, string name, bool banner = false) where T : MooMenu
	{
		T m = make(name, parent).AddComponent<T>();
		m.showsBanner = banner;
		return m;
	}

	static T asset<T>(string name) where T : UnityEngine.Object, new()
	{
		T a = new T();
		a.name = name;
		return a;
	}

	/// <summary>
	/// Fills each public GameObject, AudioClip and Material field still empty with a blank one named
	/// after the field (objects as children of the component's object).
	/// </summary>
	static void blanks(MonoBehaviour mb)
	{
		foreach(FieldInfo field in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if(field.GetValue(mb) != null)
			{
				continue;
			}
			if(field.FieldType == typeof(GameObject))
			{
				field.SetValue(mb, make(field.Name, mb.gameObject));
			}
			else if(field.FieldType == typeof(AudioClip))
			{
				field.SetValue(mb, asset<AudioClip>(field.Name));
			}
			else if(field.FieldType == typeof(Material))
			{
				field.SetValue(mb, asset<Material>(field.Name));
			}
		}
	}

	// ---- the main scene: UI, camera, controls, managers ----

	static void buildUi()
	{
		GameObject mm = root("MooManager");
		MooManager manager = mm.AddComponent<MooManager>();
		Moo_Intro intro = menu<Moo_Intro>(mm, "menu_intro", true);
		button(intro.gameObject, "intro_play", intro, "playClicked");
		make("ias_main", intro.gameObject).AddComponent<UITexture>().gameObject.AddComponent<IAS_Handler>();
		Moo_Brief brief = menu<Moo_Brief>(mm, "menu_brief");
		button(brief.gameObject, "brief_play", brief, "playClicked");
		button(brief.gameObject, "brief_back", brief, "backClicked");
		Moo_LevelPassed passed = menu<Moo_LevelPassed>(mm, "menu_passed", true);
		button(passed.gameObject, "passed_next", passed, "nextClicked");
		button(passed.gameObject, "passed_retry", passed, "retryClicked");
		Moo_LevelFailed failed = menu<Moo_LevelFailed>(mm, "menu_failed", true);
		failed.reasonText = text(failed.gameObject, "failed_reason");
		button(failed.gameObject, "failed_retry", failed, "retryClicked");
		manager.menus = new MooMenu[] { intro, brief, passed, failed, menu<Moo_LoadingScreen>(mm, "menu_loading"),
			menu<Moo_LevelSelectSimple>(mm, "menu_levelselect"), menu<Moo_VSelect>(mm, "menu_vselect") };
		Moo_BackScreen back = menu<Moo_BackScreen>(mm, "menu_back");
		hidden(back.gameObject);
		button(back.gameObject, "back_resume", back, "resumeClicked");
		make("ias_back", back.gameObject).AddComponent<UITexture>().gameObject.AddComponent<IAS_Handler>().backscreen_ad = true;

		// BriefReader stays active: its Update watches for Escape all game long.
		BriefReader reader = root("BriefReader").AddComponent<BriefReader>();
		reader.titleFont = text(brief.gameObject, "brief_title");
		reader.contentFont = text(brief.gameObject, "brief_content");

		GameObject hud = root("hud");
		MooHud mooHud = hud.AddComponent<MooHud>();
		mooHud.radar_quad = hidden(make("radar", hud));
		mooHud.velo_quad = hidden(make("velo", hud));
		mooHud.altimeter_quad = hidden(make("altimeter", hud));
		hud.AddComponent<MeshRadar>();

		GameObject ctl = root("controls");
		ControlHandler controls = ctl.AddComponent<ControlHandler>();
		controls.throttleStick = make("throttle", ctl).AddComponent<ControlStick>();
		controls.joystick = make("joystick", ctl).AddComponent<ControlStick>();
		controls.btn_fire = make("btn_fire", ctl).AddComponent<ControlButton>();
		controls.btnRotLeft = make("btn_rot_left", ctl).AddComponent<ControlButton>();
		controls.btnRotRight = make("btn_rot_right", ctl).AddComponent<ControlButton>();
		controls.btnRotLeft2 = make("btn_rot_left2", ctl).AddComponent<ControlButton>();
		controls.btnRotRight2 = make("btn_rot_right2", ctl).AddComponent<ControlButton>();
		controls.btn_brake = make("btn_brake", ctl).AddComponent<ControlButton>();
		controls.btn_gear = make("btn_gear", ctl).AddComponent<ControlButton>();

		GameObject ins = root("Instructor");
		Instructor instructor = ins.AddComponent<Instructor>();
		instructor.instructorText = text(ins, "hint_text");
		hidden(instructor.instructorText.gameObject);
		instructor.backPanel = hidden(make("hint_panel", ins));
		instructor.backPanelTopPos = make("hint_panel_top", ins, 0, 1);
		instructor.backPanelBottomPos = make("hint_panel_bottom", ins, 0, -1);
		foreach(GameObject panel in new[] { instructor.backPanel, instructor.backPanelTopPos, instructor.backPanelBottomPos })
		{
			panel.AddComponent<UISprite>();
		}
		instructor.buttonSkip = hidden(button(ins, "hint_skip", instructor, "skipClicked"));
		instructor.cancelPanel = hidden(make("tutorial_panel", ins));
		button(instructor.cancelPanel, "tutorial_skip", instructor, "skipTutorialClicked");
		instructor.buttonCancel = hidden(button(instructor.cancelPanel, "tutorial_cancel", instructor, "cancelSkipClicked"));
		instructor.textCancel = make("text_skip_tutorial", instructor.cancelPanel);
		instructor.textReallyCancel = hidden(make("text_really_skip", instructor.cancelPanel));
		instructor.arrow_dude = hidden(make("arrow_dude", ins));
		// Instructor.flashArrow lights every arrow whose name holds the hint's arrow name.
		string[] arrows = { "throttle_up", "throttle_down", "pushdown", "joystick_horz", "rotright", "a_phone_arrow_vert", "a_phone_arrow_horz", "brake", "switch", "radar" };
		instructor.arrowList = Array.ConvertAll(arrows, a => hidden(make("arrow_" + a, ins)));
		blanks(instructor);

		GameObject cam = root("camera", 0, 20, -30);
		cam.transform.LookAt(Vector3.zero);
		CameraFollow2D follow = cam.AddComponent<CameraFollow2D>();
		follow.thisCamera = cam.AddComponent<Camera>();
		follow.rain = hidden(make("rain", cam));
		follow.wind = hidden(make("wind", cam));
		blanks(follow);

		GameObject p = root("Persistent");
		Persistent persistent = p.AddComponent<Persistent>();
		persistent.backScreen = back;
		persistent.introMenu = intro.gameObject;
		persistent.radar_quad = mooHud.radar_quad;
		persistent.velo_quad = mooHud.velo_quad;
		persistent.altimeter_quad = mooHud.altimeter_quad;
		persistent.mainCamera = follow.thisCamera;
		persistent.toastie = text(p, "toast");
		hidden(persistent.toastie.gameObject);
		persistent.sourceFire = hidden(make("fire", p));
		persistent.sourceFire.AddComponent<Fire>();
		persistent.hitSource = p.AddComponent<AudioSource>();
		persistent.light_high = make("light", p).AddComponent<Light>();
		persistent.mainTerrain = make("terrain", p).AddComponent<Terrain>();
		persistent.minimapCamera = make("minimap_camera", p).AddComponent<Camera>();
		persistent.mat_slippy = new PhysicMaterial("slippy");
		persistent.mat_notslippy = new PhysicMaterial("notslippy");
		persistent.minimapPrerenderedTexture = hidden(make("minimap_prerendered", p));
		blanks(persistent);

		root("LevelManager").AddComponent<LevelManager>();
		SoundHandler sound = root("SoundHandler").AddComponent<SoundHandler>();
		sound.clip_chatter = new[] { asset<AudioClip>("chatter_1"), asset<AudioClip>("chatter_2") };
		blanks(sound);
		root("TiltQuat").AddComponent<TiltQuat>();
		DoorManager doors = root("DoorManager").AddComponent<DoorManager>();
		blanks(doors);
		hidden(doors.water_top);
		hidden(doors.water_bottom);
		GameObject fps = root("HUDFPS");
		fps.AddComponent<TextMesh>();
		fps.AddComponent<HUDFPS>();
		GameObject touches = root("LastTouch");
		touches.AddComponent<GUIText>();
		touches.AddComponent<LastTouch>();
		root("CObjectManager").AddComponent<CObjectManager>();
		TargetDisplay display = root("TargetDisplay").AddComponent<TargetDisplay>();
		display.marker = hidden(make("target_marker", display.gameObject));
	}

	// ---- the world the levels share ----

	static void buildWorld()
	{
		// The ground: its top is at y 0.
		box(root("ground", 0, -5, 0), 400, 10, 400);

		for(int i = 1; i <= 3; i++)
		{
			vehicle("static_lorry_" + i, 60 + i * 8, -60, 1.6f);
			GameObject jeep = vehicle("static_jeep_" + i, 60 + i * 8, -40, 1);
			if(i == 1)
			{
				// The driving level's camera spots behind the player's jeep.
				make("posTarg", jeep, 0, 4, -8);
				make("posTargFixed", jeep, 0, 6, -10);
			}
		}

		for(int i = 0; i < missionLevels.Length; i++)
		{
			marker(missionLevels[i], -45 + i * 10, 30);
		}

		root("boat", -60, 0, -60).AddComponent<BoatScript>();
		GameObject coin = root("coin", 5, 1, 8);
		coin.AddComponent<MeshRenderer>();
		coin.AddComponent<CNetworkCoin>().m_spins = true;
		root("parachuter", 10, 30, 10).AddComponent<Parachuter>();
		GameObject grass = root("grass", -10, 0, 5);
		grass.AddComponent<ParticleEmitter>();
		grass.AddComponent<ParticleRenderer>();
		FastGrass fg = grass.AddComponent<FastGrass>();
		fg.packedGrassCount = 4;
		fg.xPositions = new List<float> { -10, -9, -10, -9 };
		fg.yPositions = new List<float> { 0, 0, 0, 0 };
		fg.zPositions = new List<float> { 5, 5, 6, 6 };
		GameObject hiddenMesh = root("hidden_mesh", -20, 0, -20);
		hiddenMesh.AddComponent<MeshRenderer>();
		hiddenMesh.AddComponent<HideMesh>();
		GameObject hiddenSprite = root("hidden_sprite");
		hiddenSprite.AddComponent<UISprite>();
		hiddenSprite.AddComponent<HideSprite>();
		root("first_plays_sign", 0, 0, -5).AddComponent<NumPlaysConditional>();
	}

	/// <summary>
	/// An AI vehicle: body box, four wheels each with a Suspension and its WheelCollider, CarScript,
	/// AIDriver, all on the "Jeep" layer.
	/// </summary>
	static GameObject vehicle(string name, float x, float z, float length)
	{
		GameObject car = root(name, x, 0.7f, z);
		car.layer = LayerMask.NameToLayer("Jeep");
		car.AddComponent<Rigidbody>();
		box(car, 1.4f * length, 0.5f, 2.6f * length, 0.45f);
		car.AddComponent<AudioSource>();
		// The smoke shows once the vehicle is knocked out.
		car.AddComponent<AIDriver>().smokeObject = hidden(make("smoke", car, 0, 1, 0));
		CarScript cs = car.AddComponent<CarScript>();
		cs.cabin = make("cabin", car, 0, 0.6f, 0);
		// The centre of mass at the wheels' height, so wheel forces do not tip the car.
		cs.m_center_y = -0.4f;
		cs.suspensionFL = wheel(car, "wheel_fl", -0.7f * length, 1.1f * length);
		cs.suspensionFR = wheel(car, "wheel_fr", 0.7f * length, 1.1f * length);
		cs.suspensionRL = wheel(car, "wheel_rl", -0.7f * length, -1.1f * length);
		cs.suspensionRR = wheel(car, "wheel_rr", 0.7f * length, -1.1f * length);
		return car;
	}

	static Suspension wheel(GameObject car, string name, float x, float z)
	{
		GameObject w = make(name, car, x, -0.4f, z);
		w.layer = car.layer;
		Suspension s = w.AddComponent<Suspension>();
		s.vanityObject = make("tyre", w);
		// CarScript presses the player's car down while a wheel stands higher than its rest value
		// (0.32) above the ground, so the wheel reaches 0.3 at most.
		s.fakeRadius = 0.3f;
		s.maxTravel = 0;
		s.susBubble(0, 0, 0);
		return s;
	}

	/// <summary>
	/// A mission marker in free play: a trigger box with the children MissionStarter looks for.
	/// </summary>
	static void marker(int levelID, float x, float z)
	{
		GameObject m = zone(root("mission_" + levelID, x, 0, z), 6, 6, 6, "IgnorePlane");
		m.AddComponent<MissionStarter>().myLevelID = levelID;
		foreach(string child in new[] { "info", "particle", "star1", "star2", "star3" })
		{
			make(child, m, 0, 4, 0);
		}
		make("texte", m, 0, 5, 0).AddComponent<TextMesh>();
		make("texte (1)", m, 0, 5, 0).AddComponent<TextMesh>();
	}

	// ---- the prefabs loaded by name ----

	static void buildPrefabs()
	{
		// The aircraft. Its box collider is the landing gear (its bottom 0.7 below the centre);
		// the body trigger sits above it, so standing on the ground does not touch the body.
		GameObject plane = prefab("planeglobal");
		plane.transform.position = new Vector3(0, 0.7f, 0);
		plane.AddComponent<Rigidbody>();
		box(plane, 2, 0.7f, 3, -0.35f);
		GameObject body = make("body", plane, 0, 0.5f, 0);
		box(body, 1.6f, 0.8f, 2.6f, 0, true);
		body.AddComponent<BodyTrigger>();
		// Any airport zone reports Boarding_1 as "in the pickup area" and Boarding_2 as "in the exit
		// area"; the layers keep each sensor to its own zone.
		box(make("sensor_1", plane), 0.5f, 0.5f, 0.5f, 0, true, "Boarding_1").gameObject.layer = PickupLayer;
		box(make("sensor_2", plane), 0.5f, 0.5f, 0.5f, 0, true, "Boarding_2").gameObject.layer = ExitLayer;
		Motorcycle_Controller mc = plane.AddComponent<Motorcycle_Controller>();
		mc.magnetObject = make("magnet", plane, 0, -1.5f, 0);
		mc.wreckingBall = make("wreckingball", plane, 0, -1.2f, 0);
		mc.wreckingBall.AddComponent<SphereCollider>();

		boarding("trig_landing", true);
		boarding("trig_pickup", false);
		prefab("missile").AddComponent<Missile>();
	}

	static void boarding(string name, bool exit)
	{
		GameObject go = prefab(name);
		zone(go, 10, 10, 10, "IgnorePlane");
		go.layer = exit ? ExitLayer : PickupLayer;
		BoardingTriggers bt = go.AddComponent<BoardingTriggers>();
		bt.isLocation = true;
		bt.isExitTrigger = exit;
		bt.isPickupTrigger = !exit;
		bt.beacons = new[] { make("beacon_1", go, 5, 0, 5), make("beacon_2", go, -5, 0, -5) };
		GameObject walkway = make("walkway_cube", go, 0, 0, 6);
		box(walkway, 2, 0.2f, 4);
		walkway.AddComponent<MeshRenderer>();
		walkway.AddComponent<HideMesh>();
	}

	// ---- one level of each kind ----

	/// <summary>
	/// A level prefab "lev_N" with what every level has: its DeleteTestStuff, the aircraft's start,
	/// the airport points (mid: the pickup trigger, end: the landing trigger), a drop zone, the
	/// play area (OOB trigger) and the camera shots.
	/// </summary>
	static DeleteTestStuff level(int id)
	{
		GameObject lev = prefab("lev_" + id);
		DeleteTestStuff d = lev.AddComponent<DeleteTestStuff>();
		make("airport_start", lev, 0, 0.7f, 0);
		make("airport_mid", lev, 0, 0, 15);
		make("airport_end", lev, 0, 0, 60);
		// The drop point is where the game puts what is dropped (and, on magnet levels, the aircraft
		// itself): at the aircraft's standing height. Its trigger stays on while the point is hidden.
		d.droppoint = make("dropzone", lev, 30, 0.7f, 40);
		zone(make("dropzone_trigger", lev, 30, 0, 40), 10, 30, 10, "DropZone");
		zone(make("oob", lev, 0, -10, 20), 240, 110, 240, "OOBTrigger");
		d.cam_intro_targpos = make("cam_intro_targpos", lev, 0, 20, -15);
		d.cam_intro_looktarg = make("cam_intro_looktarg", lev, 0, 0, 40);
		d.cam_dropzone_targpos = make("cam_dropzone_targpos", lev, 30, 20, 20);
		d.cam_dropzone_looktarg = make("cam_dropzone_looktarg", lev, 30, 0, 40);
		d.cam_dropping_targpos = make("cam_dropping_targpos", lev, 20, 12, 30);
		d.cam_dropping_looktarg = make("cam_dropping_looktarg", lev, 30, 0, 40);
		d.cam_exit_targpos = make("cam_exit_targpos", lev, 0, 20, 40);
		d.cam_exit_looktarg = make("cam_exit_looktarg", lev, 0, 0, 60);
		return d;
	}

	static GameObject piece<T>(DeleteTestStuff d, string name, float x, float y, float z) where T : Component
	{
		GameObject go = make(name, d.gameObject, x, y, z);
		go.AddComponent<T>();
		return go;
	}

	/// <summary>
	/// A named route for AIDriver: its children are the waypoints in order.
	/// </summary>
	static void route(DeleteTestStuff d, string name, params float[] xz)
	{
		GameObject r = make(name, d.gameObject);
		for(int i = 0; i < xz.Length; i += 2)
		{
			make("waypoint_" + (i / 2), r, xz[i], 0, xz[i + 1]);
		}
	}

	static void buildLevels()
	{
		DeleteTestStuff d = level(0);
		d.isTutorial = d.doShowTutorial = true;
		hidden(d.droppoint);

		d = level(1);
		d.isRescue = d.doShowTutorial = true;
		// The soldiers let go are put at the drop point's height: the ground they stand on.
		d.droppoint.transform.localPosition = new Vector3(30, 0, 40);
		for(int i = 0; i < 3; i++)
		{
			GameObject soldier = piece<Animation>(d, "soldier_" + (i + 1), -20 + (i - 1) * 0.8f, 0, 30);
			soldier.tag = "Passenger";
			soldier.AddComponent<Game_Seaplane>().myId = i;
		}

		d = level(3);
		d.isHerc = d.isMissile = d.hercUsesDropPoint = d.doShowTutorial = true;
		// The blockage hint comes within 80 of the exit: a short flight from the start.
		d.transform.Find("airport_end").localPosition = new Vector3(0, 0, 95);
		target(d.gameObject, "blockage", 6, 1, 85);

		d = level(5);
		d.isHoopy = d.doShowTutorial = true;
		hoop(d, "hoop_1", 0, 5, 25);
		hoop(d, "hoop_2", 10, 8, 45);

		d = level(6);
		d.isMissile = d.doShowTutorial = d.doShowIntro = true;
		d.instructionText = "Destroy the smugglers' vehicles!";
		// The fire hint comes within 88 of the mid point: a short flight from the start.
		d.transform.Find("airport_mid").localPosition = new Vector3(0, 0, 95);
		target(d.gameObject, "target_1", -10, 1, 50);
		target(d.gameObject, "target_2", 10, 1, 50);
		// A third target rides on static_jeep_2, parked on its marker.
		make("area_jeep2_pos", d.gameObject, 20, 0.7f, 55);
		GameObject snap = make("snap_jeep_2", d.gameObject);
		snap.AddComponent<SnapTo>().bubbleNuts = "static_jeep_2";
		target(snap, "target_jeep_2", 0, 1.5f, 0).isTrigger = true;

		d = level(7);
		d.isNudge = d.doShowTutorial = d.doShowIntro = true;
		d.instructionText = "Knock over the towers!";
		nudge(d, "nudge_1", -10, 40, false);
		nudge(d, "nudge_2", 10, 40, false);
		nudge(d, "nudge_inert", 0, 48, true);

		d = level(10);
		d.isTransport = d.doShowTutorial = true;
		d.jeep3Carried = true;
		d.targetString = new List<string> { "static_jeep_1", "static_jeep_3" };
		d.targetObjects = new List<GameObject> { make("target_jeep_1", d.gameObject, -20, 0.7f, 35), make("target_jeep_3", d.gameObject, -30, 1.6f, 50) };
		d.landingObject = new List<GameObject> { make("landing_jeep_1", d.gameObject, 28, 0.7f, 40), make("landing_jeep_3", d.gameObject, 32, 0.7f, 40) };
		make("area_jeep1_pos", d.gameObject, -20, 0.7f, 35);
		make("area_jeep3_pos", d.gameObject, -30, 1.6f, 50);
		make("area_lorry3_pos", d.gameObject, -30, 0.7f, 50);

		d = level(14);
		d.isMagnet = d.doShowTutorial = true;
		// The aircraft is put on the drop point with the pins on its magnet, 1.5 below it: in the
		// air, so the pins let go above the ground.
		d.droppoint.transform.localPosition = new Vector3(30, 2, 40);
		pin(d, "pin_1", -15, 30, 0);
		pin(d, "pin_2", -15.5f, 30.3f, 0);
		pin(d, "pin_3", 15, 30, 1);

		d = level(16);
		d.isSeaplane = d.doShowTutorial = true;
		box(make("water", d.gameObject, 0, -0.98f, 30), 200, 2, 200, 0, false, "Water");
		make("airport_wind", d.gameObject, 0, 0, 30);
		for(int i = 0; i < 3; i++)
		{
			GameObject passenger = piece<Animation>(d, "passenger_" + (i + 1), 0.6f + i * 0.3f, 0.3f, 15);
			passenger.tag = "Passenger";
			passenger.AddComponent<Game_Seaplane>().myId = i;
		}

		d = level(40);
		d.pathLorry1 = "route_lorry_1";
		make("area_lorry1_pos", d.gameObject, 40, 0.7f, 0);
		route(d, "route_lorry_1", 40, 40, -40, 40, -40, -20, 40, -20);

		d = level(41);
		d.isDrive = true;
		// The aircraft waits off to the side, out of the jeep's way.
		d.transform.Find("airport_start").localPosition = new Vector3(-40, 0.7f, -10);
		// A route of its own switches the jeep's scripts on; the driving set-up then clears it.
		d.pathJeep1 = "route_jeep_1";
		route(d, "route_jeep_1", 0, 30);
		make("area_jeep1_pos", d.gameObject, 0, 0.7f, 10);
		d.pathLorry1 = "route_lorry_1";
		// The lorry starts facing along its route, so it drives through the roadblock.
		make("area_lorry1_pos", d.gameObject, -30, 0.7f, 40).transform.localRotation = Quaternion.Euler(0, 90, 0);
		route(d, "route_lorry_1", 30, 40, -30, 40);
		KaboomTrigger kaboom = zone(make("kaboom", d.gameObject, 0, 0, 40), 10, 4, 2, "KaboomTrigger").AddComponent<KaboomTrigger>();
		kaboom.noLorries = true;
		kaboom.reasonString = "You hit the roadblock!";
	}

	/// <summary>
	/// A missile target (Game_Missile): a box with a renderer.
	/// </summary>
	static BoxCollider target(GameObject parent, string name, float x, float y, float z)
	{
		GameObject t = make(name, parent, x, y, z);
		t.AddComponent<MeshRenderer>();
		BoxCollider b = box(t, 1.5f, 1.5f, 1.5f);
		t.AddComponent<Game_Missile>();
		return b;
	}

	static void hoop(DeleteTestStuff d, string name, float x, float y, float z)
	{
		box(piece<MeshRenderer>(d, name, x, y, z), 4, 4, 1, 0, true, "HoopTrigger").gameObject.AddComponent<LoopScript>();
	}

	/// <summary>
	/// A tower to knock over (Game_Nudge), with a loose piece on top and its smoke.
	/// </summary>
	static void nudge(DeleteTestStuff d, string name, float x, float z, bool inert)
	{
		GameObject n = piece<MeshRenderer>(d, name, x, 0, z);
		box(n, 1.5f, 4, 1.5f, 2, false, "PhysObj");
		Game_Nudge g = n.AddComponent<Game_Nudge>();
		g.inert = inert;
		box(make("piece", n, 0, 4.3f, 0), 1, 0.5f, 1, 0, false, "PhysObj").enabled = false;
		g.mySmokeObject = make("smoke", n, 0, 4, 0);
	}

	/// <summary>
	/// A magnet pin (Game_Magnet) lying on the ground in its pile.
	/// </summary>
	static void pin(DeleteTestStuff d, string name, float x, float z, int pile)
	{
		GameObject p = piece<Rigidbody>(d, name, x, 0.25f, z);
		box(p, 0.5f, 0.5f, 0.5f, 0, false, "PhysObj");
		p.AddComponent<Game_Magnet>().pileID = pile;
		make("shine", p);
	}
}
