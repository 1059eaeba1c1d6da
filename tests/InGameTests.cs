/*
 * Tests that build the in-game scene objects through the test host (Engine.Build, Prefab, Child)
 * and then drive them frame by frame with Engine.Frame, as the game loop would. The static helpers
 * at the top build the managers, a monster, the pet with its hero, a beam and the fever icons.
 * Each test then advances an exact number of ticks so that a timed event falls between two checks.
 * Assertions read animation clips, active flags, tags, positions, PlayingData counters and how
 * often an effect sound was played. Most tests call Game first, because the sound clips and UI
 * labels the objects reach for are created by it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game scene's parts (monsters, pet, hazards, flying pickups), built as the scene holds them and called as the game loop would.</summary>
public class InGameTests : HostTest
{
	/// <summary>
	/// Advances the host one frame at a time; with the default dt of 1/30, 30 ticks are one second
	/// of game time, so for example 42 plus 6 ticks bracket the moment at 1.4 to 1.6 seconds.
	/// </summary>
	static void Ticks(int count, float dt = 1f / 30) { for (int i = 0; i < count; i++) Engine.Frame(dt); }

	/// <summary>
	/// Looks up the effect clip by index in csSoundMgr's clip_eff; Played compares against this
	/// same array, so only effect clips taken from it are counted.
	/// </summary>
	static AudioClip Sound(int id) { return Singleton<csSoundMgr>.Instance.clip_eff[id]; }

	/// <summary>
	/// AudioSource.played keeps growing through a test, so the counts asserted are totals up to
	/// that point, not plays within one step.
	/// </summary>
	static int Played(int id) { return AudioSource.played.Count(c => c == Sound(id)); }

	/// <summary>
	/// Sets only name, length and loop, which is all that IsPlaying and the clip timing in these
	/// tests rely on.
	/// </summary>
	static tk2dSpriteAnimationClip Clip(string name, float length, bool loop) { return new tk2dSpriteAnimationClip { name = name, length = length, loop = loop }; }

	/// <summary>
	/// Creates a named child at local x, with y and z at zero; used for the hero's side slots and
	/// for the ice blocks.
	/// </summary>
	static Transform At(GameObject parent, string name, float x)
	{
		var t = new GameObject(name).transform;
		t.parent = parent.transform;
		t.localPosition = new Vector3(x, 0, 0);
		return t;
	}

	/// <summary>The game scene's managers: csGameManager (GAME_MGR, loads the shared effects) and csUIMgr (UI_GAME) with its coin label and five hidden fever letters.</summary>
	static csUIMgr Game()
	{
		// The shared prefabs are registered before the managers are built, so the effects that
		// csGameManager loads are found.
		Prefab("Prefabs/pfScriptSprite", typeof(tk2dSprite), typeof(csScriptSprite));
		Prefab("Prefabs/pfScriptEx", typeof(csGsScriptExData));
		csUIMgr ui = null;
		Engine.Build(() =>
		{
			new GameObject("GameManager") { tag = "GAME_MGR" }.AddComponent<csGameManager>();
			ui = new GameObject("UIMgr") { tag = "UI_GAME" }.AddComponent<csUIMgr>();
			ui.label_coin = Child<UILabel>(ui.gameObject, "label_coin");
			ui.sprite_feverAlphabet = Enumerable.Range(0, 5).Select(i => Child<UISprite>(ui.gameObject, "fever" + i)).ToArray();
			// The letters start hidden so a test can check that exactly one of the five is lit
			// after a fever icon lands.
			foreach (var letter in ui.sprite_feverAlphabet) letter.gameObject.SetActive(false);
		});
		return ui;
	}

	// ---- monsters ----

	static csMon Monster(bool guard)
	{
		// A monster built with guard false has no ani_shield, so only a guard can raise a shield;
		// ppung holds the burst effect shown when the monster is hit.
		var mon = new GameObject("mon").AddComponent<csMon>();
		mon.ani_mon = Child<tk2dSpriteAnimator>(mon.gameObject, "ani_mon");
		mon.ani_mon.clips = new[] { Clip("idle", 0.5f, true), Clip("defence", 0.5f, true) };
		if (guard)
		{
			mon.ani_shield = Child<tk2dSpriteAnimator>(mon.gameObject, "ani_shield");
			mon.ani_shield.clips = new[] { Clip("shield", 0.5f, true) };
		}
		mon.ppung = Child<csGsScriptExData>(mon.gameObject, "ppung");
		return mon;
	}

	[Fact]
	public void Guard_monster_raises_its_shield_on_its_floor_and_a_stair_near_it_bursts_counts_and_removes_it()
	{
		Game();
		var mon = Monster(true);
		mon.startMon(12);
		Assert.True(mon.ani_mon.IsPlaying("idle"));
		Assert.False(mon.ani_shield.gameObject.activeSelf);

		// The floor count starts below 12, so 90 ticks pass without a shield; floor 11 still does
		// not trigger it. Once the count reaches 12, the shield appears between 42 and 48 ticks
		// later.
		Ticks(90);
		PlayingData.floorCount = 11;
		Ticks(60);
		Assert.False(mon.ani_shield.gameObject.activeSelf);
		PlayingData.floorCount = 12;
		Ticks(42);
		Assert.False(mon.ani_shield.gameObject.activeSelf);
		Ticks(6);
		Assert.True(mon.ani_shield.gameObject.activeSelf);
		Assert.True(mon.ani_shield.IsPlaying("shield"));
		Assert.True(mon.ani_mon.IsPlaying("defence"));
		Assert.Equal("MON_GUARD", mon.gameObject.tag);
		// Sound 18 plays once, when the shield goes up.
		Assert.Equal(1, Played(18));

		// Stair 16 is four floors above the monster's 12 and still bursts it, while the next test
		// shows that five floors away misses.
		mon.monPang(16);
		Ticks(1);
		Assert.Equal(1, PlayingData.killMonCount);
		Assert.Equal(1, Played(3));
		// The burst shows a ppung sprite and a star sprite at 0.6 scale, and the kill is counted
		// with sound 3 on the next tick.
		Assert.Equal(new[] { "ppung", "star" }, Enumerable.Range(0, 2).Select(i => mon.ppung.transform.GetChild(i).GetComponent<tk2dSprite>().spriteName));
		Assert.Equal(new Vector3(0.6f, 0.6f, 1), mon.ppung.transform.localScale);

		// The burst reaches frame 9 after 9 ticks, the monster sprites hide on tick 10 and the
		// object is destroyed on tick 16; mon == null relies on Unity's equality for destroyed
		// objects.
		Ticks(9);
		Assert.Equal(9, mon.ppung.frame);
		Assert.True(mon.ani_mon.gameObject.activeSelf);
		Ticks(1);
		Assert.False(mon.ani_mon.gameObject.activeSelf);
		Assert.False(mon.ani_shield.gameObject.activeSelf);
		Ticks(5);
		Assert.False(mon == null);
		Ticks(1);
		Assert.True(mon == null);
	}

	[Fact]
	public void Plain_monster_never_shields_a_far_stair_misses_and_any_hit_is_counted()
	{
		Game();
		var plain = Monster(false);
		var guard = Monster(true);
		plain.startMon(3);
		guard.startMon(20);
		PlayingData.floorCount = 30;
		// 8 is five floors from 3 and 25 is five from 20, so both hits miss and no kill is
		// counted.
		plain.monPang(8);
		guard.monPang(25);
		Ticks(60);
		Assert.True(plain.ani_mon.IsPlaying("idle"));
		Assert.Equal("Untagged", plain.gameObject.tag);
		Assert.Equal(0, PlayingData.killMonCount);

		// 7 is four floors from 3, so this hit bursts the plain monster.
		plain.monPang(7);
		Ticks(1);
		Assert.Equal(1, PlayingData.killMonCount);

		// a guard hit before its shield is up still counts
		var early = Monster(true);
		early.startMon(40);
		// HitMon counts the kill directly, without any stair distance.
		early.HitMon();
		Ticks(1);
		Assert.Equal(2, PlayingData.killMonCount);
		// By now the plain monster was hit 21 ticks ago and the early one 21 ticks ago, both past
		// the 16 ticks after which a burst monster is destroyed.
		Ticks(20);
		Assert.True(plain == null && early == null);
		Assert.Equal("MON_GUARD", guard.gameObject.tag);
	}

	// ---- game pet ----

	/// <summary>The hero at x 200 heading right with his side slots 80 to his left and right, and the pet at x 400 facing right as built, with its waiting tween (looping, as the prefab's), idle player and three hidden effects.</summary>
	static csPet Pet()
	{
		csPet pet = null;
		Engine.Build(() =>
		{
			var hero = new GameObject("hero").AddComponent<csHero>();
			hero.transform.localPosition = new Vector3(200, 0, 0);
			pet = new GameObject("pet").AddComponent<csPet>();
			pet.hero = hero;
			pet.transform.localPosition = new Vector3(400, 0, 0);
			pet.transform.localScale = new Vector3(-1, 1, 1);
			var tt = pet.gameObject.AddComponent<TweenTransform>();
			(tt.enabled, tt.style) = (false, UITweener.Style.Loop);
			pet.leftPos = At(hero.gameObject, "leftPos", -80);
			pet.rightPos = At(hero.gameObject, "rightPos", 80);
			// The slots take the pet's scale because TweenTransform blends scale as well as
			// position toward its target transform.
			pet.leftPos.localScale = pet.rightPos.localScale = pet.transform.localScale;
			pet.petAni = Child<csGsScriptExData>(pet.gameObject, "petAni");
			pet.pet_eff0 = Child<csGsScriptExData>(pet.gameObject, "eff0");
			pet.pet_eff1 = Child<csGsScriptExData>(pet.gameObject, "eff1");
			pet.pet_eff2 = Child<csGsScriptExData>(pet.gameObject, "eff2");
			foreach (var effect in new[] { pet.pet_eff0, pet.pet_eff1, pet.pet_eff2 }) effect.gameObject.SetActive(false);
		});
		return pet;
	}

	/// <summary>
	/// Each entry is a child's sprite name and its collection name, so "idle0 pet2" means sprite
	/// idle0 from collection pet2.
	/// </summary>
	static string[] Shown(csGsScriptExData ani)
	{
		return Enumerable.Range(0, ani.transform.childCount).Select(i => ani.transform.GetChild(i).GetComponent<tk2dSprite>())
			.Select(s => s.spriteName + " " + s.Collection.name).ToArray();
	}

	[Fact]
	public void Pet_goes_to_the_heros_side_faces_him_and_plays_a_random_effect_after_15_seconds()
	{
		Game();
		var pet = Pet();
		var effects = new[] { pet.pet_eff0, pet.pet_eff1, pet.pet_eff2 };
		// A fixed seed makes the randomly chosen effect the same on every run.
		Random.InitState(7);

		pet.initPet(2);
		Assert.Equal(2, Singleton<csCommonData>.Instance.LoadPetKind);
		Ticks(1);
		Assert.Equal(new[] { "idle0 pet2", "idle1 pet2" }, Shown(pet.petAni));
		Assert.Equal(new[] { "eff0 pet2" }, Shown(pet.pet_eff0));
		Assert.True(pet.petAni.gameObject.activeSelf);
		Assert.Equal(1f, pet.transform.localScale.x);

		// The first run ends at the right slot; the looping tween keeps following the hero's turns and climb.
		Ticks(31);
		Assert.Equal(280f, pet.transform.position.x, 3);
		pet.hero.heroDir = csGameManager.MOVEDIR.LEFT;
		Ticks(31);
		Assert.Equal(120f, pet.transform.position.x, 3);
		Assert.Equal(-1f, pet.transform.localScale.x);
		pet.hero.heroDir = csGameManager.MOVEDIR.RIGHT;
		Ticks(31);
		Assert.Equal(280f, pet.transform.position.x, 3);
		pet.hero.transform.localPosition = new Vector3(200, 160, 0);
		Ticks(31);
		Assert.Equal(160f, pet.transform.position.y, 3);

		// Ticks since initPet: 1 + 4 × 31 + 322 = 447, which is 14.9 seconds, so no effect is
		// shown yet. Six more ticks reach 15.1 seconds, when exactly one effect plays, the idle
		// animation hides and sound 19 plays.
		Ticks(322);
		Assert.Empty(effects.Where(e => e.gameObject.activeSelf));
		Ticks(6);
		var playing = effects.Single(e => e.gameObject.activeSelf);
		Assert.False(pet.petAni.gameObject.activeSelf);
		Assert.Equal(1, Played(19));

		// The effect ends within one second and the idle animation returns; after another 15
		// seconds a second effect plays.
		Ticks(30);
		Assert.False(playing.gameObject.activeSelf);
		Assert.True(pet.petAni.gameObject.activeSelf);
		Ticks(450);
		Assert.Equal(1, effects.Count(e => e.gameObject.activeSelf));
		Assert.Equal(2, Played(19));
	}

	[Fact]
	public void Pet_kind_picks_the_no_or_single_sprite_set()
	{
		Game();
		var data = Singleton<csCommonData>.Instance;
		// Kind 4 takes the Sd_pet_no set and kind 0 the Sd_pet_sigle set, each with a single idle
		// sprite. Assert.Same checks that the sprite shares the timeline object held in the set's
		// first node, not a copy.
		foreach (var (kind, set) in new[] { (4, data.Sd_pet_no), (0, data.Sd_pet_sigle) })
		{
			var pet = Pet();
			pet.initPet(kind);
			Ticks(1);
			Assert.Equal(new[] { "idle pet" + kind }, Shown(pet.petAni));
			Assert.Same(set.node[0].timeLine, pet.petAni.transform.GetChild(0).GetComponent<csScriptSprite>().timeLine);
		}
	}

	// ---- hazards ----

	/// <summary>A beam as the scene holds it, hidden: its sound, the animator with the ready and fire clips (fire plays once) and the beam sprite.</summary>
	static csBeam Beam()
	{
		csBeam beam = null;
		Engine.Build(() =>
		{
			beam = new GameObject("beam").AddComponent<csBeam>();
			// The beam's own AudioSource carries the ready sound; the fire sound is effect 16,
			// counted separately.
			beam.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
			beam.ani_beam = Child<tk2dSpriteAnimator>(beam.gameObject, "ani_beam");
			beam.ani_beam.clips = new[] { Clip("beam_ready", 1f, false), Clip("beam_fire", 0.5f, false) };
			beam.sprite_beam = Child<tk2dSprite>(beam.gameObject, "sprite_beam");
			beam.gameObject.SetActive(false);
		});
		return beam;
	}

	[Fact]
	public void Beam_readies_with_its_sound_fires_once_hides_after_2_seconds_and_counts_a_laser_avoided()
	{
		Game();
		var beam = Beam();
		var source = beam.GetComponent<AudioSource>();

		beam.gameObject.SetActive(true);
		Assert.True(beam.ani_beam.IsPlaying("beam_ready"));
		Assert.True(source.isPlaying);
		Assert.Equal(new[] { source.clip }, AudioSource.played);
		Assert.False(beam.sprite_beam.gameObject.activeSelf);
		Assert.Equal(new Vector3(1, -80, 0), beam.sprite_beam.transform.localPosition);

		// After 30 ticks, the length of the one-second ready clip, the fire clip starts, the ready
		// sound stops and the beam sprite appears.
		Ticks(30);
		Assert.True(beam.ani_beam.IsPlaying("beam_fire"));
		Assert.False(source.isPlaying);
		Assert.True(beam.sprite_beam.gameObject.activeSelf);
		Assert.Equal(1, Played(16));

		// The beam hides 60 ticks (2 seconds) after firing, 90 ticks after it was shown, and only
		// then is the avoided laser counted.
		Ticks(59);
		Assert.True(beam.gameObject.activeSelf);
		Assert.Equal(1, Played(16));
		Ticks(1);
		Assert.False(beam.gameObject.activeSelf);
		Assert.Equal(1, PlayingData.LaserAvoidCount);

		// a beam that hit the hero is not counted; a beam shown again readies afresh
		PlayingData.IsLaserAvoid = false;
		beam.gameObject.SetActive(true);
		Ticks(90);
		Assert.False(beam.gameObject.activeSelf);
		Assert.Equal(1, PlayingData.LaserAvoidCount);
		Assert.Equal(2, Played(16));
	}

	[Fact]
	public void Ice_shows_the_guide_line_drops_three_blocks_230_apart_then_hides_itself()
	{
		var ice = new GameObject("ice").AddComponent<csIceParent>();
		ice._iceObject = Enumerable.Range(0, 3).Select(i => At(ice.gameObject, "ice" + i, 0).gameObject).ToArray();
		ice._iceLineRenderer = Child<LineRenderer>(ice.gameObject, "line");
		ice.gameObject.SetActive(false);
		var line = ice._iceLineRenderer;

		ice.Init(0);
		Assert.True(ice._isPlaying && ice.gameObject.activeSelf && line.gameObject.activeSelf);
		Assert.All(ice._iceObject, g => Assert.False(g.activeSelf));
		// The guide line's x sits 400 to the right of the block's local x, so subtracting 400
		// recovers the starting column, which is one of three.
		float left = line.positions[0].x - 400;
		Assert.Contains(left, new[] { -350f, -200f, -100f });
		Assert.Equal(new Vector3(left + 400, -100, -3), line.positions[1]);

		var blocks = new List<float>();
		// Every 30 ticks one block drops. It appears after 15 ticks at y 1500 in the current
		// column, and 15 ticks later the line moves 230 to the right, for example from -350 to
		// -120 to 110.
		for (int i = 0; i < 3; i++)
		{
			Ticks(15);
			Assert.Equal(i + 1, ice._iceObject.Count(g => g.activeSelf));
			blocks.Add(ice._iceObject[i].transform.localPosition.x);
			Assert.Equal(1500f, ice._iceObject[i].transform.localPosition.y);
			Ticks(15);
			if (i < 2) Assert.Equal(left + 230 * (i + 1) + 400, line.positions[0].x);
		}
		Assert.Equal(new[] { left, left + 230, left + 460 }, blocks);
		// After the third block the line hides, but the ice keeps playing for another 2 seconds
		// before it hides itself and clears _isPlaying.
		Assert.False(line.gameObject.activeSelf);
		Assert.True(ice._isPlaying);
		Ticks(60);
		Assert.False(ice.gameObject.activeSelf);
		Assert.False(ice._isPlaying);
	}

	[Fact]
	public void Footprint_fades_from_0_8_and_is_destroyed()
	{
		var print = new GameObject("footprint").AddComponent<tk2dSprite>();
		print.gameObject.AddComponent<csFootPrint>();

		// Alpha starts at 0.8 and drops by 1 per second: 0.7 after 0.1 seconds and 0.1 after 0.7
		// seconds. The next tick would reach zero, and the footprint is destroyed instead.
		Ticks(1, 0.1f);
		Assert.Equal(0.7f, print.color.a, 3);
		Ticks(6, 0.1f);
		Assert.Equal(0.1f, print.color.a, 3);
		Ticks(1, 0.1f);
		Assert.True(print == null);
	}

	// ---- flying pickups ----

	/// <summary>A fever icon as its prefab holds it: the item sprite and the waiting position and shrink tweens.</summary>
	static GameObject FeverIcon(string name, bool pooled)
	{
		var icon = new GameObject(name);
		var sprite = Child<UISprite>(icon, "sprite");
		// The pooled flag picks csMoveFever2, which the pool manager recycles, over csMoveFever,
		// which destroys itself.
		if (pooled) icon.AddComponent<csMoveFever2>().sprite_ferver = sprite;
		else icon.AddComponent<csMoveFever>().sprite_ferver = sprite;
		icon.AddComponent<TweenPosition>().enabled = false;
		var shrink = icon.AddComponent<TweenScale>();
		shrink.enabled = false;
		// The shrink ends at 0.6, the scale a landed icon is checked for.
		shrink.to = new Vector3(0.6f, 0.6f, 1);
		return icon;
	}

	[Fact]
	public void Fever_icon_flies_with_a_trail_of_at_most_ten_shrinks_and_lights_its_letter()
	{
		var ui = Game();
		// The trail pieces take their sprite from LoadBubbleItemKind (item3), while the icon
		// itself shows the kind passed to startMove (item2).
		Singleton<csCommonData>.Instance.LoadBubbleItemKind = 3;
		var panel = new GameObject("panel") { layer = 5 };
		var fever = ((GameObject)Object.Instantiate(Prefab("Prefabs/pfMoveFever", () => FeverIcon("pfMoveFever", false)))).GetComponent<csMoveFever>();
		fever.transform.parent = panel.transform;
		fever.gameObject.layer = 5;

		fever.startMove(ui, 2, new Vector3(0, 0, 0), new Vector3(300, 600, 0));
		Assert.Equal("item2", fever.sprite_ferver.spriteName);
		var trail = new HashSet<csGsScriptExData>();
		for (int i = 0; i < 36; i++)
		{
			Ticks(1, 1f / 60);
			// New trail pieces are found as children of the panel; each is checked once, on the
			// frame it appears, for the icon's position, the panel's layer 5 and the item3 sprite.
			foreach (var piece in Enumerable.Range(0, panel.transform.childCount).Select(n => panel.transform.GetChild(n).GetComponent<csGsScriptExData>()).Where(p => p != null))
				if (trail.Add(piece))
				{
					Assert.Equal(fever.transform.localPosition, piece.transform.localPosition);
					Assert.Equal(5, piece.gameObject.layer);
					Assert.Equal("item3", piece.transform.GetChild(0).GetComponent<tk2dSprite>().spriteName);
				}
			// After 18 of the 36 ticks at 60 frames per second, y is 300, half of 600, so the
			// flight is linear and lasts 0.6 seconds.
			if (i == 17) Assert.Equal(300f, fever.transform.localPosition.y, 3);
		}
		Assert.Equal(10, trail.Count);
		Assert.Equal(new Vector3(300, 600, 0), fever.transform.localPosition);
		Assert.False(ui.sprite_feverAlphabet[2].gameObject.activeSelf);

		// The shrink takes 24 more ticks (0.4 seconds); only then does letter 2 light, and the
		// icon is destroyed on the following tick.
		Ticks(24, 1f / 60);
		Assert.Equal(new Vector3(0.6f, 0.6f, 1), fever.transform.localScale);
		Assert.True(ui.sprite_feverAlphabet[2].gameObject.activeSelf);
		Assert.Equal(1, ui.sprite_feverAlphabet.Count(s => s.gameObject.activeSelf));
		Ticks(1);
		Assert.True(fever == null);
		Ticks(30);
		Assert.All(trail, piece => Assert.True(piece == null));
	}

	[Fact]
	public void Pooled_fever_icon_flies_lights_its_letter_goes_back_to_the_pool_and_flies_again()
	{
		var ui = Game();
		PoolManager pools = null;
		Engine.Build(() =>
		{
			pools = new GameObject("PoolManager").AddComponent<PoolManager>();
			pools.sausagePrefab = Prefab("sausage");
			pools.moveFever2Prefab = Prefab("fever2", () => FeverIcon("fever2", true));
			pools.scriptEx2Prefab = Prefab("ex2", typeof(csGsScriptExData2));
			pools.scriptSprite2Prefab = Prefab("sprite2", typeof(tk2dSprite), typeof(csScriptSprite2));
		});
		var panel = new GameObject("panel");
		GameObject used = null;

		for (int kind = 0; kind < 2; kind++)
		{
			var fever = pools.moveFever2Pool.NewItem().GetComponent<csMoveFever2>();
			Assert.True(used == null || used == fever.gameObject);
			used = fever.gameObject;
			fever.transform.parent = panel.transform;
			fever.startMove(ui, kind, new Vector3(0, 0, 0), new Vector3(300, 600, 0));
			var trail = new HashSet<GameObject>();
			// The union over every frame collects each distinct trail piece the pool handed out
			// during the flight, 10 in all.
			for (int i = 0; i < 36; i++) { Ticks(1, 1f / 60); trail.UnionWith(pools.scriptEx2Pool.Cast<GameObject>()); }
			Assert.Equal(new Vector3(300, 600, 0), fever.transform.localPosition);
			Assert.Equal(10, trail.Count);
			Ticks(24, 1f / 60);
			Assert.True(ui.sprite_feverAlphabet[kind].gameObject.activeSelf);
			// On landing, the icon is hidden and moved back under the pool manager's transform, so
			// the pool lists it as no longer in use.
			Assert.False(fever.gameObject.activeSelf);
			Assert.Same(pools.transform, fever.transform.parent);
			Assert.Empty(pools.moveFever2Pool.Cast<GameObject>());
			Ticks(30);
			Assert.Empty(pools.scriptEx2Pool.Cast<GameObject>());
		}
	}

	[Fact]
	public void Coin_spins_flies_to_the_counter_and_counts_1_or_5_even_in_a_paused_game()
	{
		var ui = Game();
		Prefab("Prefabs/pfMoveCoin", () =>
		{
			var coin = new GameObject("pfMoveCoin").AddComponent<csUiMoveCoin>();
			coin.gameObject.AddComponent<TweenPosition>().enabled = false;
			coin.gameObject.AddComponent<TweenScale>().enabled = false;
			coin.sprite_coin = Child<UISprite>(coin.gameObject, "sprite_coin");
			return coin.gameObject;
		});
		var first = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/pfMoveCoin"))).GetComponent<csUiMoveCoin>();
		first.initMoveCoin(ui, 0, new Vector3(100, 0, 0));
		Assert.Equal("coin0_0", first.sprite_coin.spriteName);

		var names = new List<string>();
		// The coin spins one frame per tick: 1 to 4, then mirrored with a negative x scale from 4
		// back to 1, then 0 again.
		for (int i = 0; i < 9; i++) { Ticks(1); names.Add(first.sprite_coin.spriteName + (first.sprite_coin.transform.localScale.x < 0 ? "-" : "")); }
		Assert.Equal(new[] { "coin0_1", "coin0_2", "coin0_3", "coin0_4", "coin0_4-", "coin0_3-", "coin0_2-", "coin0_1-", "coin0_0" }, names);
		Ticks(20);
		// The coin rises linearly to y 624 over 30 ticks, so after 29 ticks it is at 624 × 29 /
		// 30; it is counted and destroyed on the 30th tick.
		Assert.Equal(624f * 29 / 30, first.transform.localPosition.y, 2);
		Assert.Equal(0, PlayingData.getCoinCount);
		Ticks(1);
		Assert.True(first == null);
		Assert.Equal(1, PlayingData.getCoinCount);
		Assert.Equal("1", ui.label_coin.text);

		// With the time scale at zero the second coin still lands within 30 ticks, and kind 1 adds
		// 5, taking the label from 1 to 6.
		Time.timeScale = 0;
		var second = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/pfMoveCoin"))).GetComponent<csUiMoveCoin>();
		second.initMoveCoin(ui, 1, new Vector3(100, 0, 0));
		Ticks(30);
		Assert.Equal("6", ui.label_coin.text);
	}
}
