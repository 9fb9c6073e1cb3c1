/*
 * Builds the whole game world in code: a main camera that follows the vehicle toward a house of
 * doors, a separate UI camera far off at UI_X facing the menus and HUD, and one registered
 * template per vehicle part, trigger zone, effect and level room. Every object comes out of make,
 * with box, text, click, button and menu adding components on top of it, so positions and scales
 * are local to the given parent. Only build is public and it runs the four stages in turn, leaving
 * objects to wake on the first frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The host's part: what the editor's scene and prefabs would hold, built in code. The menus and
/// HUD sit in front of the UI camera, far from the house, which the main camera follows.
/// </summary>
public static class Scene {

	// where the UI camera looks
	const float UI_X = 1000f;

	/// <summary>
	/// The index order matches the mission numbers in level(): 0 tutorial through 5 missile.
	/// </summary>
	public static readonly string[] missions = { "tutorial", "transport", "magnet", "rescue", "nudge", "missile" };

	/// <summary>
	/// Parenting comes before the position and scale are set, so x, y, z and sx, sy, sz are taken
	/// relative to inParent; with a null parent they are world values.
	/// </summary>
	static GameObject make (string inName, Transform inParent, float x, float y, float z, float sx = 1f, float sy = 1f, float sz = 1f) {
		GameObject g = new GameObject(inName);
		if (inParent != null) {
			g.transform.parent = inParent;
		}
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localScale = new Vector3(sx, sy, sz);
		return g;
	}

	/// <summary>
	/// Returns the collider so a caller can change it afterwards, as the book parts in level() do
	/// by disabling theirs.
	/// </summary>
	static Collider box (GameObject g, string inTag, bool inTrigger) {
		g.tag = inTag;
		Collider c = g.AddComponent<Collider>();
		c.isTrigger = inTrigger;
		g.AddComponent<Renderer>();
		return c;
	}

	static MooSubText text (string inName, Transform inParent, float x, float y, float inSize = 0.25f) {
		GameObject g = make(inName, inParent, x, y, 0);
		g.AddComponent<TextMesh>().characterSize = inSize;
		g.AddComponent<Renderer>();
		return g.AddComponent<MooSubText>();
	}

	/// <summary>
	/// The clickable size is carried by the object's scale (w by h), not by a collider; click adds
	/// none.
	/// </summary>
	static MooClick click (string inName, Transform inParent, float x, float y, float w = 2f, float h = 0.8f) {
		return make(inName, inParent, x, y, 0, w, h, 1f).AddComponent<MooClick>();
	}

	static MooButton button (string inName, Transform inParent, float x, float y, float w = 2f, float h = 0.8f) {
		MooClick c = click(inName, inParent, x, y, w, h);
		return c.gameObject.AddComponent<MooButton>();
	}

	/// <summary>
	/// Each menu starts inactive; later steps, such as Host.status looking for the one active child
	/// of the manager, depend on menus being shown one at a time.
	/// </summary>
	static T menu<T> (string inName, Transform inParent) where T : MooMenu, new() {
		GameObject g = make(inName, inParent, 0, 0, 0);
		g.SetActive(false);
		return g.AddComponent<T>();
	}

	/// <summary>
	/// Builds the scene and registers the prefabs. The first frame wakes it.
	/// </summary>
	public static void build () {
		buildWorld();
		buildMenus();
		buildHud();
		buildPrefabs();
	}

	static void buildWorld () {
		GameObject cam = make("main_camera", null, 0, 8, -20);
		// Tilts the camera 20 degrees down from its spot 8 up and 20 back.
		cam.transform.localEulerAngles = new Vector3(20, 0, 0);
		cam.AddComponent<Camera>();
		CameraFollow2D follow = cam.AddComponent<CameraFollow2D>();
		cam.AddComponent<Foggy>();
		GameObject wind = make("wind", cam.transform, 0, 0, 5);
		follow.windEmitter = wind;
		follow.m_particleEmitter = wind.AddComponent<ParticleEmitter>();
		follow.m_particleAnimator = wind.AddComponent<ParticleAnimator>();
		follow.m_particleRenderer = wind.AddComponent<ParticleRenderer>();
		// The wind emitter is a child of the camera, 5 units ahead, and starts off.
		wind.SetActive(false);
		CameraFollow2D.autoResetCam = true;

		// This object's LevelScript drives LevelManager.tick each frame and runs the missions each
		// fixed step, so the loop needs it in the scene.
		make("levelscript", null, 0, 0, 0).AddComponent<LevelScript>();
		make("copycat", null, 0, 20, 0).AddComponent<CopyCat>().target = cam.transform;

		// The house sits 40 units along z; every door and the two water levels are placed relative
		// to it.
		Transform house = make("house", null, 0, 0, 40).transform;
		DoorManager doors = house.gameObject.AddComponent<DoorManager>();
		doors.door_bedroom = make("door_bedroom", house, -10, 1, 0).gameObject;
		doors.door_bathroom = make("door_bathroom", house, -6, 1, 0).gameObject;
		doors.door_cupboard = make("door_cupboard", house, -2, 1, 0).gameObject;
		doors.door_downstairs = make("door_downstairs", house, 2, 1, 0).gameObject;
		doors.door_cupboards_topfront_left = make("door_topfront_left", house, 6, 3, 0).gameObject;
		doors.door_cupboards_topfront_right = make("door_topfront_right", house, 7, 3, 0).gameObject;
		doors.door_cupboards_topback_left = make("door_topback_left", house, 6, 3, 2).gameObject;
		doors.door_cupboards_topback_right = make("door_topback_right", house, 7, 3, 2).gameObject;
		doors.door_cupboards_bottomfront_left = make("door_bottomfront_left", house, 6, 1, 0).gameObject;
		doors.door_cupboards_bottomfront_middle = make("door_bottomfront_middle", house, 7, 1, 0).gameObject;
		doors.door_cupboards_bottomfront_right = make("door_bottomfront_right", house, 8, 1, 0).gameObject;
		doors.door_cupboards_bottomback_left = make("door_bottomback_left", house, 6, 1, 2).gameObject;
		doors.door_cupboards_bottomback_middle = make("door_bottomback_middle", house, 7, 1, 2).gameObject;
		doors.door_cupboards_bottomback_right = make("door_bottomback_right", house, 8, 1, 2).gameObject;
		doors.water_top = make("water_top", house, -6, 0.5f, 4).gameObject;
		doors.water_bottom = make("water_bottom", house, -6, 0.2f, 4).gameObject;
	}

	static void buildMenus () {
		GameObject ui = make("ui_camera", null, UI_X, 0, -10);
		ui.AddComponent<Camera>();
		// MooCam on this camera is what Host.point projects world-space menu items through to get
		// screen pixels.
		ui.AddComponent<MooCam>();

		GameObject root = make("moo_manager", null, UI_X, 0, 0);
		MooManager manager = root.AddComponent<MooManager>();
		Transform r = root.transform;

		Moo_Intro intro = menu<Moo_Intro>("moo_intro", r);
		button("play", intro.transform, 0, 0);
		button("shop", intro.transform, 0, -1.5f);
		button("global_moregames", intro.transform, 0, -3f);

		Moo_LevelSelectSimple list = menu<Moo_LevelSelectSimple>("moo_levelselectsimple", r);
		for (int i = 0; i < 20; i++) {
			// Five buttons a row, 2.5 apart, rows 1.5 apart: i = 7 gives level_8 at x -5 + 2 * 2.5
			// = 0, y 3 - 1 * 1.5 = 1.5.
			MooClick c = click("level_" + (i + 1), list.transform, -5f + (i % 5) * 2.5f, 3f - (i / 5) * 1.5f);
			MooLevelButton b = c.gameObject.AddComponent<MooLevelButton>();
			b.myID = i;
			// The type cycles with i % 6, the same cycle level() uses with (n - 1) % 6 for n = i +
			// 1.
			b.myType = (MooLevelButton.LevelTypes)(i % 6);
			b.sub_enabled = make("enabled", c.transform, 0, 0, 0).gameObject;
			b.sub_disabled = make("disabled", c.transform, 0, 0, 0).gameObject;
			b.sub_star = make("star", c.transform, 0, 0, 0).gameObject;
			b.text_title = text("title", c.transform, 0, 0.2f);
			b.text_locked = text("type", c.transform, 0, -0.2f);
		}
		string[] listButtons = { "back", "debug", "reset", "noarrows", "sandbox" };
		for (int i = 0; i < listButtons.Length; i++) {
			// The five buttons fill one row at y -4, x from -5 to 5.
			button(listButtons[i], list.transform, -5f + i * 2.5f, -4f);
		}

		Moo_Brief brief = menu<Moo_Brief>("moo_brief", r);
		BriefReader reader = brief.gameObject.AddComponent<BriefReader>();
		reader.titleFont = text("brief_title", brief.transform, 0, 4f);
		brief.wrapText = make("brief_wrap", brief.transform, 0, 2f, 0).gameObject;
		// The body text hangs under brief_wrap, so it moves with that object.
		reader.contentFont = text("brief_text", brief.wrapText.transform, 0, 0);
		brief.previewMaterial = new Material();
		// The two OK states share the same spot at (4, -4).
		brief.ok_pre = make("ok_pre", brief.transform, 4f, -4f, 0).gameObject;
		brief.ok_done = button("ok", brief.transform, 4f, -4f).gameObject;
		// Names such as back, play and ok repeat across menus, so a lookup by name alone, as in
		// Host, does not say which menu is meant.
		button("back", brief.transform, -4f, -4f);

		menu<Moo_LoadingScreen>("moo_loadingscreen", r);
		button("nextlevel", menu<Moo_LevelPassed>("moo_levelpassed", r).transform, 0, -2f);
		Moo_LevelFailed failed = menu<Moo_LevelFailed>("moo_levelfailed", r);
		button("retry", failed.transform, 2f, -2f);
		button("back", failed.transform, -2f, -2f);
		Moo_VSelect vselect = menu<Moo_VSelect>("moo_vselect", r);
		button("play", vselect.transform, 2f, -2f);
		button("back", vselect.transform, -2f, -2f);

		// The message box is the manager's last child, so when it is active Host.status reports it
		// over any menu before it.
		manager.messageBox = make("moo_messagebox", r, 0, 0, 0).gameObject;
		manager.messageTitle = text("box_title", manager.messageBox.transform, 0, 1f);
		manager.messageText = text("box_text", manager.messageBox.transform, 0, 0);
		button("ok", manager.messageBox.transform, 0, -1.5f);
		manager.messageBox.SetActive(false);
	}

	static GUITexture guiButton (string inName, Transform inParent, float x, float y) {
		GUITexture t = make(inName, inParent, 0, 0, 0).AddComponent<GUITexture>();
		// These inset rects are screen pixels; Host.point taps their centre, so btn_left at (20,
		// 20, 100, 100) is tapped at (70, 70).
		t.pixelInset = new Rect(x, y, 100, 100);
		return t;
	}

	static MooJoystick stick (string inName, Transform inParent, float x, float y, bool inVerticalOnly) {
		// A vertical-only stick is half as wide, 1.2 instead of 2.4, and unlike plain clicks a
		// stick gets its own collider.
		MooClick c = click(inName, inParent, x, y, inVerticalOnly ? 1.2f : 2.4f, 2.4f);
		c.gameObject.AddComponent<Collider>();
		MooJoystick j = c.gameObject.AddComponent<MooJoystick>();
		j.verticalOnly = inVerticalOnly;
		// The knob sits 0.1 toward the UI camera so it is in front of the stick's base.
		j.innerBit = make(inName + "_knob", c.transform, 0, 0, -0.1f, 0.4f, 0.4f, 1f).gameObject;
		j.innerBit.AddComponent<Renderer>();
		return j;
	}

	static void buildHud () {
		GameObject hud = make("hud", null, UI_X, 0, 0);
		Transform h = hud.transform;
		ControlHandler controls = hud.AddComponent<ControlHandler>();
		controls.btnLeft = guiButton("btn_left", h, 20, 20);
		controls.btnRight = guiButton("btn_right", h, 240, 20);
		controls.btnUp = guiButton("btn_up", h, 130, 130);
		controls.btnDown = guiButton("btn_down", h, 130, 20);
		controls.btnThrottle = guiButton("btn_throttle", h, 900, 130);
		controls.btnBrake = guiButton("btn_brake", h, 900, 20);
		controls.btnExit = button("global_exit", h, -6f, 4.5f, 1.2f, 0.6f);
		controls.btnRestart = button("global_restart", h, -4.6f, 4.5f, 1.2f, 0.6f);
		controls.joystick = stick("joystick", h, -4.5f, -3f, false);
		controls.throttleStick = stick("throttle", h, 4.5f, -3f, true);
		controls.angleStick = stick("anglestick", h, 0f, -3f, false);
		controls.indicator_on = click("gear_forward", h, 6f, 0f, 1f, 1f);
		// Each on/off indicator pair shares one spot, so only one of the two is meant to show at a
		// time.
		controls.indicator_off = click("gear_reverse", h, 6f, 0f, 1f, 1f);
		controls.tilt_on = click("tilt_on", h, 6f, 1.2f, 1f, 1f);
		controls.tilt_off = click("tilt_off", h, 6f, 1.2f, 1f, 1f);
		controls.osplane_on = click("plane_on", h, 6f, 2.4f, 1f, 1f);
		controls.osplane_off = click("plane_off", h, 6f, 2.4f, 1f, 1f);
		controls.camButton = click("cambutton", h, 6f, -1.2f, 1f, 1f);
		controls.camText = text("camtext", controls.camButton.transform, 0, 0);
		controls.btn_topleft = click("rotate_left", h, -6f, 3.2f, 1f, 1f);
		controls.btn_topright = click("rotate_right", h, 4.6f, 3.2f, 1f, 1f);
		controls.btn_fire = click("btn_fire", h, 2.5f, -3f, 1f, 1f);
		controls.controlDialogue = make("controldialogue", h, 0, 0, 0).gameObject;
		button("global_touch", controls.controlDialogue.transform, -3f, 0f);
		button("global_tap", controls.controlDialogue.transform, 0f, 0f);
		button("global_tilt", controls.controlDialogue.transform, 3f, 0f);
		// This only switches off direct children made so far; the dialogue's buttons stay active
		// under their parent, and instructor, persistent and the in-game panel are added after the
		// loop.
		foreach (Transform t in h) {
			t.gameObject.SetActive(false);
		}

		Instructor instructor = make("instructor", h, 0, 2f, 0).AddComponent<Instructor>();
		// Host.status reads this text and the toast text below on every command, so both objects
		// must exist before the first status.
		instructor.instructorText = instructor.gameObject.AddComponent<TextMesh>();
		Persistent persistent = make("persistent", h, 0, 1f, 0).AddComponent<Persistent>();
		persistent.toastText = persistent.gameObject.AddComponent<TextMesh>();
		persistent.mat_notslippy = new PhysicMaterial();
		MooHud mooHud = hud.AddComponent<MooHud>();
		mooHud.ingamePanel = make("ingamepanel", h, 0, 0, 0).gameObject;
		mooHud.ingamePanel.SetActive(false);
		SoundHandler sound = hud.AddComponent<SoundHandler>();
		hud.AddComponent<AudioSource>();
		sound.clip_button = new AudioClip();
		sound.clip_typewriter = new AudioClip();
		sound.clip_crash = new AudioClip();
		sound.clip_crash_2 = new AudioClip();
		MeshRadar radar = hud.AddComponent<MeshRadar>();
		// The arrow has no parent and starts off; MeshRadar turns it on only while some enabled
		// target is nearest.
		radar.arrow = make("radar_arrow", null, 0, 0, 0);
		radar.arrow.SetActive(false);
	}

	static GameObject zone (string inName, string inTag, bool inLanding) {
		// A 4 by 2 by 4 trigger; the landing flag and the pickup flag are always opposite.
		GameObject g = make(inName, null, 0, 0, 0, 4f, 2f, 4f);
		box(g, inTag, true);
		BoardingTriggers b = g.AddComponent<BoardingTriggers>();
		b.isLandingTrigger = inLanding;
		b.isPickupTrigger = !inLanding;
		make("grid", g.transform, 0, 0, 0);
		// The beacons sit at the two top corners of the zone, at local x 0.5 and -0.5.
		b.beacons = new GameObject[] { make("beacon_1", g.transform, 0.5f, 0.5f, 0).gameObject, make("beacon_2", g.transform, -0.5f, 0.5f, 0).gameObject };
		return g;
	}

	static void buildPrefabs () {
		GameObject plane = make("planeglobal", null, 0, 0, 0);
		Motorcycle_Controller bike = plane.AddComponent<Motorcycle_Controller>();
		Transform p = plane.transform;
		GameObject body = make("body", p, 0, 0.4f, 0, 1f, 0.8f, 1.4f);
		// Body and detector are both triggers, so the vehicle's own boxes block nothing.
		box(body, "Untagged", true);
		body.AddComponent<BodyTrigger>();
		GameObject detector = make("detector", p, 0, 0.5f, 0);
		box(detector, "Untagged", true);
		detector.AddComponent<BoardingTriggers>().isDetectorTrigger = true;
		bike.magnetObject = make("magnet", p, 0, -0.6f, 0).gameObject;
		bike.wreckingBall = make("wreckingball", p, 0, -1f, 0).gameObject;
		bike.chainExtraA = make("chain_a", p, 0, -0.3f, 0.3f).gameObject;
		bike.chainExtraB = make("chain_b", p, 0, -0.3f, -0.3f).gameObject;
		bike.chainBottomA = make("chain_bottom", p, 0, -0.8f, 0).gameObject;
		bike.camLookPoint = make("cam_look", p, 0, 0.5f, 0).transform;
		bike.camChasePoint = make("cam_chase", p, 0, 1f, 0).transform;
		bike.camPilotPoint = make("cam_pilot", p, 0, 0.6f, 0.4f).transform;
		// Only the pilot camera point carries the Motorcycle tag.
		bike.camPilotPoint.tag = "Motorcycle";
		Resources.Register("planeglobal", plane);

		Resources.Register("trig_pickup", zone("trig_pickup", "Boarding_1", false));
		Resources.Register("trig_landing", zone("trig_landing", "Boarding_2", true));

		Resources.Register("missile", make("missile", null, 0, 0, 0).AddComponent<Missile>().gameObject);
		Resources.Register("fire", make("fire", null, 0, 0, 0).AddComponent<Fire>().gameObject);
		Resources.Register("puff", make("puff", null, 0, 0, 0).AddComponent<Puff>().gameObject);

		// Registers lev_1 to lev_21, one room each; the level select above makes 20 buttons.
		for (int n = 1; n <= 21; n++) {
			Resources.Register("lev_" + n, level(n));
		}
	}

	/// <summary>
	/// One small room for every level. The mission comes from the level number: 1 tutorial, 2
	/// transport, 3 magnet, 4 rescue, 5 nudge, 6 missile, then again from 7; lev_21, the sandbox, has
	/// none.
	/// </summary>
	static GameObject level (int n) {
		GameObject root = make("lev_" + n, null, 0, 0, 0);
		Transform l = root.transform;
		// n = 9 gives 8 % 6 = 2, a magnet mission; n = 7 wraps to 0, tutorial; lev_21 gets -1 and
		// matches no case below.
		int mission = n == 21 ? -1 : (n - 1) % 6;

		// The floor is 1 thick and centred at -0.5, so its top is at y 0, where most objects below
		// stand.
		box(make("floor", l, 0, -0.5f, 0, 60f, 1f, 60f), "IgnorePlane", false);
		make("area_start", l, 0, 0, -10);
		make("area_midPoint", l, 0, 0, 8);
		make("area_end", l, 10, 0, -10);
		// Only levels past 6 get a wind point, turned 90 degrees about y.
		if (n > 6) {
			GameObject windPoint = make("area_windPoint", l, -5, 3, 0);
			windPoint.transform.localEulerAngles = new Vector3(0, 90, 0);
		}
		GameObject drop = make("droppoint", l, -8, 1.5f, 0);
		// The drop zone trigger is centred on the drop point, 3 units each way.
		box(make("dropzone", l, -8, 1.5f, 0, 3f, 3f, 3f), "DropZone", true);
		GameObject hoop = make("hoop", l, 0, 3f, -2f, 2f, 2f, 0.5f);
		box(hoop, "HoopTrigger", true);
		LoopScript loop = hoop.AddComponent<LoopScript>();
		loop.ring = make("ring", hoop.transform, 0, 0, 0).gameObject;
		box(make("nofly", l, 20, 3, -10, 4f, 6f, 4f), "OOBTrigger", true);
		box(make("obstacle", l, -10, 1, -10, 2f, 2f, 2f), "Obstacle", false);
		GameObject grass = make("grass", l, 5, 0, -5);
		grass.AddComponent<ParticleEmitter>();
		grass.AddComponent<ParticleRenderer>();
		FastGrass fastGrass = grass.AddComponent<FastGrass>();
		// The count matches the four entries in each position list: a 2 by 2 patch at x 5 and 6, z
		// -5 and -6.
		fastGrass.packedGrassCount = 4;
		fastGrass.xPositions = new List<float> { 5, 6, 5, 6 };
		fastGrass.yPositions = new List<float> { 0, 0, 0, 0 };
		fastGrass.zPositions = new List<float> { -5, -5, -6, -6 };

		GameObject cfg = make("config", l, 0, 0, 0);
		DeleteTestStuff config = cfg.AddComponent<DeleteTestStuff>();
		config.droppoint = drop;
		config.cam_intro_targpos = make("cam_intro_targpos", l, 0, 6, -16);
		config.cam_intro_looktarg = make("cam_intro_looktarg", l, 0, 0, 0);
		config.cam_dropzone_targpos = make("cam_dropzone_targpos", l, -8, 6, -6);
		config.cam_dropzone_looktarg = drop;
		config.cam_dropping_targpos = make("cam_dropping_targpos", l, -4, 4, -4);
		config.cam_dropping_looktarg = drop;
		config.cam_exit_targpos = make("cam_exit_targpos", l, 10, 6, -16);
		config.cam_exit_looktarg = make("cam_exit_looktarg", l, 10, 0, -10);
		// The intro only shows on level 1; the tutorial on levels 1 and 12.
		config.doShowIntro = n == 1;
		config.doShowTutorial = n == 1 || n == 12;
		// Doors open by divisibility: n = 6 opens the bedroom, bathroom and bath water; n = 20
		// opens the bedroom, downstairs and every cupboard.
		config.cfg_door_bedroom = n % 2 == 0;
		config.cfg_door_bathroom = n % 3 == 0;
		config.cfg_door_bathwater = n % 3 == 0;
		config.cfg_door_downstairs = n % 4 == 0;
		config.cfg_door_cupboard = n % 5 == 0;
		config.cfg_door_cupboard_topfront = n % 5 == 0;
		config.cfg_door_cupboard_topback = n % 5 == 0;
		config.cfg_door_cupboard_bottomfront = n % 5 == 0;
		config.cfg_door_cupboard_bottomback = n % 5 == 0;
		// Every mission case replaces this text, so only lev_21 keeps it.
		config.instructionText = "Free play!";

		switch (mission) {
		case 0:
			config.isTutorial = true;
			config.instructionText = "Fly into the drop zone, then land on the landing pad.";
			break;
		case 1:
			config.isTransport = true;
			config.instructionText = "Carry each crate to the drop zone.";
			for (int i = 0; i < 2; i++) {
				GameObject crate = make("crate_" + (i + 1), l, i == 0 ? -4 : 4, 0.25f, -4, 0.5f, 0.5f, 0.5f);
				box(crate, "PhysObj", false);
				crate.AddComponent<Rigidbody>();
				// Each crate's target spot sits by the drop point at x -8, z -1 for the first and
				// 1 for the second.
				crate.AddComponent<Game_Grabbing>().targObject = make("crate_spot_" + (i + 1), l, -8, 0.25f, i * 2 - 1);
				config.targetObjects.Add(crate);
			}
			break;
		case 2:
			config.isMagnet = true;
			config.instructionText = "Collect the pins with your magnet.";
			for (int i = 0; i < 3; i++) {
				// Two pins at x 3 and 3.3 form pile 0; the third, at (-3, 3), is pile 1.
				GameObject pin = make("pin_" + (i + 1), l, i < 2 ? 3 + i * 0.3f : -3, 0.25f, i < 2 ? 0 : 3, 0.2f, 0.5f, 0.2f);
				box(pin, "PhysObj", false);
				pin.AddComponent<Rigidbody>();
				pin.AddComponent<Game_Magnet>().pileID = i < 2 ? 0 : 1;
			}
			break;
		case 3:
			config.isRescue = true;
			config.instructionText = "Land by the soldiers to pick them up.";
			for (int i = 0; i < 2; i++) {
				// Soldiers stand at x -1 and 1; Game_Passenger.Start unparents them from the room
				// and adds them to the radar.
				GameObject soldier = make("soldier_" + (i + 1), l, i * 2 - 1, 0.25f, 9, 0.3f, 0.5f, 0.3f);
				box(soldier, "Passenger", false);
				soldier.AddComponent<Game_Passenger>();
			}
			break;
		case 4:
			config.isNudge = true;
			config.instructionText = "Knock over the books.";
			for (int i = 0; i < 2; i++) {
				GameObject book = make("book_" + (i + 1), l, i == 0 ? 5 : -5, 0.5f, 3, 1f, 1f, 0.3f);
				box(book, "PhysObj", false);
				book.AddComponent<Game_Nudge>();
				for (int k = 0; k < 2; k++) {
					// Parts sit at local y -0.25 and 0.75 inside each book, their colliders off.
					box(make("book_" + (i + 1) + "_part_" + (k + 1), book.transform, 0, k - 0.25f, 0, 1f, 0.5f, 1f), "PhysObj", false).enabled = false;
				}
			}
			break;
		case 5:
			config.isMissile = true;
			config.instructionText = "Destroy the enemy targets.";
			for (int i = 0; i < 2; i++) {
				// Targets stand at x 0 and 3, far along z at 12.
				GameObject target = make("target_" + (i + 1), l, i * 3, 0.5f, 12);
				box(target, "PhysObj", false);
				target.AddComponent<Game_Missile>();
			}
			break;
		}
		return root;
	}
}
