/*
 * Checks the menu's option switches, effect sound playback, world map and gift draw. Each panel or
 * prefab is built the way the scene holds it, then the real click handlers run while Engine time
 * steps through their tweens. State passes through the shared csCommonData save: tests set myData
 * fields before opening a panel, then read both memory and a fresh UserData deserialize.
 * SlidingPanel and Switch give the prefabs the tween and switch layout the panels move, and Node
 * adds plain parent objects for map icons and gift boxes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Options and sound, world map, gift draw.</summary>
public class OptionMapDrawTests : HostTest
{
	static csCommonData Data { get { return Singleton<csCommonData>.Instance; } }

	// A panel prefab that slides in and out: its TweenPosition waits for Play and reports to endMove.
	static T SlidingPanel<T>(string name) where T : Component
	{
		var panel = new GameObject(name).AddComponent<T>();
		// Slides up from y = -800; the test reads y = 0 once the open run ends.
		Tween<TweenPosition>(panel, panel.gameObject, "endMove").from = new Vector3(0, -800, 0);
		return panel;
	}

	/// <summary>
	/// A switch starts drawn as on at x = 82; its collider is what the panel turns off during a
	/// slide.
	/// </summary>
	static UISprite Switch(GameObject panel, string name)
	{
		var sprite = Child<UISprite>(panel, name);
		sprite.spriteName = "on";
		sprite.transform.localPosition = new Vector3(82, 0, 0);
		sprite.gameObject.AddComponent<BoxCollider>();
		return sprite;
	}

	static void OptionPanelPrefab()
	{
		Prefab("Prefabs/UI_MENU/menupanel/pfOptionPanel", () =>
		{
			var panel = SlidingPanel<csOptionPanel>("pfOptionPanel");
			panel.bgmOnOff = Switch(panel.gameObject, "bgm");
			panel.effOnOff = Switch(panel.gameObject, "eff");
			panel.pushOnOff = Switch(panel.gameObject, "push");
			return panel.gameObject;
		});
	}

	static GameObject Node(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	[Fact]
	public void Options_slide_switches_save_them_and_turn_the_menu_music()
	{
		var menu = Menu();
		OptionPanelPrefab();
		// Push, the third option, is off before opening; the first two stay on.
		Data.myData.menuOption[2] = false;

		menu.OnClickOption();
		Engine.Run(0.5f);
		var panel = (csOptionPanel)Object.FindObjectOfType(typeof(csOptionPanel));
		// The panel holds the save's own menuOption array, so a toggle changes myData directly.
		Assert.Equal(new Vector3(0, 0, 0), panel.transform.localPosition);
		Assert.Same(Data.myData.menuOption, panel.optionOn);
		// On switches sit at x 82 and off switches at 188; only push starts off.
		Assert.Equal(new[] { 82f, 82f, 188f }, new[] { panel.bgmOnOff, panel.effOnOff, panel.pushOnOff }.Select(s => s.transform.localPosition.x));
		Assert.Equal("off", panel.pushOnOff.spriteName);
		Assert.True(menu.audio.isPlaying);

		// A toggle disables the switch's collider, stops the menu music at once and saves the
		// option before the slide has finished.
		panel.OnClickBgmOnOff();
		Assert.False(panel.bgmOnOff.collider.enabled);
		Assert.False(menu.audio.isPlaying);
		Assert.False(new UserData().BinaryDeserialize<MyData>().menuOption[0]);
		// Three 0.05 s frames of the slide: after two the knob has passed x 135 but still shows
		// on. After the third it reads off at 188, the collider is back and its center has moved
		// to -0.4, versus 0.4 when on.
		Engine.Frame(0.05f);
		Engine.Frame(0.05f);
		Assert.True(panel.bgmOnOff.transform.localPosition.x > 135f);
		Assert.Equal("on", panel.bgmOnOff.spriteName);
		Assert.False(panel.bgmOnOff.collider.enabled);
		Engine.Frame(0.05f);
		Assert.Equal("off", panel.bgmOnOff.spriteName);
		Assert.Equal(188f, panel.bgmOnOff.transform.localPosition.x);
		Assert.True(panel.bgmOnOff.collider.enabled);
		Assert.Equal(-0.4f, ((BoxCollider)panel.bgmOnOff.collider).center.x);

		panel.OnClickPushOnOff();
		Engine.Run(0.2f);
		Assert.Equal("on", panel.pushOnOff.spriteName);
		Assert.Equal(82f, panel.pushOnOff.transform.localPosition.x);
		Assert.Equal(0.4f, ((BoxCollider)panel.pushOnOff.collider).center.x);

		// After three toggles the options are bgm off, effects off and push on, both in memory and
		// on disk.
		panel.OnClickEffOnOff();
		Engine.Run(0.2f);
		Assert.Equal(new[] { false, false, true }, Data.myData.menuOption);
		Assert.Equal(new[] { false, false, true }, new UserData().BinaryDeserialize<MyData>().menuOption);

		// Turning bgm back on restarts the menu music.
		panel.OnClickBgmOnOff();
		Engine.Run(0.2f);
		Assert.True(menu.audio.isPlaying);
		Assert.Equal("on", panel.bgmOnOff.spriteName);

		panel.OnClickPushOnOff();
		Engine.Run(0.2f);
		Assert.Equal(new[] { true, true, false }, csSaveUserData.Instance().GetMenuOption());

		panel.OnClickClose();
		Engine.Run(0.5f);
		Assert.True(panel == null);

		// A restart (same save folder) reads the switches back from the save.
		Engine.Reset();
		OptionPanelPrefab();
		Menu().OnClickOption();
		Engine.Run(0.5f);
		Assert.Equal(new[] { true, false, false }, Data.myData.menuOption);
		Assert.Equal("off", Find<csOptionPanel>().pushOnOff.spriteName);
	}

	[Fact]
	public void Effects_play_by_id_from_snd_eff_only_while_on_and_under_100()
	{
		// The effect clips load in sndEffFileName order, which makes an effect id an index into
		// this list.
		Assert.Equal(Common.sndEffFileName, Singleton<csSoundMgr>.Instance.clip_eff.Select(c => c.name));

		AudioSource.played.Clear();
		// Id 21 plays gift_open and SOUND_RESULT plays result.
		Data.playSound(21);
		Data.playSound((int)eSOUND_LIST.SOUND_RESULT);
		Assert.Equal(new[] { "gift_open", "result" }, AudioSource.played.Select(c => c.name));

		// 100 is past the range and plays nothing.
		Data.playSound(100);
		Assert.Equal(2, AudioSource.played.Count);

		// With effects switched off (option 1), even a valid id plays nothing.
		Data.myData.menuOption[1] = false;
		Data.playSound(1);
		Assert.Equal(2, AudioSource.played.Count);
	}

	// The scene's world map panel (hidden) with two maps, each with its icons and its own markers.
	static csWorldMapPanel WorldMap(csMainMenu menu)
	{
		csWorldMapPanel panel = null;
		Engine.Build(() =>
		{
			panel = new GameObject("panel_worldMap").AddComponent<csWorldMapPanel>();
			// The open tween grows the panel from 0.01 to full scale over 0.5 s and calls
			// OnFinished; the panel starts at that small scale.
			var ts = Tween<TweenScale>(panel, panel.gameObject, "OnFinished");
			ts.duration = 0.5f;
			ts.from = new Vector3(0.01f, 0.01f, 0.01f);
			panel.transform.localScale = ts.from;
			for (int m = 0; m < 2; m++)
			{
				var map = Child<csWorldMap>(panel.gameObject, "worldMap" + m);
				// 25 icons per map, named with two digits (icon 00 to icon 24), each holding its
				// sprite as the only child, which Icon reads.
				for (int i = 0; i < 25; i++)
					Child<UISprite>(Node(map.gameObject, "icon " + i.ToString("D2")), "sprite");
				// Both hero markers start hidden; the map moves a marker under an icon when a hero
				// stands on it.
				map._red = Child<UISprite>(map.gameObject, "red");
				map._yellow = Child<UISprite>(map.gameObject, "yellow");
				map._red.gameObject.SetActive(false);
				map._yellow.gameObject.SetActive(false);
			}
			// Hidden like the scene's panel, so OnClickWorldMap is what shows it.
			panel.gameObject.SetActive(false);
		});
		menu.panel_worldMap = panel;
		return panel;
	}

	static string Icon(csWorldMap map, int i) { return map.transform.Find("icon " + i.ToString("D2")).GetChild(0).GetComponent<UISprite>().spriteName; }

	[Fact]
	public void World_map_opens_shows_progress_and_hides_after_closing()
	{
		var menu = Menu();
		var panel = WorldMap(menu);
		// Index 0 holds hero 0's floors and index 1 hero 1's; hero 0 is the one playing.
		Data.myData.totalFloorCount[0] = 137;
		Data.myData.totalFloorCount[1] = 40;

		// The panel is shown at once and scaled up over 0.5 s; 0.6 s covers that.
		menu.OnClickWorldMap();
		Assert.True(panel.gameObject.activeSelf);
		Engine.Run(0.6f);
		Assert.Equal(Vector3.one, panel.transform.localScale);
		Assert.True(panel.gameObject.activeSelf);

		var map0 = panel.transform.Find("worldMap0").GetComponent<csWorldMap>();
		var map1 = panel.transform.Find("worldMap1").GetComponent<csWorldMap>();
		Assert.Equal(1, map1._mapID);
		// At 137 floors hero 0 has finished icons 0 to 11 of map 0 and stands on icon 12; all of
		// map 1 is still ahead.
		Assert.Equal(Enumerable.Repeat("icon0_complete", 12), Enumerable.Range(0, 12).Select(i => Icon(map0, i)));
		Assert.Equal("icon0_current", Icon(map0, 12));
		Assert.Equal(Enumerable.Repeat("icon0_notcomplete", 12), Enumerable.Range(13, 12).Select(i => Icon(map0, i)));
		Assert.All(Enumerable.Range(0, 25), i => Assert.Equal("icon1_notcomplete", Icon(map1, i)));
		// Red marks hero 0 and yellow marks hero 1; the playing hero's marker uses the plain
		// sprite, the other one the _close sprite.
		Assert.Equal(("hero0", "hero1_close"), (map0._red.spriteName, map0._yellow.spriteName));
		Assert.True(map0._red.gameObject.activeSelf && map0._yellow.gameObject.activeSelf);
		Assert.Same(map0.transform.Find("icon 12"), map0._red.transform.parent);
		// Hero 1's 40 floors place yellow on icon 03 of the same map.
		Assert.Same(map0.transform.Find("icon 03"), map0._yellow.transform.parent);
		// A marker sits 80 above its icon's center.
		Assert.Equal(new Vector3(0, 80, 0), map0._red.transform.localPosition);
		Assert.False(map1._red.gameObject.activeSelf || map1._yellow.gameObject.activeSelf);

		// Close runs the scale tween back; the panel is still active at 0.3 s and hidden by 0.6 s.
		panel.OnClickClose();
		Engine.Run(0.3f);
		Assert.True(panel.gameObject.activeSelf);
		Engine.Run(0.3f);
		Assert.False(panel.gameObject.activeSelf);

		// The other hero playing: yellow marks it, red the first hero; a second map's floors count from 260.
		Data.myData.heroNum = 1;
		Data.myData.totalFloorCount[1] = 269;
		menu.OnClickWorldMap();
		Engine.Run(0.6f);
		Assert.Equal(("hero0_close", "hero1"), (map1._red.spriteName, map1._yellow.spriteName));
		Assert.Equal("icon1_current", Icon(map1, 0));
		Assert.Equal("icon1_notcomplete", Icon(map1, 1));
		Assert.Same(map1.transform.Find("icon 00"), map1._yellow.transform.parent);
		Assert.Equal(Enumerable.Repeat("icon0_complete", 25), Enumerable.Range(0, 25).Select(i => Icon(map0, i)));
		Assert.Same(map0.transform.Find("icon 12"), map0._red.transform.parent);

		// SetHideObject hides the panel at once, with no tween.
		panel.SetHideObject();
		Assert.False(panel.gameObject.activeSelf);
	}

	static void PpopPanelPrefab()
	{
		Prefab("Prefabs/UI_MENU/menupanel/pfPpopPanel", () =>
		{
			var panel = SlidingPanel<csPpopPanel>("pfPpopPanel");
			var go = panel.gameObject;
			// The start board, with its point, explanation and count labels, is shown before a
			// draw.
			var start = Child<csPpopStartGift>(go, "startGift");
			panel.objStartGift = start;
			start.label_cPoint = Child<UILabel>(start.gameObject, "cPoint");
			start.label_todayPoint = Child<UILabel>(start.gameObject, "todayPoint");
			start.label_exp1 = Child<UILabel>(start.gameObject, "exp1");
			start.label_exp2 = Child<UILabel>(start.gameObject, "exp2");
			start.label_count = Child<UILabel>(start.gameObject, "count");
			panel.objPpop = Node(go, "ppop");
			panel.objPPopPet = Node(go, "ppopPet");
			panel.sprite_spin = Child<UISprite>(panel.objPpop, "spin");
			// Five boxes 100 apart, each with coin and egg result panels and a result label preset
			// to the 꽝 text.
			for (int i = 0; i < 5; i++)
			{
				var box = Child<csPpopBox>(panel.objPpop, "box" + i);
				box.m_iIndex = i;
				box.transform.localPosition = new Vector3(i * 100, 0, 0);
				box.gameObject.AddComponent<BoxCollider>();
				box.sprite_box = Child<UISprite>(box.gameObject, "box");
				box.panel_resultCoin = Child<UIPanel>(box.gameObject, "coin");
				box.label_coin = Child<UILabel>(box.panel_resultCoin.gameObject, "label");
				box.panel_resultEgg = Child<UIPanel>(box.gameObject, "egg");
				box.label_egg = Child<UILabel>(box.panel_resultEgg.gameObject, "label");
				box.label_result = Child<UILabel>(box.gameObject, "result");
				box.label_result.text = "꽝";
				panel.box[i] = box;
			}
			return go;
		});
	}

	[Fact]
	public void Gift_draw_opens_the_picked_box_then_the_others_and_names_the_prize()
	{
		var menu = Menu();
		PopupPrefab();
		PpopPanelPrefab();
		// Seed 4 fills the boxes with: plain, item 0, 500 coins, item 3, eggs.
		Random.InitState(4);

		// After 1 s the panel has slid in; only the start board shows, with its count label at 2.
		menu.OnClickPpop();
		Engine.Run(1f);
		var panel = (csPpopPanel)Object.FindObjectOfType(typeof(csPpopPanel));
		Assert.Equal(Vector3.zero, panel.transform.localPosition);
		Assert.Equal(Data.StringValue["ppopexp1"], panel.objStartGift.label_exp1.text);
		Assert.Equal("2", panel.objStartGift.label_count.text);
		Assert.False(panel.objPpop.activeSelf);

		// Starting the draw hides the start board, the spin and the pet object, and shows all five
		// boxes closed.
		panel.OnClickPpopGift();
		Assert.False(panel.objStartGift.gameObject.activeSelf || panel.sprite_spin.gameObject.activeSelf || panel.objPPopPet.activeSelf);
		Assert.All(panel.box, b => Assert.True(b.gameObject.activeInHierarchy && !b.label_result.gameObject.activeSelf && !b.panel_resultCoin.gameObject.activeSelf && !b.panel_resultEgg.gameObject.activeSelf));

		AudioSource.played.Clear();
		// Coin and egg counts from before the draw, to compare against the saved totals.
		var (coin, egg) = (Data.myData.coinCount, Data.myData.wingEggCount);
		var picked = panel.box[2];
		// Box 2 is picked; the press on box 0 straight after is ignored, so only box 2's 500 coins
		// are paid and saved at once.
		picked.gameObject.SendMessage("OnPress", true);
		panel.box[0].gameObject.SendMessage("OnPress", true);
		Assert.Equal((coin + 500, egg), (Saved().coinCount, Saved().wingEggCount));
		Assert.Equal($"{coin + 500:N0}", menu.label_coin.text);
		Assert.Equal("코인 500", picked.m_strResult);
		Assert.Equal("500", picked.label_coin.text);
		Assert.True(picked.panel_resultCoin.gameObject.activeSelf);
		// The spin effect moves onto the picked box, and gift_open plays.
		Assert.Equal(picked.transform.localPosition, panel.sprite_spin.transform.localPosition);
		Assert.True(panel.sprite_spin.gameObject.activeSelf);
		Assert.Equal("gift_open", AudioSource.played.Last().name);
		// At 0.4 s the other boxes are still closed; by 0.6 s they show what they held: blank,
		// wing egg, pet egg, and box 4's egg panel.
		Engine.Run(0.4f);
		Assert.All(panel.box.Where(b => b != picked), b => Assert.True(b.m_strResult == null && !b.label_result.gameObject.activeSelf && !b.panel_resultEgg.gameObject.activeSelf));

		Engine.Run(0.2f);
		Assert.Equal(new[] { "꽝", "날개알", "", "펫 알", "" }, panel.box.Select(b => b.label_result.gameObject.activeSelf ? b.label_result.text : ""));
		Assert.True(panel.box[4].panel_resultEgg.gameObject.activeSelf);
		Assert.Equal("날개알 " + panel.box[4].label_egg.text, panel.box[4].m_strResult);
		Assert.Empty(Popups());

		// An opened box, or another during the wait (box 0 above), ignores presses: one draw, one popup.
		picked.gameObject.SendMessage("OnPress", true);
		Engine.Run(1f);
		Assert.All(panel.box, b => Assert.Equal(0f, b.sprite_box.alpha, 3));
		var popup = Assert.Single(Popups());
		Assert.Equal("코인 500를 받았습니다!", popup.board.GetComponent<csPopupBoard>().label_contents.text);
		Engine.Run(1f);
		Assert.Single(Popups());

		// A second draw on the same seed, box 1 picked: item 0 is one wing egg.
		panel.OnClickPpopGift();
		Random.InitState(4);
		panel.box[1].gameObject.SendMessage("OnPress", true);
		Assert.Equal((coin + 500, egg + 1), (Saved().coinCount, Saved().wingEggCount));
		Assert.Equal($"{egg + 1:N0}", menu.label_wingEgg.text);
	}
}
