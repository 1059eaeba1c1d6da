/*
 * Drives the shop panel and popups through the main menu in a hosted engine. Buy clicks a numbered
 * button on a tab. Yes lets a popup finish opening, taps yes, and runs long enough for the close
 * and whatever popup or panel follows. The tests cover the shop sliding in and out and switching
 * tabs, and which menu button opens which tab. They check that gold packs go to Store while coin
 * and wing packs are paid in gold, that gold is checked before the caps, and that a popup fades
 * over 15 steps and sends yes once. No-gold, no-coin and no-egg popups each open their tab.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Shop (csInappPanel, gold through AndroidManager and the store, coin and wing-egg packs for gold,
/// csShopTitleScript, csShopIcon) and popups (csPopup with csPopupBoard).</summary>
public class ShopPopupTests : HostTest
{
	static csMainMenu ShopMenu()
	{
		PopupPrefab();
		ShopPrefab();
		return Menu();
	}

	/// <summary>
	/// Buttons are found by name under the tab, and the button object itself is passed to the click
	/// handler.
	/// </summary>
	static void Buy(int tab, int button) { Shop().ClickPurchaseButton(Tab(tab).transform.Find("Button_" + button).gameObject); }

	/// <summary>
	/// Read each time, so it follows the current csCommonData instance.
	/// </summary>
	static MyData Data { get { return Singleton<csCommonData>.Instance.myData; } }

	static csPopupBoard Board(csPopup popup) { return popup.board.GetComponent<csPopupBoard>(); }

	static string Text(csPopup popup) { return Board(popup).label_contents.text; }

	static string Str(string key) { return Singleton<csCommonData>.Instance.StringValue[key]; }

	/// <summary>Lets the popup open, taps its yes and runs its close (15 steps) and what follows.</summary>
	static void Yes(csPopup popup) { Engine.Run(0.5f); popup.onClickButtonYes(); Engine.Run(1f); }

	[Fact]
	public void Shop_slides_in_on_the_gold_tab_switches_tabs_plays_its_title_and_slides_out()
	{
		var menu = ShopMenu();
		// The shop opens on the gold tab below its resting place and reaches zero within half a
		// second.
		menu.OnClickGoldButton();
		Engine.Frame();
		var shop = Shop();
		Assert.Equal(new[] { true, false, false }, Enumerable.Range(0, 3).Select(i => Tab(i).activeSelf));
		Assert.True(shop.transform.localPosition.y < 0);
		Engine.Run(0.5f);
		Assert.Equal(Vector3.zero, shop.transform.localPosition);
		Assert.Same(menu.panel_popup.transform, shop.transform.parent);

		var title = shop.GetComponentInChildren<csShopTitleScript>();
		Assert.True(title.sprite0.gameObject.activeSelf);
		Assert.True(title.script.isPlaying());
		Assert.NotEqual(0, title.script.frame);

		// chagneCoinPanel is called by its name as declared.
		shop.chagneCoinPanel();
		Engine.Frame();
		Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => Tab(i).activeSelf));
		Assert.True(Tab(1).transform.Find("Button_5").gameObject.activeSelf);
		shop.changeWingPanel();
		Engine.Frame();
		Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => Tab(i).activeSelf));
		shop.changeGoldPanel();
		Engine.Frame();
		Assert.True(Tab(0).activeSelf);

		shop.OnClickClose();
		// The close slides the shop down: at 0.2 s it is still there below zero, and by 0.5 s it
		// is destroyed.
		Engine.Run(0.2f);
		Assert.True(shop != null && shop.transform.localPosition.y < 0);
		Engine.Run(0.3f);
		Assert.True(shop == null);
	}

	[Fact]
	public void Menu_coin_and_wing_buttons_and_a_shop_icon_open_the_shop_on_their_tab()
	{
		var menu = ShopMenu();
		menu.OnClickCoinButton();
		Engine.Frame();
		Assert.True(Tab(1).activeSelf && !Tab(0).activeSelf);
		// Each shop is destroyed before the next button, so Tab and Shop find only the new one.
		Object.Destroy(Shop().gameObject);
		menu.OnClickWingButton();
		Engine.Frame();
		Assert.True(Tab(2).activeSelf && !Tab(0).activeSelf);
		Object.Destroy(Shop().gameObject);

		var icon = Child<csShopIcon>(menu.gameObject, "shopIcon");
		icon.index = 1;
		icon.menuMgr = menu;
		// A press with false opens nothing, and only true opens the shop. Index 1 picks the coin
		// tab.
		icon.gameObject.SendMessage("OnPress", false);
		Engine.Frame();
		Assert.True(Shop() == null);
		icon.gameObject.SendMessage("OnPress", true);
		Engine.Frame();
		Assert.True(Tab(1).activeSelf && !Tab(0).activeSelf);
	}

	[Fact]
	public void Gold_pack_asks_the_store_which_answers_unpaid_and_a_paid_answer_credits_the_gold()
	{
		var menu = ShopMenu();
		Data.goldCount = 5;
		menu.OnClickGoldButton();
		Engine.Run(0.5f);
		Buy(0, 1);
		Engine.Run(0.5f);
		var popup = Popups().Single();
		// Gold pack 1 is 10 bars for 1100. The price is formatted with n0, so the expected text
		// uses the current culture's group separator.
		Assert.Equal("골드바 10개를 구입하시겠습니까?\n(" + 1100.ToString("n0") + " 원)", Text(popup));

		Yes(popup);
		// Yes sends the pack id to Store. The store answers unpaid by default, so no popup follows
		// and gold stays 5.
		Assert.Equal(new[] { "gold_10" }, Store.Requests);
		Assert.Empty(Popups());
		Assert.Equal(5, Data.goldCount);

		// With paid answers, pack 4 adds 360 to 5, giving 365. The menu label updates and the save
		// holds 365, as a fresh UserData read shows.
		Store.AnswerPaidForTest(true);
		Buy(0, 4);
		Engine.Run(0.5f);
		Yes(Popups().Single());
		Assert.Equal(new[] { "gold_10", "gold_360" }, Store.Requests);
		Assert.Equal(Str("purchase_success"), Text(Popups().Single()));
		Assert.Equal(365, Data.goldCount);
		Assert.Equal("365", menu.label_gold.text);
		Assert.Equal(365, new UserData().BinaryDeserialize<MyData>().goldCount);
	}

	[Fact]
	public void Coin_pack_takes_its_gold_and_credits_the_coins_after_yes()
	{
		var menu = ShopMenu();
		// Coin pack 2 trades 50 gold for 55000 coins, leaving 60 - 50 = 10 gold and 7 + 55000 =
		// 55007 coins. Gold is only taken after yes.
		Data.goldCount = 60;
		Data.coinCount = 7;
		menu.OnClickCoinButton();
		Engine.Run(0.5f);
		Buy(1, 2);
		Engine.Run(0.5f);
		var popup = Popups().Single();
		Assert.Equal("코인 " + 55000.ToString("n0") + "개를 골드바 50개로 구입하시겠습니까?", Text(popup));
		Assert.Equal(60, Data.goldCount);

		Yes(popup);
		// Coin packs make no store request.
		Assert.Empty(Store.Requests);
		Assert.Equal(Str("purchase_success"), Text(Popups().Single()));
		Assert.Equal(10, Data.goldCount);
		Assert.Equal(55007, Data.coinCount);
		Assert.Equal(55007.ToString("N0"), menu.label_coin.text);
		Assert.Equal(55007, new UserData().BinaryDeserialize<MyData>().coinCount);
	}

	[Fact]
	public void Packs_check_gold_first_then_their_caps_and_wing_eggs_are_bought_up_to_1004()
	{
		var menu = ShopMenu();
		menu.OnClickWingButton();
		Engine.Run(0.5f);
		// 99 gold is short of the 100 of wing pack 5, even with the cap also passed.
		Data.goldCount = 99;
		Data.wingEggCount = 1000;
		Buy(2, 5);
		Engine.Frame();
		Assert.Equal(Str("noGold"), Text(Popups().Single()));
		Popups().Single().onClickButtonNo();
		Engine.Run(1f);

		// With 5 gold, wing pack 1 passes the gold check, but 1000 eggs is already at the cap, so
		// overItemAmount shows.
		Data.goldCount = 5;
		Buy(2, 1);
		Engine.Frame();
		Assert.Equal(Str("overItemAmount"), Text(Popups().Single()));
		Popups().Single().onClickButtonOK();
		Engine.Run(1f);
		Assert.Empty(Popups());

		// At 999 the pack is sold, taking all 5 gold and adding 5 eggs for 1004. The cap is
		// therefore checked against the count before the pack is added.
		Data.wingEggCount = 999;
		Buy(2, 1);
		Engine.Run(0.5f);
		Yes(Popups().Single());
		Assert.Equal(0, Data.goldCount);
		Assert.Equal(1004, Data.wingEggCount);
		Assert.Equal(1004.ToString("N0"), menu.label_wingEgg.text);

		Popups().Single().onClickButtonOK();
		Shop().chagneCoinPanel();
		Engine.Run(1f);
		// Coin pack 5 costs 480 gold for 720000 coins: 279999 + 720000 = 999999 is accepted, and
		// 280000 would pass that and is refused.
		Data.goldCount = 480;
		Data.coinCount = 279999;
		Buy(1, 5);
		Engine.Frame();
		// The ??? placeholder takes the coin amount and ### takes the gold price.
		Assert.Equal(Str("purchase_coin").Replace("???", 720000.ToString("n0")).Replace("###", "480"), Text(Popups().Last()));
		Data.coinCount = 280000;
		Buy(1, 5);
		Engine.Frame();
		Assert.Equal(Str("overItemAmount"), Text(Popups().Last()));

		// Gold packs are not paid in gold: only their cap of 999999 is checked.
		Shop().changeGoldPanel();
		Engine.Frame();
		// 999989 + 10 = 999999 is accepted, and 999990 would pass it.
		Data.goldCount = 999989;
		Buy(0, 1);
		Engine.Frame();
		Assert.Equal(Str("purchase_gold").Replace("???", "10").Replace("###", 1100.ToString("n0")), Text(Popups().Last()));
		Data.goldCount = 999990;
		Buy(0, 1);
		Engine.Frame();
		Assert.Equal(Str("overItemAmount"), Text(Popups().Last()));
		// Nothing was confirmed, so Store got no request.
		Assert.Empty(Store.Requests);
	}

	[Fact]
	public void No_gold_yes_opens_the_gold_tab_in_the_open_shop_or_from_the_menu()
	{
		var menu = ShopMenu();
		menu.OnClickCoinButton();
		Engine.Run(0.5f);
		// 9 gold is short of coin pack 1, so its no-gold popup shows. Its yes switches the open
		// shop to the gold tab rather than opening a second shop.
		Data.goldCount = 9;
		Buy(1, 1);
		Engine.Run(0.5f);
		Yes(Popups().Single());
		Assert.Single(Enumerable.Range(0, menu.panel_popup.transform.childCount), i => menu.panel_popup.transform.GetChild(i).GetComponent<csInappPanel>() != null);
		Assert.True(Tab(0).activeSelf && !Tab(1).activeSelf);

		Object.Destroy(Shop().gameObject);
		Engine.Frame();
		// With no shop open, the same yes opens one on the gold tab.
		Yes(Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_NOGOLD, menu.panel_popup));
		Assert.True(Tab(0).activeSelf && !Tab(1).activeSelf);
	}

	[Fact]
	public void Popup_takes_its_kind_and_text_opens_and_closes_in_15_steps_and_yes_sends_once()
	{
		var menu = ShopMenu();
		var common = Singleton<csCommonData>.Instance;
		// The text is set before makePopup, which puts it on the board.
		common.Popup_currentStr = "question";
		var popup = common.makePopup(csCommonData.POPUP_ID.POPUP_SELL_EQUIPMENT, menu.panel_popup);
		var board = Board(popup);
		Assert.Equal("question", board.label_contents.text);
		// Yes/no kinds have no OK button, and warnings have only OK.
		Assert.True(board.buttonYes != null && board.buttonNo != null);
		Assert.True(board.buttonOk == null);
		var ok = common.makePopup(csCommonData.POPUP_ID.POPID_WARNING, menu.panel_popup);
		Assert.True(Board(ok).buttonOk != null);
		Assert.True(Board(ok).buttonYes == null && Board(ok).buttonNo == null);

		// At 30 steps a second, the dim sprite is already full and the board shown after 14 steps,
		// and it stays full.
		Engine.Run(14 / 30f);
		Assert.Equal(1f, popup.sprite_off.alpha, 3);
		Assert.True(popup.board.activeSelf);
		Engine.Run(2 / 30f);
		Assert.Equal(1f, popup.sprite_off.alpha, 3);

		var receiver = Child<Receiver>(menu.gameObject, "receiver");
		popup.setYesButtonMsg(receiver.gameObject, "Sold");
		popup.onClickButtonYes();
		// A second yes during the close sends nothing more.
		popup.onClickButtonYes();
		Assert.Equal(1, receiver.count);
		// The close fades alpha from 1 to 0 over 14 steps: 7/14 = 0.5 halfway, and 0 at 14 with
		// the popup still there. The popup is destroyed on the next frame.
		Engine.Run(7 / 30f);
		Assert.Equal(7 / 14f, popup.sprite_off.alpha, 3);
		Engine.Run(7 / 30f);
		Assert.True(popup != null);
		Assert.Equal(0f, popup.sprite_off.alpha, 3);
		Engine.Frame();
		Assert.True(popup == null);
		Assert.Equal(1, receiver.count);

		ok.onClickButtonOK();
		Engine.Run(15 / 30f);
		Assert.Empty(Popups());
	}

	[Fact]
	public void No_coin_and_no_egg_yes_open_their_shop_tab_and_no_opens_nothing()
	{
		var menu = ShopMenu();
		var common = Singleton<csCommonData>.Instance;
		common.Popup_currentStr = Str("noCoin");
		var noCoin = common.makePopup(csCommonData.POPUP_ID.POPID_NOCOIN, menu.panel_popup);
		Assert.True(Board(noCoin).buttonOk == null);
		Engine.Run(0.5f);
		// No closes the popup without opening the shop.
		noCoin.onClickButtonNo();
		Engine.Run(1f);
		Assert.True(noCoin == null && Shop() == null);

		Yes(common.makePopup(csCommonData.POPUP_ID.POPID_NOCOIN, menu.panel_popup));
		Assert.True(Tab(1).activeSelf && !Tab(0).activeSelf);
		Object.Destroy(Shop().gameObject);
		Engine.Frame();
		var noEgg = common.makePopup(csCommonData.POPUP_ID.POPID_NOEGG, menu.panel_popup);
		// No-egg is a yes/no popup whose yes opens the wing tab.
		Assert.True(Board(noEgg).buttonYes != null && Board(noEgg).buttonOk == null);
		Yes(noEgg);
		Assert.True(Tab(2).activeSelf && !Tab(0).activeSelf);
	}

	/// <summary>
	/// The popup's yes message reaches Sold by name, and count records how often it ran.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public int count;
		void Sold() { count++; }
	}
}
