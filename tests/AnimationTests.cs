/*
 * Drives the keyframe players frame by frame through the host engine and checks the frame
 * counters, part transforms, alpha and visibility that the loaded .gs data produces. The helpers
 * build the menu hero with its run script, or a csGsScript2 bound to fresh UISprite widgets, and
 * read back the child sprites a script created. Each test advances time with Ticks and compares
 * the results against fixed values. Several loads run under de-DE, where the decimal separator is
 * a comma, so the checks also show that fractional values in the script text still parse.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Keyframe animations from the .gs files, played by csGsScript, csGsScript2 and the ScriptData players.</summary>
public class AnimationTests : HostTest
{
	/// <summary>
	/// Advances the engine count frames, each dt seconds long. The expected frame numbers depend on
	/// both the tick count and dt together with the clip's speed, so changing either moves every
	/// frame assertion after it.
	/// </summary>
	static void Ticks(int count, float dt) { for (int i = 0; i < count; i++) Engine.Frame(dt); }

	/// <summary>
	/// Returns the tk2dSprite of each direct child in child order. A child without one gives a null
	/// entry, because GetComponent returns null when the component is absent.
	/// </summary>
	static tk2dSprite[] Sprites(Component script)
	{
		return Enumerable.Range(0, script.transform.childCount).Select(i => script.transform.GetChild(i).GetComponent<tk2dSprite>()).ToArray();
	}

	/// <summary>
	/// Keys the part transforms by sprite object name. ToDictionary throws on a duplicate name, so
	/// this only suits scripts whose parts are all named differently.
	/// </summary>
	static Dictionary<string, Transform> Parts(Component script) { return Sprites(script).ToDictionary(s => s.name, s => s.transform); }

	/// <summary>
	/// Builds a menu hero whose run script has created its parts. The pfScriptSprite prefab must be
	/// registered first, because the run script instantiates it for every part.
	/// </summary>
	static csMenuHero MenuHero()
	{
		Prefab("Prefabs/pfScriptSprite", typeof(tk2dSprite), typeof(csScriptSprite));
		var hero = new GameObject("menuHero").AddComponent<csMenuHero>();
		hero.hero_run = new GameObject("hero_run").AddComponent<csGsScript>();
		// The collection names checked in the first test show where the arguments land: 1 on eye,
		// head and hand, 2 on the hat, 3 on the body, 4 on the manto and 5 on the leg.
		hero.initHero(1, 2, 3, 4, 5);
		return hero;
	}

	[Fact]
	public void Menu_hero_runs_in_a_loop_in_the_saved_costume_and_changes_it()
	{
		var hero = MenuHero();
		var run = hero.hero_run;
		var parts = Parts(run);

		Assert.Equal(new[] { "hat", "eye", "head", "hand", "body", "leg", "manto" }, parts.Keys);
		Assert.Equal("hero_2 hero_1 hero_1 hero_1 hero_3 hero_5 hero_4",
			string.Join(" ", parts.Values.Select(t => t.GetComponent<tk2dSprite>().Collection.name)));
		// Frame 0 pose. After three ticks the hat has moved from y 8 to 11, and the hand stays at
		// 20 degrees until the sixth tick.
		Assert.Equal(new Vector3(32, 8, -0.06f), parts["hat"].localPosition);
		Assert.Equal(20f, parts["hand"].localRotation.eulerAngles.z, 3);

		Ticks(3, 1f / 60);
		Assert.Equal(3, run.frame);
		Assert.Equal(11f, parts["hat"].localPosition.y, 3);
		Assert.Equal(20f, parts["hand"].localRotation.eulerAngles.z, 3);
		Ticks(3, 1f / 60);
		// 340 is -20 degrees as Unity reports it, because eulerAngles are always in the 0 to 360
		// range.
		Assert.Equal(340f, parts["hand"].localRotation.eulerAngles.z, 3);
		Ticks(7, 1f / 60);
		// Thirteen ticks leave the counter at 1, so the loop wraps after 12 frames and never
		// reports an end.
		Assert.Equal(1, run.frame);
		Assert.False(run.getIsEndAni());

		// changeHeroNum changes only eye, head and hand, and changeHeroHat changes only the hat;
		// body, leg and manto keep 3, 5 and 4.
		hero.changeHeroNum(7);
		hero.changeHeroHat(9);
		Assert.Equal("hero_9 hero_7 hero_7 hero_7 hero_3 hero_5 hero_4",
			string.Join(" ", parts.Values.Select(t => t.GetComponent<tk2dSprite>().Collection.name)));
	}

	[Fact]
	public void A_gs_script_played_once_stops_on_its_last_frame_and_keeps_the_mirror_out_of_the_root()
	{
		var run = MenuHero().hero_run;
		run.setMirror(true);
		run.transform.localScale = new Vector3(2, 2, 1);
		// startAni(false) plays the clip once, unlike the looping run in the first test.
		run.startAni(false);

		Ticks(12, 1f / 60);
		Assert.Equal(12, run.frame);
		Assert.True(run.getIsEndAni());
		Ticks(2, 1f / 60);
		// Two extra ticks after the end leave the counter on 12.
		Assert.Equal(12, run.frame);
		// The mirror leaves the root's own scale alone and shows up only in the part positions.
		Assert.Equal(new Vector3(2, 2, 1), run.transform.localScale);
		Assert.Equal(-(-40 + 32 - 3f), Parts(run)["hat"].localPosition.y, 3);
		run.startAni(false);
		Ticks(3, 1f / 60);
		Assert.Equal(3, run.frame);

		run.setShow(false);
		Assert.False(run.getIsPlaying());
		Assert.False(run.gameObject.activeSelf);

		var gs = new GameObject("gs").AddComponent<csGsScript>();
		// A one-node script parsed under de-DE. The timeline row must hold Scale_X as 0.5 in
		// column 4, which shows the parse does not follow the culture's comma separator.
		InCulture("de-DE", () => gs.ParseXMl(new XMLParser("<Ani maxframe=\"1\"><Node name=\"a\" img=\"b\" duration=\"1\"><Timeline time=\"0\" Scale_X=\"0.5\"/></Node></Ani>").Parse(), 0));
		Assert.Equal(0.5f, gs.transform.GetChild(0).GetComponent<csScriptSprite>().timeLine[0, 4]);
	}

	/// <summary>
	/// Creates a csGsScript2 and binds parts widgets to it in creation order, then loads the clip.
	/// The clip addresses parts by that order.
	/// </summary>
	static (csGsScript2 script, UISprite[] widgets) Clip(string file, int parts)
	{
		var script = new GameObject("script").AddComponent<csGsScript2>();
		var widgets = Enumerable.Range(0, parts).Select(i => new GameObject("w" + i).AddComponent<UISprite>()).ToArray();
		// The last widget gets a non-unit scale before it is added, so a test can check that the
		// clip ends with the widget at exactly this scale again.
		widgets[parts - 1].transform.localScale = new Vector3(2, 2, 1);
		foreach (var w in widgets) script.addObj(w.gameObject);
		InCulture("de-DE", () => script.loadScript(file));
		return (script, widgets);
	}

	[Fact]
	public void Clip_drives_the_given_widgets_forward_then_back_to_hidden()
	{
		var (script, w) = Clip("gs_ui/trophyani", 3);
		// Loading alone hides every bound widget.
		Assert.All(w, x => Assert.False(x.gameObject.activeSelf));
		script.setSpeed(36);
		script.startAni(false);

		// startAni applies frame 0 at once. The third widget appears at alpha 0, scale 0.6 and
		// position (60, -70, 0), while the first widget stays hidden until its own keyframe at
		// frame 4.
		Assert.False(w[0].gameObject.activeSelf);
		Assert.True(w[2].gameObject.activeSelf);
		Assert.Equal(0f, w[2].alpha);
		Assert.Equal(new Vector3(0.6f, 0.6f, 1), w[2].transform.localScale);
		Assert.Equal(new Vector3(60, -70, 0), w[2].transform.localPosition);

		Ticks(4, 0.03f);
		Assert.Equal(4, script.frame);
		Assert.True(w[0].gameObject.activeSelf);
		Assert.Equal(0f, w[0].alpha);
		Assert.Equal(90 + 32 + 40f, w[0].transform.localPosition.x);

		Ticks(14, 0.03f);
		Assert.True(script.getIsEndAni());
		Assert.Equal(1f, w[2].alpha);
		Assert.Equal(new Vector3(2, 2, 1), w[2].transform.localScale);
		Assert.Equal(10f, w[0].transform.rotation.eulerAngles.z, 3);
		// Restarting resets the parts to frame 0 at once; the third widget's alpha drops back from
		// 1 to 0 before any tick.
		script.startAni(false);
		Assert.Equal(0f, w[2].alpha);
		Ticks(18, 0.03f);

		// startReverse(true) runs back to frame 0, stays playing for that frame, and on the next
		// tick stops and hides the script and all of its widgets. The next test shows that
		// startReverse(false) stops at 0 but keeps playing and stays visible.
		script.startReverse(true);
		Ticks(18, 0.03f);
		Assert.Equal(0, script.frame);
		Assert.True(script.isPlaying());
		Ticks(1, 0.03f);
		Assert.False(script.isPlaying());
		Assert.False(script.gameObject.activeSelf);
		Assert.All(w, x => Assert.False(x.gameObject.activeSelf));
	}

	[Fact]
	public void Clip_loops_from_its_loop_start_waits_its_delay_pauses_and_parks_a_plain_reverse()
	{
		var (script, w) = Clip("gs_ui/born_result", 5);
		// The pause comes before the setup, and StartRepeat still starts playback.
		script.pauseAni();
		script.setSpeed(60);
		script.setDelay(0.45f);
		// Loops back to frame 43 each time the end is reached.
		script.StartRepeat(43);

		Ticks(59, 0.02f);
		Assert.Equal(59, script.frame);
		// The clip holds its last frame, 59, through the 0.45 s delay. Twenty-three more ticks of
		// 0.02 s are not yet enough, and the next tick jumps to the loop start and sets
		// isRepeated.
		Ticks(23, 0.02f);
		Assert.Equal(59, script.frame);
		Assert.False(script.isRepeated);
		Ticks(1, 0.02f);
		Assert.Equal(43, script.frame);
		Assert.True(script.isRepeated);
		Assert.Equal(0f, w[3].transform.rotation.eulerAngles.z, 3);

		// While paused, five ticks leave the frame on 43. After resume, four ticks reach 47, where
		// the fourth widget has turned from 0 to 270 degrees.
		script.pauseAni();
		Ticks(5, 0.02f);
		Assert.Equal(43, script.frame);
		script.resumeAni();
		Ticks(4, 0.02f);
		Assert.Equal(47, script.frame);
		Assert.Equal(270f, w[3].transform.rotation.eulerAngles.z, 3);

		script.startReverse(false);
		// At 0.01 s per tick the reverse moves two frames in four ticks, from 47 to 45.
		Ticks(4, 0.01f);
		Assert.Equal(45, script.frame);
		Ticks(60, 0.02f);
		Assert.Equal(0, script.frame);
		Assert.True(script.isPlaying());
		Assert.True(script.gameObject.activeSelf);

		script.pauseAni();
		script.setShow(false);
		// startAni after a pause and setShow(false) plays again: two ticks give frame 2.
		script.startAni(false);
		Ticks(2, 0.02f);
		Assert.Equal(2, script.frame);
	}

	[Fact]
	public void Pet_animation_from_script_data_takes_the_pet_shown_and_is_removed_or_hidden_at_the_end()
	{
		Prefab("Prefabs/pfScriptSprite", typeof(tk2dSprite), typeof(csScriptSprite));
		var data = Singleton<csCommonData>.Instance;
		// The pet and bubble-item kinds set here pick the pet5 collection and the item3 sprite
		// that the later asserts expect.
		data.LoadPetKind = 5;
		data.LoadBubbleItemKind = 3;

		var pet = new GameObject("pet").AddComponent<csGsScriptExData>();
		pet.init(data.Sd_pet_double);
		var parts = Sprites(pet);
		Assert.Equal(new[] { "idle0 pet5", "idle1 pet5" }, parts.Select(s => s.spriteName + " " + s.Collection.name));

		// The second argument true destroys the pet one tick after its end; the test checks this
		// through Unity's null comparison on the destroyed object.
		pet.startAni(false, true);
		// The two idle parts swap visibility every 6 ticks at 24 frames per second, and the clip
		// ends after 12 ticks.
		Assert.True(parts[0].gameObject.activeSelf);
		Assert.False(parts[1].gameObject.activeSelf);
		Ticks(6, 1f / 24);
		Assert.False(parts[0].gameObject.activeSelf);
		Assert.True(parts[1].gameObject.activeSelf);
		Ticks(6, 1f / 24);
		Assert.True(pet.getIsEndAni());
		Ticks(1, 1f / 24);
		Assert.True(pet == null);

		var off = new GameObject("off").AddComponent<csGsScriptExData>();
		var sd = new ScriptData();
		sd.loadScript("gs/effect/item_off");
		off.init(sd);
		Assert.Equal("item3", Sprites(off)[0].spriteName);
		// startAniEndHide ends with the object deactivated but not destroyed.
		off.startAniEndHide();
		Ticks(6, 1f / 24);
		Assert.Equal(Vector3.one, Sprites(off)[0].transform.localScale);
		Ticks(7, 1f / 24);
		Assert.False(off == null);
		Assert.False(off.gameObject.activeSelf);

		// Starting twice in a row does not double the speed: three ticks give frame 3.
		off.startAni(true);
		off.startAni(true);
		Ticks(3, 1f / 24);
		Assert.Equal(3, off.frame);
	}

	[Fact]
	public void Pooled_burst_takes_its_sprites_from_the_pool_and_gives_everything_back_at_the_end()
	{
		PoolManager pools = null;
		// Builds the PoolManager inside Engine.Build with all four prefabs assigned. The burst
		// takes its own object from the ex2 pool and its part sprites from the sprite2 pool.
		Engine.Build(() =>
		{
			pools = new GameObject("PoolManager").AddComponent<PoolManager>();
			pools.sausagePrefab = Prefab("sausage");
			pools.moveFever2Prefab = Prefab("fever");
			pools.scriptEx2Prefab = Prefab("ex2", typeof(csGsScriptExData2));
			pools.scriptSprite2Prefab = Prefab("sprite2", typeof(tk2dSprite), typeof(csScriptSprite2));
		});
		var sd = new ScriptData();
		InCulture("de-DE", () => sd.loadScript("gs/effect/mon_ppung"));

		var burst = pools.scriptEx2Pool.NewItem().GetComponent<csGsScriptExData2>();
		burst.init(sd);
		var parts = Sprites(burst);
		Assert.Equal(new[] { "ppung", "star" }, parts.Select(s => s.spriteName));
		// As the asserts read the pool, enumerating it lists the items handed out: the two part
		// sprites taken by init here, and none once the burst has given them back.
		Assert.Equal(2, pools.scriptSprite2Pool.Cast<GameObject>().Count());

		burst.startAni(false, true);
		Ticks(10, 1f / 24);
		Assert.Equal(10, burst.frame);
		// At frame 10 the first part is at half alpha, 128 of 255, and at scale 1.5.
		Assert.Equal(128 / 255f, parts[0].color.a, 3);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1), parts[0].transform.localScale);

		Ticks(7, 1f / 24);
		Assert.Empty(pools.scriptSprite2Pool.Cast<GameObject>());
		Assert.Empty(pools.scriptEx2Pool.Cast<GameObject>());
		Assert.False(burst.gameObject.activeSelf);
		// At the end every part sprite is reparented under the PoolManager, and the burst object
		// is deactivated and given back to its pool.
		Assert.All(parts, s => Assert.Same(pools.transform, s.transform.parent));

		var off = pools.scriptEx2Pool.NewItem().GetComponent<csGsScriptExData2>();
		var offData = new ScriptData();
		offData.loadScript("gs/effect/item_off");
		off.init(offData);
		off.startAni(false, true);
		// As with the unpooled item_off, a second start does not double the advance: six ticks
		// give frame 6.
		off.startAni(false, true);
		Ticks(6, 1f / 24);
		Assert.Equal(6, off.frame);
		Assert.Equal(Vector3.one, Sprites(off)[0].transform.localScale);
	}
}
