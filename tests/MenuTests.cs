/*
 * Walks the menus from the intro through the level list and the brief to the loading screen and
 * play. The menu name is read from the bracketed prefix of the host status, and list buttons are
 * checked through their texts and active sub-objects. Each test starts at moo_intro with
 * PlayerPrefs cleared; progress comes from writing levelMax or completed_N before the list opens,
 * and most tests wait 30 frames after opening the list before they read or tap its buttons.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Game {

	/// <summary>
	/// Takes a zero-based id against one-based object names, so button(1) is level_2.
	/// </summary>
	static MooLevelButton button (int id) {
		return find("level_" + (id + 1)).GetComponent<MooLevelButton>();
	}

	[Fact]
	public void IntroOpensTheListByReturnOrPlay () {
		Assert.Equal("moo_intro", menu);
		run("tap shop");
		// Tapping shop leaves the intro in place.
		Assert.Equal("moo_intro", menu);
		run("press Return");
		Assert.Equal("moo_levelselectsimple", menu);
		run("tap back");
		Assert.Equal("moo_intro", menu);
		run("tap play");
		Assert.Equal("moo_levelselectsimple", menu);
	}

	[Fact]
	public void ListLabelsLocksAndStars () {
		PlayerPrefs.SetInt("levelMax", 2);
		PlayerPrefs.SetInt("completed_1", 1);
		run("tap play");
		frames(30);
		// With levelMax 2 and completed_1 set, level_2 shows green and starred and level_1 shows
		// no star; level_4, past levelMax, shows red and disabled.
		Assert.Equal("<color=green>Level <color=blue>2</color></color>", button(1).text_title.text);
		Assert.Equal("<color=green>[Airlift]</color>", button(1).text_locked.text);
		Assert.True(button(1).sub_star.activeSelf);
		Assert.False(button(0).sub_star.activeSelf);
		Assert.Equal("<color=red>[Rescue]</color>", button(3).text_locked.text);
		Assert.True(button(3).sub_disabled.activeSelf);

		// A locked level opens a message box and plays the second crash clip; ok returns to the
		// list.
		run("tap level_4");
		Assert.Equal("moo_messagebox", menu);
		Assert.Equal("Locked!", MooManager.self.messageTitle.text);
		Assert.Same(SoundHandler.self.clip_crash_2, SoundHandler.self.GetComponent<AudioSource>().clip);
		run("tap ok");
		Assert.Equal("moo_levelselectsimple", menu);

		run("tap debug");
		frames(30);
		// Debug unlocks every button up to level_20, the last index checked here.
		Assert.True(button(19).sub_enabled.activeSelf);
	}

	[Fact]
	public void ListButtons () {
		run("tap play");
		frames(30);
		run("tap noarrows");
		Assert.True(Persistent.debug_disable_arrows);
		// With levelMax 0, sandbox only opens a message; at levelMax 10 it loads level id 20 and
		// starts play.
		run("tap sandbox");
		Assert.Equal("Hang on!...", MooManager.self.messageTitle.text);
		run("tap ok");
		Assert.Equal("moo_levelselectsimple", menu);

		PlayerPrefs.SetInt("levelMax", 10);
		run("tap sandbox");
		frames(5);
		Assert.Equal(20, LevelManager.currentLevelID);
		Assert.True(LevelManager.playing);
	}

	[Fact]
	public void VehicleSelectPlaysTheCachedLevel () {
		// The vehicle select's play button loads whatever levelCache holds, here id 2.
		LevelManager.levelCache = 2;
		Moo_VSelect.show();
		Assert.True(Moo_VSelect.isShowing);
		frames(2);
		run("tap play");
		frames(5);
		Assert.False(Moo_VSelect.isShowing);
		Assert.Equal(2, LevelManager.currentLevelID);
		Assert.True(LevelManager.playing);
	}

	[Fact]
	public void ReturnOnTheListLoadsTheFirstLevel () {
		run("tap play");
		// Return is pressed with no frames after opening the list, and it still loads id 0.
		run("press Return");
		frames(5);
		Assert.Equal(0, LevelManager.currentLevelID);
	}

	[Fact]
	public void ResetErasesProgressAndQuits () {
		PlayerPrefs.SetInt("levelMax", 5);
		run("tap play");
		run("tap reset");
		Assert.Equal(0, PlayerPrefs.GetInt("levelMax", 0));
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void BriefTypesWrapsAndSwapsOk () {
		PlayerPrefs.SetInt("levelMax", 5);
		run("tap play");
		frames(30);
		// Level_5 is id 4, so levelMax 5 unlocks it and the title is numbered 05.
		run("tap level_5");
		Assert.Equal("moo_brief", menu);
		BriefReader reader = find("moo_brief").GetComponent<BriefReader>();
		// The title types out over frames: after 6 frames only "05:" shows, and after 400 the full
		// title and the wrapped content show.
		frames(6);
		Assert.Equal("05:", reader.titleFont.text);
		frames(400);
		Assert.Equal("05: Bridge Building: Pushing", reader.titleFont.text);
		Assert.Equal("Those books are too heavy for the jeeps and soldiers. Push them \nover with the helicopter!", reader.contentFont.text);
		Vector2 offset = find("moo_brief").GetComponent<Moo_Brief>().previewMaterial.mainTextureOffset;
		Assert.Equal(0.5f, offset.x);
		Assert.Equal(2f / 3f, offset.y);
		// Once typing is done, ok has replaced ok_pre; OkLoadsTheLevel shows there is no ok after
		// 100 frames.
		Assert.NotNull(find("ok"));
		Assert.Null(find("ok_pre"));
		run("tap back");
		Assert.Equal("moo_levelselectsimple", menu);
	}

	[Fact]
	public void OkLoadsTheLevel () {
		run("tap play");
		frames(30);
		run("tap level_1");
		frames(100);
		Assert.Null(find("ok"));
		frames(80);
		run("tap ok");
		// Ok first shows the loading screen; after 5 frames the status prefix is "-", play has
		// started, both triggers sit on their areas and the vehicle sits on area_start.
		Assert.Equal("moo_loadingscreen", menu);
		frames(5);
		Assert.Equal("-", menu);
		Assert.True(LevelManager.playing);
		Assert.Equal(find("area_end").transform.position, LevelScript.exitTrigger.transform.position);
		Assert.Equal(find("area_midPoint").transform.position, LevelScript.pickupTrigger.transform.position);
		Assert.Equal(find("area_start").transform.position, vehicle.position);
		Assert.NotNull(find("joystick"));
		Assert.NotNull(find("global_exit"));
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void EscapeQuits (int screens) {
		// screens picks where Escape is pressed: 0 on the intro, 1 on the list, 2 on the brief,
		// and each one quits.
		if (screens > 0) run("tap play");
		frames(30);
		if (screens > 1) run("tap level_1");
		run("press Escape");
		Assert.True(Application.quitRequested);
	}
}
