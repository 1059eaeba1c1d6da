/*
 * Drives the menu's hero panels and costume panel and checks what they show, what they charge and
 * what reaches the save. Each opener registers prefab factories for its panel and the shared
 * pieces, opens the panel through the menu and runs a second of engine time so its open tween has
 * finished before cards or icons are pressed. Presses arrive as SendMessage("OnPress", true), as
 * an input event would deliver them. Persisted results are read through Saved() and live values
 * through My. Two tests reset the engine and rebuild the menu to check what the same save
 * restores.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Heroes (csSelHeroPanel, SelHeroPanel) and costumes (csSelectCostumePanel), from the menu.</summary>
public class HeroCostumeTests : HostTest
{
	static MyData My { get { return Singleton<csCommonData>.Instance.myData; } }
	/// <summary>
	/// Looks up a text in csCommonData.StringValue by key; a missing key throws.
	/// </summary>
	static string Str(string key) { return Singleton<csCommonData>.Instance.StringValue[key]; }
	/// <summary>
	/// Text of the newest popup's board label.
	/// </summary>
	static string Popup() { return Popups().Last().board.GetComponent<csPopupBoard>().label_contents.text; }
	static void Press(Component c) { c.gameObject.SendMessage("OnPress", true); }
	/// <summary>
	/// Reparents each part under parent, so that showing or hiding parent also covers the parts.
	/// </summary>
	static void Under(Component parent, params Component[] parts) { foreach (var c in parts) c.transform.parent = parent.transform; }

	/// <summary>What both hero panels and the costume panel load: page dots, info panel, level-up question and result.</summary>
	static void SharedPrefabs()
	{
		PopupPrefab();
		Prefab("Prefabs/UI_MENU/menupanel/pfPagePanel", () =>
		{
			var page = new GameObject("pfPagePanel").AddComponent<csPage>();
			page.sprite_currentPage = Child<UISprite>(page.gameObject, "current");
			// Four page slots. The current-page marker is expected to sit at the slot of the page
			// shown.
			for (int i = 0; i < 4; i++) page.sprite_slot[i] = Child<UISprite>(page.gameObject, "slot" + i);
			return page.gameObject;
		});
		Prefab("Prefabs/popup/pfInfoPanel", () =>
		{
			var info = new GameObject("pfInfoPanel").AddComponent<csInfoPanel>();
			info.gameObject.AddComponent<csGsScript2>();
			Wire(info);
			return info.gameObject;
		});
		Prefab("Prefabs/UI_MENU/menupanel/pfIsLevelUpPanel", () =>
		{
			var up = new GameObject("pfIsLevelUpPanel").AddComponent<csIsLevelUpPanel>();
			Wire(up);
			// Both level-up panels grow with a scale tween and report endScale to themselves.
			// LevelUp relies on this timing: 0.5 s to open or close.
			Tween<TweenScale>(up.lvUpPanel, up.gameObject, "endScale");
			return up.gameObject;
		});
		Prefab("Prefabs/UI_MENU/menupanel/pfLevelUpOkPanel", () =>
		{
			var ok = new GameObject("pfLevelUpOkPanel").AddComponent<csLevelUpOkPanel>();
			Wire(ok);
			Tween<TweenScale>(ok.lvUpPanel, ok.gameObject, "endScale");
			ok._heroAnimation = Child<NguiAnimtion>(ok.lvUpPanel.gameObject, "hero");
			ok._heroAnimation._sprite = ok._heroAnimation.gameObject.AddComponent<UISprite>();
			return ok.gameObject;
		});
	}

	/// <summary>
	/// Opens csSelHeroPanel from the menu's hero button.
	/// </summary>
	static csSelHeroPanel OpenSelHero(csMainMenu menu)
	{
		SharedPrefabs();
		Prefab("Prefabs/UI_MENU/menupanel/pfSelHeroPanel", () =>
		{
			var p = new GameObject("pfSelHeroPanel").AddComponent<csSelHeroPanel>();
			Tween<TweenPosition>(p, p.gameObject, "endMove");
			p.panel_heroInfo = Child<csHeroInfoPanel>(p.gameObject, "panel_heroInfo");
			Wire(p);
			Wire(p.panel_heroInfo);
			Child<UILabel>(p.panel_heroInfo.slider_lv.gameObject, "lv");
			for (int i = 0; i < 3; i++)
			{
				var card = p.heroCard[i] = Child<csHeroCard>(p.gameObject, "card" + i);
				card.selHeroPanel = p;
				card.index = i;
				// Three cards per page at x -210, 0 and 210; the focus marker is expected at the
				// pressed card's x.
				card.transform.localPosition = new Vector3(-210 + 210 * i, 0, 0);
				Wire(card);
			}
			return p.gameObject;
		});
		// The panel is created under the menu's popup panel; it is looked up there right away and
		// returned after a second of opening.
		menu.OnClickHero();
		var panel = menu.panel_popup.GetComponentInChildren<csSelHeroPanel>();
		Engine.Run(1f);
		return panel;
	}

	/// <summary>The menu scene's hidden SelHeroPanel: cards "card N" under DraggablePanel/UIGrid, the info panel with its flipbook.</summary>
	static SelHeroPanel SceneSelHero(csMainMenu menu)
	{
		SharedPrefabs();
		SelHeroPanel p = null;
		Engine.Build(() =>
		{
			p = menu.panel_selHero = Child<SelHeroPanel>(menu.transform.parent.gameObject, "panel_selHero");
			p.gameObject.SetActive(false);
			var grid = Child<UIGrid>(Child<UIPanel>(p.gameObject, "DraggablePanel").gameObject, "UIGrid");
			// One card per hero, HERO_MAXNUM in all. The selected_icon child is looked up by name
			// in the tests, so the name must stay.
			p._heroCards = Enumerable.Range(0, csCommonData.HERO_MAXNUM).Select(i =>
			{
				var card = Child<HeroCard>(grid.gameObject, "card " + i);
				Child<UISprite>(card.gameObject, "card_art");
				Child<UISprite>(card.gameObject, "selected_icon");
				return card;
			}).ToArray();
			var info = p.panel_heroInfo = Child<HeroInfoPanel>(p.gameObject, "panel_heroInfo");
			info.heroAni = Child<NguiAnimtion>(info.gameObject, "heroAni");
			info.heroAni._sprite = info.heroAni.gameObject.AddComponent<UISprite>();
			Wire(p);
			Wire(info);
			Child<UILabel>(info.slider_lv.gameObject, "lv");
		});
		return p;
	}

	/// <summary>Level up tapped twice, the second while the question closes: one level, one price.</summary>
	static T LevelUp<T>(Component panel) where T : Component
	{
		// Opens the question and waits 0.5 s. The second OnClickLevelUp, 0.1 s after the first,
		// comes while the question closes and must neither add a level nor charge again. Returns
		// the result panel, or null if none opened.
		panel.gameObject.SendMessage("clickLevelUp");
		Engine.Run(0.5f);
		panel.GetComponentInChildren<csIsLevelUpPanel>().OnClickLevelUp();
		Engine.Frame(0.1f);
		panel.GetComponentInChildren<csIsLevelUpPanel>().OnClickLevelUp();
		Engine.Run(0.5f);
		return panel.GetComponentInChildren<T>();
	}

	[Fact]
	public void Hero_panel_from_the_menu_buys_selects_relays_and_levels_up()
	{
		var menu = Menu();
		// Gold 100 and coins 500 are enough for the gold buy of 30 and a level-up at level 1.
		My.goldCount = 100;
		My.coinCount = 500;
		var panel = OpenSelHero(menu);
		Assert.False(menu.obj_bg.activeSelf);
		Assert.Equal("Lv.1 코코", panel.label_currentHeroLv.text + " " + panel.label_currentHeroName.text);

		// Pressing a card focuses it; the buy and relay calls act on the focused hero.
		Press(panel.heroCard[1]);
		panel.clickBuyHeroGold();
		// The gold price is 30: 100 becomes 70. The short-of-gold test uses 29 to fall one below
		// it.
		Assert.Equal(70, Saved().goldCount);
		Assert.True(Saved().hero_open[1] && Saved().hero_gain[1]);
		// A bought hero is opened, gained and selected at once; the relay stays unset at -1.
		Assert.Equal(new[] { 1, -1 }, new[] { Saved().selectedHero, Saved().selectedRelay });
		Assert.Equal("루루", menu.label_heroName.text);
		Engine.Run(1f);
		// The menu label changes at once, the panel's own label after the second of animation.
		Assert.Equal("루루", panel.label_currentHeroName.text);

		Press(panel.heroCard[0]);
		panel.OnClickRelay();
		Assert.Equal(0, Saved().selectedRelay);
		panel.clickSelectHero();
		// Hero 0 is the relay. Selecting it makes it the hero in use, and the hero that was in
		// use, 1, becomes the relay.
		Assert.Equal(new[] { 0, 1 }, new[] { Saved().selectedHero, Saved().selectedRelay });

		var ok = LevelUp<csLevelUpOkPanel>(panel);
		// At level 1 a level-up costs 100 coins, 500 to 400.
		Assert.Equal(new[] { 400, 2 }, new[] { Saved().coinCount, Saved().hero_lv[0] });
		Assert.Equal("2", ok.label_lv.text);
		ok.OnClickOk();
		Engine.Run(1f);
		Assert.Null(panel.GetComponentInChildren<csLevelUpOkPanel>());
		Assert.Equal("Lv.2", panel.label_currentHeroLv.text);

		panel.OnClickClose();
		Engine.Run(1f);
		// Closing destroys the panel and shows the menu background again.
		Assert.True(panel == null && menu.obj_bg.activeSelf);
	}

	[Fact]
	public void Scene_hero_panel_opens_heroes_by_achievements_buys_with_coins_and_levels_up()
	{
		var menu = Menu();
		var panel = SceneSelHero(menu);
		// Ten achievements open hero 1. Hero 2 is marked coming soon and stays closed, and hero 3
		// needs twenty achievements, as its condition label shows.
		for (int i = 0; i < 10; i++) My.achievementsData[i].isComplete = true;
		My.hero_commingSoon[2] = true;
		My.coinCount = 3500;
		menu.OnClickSelHero();
		Engine.Frame();
		Assert.Equal(new[] { true, true, false, false }, My.hero_open);
		var cards = panel._heroCards;
		var info = panel.panel_heroInfo;
		Assert.Equal("hero0_00", info.heroAni._sprite.spriteName);
		// The info animation steps from frame 00 to 02 in 0.2 s.
		Engine.Run(0.2f);
		Assert.Equal("hero0_02", info.heroAni._sprite.spriteName);
		Press(cards[3]);
		Assert.Equal("hero3_close|업적 20개를 달성하면 열립니다.", info.heroAni._sprite.spriteName + "|" + info.label_openCondition.text);
		// Pressing the coming-soon card leaves the info on hero 3.
		Press(cards[2]);
		Assert.Equal(3, info.hero_index);

		Press(cards[1]);
		Assert.True(info.button_buy.gameObject.activeSelf && !info.button_buy_direct.gameObject.activeSelf);
		// The coin price is 3000, 3500 to 500; the short-of-coins test uses 2999. The hero is
		// selected and its card gets the selected icon.
		panel.clickBuyHeroCoin();
		Assert.Equal(new[] { 500, 1 }, new[] { Saved().coinCount, Saved().selectedHero });
		Assert.True(Saved().hero_gain[1]);
		Assert.True(cards[1].transform.Find("selected_icon").gameObject.activeSelf);
		Assert.False(cards[0].transform.Find("selected_icon").gameObject.activeSelf);

		var ok = LevelUp<csLevelUpOkPanel>(panel);
		// Hero 1 at level 1 levels up for 150 coins, 500 to 350.
		Assert.Equal(new[] { 350, 2 }, new[] { Saved().coinCount, Saved().hero_lv[1] });
		Assert.StartsWith("hero1_0", ok._heroAnimation._sprite.spriteName);
		menu.OnClickSelHero();
		Assert.False(panel.gameObject.activeSelf);

		// A restart on the same save.
		Engine.Reset();
		Assert.Equal("루루", Menu().label_heroName.text);
		Assert.True(My.hero_gain[1]);
	}

	[Fact]
	public void Hero_pages_wrap_both_ways_focus_the_first_card_and_empty_cards_ignore_presses()
	{
		var panel = OpenSelHero(Menu());
		var dots = panel.GetComponentInChildren<csPage>();
		// Going back from page 0 wraps to page 1, the last, whose first card is hero 3, so the
		// info shows hero_index 3.
		panel.OnClickPrePage();
		Assert.Equal(new[] { 1, 3 }, new[] { panel.current_page, panel.panel_heroInfo.hero_index });
		Assert.Equal(dots.sprite_slot[1].transform.localPosition, dots.sprite_currentPage.transform.localPosition);
		Assert.Equal("char3 card3", panel.heroCard[0].sprite_hero.spriteName + " " + panel.heroCard[1].sprite_bg.spriteName);
		// The second card on page 1 has no hero, and pressing it keeps the focus on 3.
		Press(panel.heroCard[1]);
		Assert.Equal(3, panel.m_iFocus);
		// Forward from the last page wraps to page 0. Card 2 is focused and the marker moves to
		// its x of 210.
		panel.OnClickNextPage();
		Press(panel.heroCard[2]);
		Assert.Equal(new[] { 0, 2 }, new[] { panel.current_page, panel.m_iFocus });
		Assert.Equal(new Vector3(210, 0, -1), panel.sprite_focus.transform.localPosition);
		Engine.Run(0.5f);
		Assert.Equal(new Vector3(206, 286, 1), panel.sprite_focus.transform.localScale);
	}

	[Fact]
	public void Hero_buys_short_of_gold_or_coins_give_their_popup_and_relay_is_refused_for_the_hero_in_use_or_not_gained()
	{
		var panel = OpenSelHero(Menu());
		// Each figure is one below its price: 30 gold, 3000 coins.
		My.goldCount = 29;
		My.coinCount = 2999;
		Press(panel.heroCard[1]);
		panel.clickBuyHeroGold();
		Assert.Equal(Str("noGold"), Popup());
		panel.clickBuyHeroCoin();
		Assert.Equal(Str("noCoin"), Popup());
		panel.OnClickRelay();
		// A relay needs a gained hero, and the hero already in use cannot be the relay either.
		Assert.Equal(Str("popup_notopen"), Popup());
		Press(panel.heroCard[0]);
		panel.OnClickRelay();
		Assert.Equal(Str("popup_alreadyuse"), Popup());
		// None of the refused actions changed the money, the relay or the hero's state.
		Assert.Equal(new[] { 29, 2999, -1 }, new[] { My.goldCount, My.coinCount, My.selectedRelay });
		Assert.False(My.hero_gain[1] || My.hero_open[1]);

		My.hero_gain[2] = My.hero_open[2] = true;
		Press(panel.heroCard[2]);
		panel.OnClickRelay();
		Assert.Equal(2, My.selectedRelay);
		Assert.Equal("relay_on_icon", panel.heroCard[2].sprite_selected.spriteName);
		Assert.True(panel.panel_heroInfo.sprite_relayOn.gameObject.activeSelf);
		// Four popups, one for each refusal; the accepted relay adds none.
		Assert.Equal(4, Popups().Length);
	}

	[Fact]
	public void Level_up_costs_the_current_level_price_and_short_coins_or_closing_leave_the_level()
	{
		var menu = Menu();
		// At level 3 the price is 400, one coin above the 399 held, so the first attempt ends in
		// the no-coin popup and no result panel.
		My.hero_lv[0] = 3;
		My.coinCount = 399;
		var panel = OpenSelHero(menu);
		Assert.Null(LevelUp<csLevelUpOkPanel>(panel));
		var up = panel.GetComponentInChildren<csIsLevelUpPanel>();
		Assert.Equal("400|체력 4 → 4|스킬 Lv.4", up.label_price.text + "|" + up.label_hp.text + "|" + up.label_sp.text);
		Assert.Equal(Str("noCoin"), Popup());
		up.OnClickClose();
		Engine.Run(0.5f);
		Assert.Null(panel.GetComponentInChildren<csIsLevelUpPanel>());
		Assert.Null(panel.GetComponentInChildren<csLevelUpOkPanel>());
		Assert.Equal(new[] { 3, 399 }, new[] { My.hero_lv[0], My.coinCount });

		// updateCoin(1) brings the coins to exactly 400. The level-up then spends all of them and
		// reaches level 4.
		menu.updateCoin(1);
		Assert.NotNull(LevelUp<csLevelUpOkPanel>(panel));
		Assert.Equal(new[] { 4, 0 }, new[] { Saved().hero_lv[0], Saved().coinCount });
		Engine.Run(1f);
		Assert.Equal("Lv.4", panel.label_currentHeroLv.text);
	}

	/// <summary>
	/// basic and the add-ons are each [costume id, effect kind, value]; an id of -1 marks an empty
	/// slot or no add-on.
	/// </summary>
	static CostumeData Costume(int id, int kind, int value, int lv, int addOnId = -1, int addOnKind = 0, int addOnValue = 0)
	{
		return new CostumeData { basic = new[] { id, kind, value }, addOn1 = new[] { addOnId, addOnKind, addOnValue }, addOn2 = new[] { -1, 0, 0 }, lv = lv };
	}

	static string Worn(csMainMenu menu, string part) { return menu.menuHero.hero_run.transform.Find(part).GetComponent<tk2dSprite>().Collection.name; }

	/// <summary>Each kind holds costume 0 in slot 0 and costume 5 (an add-on, level 2) in slot 3; other slots are empty.</summary>
	static csSelectCostumePanel OpenCostumes(csMainMenu menu)
	{
		SharedPrefabs();
		Prefab("Prefabs/UI_MENU/menupanel/pfSelectCostumePanel", () =>
		{
			var p = new GameObject("pfSelectCostumePanel").AddComponent<csSelectCostumePanel>();
			Tween<TweenPosition>(p, p.gameObject, "endMove");
			Wire(p);
			Under(p.panel_info, p.sprite_infoIcon, p.label_infoName, p.label_infoEff0, p.label_infoEff1, p.label_infoEff2,
				p.label_infoLv, p.button_equip, p.sprite_equipped, p.button_upgrade, p.sprite_ugradeComplete);
			for (int i = 0; i < csSelectCostumePanel.COUNTPERPAGE; i++)
			{
				var icon = p.costumeIcon[i] = Child<csCostumeIcon>(p.gameObject, "icon" + i);
				icon.index = i;
				icon.selCostumePanel = p;
				Wire(icon);
			}
			return p.gameObject;
		});
		Prefab("Prefabs/UI_MENU/menupanel/costume/pfUpgradeCosPanel", () =>
		{
			var u = new GameObject("pfUpgradeCosPanel").AddComponent<csCosutmeUpgradePanel>();
			Wire(u);
			Under(u.panel_upgradeAni, u.sprite_eff0, u.sprite_eff1, u.sprite_press, u.sprite_aniIcon);
			Under(u.panel_upgradeSucc, u.label_succ_constLv, u.label_succ_lv, u.label_succ_name, u.label_succ_constSucc, u.sprite_succIcon);
			u.sprite_eff1.gameObject.AddComponent<csRotationAni>();
			Tween<TweenPosition>(u.sprite_press, u.gameObject, "endPressAni");
			Tween<TweenScale>(u.panel_upgradeFail, u.gameObject, "endFailOpen");
			Tween<TweenScale>(u.panel_upgradeSucc, u.gameObject, "endSuccOpen");
			return u.gameObject;
		});
		// Every slot of every kind is emptied first, so only slots 0 and 3 hold costumes whatever
		// the save contained.
		foreach (var slots in new[] { My.hatSlot, My.bodySlot, My.mantoSlot, My.shoesSlot })
		{
			for (int i = 0; i < slots.Length; i++) slots[i] = Costume(-1, 0, 0, 0);
			slots[0] = Costume(0, 0, 1, 1);
			slots[3] = Costume(5, 1, 4, 2, 1, 2, 10);
		}
		menu.OnClickCostume();
		var panel = menu.panel_popup.GetComponentInChildren<csSelectCostumePanel>();
		Engine.Run(1f);
		return panel;
	}

	[Fact]
	public void Costume_panel_from_the_menu_shows_equips_buys_sells_and_upgrades()
	{
		var menu = Menu();
		var panel = OpenCostumes(menu);
		Assert.Equal("hat_focus", panel.sprite_hat.spriteName);
		Assert.False(panel.panel_info.gameObject.activeSelf);
		Assert.Equal("[603b00]기본 모자[-]", panel.label_equipCosName.text);

		Press(panel.costumeIcon[3]);
		Assert.True(panel.panel_info.gameObject.activeSelf);
		// Slot 3 shows costume 5 at level 2, with the kind-1 effect +4 and the add-on's kind-2
		// effect +10.
		Assert.Equal("icon_hat5|Lv 2|공격력 +4|스피드 +10", panel.sprite_infoIcon.spriteName + "|" + panel.label_infoLv.text + "|" + panel.label_infoEff0.text + "|" + panel.label_infoEff1.text);
		panel.clickEquip();
		// Equipping stores the slot index and the costume id, and the menu hero wears hero_5 at
		// once.
		Assert.Equal(new[] { 3, 5 }, new[] { Saved().equipIndexHat, Saved().hatNum });
		Assert.Equal("hero_5", Worn(menu, "hat"));
		// The worn slot takes background bg0, and the slot that was worn before takes bg1.
		Assert.Equal("cos_icon_bg0 cos_icon_bg1", panel.costumeIcon[3].sprite_bg.spriteName + " " + panel.costumeIcon[0].sprite_bg.spriteName);
		Engine.Run(1f);
		Assert.Equal("icon_hat5", panel.sprite_equipIcon.spriteName);

		panel.OnClickTabManto();
		Assert.Equal("manto_focus", panel.sprite_manto.spriteName);
		Engine.Run(1f);
		Press(panel.costumeIcon[3]);
		My.coinCount = 1000;
		// The buy button charges 700, 1000 to 300, and wears slot 3 as the manto.
		panel.OnClickBuyButton();
		Assert.Equal(new[] { 300, 3, 5 }, new[] { Saved().coinCount, Saved().equipIndexManto, Saved().mantoNum });
		Assert.Equal("hero_5", Worn(menu, "manto"));
		Engine.Run(1f);
		Assert.Equal("[603b00]강한 보라 망토[-]", panel.label_equipCosName.text);

		panel.clickGoUpgrade();
		panel.GetComponentInChildren<csCosutmeUpgradePanel>().OnClickUpgradeSpecial();
		var manto = Saved().mantoSlot[3];
		// The special upgrade raises the basic value from 4 to 5, the add-on from 10 to 13 and the
		// level from 2 to 3; id and kind stay.
		Assert.Equal(new[] { 5, 1, 5, 13, 3 }, manto.basic.Append(manto.addOn1[2]).Append(manto.lv));
		Assert.Equal("Lv 3", panel.label_infoLv.text);

		Press(panel.costumeIcon[0]);
		panel.clickSell();
		Engine.Run(0.5f);
		// Yes empties slot 0 and leaves 350 coins; the panel closes its info and hides the slot's
		// icon.
		panel.GetComponentInChildren<csPopup>().onClickButtonYes();
		Assert.Equal(new[] { -1, 350 }, new[] { Saved().mantoSlot[0].basic[0], Saved().coinCount });
		Assert.False(panel.panel_info.gameObject.activeSelf || panel.costumeIcon[0].sprite_icon.gameObject.activeSelf);

		// Selling the worn hat: nothing of the kind is worn, the hero wears costume 0, paid and saved.
		panel.OnClickTabHat();
		Engine.Run(1f);
		Press(panel.costumeIcon[3]);
		panel.clickSell();
		Engine.Run(0.5f);
		panel.GetComponentInChildren<csPopup>().onClickButtonYes();
		Engine.Run(1f);
		// The equipped icon clears at once. The name label and the saved values are read only
		// after switching tabs away and back.
		Assert.Equal("", panel.sprite_equipIcon.spriteName);
		panel.OnClickTabBody();
		Engine.Run(1f);
		panel.OnClickTabHat();
		Engine.Run(1f);
		Assert.Equal(new[] { -1, 0, 400 }, new[] { Saved().equipIndexHat, Saved().hatNum, Saved().coinCount });
		Assert.Equal("hero_0 [603b00][-] ", Worn(menu, "hat") + " " + panel.label_equipCosName.text + " " + panel.sprite_equipIcon.spriteName);
		Press(panel.costumeIcon[0]);
		panel.clickEquip();
		Assert.Equal(0, Saved().equipIndexHat);

		panel.OnClickClose();
		Engine.Run(1f);
		Assert.True(panel == null && menu.obj_bg.activeSelf);
		// Closing also removes the info panel from under the menu's popup panel.
		Assert.Null(menu.panel_popup.GetComponentInChildren<csInfoPanel>());

		// A restart on the same save.
		Engine.Reset();
		menu = Menu();
		// After the reset the save still holds the manto at slot 3, costume 5, level 3, and the
		// hat as costume 0.
		Assert.Equal(new[] { 3, 5, 3 }, new[] { My.equipIndexManto, My.mantoNum, My.mantoSlot[3].lv });
		Assert.Equal("hero_0 hero_5", Worn(menu, "hat") + " " + Worn(menu, "manto"));
	}

	[Fact]
	public void Costume_pages_wrap_focus_runs_across_pages_and_a_buy_short_of_coins_gives_the_popup()
	{
		var panel = OpenCostumes(Menu());
		// Slot 13 lands on page 1 as its second icon, so page 1 starts at slot 12. Slot 12 is
		// empty and shows no icon.
		My.hatSlot[13] = Costume(7, 2, 3, 1);
		var dots = panel.GetComponentInChildren<csPage>();
		panel.OnClickPrePage();
		Assert.Equal(dots.sprite_slot[1].transform.localPosition, dots.sprite_currentPage.transform.localPosition);
		Assert.Equal("icon_hat7", panel.costumeIcon[1].sprite_icon.spriteName);
		Assert.False(panel.costumeIcon[0].sprite_icon.gameObject.activeSelf);
		Press(panel.costumeIcon[1]);
		Assert.Equal(new[] { 1, 13 }, new[] { panel.current_page, panel.m_iFocus });
		Assert.Equal("스피드 +3", panel.label_infoEff0.text);
		// 1499 coins are not enough for this costume: the no-coin popup opens and the coins and
		// the equipped hat stay.
		My.coinCount = 1499;
		panel.OnClickBuyButton();
		Assert.Equal(Str("noCoin"), Popup());
		Assert.Equal(new[] { 1499, 0 }, new[] { My.coinCount, My.equipIndexHat });
		// The shop prefab is registered only now, before yes is pressed. The popup's yes opens the
		// shop, and the shop is expected to show tab 1 instead of tab 0.
		ShopPrefab();
		Engine.Run(0.5f);
		Popups().Last().onClickButtonYes();
		Engine.Run(1f);
		Assert.True(Tab(1).activeSelf && !Tab(0).activeSelf);
		// Forward from page 1 wraps to page 0, whose first icon is costume 0.
		panel.OnClickNextPage();
		Assert.Equal("icon_hat0", panel.costumeIcon[0].sprite_icon.spriteName);
	}

	[Fact]
	public void Costume_sell_no_keeps_the_slot_and_tabs_after_a_sale_still_show_the_equipped_costume()
	{
		var panel = OpenCostumes(Menu());
		panel.OnClickTabShoes();
		Engine.Run(1f);
		Press(panel.costumeIcon[3]);
		panel.clickEquip();
		// Shoes are saved as equipIndexShoes and legNum; the worn slot shows the equipped mark
		// instead of the equip button.
		Assert.Equal(new[] { 3, 5 }, new[] { My.equipIndexShoes, My.legNum });
		Assert.True(panel.sprite_equipped.gameObject.activeSelf && !panel.button_equip.gameObject.activeSelf);
		Press(panel.costumeIcon[0]);
		panel.clickSell();
		Engine.Run(0.5f);
		// No closes the question within half a second and keeps the slot; the second sell on the
		// same focused slot, answered yes, empties it.
		panel.GetComponentInChildren<csPopup>().onClickButtonNo();
		Engine.Run(0.5f);
		Assert.Null(panel.GetComponentInChildren<csPopup>());
		Assert.Equal(0, My.shoesSlot[0].basic[0]);
		panel.clickSell();
		Engine.Run(0.5f);
		panel.GetComponentInChildren<csPopup>().onClickButtonYes();
		Assert.Equal(-1, My.shoesSlot[0].basic[0]);
		panel.OnClickTabHat();
		Engine.Run(1f);
		panel.OnClickTabShoes();
		Engine.Run(1f);
		// After the sale and a tab switch the equipped shoes, slot 3, still show.
		Assert.Equal("icon_shoes5", panel.sprite_equipIcon.spriteName);
	}

	/// <summary>A normal upgrade of the focused slot through the press animation, up to the roll (seed picks it).</summary>
	static csCosutmeUpgradePanel NormalUpgrade(csSelectCostumePanel panel, int seed)
	{
		panel.clickGoUpgrade();
		var up = panel.GetComponentInChildren<csCosutmeUpgradePanel>();
		Random.InitState(seed);
		up.OnclickUpgradeNormal();
		Engine.Run(0.6f);
		Assert.True(up.sprite_press.gameObject.activeSelf);
		Engine.Run(0.5f);
		var turned = up.sprite_eff1.transform.localRotation.eulerAngles.z;
		Engine.Run(1f);
		Assert.NotEqual(turned, up.sprite_eff1.transform.localRotation.eulerAngles.z);
		Engine.Run(3f);
		Assert.False(up.sprite_eff0.gameObject.activeSelf || up.panel_upgradeAni.gameObject.activeSelf);
		return up;
	}

	[Fact]
	public void Normal_upgrade_applies_the_next_level_when_the_success_panel_closes_and_a_failure_changes_nothing()
	{
		var panel = OpenCostumes(Menu());
		Press(panel.costumeIcon[3]);
		panel.clickEquip();
		Engine.Run(1f);
		var up = NormalUpgrade(panel, 1);
		// The next-level labels show level 3 with values 5 and 13, one and three above the current
		// 4 and 10.
		Assert.Equal("Lv.2|Lv.3|공격력 +5|스피드 +13", up.label_current_lv.text + "|" + up.label_next_lv.text + "|" + up.label_next_eff0.text + "|" + up.label_next_eff1.text);
		Assert.True(up.panel_upgradeSucc.gameObject.activeSelf);
		Assert.Equal("3", up.label_succ_lv.text);
		// The new level is not saved while the success panel is open; it is applied only when
		// startSuccClose runs.
		Assert.Equal(2, My.hatSlot[3].lv);
		up.startSuccClose();
		Engine.Run(0.5f);
		Assert.True(up == null);
		Assert.Equal(new[] { 5, 1, 5, 3 }, My.hatSlot[3].basic.Append(My.hatSlot[3].lv));
		Assert.Equal("Lv 3|공격력 +5", panel.label_infoLv.text + "|" + panel.label_infoEff0.text);
		Engine.Run(1f);
		// The equipped board shows the new value one second after the upgrade.
		Assert.Equal("공격력 +5", panel.label_equipEff0.text);

		up = NormalUpgrade(panel, 0);
		Assert.True(up.panel_upgradeFail.gameObject.activeSelf && !up.panel_upgradeSucc.gameObject.activeSelf);
		up.closeUpgradeFail();
		Engine.Run(0.5f);
		Assert.True(up == null);
		// A failed roll closes through closeUpgradeFail and leaves values and level as they were.
		Assert.Equal(new[] { 5, 1, 5, 3 }, My.hatSlot[3].basic.Append(My.hatSlot[3].lv));
	}

	[Fact]
	public void Costume_shop_board_shows_the_price_and_the_effects_of_the_costume_and_of_the_one_worn()
	{
		Menu();
		var board = new GameObject("board").AddComponent<csCostumeInfoPanel>();
		Wire(board);
		// Kind 2 is the manto here: the board compares costume 12 against mantoNum, and the manto
		// slots decide ownership.
		My.mantoNum = 1;
		board.setInfo(2, 12);
		Assert.True(board.panel_lock.gameObject.activeSelf && !board.panel_open.gameObject.activeSelf);
		// Not owned: the lock panel shows the price of 1800 and icon background 3_r1. The worn
		// manto 1 has one effect, so its second value label is hidden.
		Assert.Equal("1800|3_r1|icon_manto12", board.label_price.text + "|" + board.sprite_iconBg.spriteName + "|" + board.sprite_icon.spriteName);
		Assert.Equal("공격력 +2|스피드 +3", board.label_value1.text + "|" + board.label_value2.text);
		Assert.Equal("착용 중인 망토|빨간 망토|스피드 +3", board.label_current.text + "|" + board.label_equip_name.text + "|" + board.label_equip_value1.text);
		Assert.False(board.label_equip_value2.gameObject.activeSelf);

		// Owned: open, the choice button; worn: the selected mark.
		My.mantoSlot[5].basic[0] = 12;
		board.setInfo(2, 12);
		Assert.True(board.panel_open.gameObject.activeSelf && board.button_choice.gameObject.activeSelf);
		Assert.False(board.panel_lock.gameObject.activeSelf || board.sprite_selected.gameObject.activeSelf);
		My.mantoNum = 12;
		board.setInfo(2, 12);
		Assert.True(board.sprite_selected.gameObject.activeSelf && !board.button_choice.gameObject.activeSelf);
		Assert.Equal("3_r2", board.sprite_iconBg.spriteName);
	}
}
