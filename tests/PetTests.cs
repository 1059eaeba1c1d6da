/*
 * Exercises the pet screens: the pet panel opened from the menu, paging and focus, selecting a
 * pet, the gold draw and egg hatching, the effect board and its slot roll. PetPrefabs registers
 * every prefab the pet code loads, wired with the children and tweens it uses. OpenPanel opens the
 * panel and lets its tween finish, so each test starts on page 0 with pet 0 selected. Tests seed
 * petData, goldCount and Random, act through the click and press handlers, step Engine time, and
 * then read widget text and visibility, the menu pet and the saved MyData.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Pets: csSelPetPanel from the menu's pet button, the paid draw and the hatching, the effect board and its slot roll.</summary>
public class PetTests : HostTest
{
	static csCommonData Data { get { return Singleton<csCommonData>.Instance; } }

	/// <summary>The pet panel (eight icons, info and current boards), page dots, info panel, draw, hatching, effect board and roll.</summary>
	static void PetPrefabs()
	{
		PopupPrefab();
		// Registered by type alone, with no builder.
		Prefab("Prefabs/pfGsScript2", typeof(csGsScript2));
		Prefab("Prefabs/UI_MENU/menupanel/pfSelPetPanel", () =>
		{
			var panel = new GameObject("pfSelPetPanel").AddComponent<csSelPetPanel>();
			Tween<TweenPosition>(panel, panel.gameObject, "endMove");
			panel.sprite_focus = Child<UISprite>(panel.gameObject, "focus");
			panel.sprite_focus.gameObject.SetActive(false);
			panel.panel_currentInfo = Child<UIPanel>(panel.gameObject, "currentInfo");
			Wire(panel, panel.panel_currentInfo);
			var info = panel.panel_petInfo = Wire(Child<csPetInfoPanel>(panel.gameObject, "petInfo"));
			Wire(info.panel_lock.gameObject.AddComponent<csPetLockPanel>());
			Wire(info.panel_open.gameObject.AddComponent<csPetOpenPanel>());
			for (int i = 0; i < 8; i++)
			{
				// Eight icons per page in a 4 × 2 grid, 100 apart: icon i sits at x = -150 + (i %
				// 4) × 100, with y = 100 on the top row and 0 below, so icon 5 is at (-50, 0). The
				// index and the back reference let a press report to the panel.
				var icon = panel.petIcon[i] = Wire(Child<csPetIcon>(panel.gameObject, "icon" + i));
				icon.transform.localPosition = new Vector3(-150 + i % 4 * 100, i < 4 ? 100 : 0, 0);
				icon.index = i;
				icon.selPetPanel = panel;
			}
			return panel.gameObject;
		});
		Prefab("Prefabs/UI_MENU/menupanel/pfPagePanel", () =>
		{
			var page = Wire(new GameObject("pfPagePanel").AddComponent<csPage>());
			// Four page dots, of which the first three are read at -38, 0 and 38.
			for (int i = 0; i < 4; i++) page.sprite_slot[i] = Child<UISprite>(page.gameObject, "slot" + i);
			return page.gameObject;
		});
		Prefab("Prefabs/popup/pfInfoPanel", () =>
		{
			var info = new GameObject("pfInfoPanel").AddComponent<csInfoPanel>();
			info.gameObject.AddComponent<csGsScript2>();
			info.sprite_0 = Child<UISprite>(info.gameObject, "s0");
			info.sprite_1 = Child<UISprite>(info.gameObject, "s1");
			return info.gameObject;
		});
		Prefab("Prefabs/UI_MENU/menupanel/pet/pfSelectPetLottery", () =>
		{
			var lottery = new GameObject("pfSelectPetLottery").AddComponent<csPetLottery>();
			lottery.gameObject.AddComponent<UIPanel>();
			// The draw's selection panel grows in and calls endScale on the lottery when its tween
			// ends.
			var sel = lottery.selPanel = Wire(Child<csSelPetLottery>(lottery.gameObject, "sel"));
			sel.gameObject.AddComponent<csGsScript2>();
			Tween<TweenScale>(sel, lottery.gameObject, "endScale");
			return Wire(lottery).gameObject;
		});
		Prefab("Prefabs/UI_MENU/menupanel/pet/pfBornPet", () => Wire(new GameObject("pfBornPet").AddComponent<csBornPet>()).gameObject);
		Prefab("Prefabs/UI_MENU/menupanel/pet/pfPetEffMgrPanel", () =>
		{
			var mgr = new GameObject("pfPetEffMgrPanel").AddComponent<csPetEffMgr>();
			mgr.sprite_mask = Child<UISprite>(mgr.gameObject, "mask");
			mgr.mgrPanel = Child<UIPanel>(mgr.gameObject, "mgr");
			Tween<TweenScale>(mgr.mgrPanel, mgr.gameObject, "endScale");
			return Wire(mgr, mgr.mgrPanel).gameObject;
		});
		Prefab("Prefabs/UI_MENU/menupanel/pet/pfPetEffLottery", () =>
		{
			var roll = Wire(new GameObject("pfPetEffLottery").AddComponent<csPetEffLottery>());
			Tween<TweenScale>(roll.slotPanel, roll.gameObject, "endScale");
			for (int i = 0; i < 5; i++)
			{
				roll.label[i] = Child<UILabel>(roll.slotPanel.gameObject, "label" + i);
				// Five labels 42 apart from y = -84 to 84; the roll moves and wraps these.
				roll.label[i].transform.localPosition = new Vector3(0, -84 + 42 * i, 0);
			}
			return roll.gameObject;
		});
	}

	/// <summary>The menu with the pet prefabs, the pet panel opened by its button and its open tween run.</summary>
	static csSelPetPanel OpenPanel(out csMainMenu menu)
	{
		// Prefabs are registered before Menu, so every load made by the menu and the panel finds
		// them.
		PetPrefabs();
		menu = Menu();
		menu.OnClickPet();
		var panel = menu.panel_popup.GetComponentInChildren<csSelPetPanel>();
		// One second covers the panel's open tween.
		Engine.Run(1);
		return panel;
	}

	/// <summary>
	/// Joins label texts with | so one assertion checks several labels.
	/// </summary>
	static string Texts(params UILabel[] labels) { return string.Join("|", labels.Select(l => l.text)); }

	static void Press(csPetIcon icon) { icon.gameObject.SendMessage("OnPress", true); }

	/// <summary>The T components in root's tree.</summary>
	static T[] All<T>(Component root) where T : Component
	{
		var found = new System.Collections.Generic.List<T>();
		// The root counts too, then each child subtree depth-first, so the order follows the
		// hierarchy.
		if (root.GetComponent<T>() != null) found.Add(root.GetComponent<T>());
		for (int i = 0; i < root.transform.childCount; i++) found.AddRange(All<T>(root.transform.GetChild(i)));
		return found.ToArray();
	}

	/// <summary>The one pet figure under parent: its collection ("pet" and the pet's index), its sprite count (2 for double, by getPetKind) and place.</summary>
	static string Figure(Component parent)
	{
		// Single throws unless exactly one pet figure is under parent, which also shows that a
		// refresh replaced the old figure.
		var figure = All<csGsScriptExData>(parent).Single();
		return figure.GetComponentInChildren<tk2dSprite>().Collection.name + " " + figure.transform.childCount + " " + figure.transform.localPosition;
	}

	[Fact]
	public void The_pet_button_opens_the_panel_on_pet_0_and_a_select_moves_the_menu_pet()
	{
		// Pet 5 is owned as well as pet 0.
		Data.myData.petData[5].isGain = true;
		var panel = OpenPanel(out var menu);
		var info = panel.panel_petInfo;
		var open = info.panel_open.GetComponent<csPetOpenPanel>();

		// The menu background is hidden while the panel is open.
		Assert.False(menu.obj_bg.activeSelf);
		// icon_bg0 marks the selected pet, icon_bg1 another owned pet and icon_bg2 a locked one.
		Assert.Equal("icon_bg0 icon_bg2 icon_bg2 icon_bg2 icon_bg2 icon_bg1 icon_bg2 icon_bg2", string.Join(" ", panel.petIcon.Select(i => i.sprite_bg.spriteName)));
		Assert.Equal("petcon_5 r_1", panel.petIcon[5].sprite_petIcon.spriteName + " " + panel.petIcon[5].sprite_grade.spriteName);
		// The focus frame sits on icon 0's position, one step forward at z = -1.
		Assert.Equal(new Vector3(-150, 100, -1), panel.sprite_focus.transform.localPosition);
		Assert.True(info.panel_open.gameObject.activeSelf);
		Assert.Equal("board0 병아리", info.sprite_bg.spriteName + " " + info.label_petName.text);
		Assert.Equal("코인 +0%|빈 칸|잠긴 칸", Texts(open.label_basic, open.label_addEff1, open.label_addEff2));
		// Pet 0 is a one-sprite figure; the locked pet 2 below is a double figure with two
		// children, placed at y 10 instead of -10.
		Assert.Equal("pet0 1 " + new Vector3(-196, -10, -0.1f), Figure(info));
		Assert.Equal("병아리|코인 +0%|빈 칸", Texts(panel.label_currentPetName, panel.label_currentEffBasic, panel.label_currentEffAdd));
		Assert.Equal("병아리", menu.menuPet.label_name.text);

		// A locked pet shows the lock board.
		Press(panel.petIcon[2]);
		// Half a second lets the focus change settle before the board is read.
		Engine.Run(0.5f);
		Assert.Equal("board2", info.sprite_bg.spriteName);
		Assert.True(info.panel_lock.gameObject.activeSelf);
		var locked = info.panel_lock.GetComponent<csPetLockPanel>();
		Assert.Equal("코인 +0%|추가 효과 0칸", Texts(locked.label_basicEff, locked.label_addCount));
		Assert.Equal("pet2 2 " + new Vector3(-196, 10, -0.1f), Figure(info));

		// An owned pet is focused, then selected: the menu pet and the current info follow.
		Press(panel.petIcon[5]);
		Engine.Run(0.5f);
		// board1 means focused but not selected, so the select button shows.
		Assert.Equal("board1", info.sprite_bg.spriteName);
		Assert.True(open.button_select.gameObject.activeSelf);
		// Selecting saves pet 5, gives it board0, hides the button and swaps icon backgrounds with
		// pet 0; the menu pet becomes pet 5's figure at (10, 0, -2).
		panel.OnClickSelectPet();
		Engine.Run(1);
		Assert.Equal(5, Saved().selectedPet);
		Assert.Equal("board0", info.sprite_bg.spriteName);
		Assert.False(open.button_select.gameObject.activeSelf);
		Assert.Equal("icon_bg1 icon_bg0", panel.petIcon[0].sprite_bg.spriteName + " " + panel.petIcon[5].sprite_bg.spriteName);
		Assert.Equal("펭귄", menu.menuPet.label_name.text);
		Assert.Equal("pet5 1 " + new Vector3(10, 0, -2), Figure(menu.menuPet));
		Assert.Equal("펭귄|코인 +0%|빈 칸", Texts(panel.label_currentPetName, panel.label_currentEffBasic, panel.label_currentEffAdd));

		// Closing destroys the panel, brings back the menu background, turns the UI_MASK_SCROLL
		// collider off and leaves no csInfoPanel under the popup holder.
		panel.OnClickClose();
		Engine.Run(1);
		Assert.True(panel == null);
		Assert.True(menu.obj_bg.activeSelf);
		Assert.False(GameObject.FindGameObjectWithTag("UI_MASK_SCROLL").collider.enabled);
		Assert.Empty(All<csInfoPanel>(menu.panel_popup));

		// A restart on the same save.
		Engine.Reset();
		// A menu built after a reset reads selectedPet 5 from the save.
		Assert.Equal("펭귄", Menu().menuPet.label_name.text);
	}

	[Fact]
	public void A_paid_draw_hatches_a_random_pet_after_six_touches_which_is_owned_selected_and_saved()
	{
		// 25 gold, so the 20-gold draw leaves 5.
		Data.myData.goldCount = 25;
		var panel = OpenPanel(out var menu);
		panel.OnClickPetLottery();
		var lottery = All<csPetLottery>(panel).Single();
		// The lottery's panel has grown in and its mask is fully opaque.
		Engine.Run(0.5f);
		Assert.True(lottery.selPanel.gameObject.activeSelf);
		Assert.Equal(1f, lottery.sprite_mask.alpha);

		lottery.OnClickLottery20();
		Assert.Equal(5, Data.myData.goldCount);
		Engine.Run(0.5f);
		// The lottery removes itself after paying, and a single csBornPet appears under the panel
		// in its place.
		Assert.True(lottery == null);
		var born = All<csBornPet>(panel).Single();

		// Intro, then each touch plays the next egg stage (lines 0, 1, 2, then the shell halves), the sixth breaks it.
		Random.InitState(7);
		// The seed is set before the intro, so the hatched pet is the first Random.Range draw
		// after seed 7; 1.1 s plays the intro.
		Engine.Run(1.1f);
		var stages = new System.Collections.Generic.List<string>();
		// Each touch is two clicks in the same frame, and the string records the visibility of
		// line0, line1, line2 and egg0. The pattern 1000, 1100, 1110, 1111, 1111, 1110 moves one
		// stage per touch, and the sixth hides egg0 again.
		for (int touch = 0; touch < 6; touch++)
		{
			born.OnClickEgg();
			born.OnClickEgg();
			Engine.Run(0.3f);
			stages.Add(string.Concat(new[] { born.sprite_line0, born.sprite_line1, born.sprite_line2, born.sprite_egg0 }.Select(l => l.gameObject.activeSelf ? "1" : "0")));
		}
		Assert.Equal("1000 1100 1110 1111 1111 1110", string.Join(" ", stages));
		Engine.Run(1);
		// A close before the result has looped does not finish: the background has faded and the
		// congratulations show, but the pet is not yet selected.
		born.OnClickClose();
		Engine.Run(1);
		Assert.Equal(0f, born.panel_bg.alpha);
		Assert.True(born.sprite_congs.gameObject.activeSelf);
		Assert.Equal(0, Data.myData.selectedPet);

		// Closable once the result has looped: the pet is owned, selected on its page, and saved.
		Engine.Run(1);
		born.OnClickClose();
		Engine.Run(1);
		Assert.True(born == null);
		int pet = Data.myData.selectedPet;
		Random.InitState(7);
		// Range(1, HERO_PETNUM + 1) never yields pet 0; the page is pet / 8 and the focus is the
		// pet itself.
		Assert.Equal(Random.Range(1, csCommonData.HERO_PETNUM + 1), pet);
		Assert.True(Data.myData.petData[pet].isGain);
		Assert.Equal(pet / 8, panel.current_page);
		Assert.Equal(pet, panel.m_iFocus);
		Assert.Equal(pet, new UserData().BinaryDeserialize<MyData>().selectedPet);
	}

	static bool Shown(UIImageButton button) { return button.gameObject.activeSelf; }

	[Fact]
	public void The_effect_board_shows_the_focused_pets_slots_with_add_or_change_buttons()
	{
		// Pet 17 is on page 2 (17 / 8) at icon 1 (17 % 8).
		var pet = Data.myData.petData[17];
		pet.isGain = true;
		// Slot 0 is the basic effect, kind 2 value 3, read as 체력 +3. Slot 1 is kind 1 value 5,
		// read as 점수 +5%. Slot 2 is kind 0 value 0, which reads as empty.
		pet.effKind = new[] { 2, 1, 0 };
		pet.effValue = new[] { 3, 5, 0 };
		var panel = OpenPanel(out var menu);
		panel.OnClickNextPage();
		panel.OnClickNextPage();
		Press(panel.petIcon[1]);
		panel.OnClickEffMgr();
		var mgr = All<csPetEffMgr>(panel).Single();
		Engine.Run(0.5f);

		Assert.Equal(Vector3.one, mgr.mgrPanel.transform.localScale);
		Assert.Equal("체력 +3|체력이 3만큼 늘어납니다.", Texts(mgr.label_eff_basic, mgr.label_eff_basic_exp));
		Assert.Equal("점수 +5%|게임 점수가 5% 늘어납니다.", Texts(mgr.label_eff1, mgr.label_eff1_exp));
		Assert.Equal("효과를 추가할 수 있습니다.|", Texts(mgr.label_eff2, mgr.label_eff2_exp));
		// The filled slot 1 offers change, and the empty slot 2 offers add.
		Assert.Equal(new[] { false, true, true, false }, new[] { mgr.button_add1, mgr.button_change1, mgr.button_add2, mgr.button_change2 }.Select(Shown));

		// Each change click adds its own roll under the board, so two clicks make two rolls.
		mgr.OnClickChangeEff1();
		Assert.Single(All<csPetEffLottery>(mgr));
		mgr.OnClickChangeEff2();
		Assert.Equal(2, All<csPetEffLottery>(mgr).Length);
		mgr.OnClickClose();
		Engine.Run(0.5f);
		Assert.True(mgr == null);
	}

	[Fact]
	public void The_slot_roll_scrolls_slows_after_stop_snaps_the_nearest_label_and_rolls_again()
	{
		var panel = OpenPanel(out var menu);
		panel.OnClickEffMgr();
		Engine.Run(0.5f);
		var mgr = All<csPetEffMgr>(panel).Single();
		// Opens the roll for slot 1 of pet 0.
		mgr.OnClickChangeEff1();
		var roll = All<csPetEffLottery>(mgr).Single();
		Engine.Run(0.5f);

		// One frame starts the scroll, then positions are sampled across the next frame.
		Engine.Frame();
		var before = roll.label.Select(l => l.transform.localPosition.y).ToArray();
		Engine.Frame();
		// All move down 12 a frame; one past -106 goes back on top, 42 above the highest.
		var moved = before.Select(y => y - 12).ToArray();
		// Worked case: a label at -96 lands at -108, which is at or below -106, so it jumps to 42
		// above the highest moved label.
		Assert.Equal(moved.Select(y => y <= -106 ? moved.Max() + 42 : y), roll.label.Select(l => l.transform.localPosition.y));

		// Stop slows the labels; within 6 s they settle with one at exactly 0 and all five still
		// 42 apart, and the next frame moves none of them.
		roll.OnClickStop0();
		Engine.Run(6);
		var ys = roll.label.Select(l => l.transform.localPosition.y).OrderBy(y => y).ToArray();
		Assert.Contains(0f, ys);
		Assert.Equal(new[] { 42f, 42f, 42f, 42f }, ys.Skip(1).Select((y, i) => (float)System.Math.Round(y - ys[i], 3)));
		Engine.Frame();
		Assert.Equal(ys, roll.label.Select(l => l.transform.localPosition.y).OrderBy(y => y));

		// A press after the stop rolls again, the other button closes the roll.
		roll.OnClickStop0();
		Engine.Frame();
		Engine.Frame();
		Assert.DoesNotContain(0f, roll.label.Select(l => l.transform.localPosition.y));
		// Stop1 closes the roll within 0.5 s.
		roll.OnClickStop1();
		Engine.Run(0.5f);
		Assert.True(roll == null);
	}

	[Fact]
	public void Pages_of_eight_wrap_at_both_ends_and_the_focused_or_coming_soon_icon_ignores_a_press()
	{
		var panel = OpenPanel(out var menu);
		var page = All<csPage>(panel).Single();
		Assert.Equal("-38 0 38", string.Join(" ", page.sprite_slot.Take(3).Select(s => s.transform.localPosition.x)));

		// Going back from page 0 wraps to page 2, with focus on its first pet, 16, shown on icon
		// 0.
		panel.OnClickPrePage();
		Assert.Equal(2, panel.current_page);
		Assert.Equal(16, panel.m_iFocus);
		Assert.Equal("petcon_16", panel.petIcon[0].sprite_petIcon.spriteName);
		Assert.Equal(38f, page.sprite_currentPage.transform.localPosition.x);
		// Going forward from the last page wraps to page 0, and the current-page marker returns to
		// -38.
		panel.OnClickNextPage();
		Assert.Equal(0, panel.current_page);
		Assert.Equal(-38f, page.sprite_currentPage.transform.localPosition.x);
		Engine.Run(0.5f);

		// Pressing the focused icon 0 plays no sound and changes nothing; another icon plays
		// select and takes the focus.
		int sounds = AudioSource.played.Count;
		Press(panel.petIcon[0]);
		Assert.Equal(sounds, AudioSource.played.Count);
		Press(panel.petIcon[2]);
		Assert.Equal("select", AudioSource.played.Last().name);
		Assert.Equal(2, panel.m_iFocus);

		// Past the 24 pets an icon is coming soon and takes no press.
		panel.current_page = 3;
		panel.petIcon[0].setIcon();
		Assert.True(panel.petIcon[0].sprite_comingsoon.gameObject.activeSelf);
		Assert.False(panel.petIcon[0].sprite_petIcon.gameObject.activeSelf);
		Assert.Equal("icon_bg2", panel.petIcon[0].sprite_bg.spriteName);
		Press(panel.petIcon[0]);
		Assert.Equal(2, panel.m_iFocus);
	}

	[Fact]
	public void Effect_slots_read_empty_filled_or_blocked_by_the_pets_slot_count()
	{
		// Both pets hold three effects, but how many extra slots read differs by pet: pet 5's slot
		// 2 value 9 shows as locked, while pet 17's two both show.
		Data.myData.petData[5] = new PetData { isGain = true, effKind = new[] { 1, 0, 2 }, effValue = new[] { 4, 0, 9 } };
		Data.myData.petData[17] = new PetData { isGain = true, effKind = new[] { 2, 1, 2 }, effValue = new[] { 1, 5, 7 } };
		var panel = OpenPanel(out var menu);
		var open = panel.panel_petInfo.panel_open.GetComponent<csPetOpenPanel>();

		// One extra slot, empty: the second is blocked whatever it holds.
		Press(panel.petIcon[5]);
		// Selecting updates both the open board and the current info.
		panel.OnClickSelectPet();
		Engine.Run(1);
		Assert.Equal("점수 +4%|빈 칸|잠긴 칸", Texts(open.label_basic, open.label_addEff1, open.label_addEff2));
		Assert.Equal("점수 +4%|빈 칸", Texts(panel.label_currentEffBasic, panel.label_currentEffAdd));
		panel.OnClickEffMgr();
		Engine.Run(0.5f);
		var mgr = All<csPetEffMgr>(panel).Single();
		// Only add shows, for the empty slot 1; the blocked slot 2 has neither button, and slot 1
		// has no icon.
		Assert.Equal(new[] { true, false, false, false }, new[] { mgr.button_add1, mgr.button_change1, mgr.button_add2, mgr.button_change2 }.Select(Shown));
		Assert.Equal("효과를 추가할 수 있습니다.|이 펫은 효과를 더 가질 수 없습니다.", Texts(mgr.label_eff1, mgr.label_eff2));
		Assert.False(mgr.sprite_icon1.gameObject.activeSelf);
		mgr.OnClickClose();

		// Two extra slots, both filled.
		panel.OnClickPrePage();
		// Going back from page 0 wraps to page 2, so icon 1 is pet 17; its extra effects are
		// joined with / in the current info.
		Press(panel.petIcon[1]);
		panel.OnClickSelectPet();
		Engine.Run(1);
		Assert.Equal("점수 +5%|체력 +7", Texts(open.label_addEff1, open.label_addEff2));
		Assert.Equal("사자|체력 +1|점수 +5%/체력 +7", Texts(panel.label_currentPetName, panel.label_currentEffBasic, panel.label_currentEffAdd));
	}

	[Fact]
	public void A_draw_needs_its_gold_and_closing_without_one_hatches_nothing()
	{
		// 9 gold is too little for the 10-gold draw but enough for the 1-gold one later.
		Data.myData.goldCount = 9;
		var panel = OpenPanel(out var menu);
		panel.OnClickPetLottery();
		Engine.Run(0.5f);
		var lottery = All<csPetLottery>(panel).Single();

		// The failed draw keeps the gold and raises noGold; its yes button opens the shop on tab 0
		// while the lottery stays.
		lottery.OnClickLottery10();
		Engine.Run(0.5f);
		Assert.Equal(9, Data.myData.goldCount);
		Assert.Equal(Data.StringValue["noGold"], Popups().Single().board.GetComponent<csPopupBoard>().label_contents.text);
		Assert.True(lottery != null);
		ShopPrefab();
		Popups().Single().onClickButtonYes();
		Engine.Run(1);
		Assert.True(Tab(0).activeSelf && !Tab(1).activeSelf);

		// Closing the lottery without a draw hatches nothing.
		lottery.OnClickClose();
		Engine.Run(1);
		Assert.True(lottery == null);
		Assert.Empty(All<csBornPet>(panel));

		// A second draw tap or a close while it closes: one gold, one pet.
		panel.OnClickPetLottery();
		Engine.Run(0.5f);
		lottery = All<csPetLottery>(panel).Single();
		// The second tap 0.1 s later and the close are ignored once a draw has started: 9 − 1 = 8
		// gold and one hatching.
		lottery.OnClickLottery1();
		Engine.Frame(0.1f);
		lottery.OnClickLottery1();
		lottery.OnClickClose();
		Engine.Run(0.5f);
		Assert.Equal(8, Data.myData.goldCount);
		Assert.Single(All<csBornPet>(panel));
	}

	[Fact]
	public void A_new_pet_on_the_shown_page_is_selected_in_place_and_saved()
	{
		var panel = OpenPanel(out var menu);
		// Pet 6 is on page 0, so newPet selects it there without a page change, swaps backgrounds
		// with pet 0 and saves.
		panel.newPet(6);
		Engine.Run(1);
		Assert.Equal(0, panel.current_page);
		Assert.Equal(6, panel.m_iFocus);
		Assert.Equal("icon_bg1 icon_bg0", panel.petIcon[0].sprite_bg.spriteName + " " + panel.petIcon[6].sprite_bg.spriteName);
		Assert.Equal("board0", panel.panel_petInfo.sprite_bg.spriteName);
		Assert.Equal("부엉이", menu.menuPet.label_name.text);
		var saved = new UserData().BinaryDeserialize<MyData>();
		Assert.True(saved.petData[6].isGain);
		Assert.Equal(6, saved.selectedPet);
	}
}
