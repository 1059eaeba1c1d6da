/*
 * Tests for the main menu's three server-fed lists (ranking, friend invites and gift inbox), run
 * on the HostTest engine. Each test fills a list on the shared csCommonData singleton, registers
 * the prefabs the menu instantiates, triggers the menu or row handler and steps the engine. It
 * then checks the rows built under the panel's grid, in child order. The ranking tests also drive
 * the hero preview board that a row's hero button opens, moves and closes. The invite and gift
 * tests follow the slide-in panel from opening to its removal.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Ranking, friend invites, gift inbox: the menu's lists of what the game server sends.</summary>
public class SocialTests : HostTest
{
	/// <summary>
	/// Shared data the menu reads its lists from; each test appends its own entries here before
	/// opening a panel.
	/// </summary>
	static csCommonData Data { get { return Singleton<csCommonData>.Instance; } }

	static T[] Rows<T>(Component list) where T : Component
	{
		// Returns the T component of each direct child in sibling order, which is the grid's
		// display order; a child without T yields a null entry.
		return Enumerable.Range(0, list.transform.childCount).Select(i => list.transform.GetChild(i).GetComponent<T>()).ToArray();
	}

	static string[] Collections(csGsScript script)
	{
		// Pairs each child sprite's node name with its collection as "node=collection", so a test
		// can check which hero part got which look, for example "#HERO_HAT=hero_2".
		return Enumerable.Range(0, script.transform.childCount)
			.Select(i => script.transform.GetChild(i).GetComponent<csScriptSprite>()).Select(s => s.nodeName + "=" + s.collectionName).ToArray();
	}

	// The ranking board held by the menu scene, and the row prefab.
	static void RankingBoard(csMainMenu menu)
	{
		// Builds the board under the menu's parent and assigns every field the menu reads; a
		// vertical grid with 100-unit cells puts row i at y = -100·i.
		menu.panel_rankList = Child<UIDraggablePanel>(menu.transform.parent.gameObject, "panel_rankList");
		menu.grid_rank = Child<UIGrid>(menu.panel_rankList.gameObject, "grid_rank");
		menu.grid_rank.arrangement = UIGrid.Arrangement.Vertical;
		menu.grid_rank.cellHeight = 100f;
		// The hero preview board starts at y 0; clicking a row's hero button later moves it to
		// that row's height.
		menu.obj_heroCos = new GameObject("obj_heroCos");
		menu.obj_heroCos.transform.parent = menu.panel_rankList.transform;
		menu.obj_heroCos.transform.localPosition = new Vector3(200f, 0f, 0f);
		menu.label_heroCosName = Child<UILabel>(menu.obj_heroCos, "label_heroCosName");
		menu.heroCos_hero = Child<csMenuHero>(menu.obj_heroCos, "heroCos_hero");
		menu.heroCos_hero.hero_run = Child<csGsScript>(menu.heroCos_hero.gameObject, "hero_run");

		Prefab("Prefabs/UI_MENU/listItem/pfRankingItem", () =>
		{
			var item = Wire(new GameObject("pfRankingItem").AddComponent<RankingItem>());
			item.btn_hero.transform.localPosition = new Vector3(150f, 20f, 0f);
			return item.gameObject;
		});
	}

	static RankData Player(int place)
	{
		// Score is 100000 - place, so place 2 scores 99998; heroNum wraps at HERO_MAXNUM and
		// hatNum wraps at 24, so place 2 wears hat 2.
		return new RankData { userName = "p" + place, score = 100000 - place, heroNum = place % csCommonData.HERO_MAXNUM, hatNum = place % 24, bodyNum = 1, mantoNum = 2, legNum = 3 };
	}

	[Fact]
	public void RankingShowsOneRowPerPlayerAndTheirHero()
	{
		csMainMenu menu = Menu();
		RankingBoard(menu);
		for(int i = 0; i < 4; i++) Data.RankList.Add(Player(i));
		Data.MyRanking = 2;

		menu.OnClickRanking();
		Engine.Frame();

		RankingItem[] rows = Rows<RankingItem>(menu.grid_rank);
		Assert.Equal(new[] { "p0", "p1", "p2", "p3" }, rows.Select(r => r.label_userID.text));
		// 99998 is shown with a thousands separator.
		Assert.Equal("99,998", rows[2].label_score.text);
		Assert.Equal(new[] { "1", "2", "3", "4" }, rows.Select(r => r.label_ranking.text));
		Assert.Equal(new[] { "ranking_bg0", "ranking_bg1", "ranking_bg1", "ranking_bg2" }, rows.Select(r => r.sprite_ranking_bg.spriteName));
		// Only the row whose index equals MyRanking gets rom4; the others keep rom2.
		Assert.Equal(new[] { "rom2", "rom2", "rom4", "rom2" }, rows.Select(r => r.sprite_board_bg.spriteName));
		Assert.False(menu.obj_heroCos.activeSelf);

		rows[2].onButtonClickChar();

		Assert.True(menu.obj_heroCos.activeSelf);
		// Row 2 sits at y = -2·100 = -200, and the hero button adds 20, giving -180.
		Assert.Equal(-200f + 20f, menu.obj_heroCos.transform.localPosition.y);
		Assert.Equal("p2", menu.label_heroCosName.text);
		// Place 2 has hatNum 2, so the preview's hat collection is hero_2.
		Assert.Contains("#HERO_HAT=hero_2", Collections(menu.heroCos_hero.hero_run));
	}

	[Fact]
	public void RankingRowsFollowThePlace()
	{
		csMainMenu menu = Menu();
		RankingBoard(menu);
		for(int i = 0; i < 1000; i++) Data.RankList.Add(Player(i));

		// Ranks 1, 3, 4, 9, 10, 99, 100, 999 and 1000: the label shrinks and drops with each digit.
		int[] places = { 0, 2, 3, 8, 9, 98, 99, 998, 999 };
		RankingItem[] rows = places.Select(place =>
		{
			// makeNumber tells addItemRaking which RankList entry the row shows, so rows are built
			// one by one without OnClickRanking.
			menu.makeNumber = place;
			var row = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/UI_MENU/listItem/pfRankingItem"))).GetComponent<RankingItem>();
			row.transform.parent = menu.grid_rank.transform;
			row.addItemRaking(menu);
			return row;
		}).ToArray();

		Assert.Equal(new[] { "1", "3", "4", "9", "10", "99", "100", "999", "1000" }, rows.Select(r => r.label_ranking.text));
		// Label scale falls as the digits grow: 80 for rank 1, 70 for ranks 3 to 9, 56 for two
		// digits, 40 for 100 and 999, and 36 for four digits.
		Assert.Equal(new[] { 80f, 70f, 70f, 70f, 56f, 56f, 40f, 40f, 36f }, rows.Select(r => r.label_ranking.transform.localScale.x));
		Assert.Equal(new[] { 0f, 0f, 0f, 0f, -2f, -2f, -8f, -8f, -8f }, rows.Select(r => r.label_ranking.transform.localPosition.y));
		// Only the first two rows (ranks 1 and 3) are expected to carry the 219/255 green channel.
		Assert.Equal(new[] { true, true, false, false, false, false, false, false, false }, rows.Select(r => r.label_ranking.color.g == 219f / 255f));

		// The photo is set once it arrives, whenever that is.
		Engine.Run(0.5f);
		// Half a second passes with no photo on any entry, and the row keeps polling.
		Assert.Null(rows[1].photo_texture.mainTexture);
		Texture photo = new Texture();
		Data.RankList[2].userPhotoTexture = photo;
		Engine.Frame();
		// rows[1] shows place 2, so the texture put on RankList[2] shows up one frame later.
		Assert.Same(photo, rows[1].photo_texture.mainTexture);
		Assert.Equal(new Vector3(80f, 80f, 1f), rows[1].photo_texture.transform.localScale);
		// Place 0 never got a photo, so its row stays empty.
		Assert.Null(rows[0].photo_texture.mainTexture);
	}

	[Fact]
	public void HeroBoardTogglesAndSwitchesPlayersAtOneSpeed()
	{
		csMainMenu menu = Menu();
		RankingBoard(menu);
		for(int i = 0; i < 3; i++) Data.RankList.Add(Player(i));
		menu.OnClickRanking();
		RankingItem[] rows = Rows<RankingItem>(menu.grid_rank);
		csGsScript hero = menu.heroCos_hero.hero_run;

		// At 1/30 s engine frames the preview steps once a frame, whichever player it shows.
		rows[1].onButtonClickChar();
		Engine.Run(0.1f);
		// At 1/30 s per frame, 0.1 s is 3 frames, and the preview starts from frame 0.
		Assert.Equal(3, hero.frame);
		rows[2].onButtonClickChar();
		Assert.True(menu.obj_heroCos.activeSelf);
		Assert.Equal("p2", menu.label_heroCosName.text);
		// Switching rows keeps the board open and reskins it for place 2.
		Assert.Contains("#HERO_HEAD=hero_2", Collections(hero));
		int frame = hero.frame;
		Engine.Run(0.1f);
		// The step rate stays at 3 frames per 0.1 s after the switch, wrapping at m_iMaxFrame.
		Assert.Equal((frame + 3) % hero.m_iMaxFrame, hero.frame);

		// The same row again closes the board; it opens again with its animation running.
		rows[2].onButtonClickChar();
		Assert.False(menu.obj_heroCos.activeSelf);
		// Row 0 sits at y 0, so the board lands at 0 + 20.
		rows[0].onButtonClickChar();
		Assert.True(menu.obj_heroCos.activeSelf);
		Assert.Equal(20f, menu.obj_heroCos.transform.localPosition.y);
		Assert.Contains("#HERO_HEAD=hero_0", Collections(hero));
		Engine.Run(0.1f);
		// Reopening restarts the animation from frame 0.
		Assert.Equal(3, hero.frame);

		// Ranking again rebuilds the rows and closes the board.
		menu.OnClickRanking();
		Engine.Frame();
		// Still three rows, so the old ones were replaced and not appended to.
		Assert.Equal(3, menu.grid_rank.transform.childCount);
		Assert.False(menu.obj_heroCos.activeSelf);
	}

	// A list panel (csInvitePanel or csMsgPanel) that slides in along x, its list and grid.
	static GameObject ListPanel<T>(string name) where T : Component
	{
		var panel = new GameObject(name);
		panel.AddComponent<T>();
		// The panel starts off-screen at x -800; its TweenPosition slides it to the origin and
		// reports "endMove" to the panel object.
		panel.transform.localPosition = new Vector3(-800f, 0f, 0f);
		var tp = Tween<TweenPosition>(panel.transform, panel, "endMove");
		tp.from = new Vector3(-800f, 0f, 0f);
		tp.to = Vector3.zero;
		var list = Child<UIDraggablePanel>(panel, "panel_list");
		var grid = Child<UIGrid>(list.gameObject, "grid");
		grid.arrangement = UIGrid.Arrangement.Vertical;
		// Assigns the public fields panel_list and grid through reflection; T must declare both as
		// public fields, or GetField returns null and SetValue throws.
		typeof(T).GetField("panel_list").SetValue(panel.GetComponent<T>(), list);
		typeof(T).GetField("grid").SetValue(panel.GetComponent<T>(), grid);
		return panel;
	}

	static void InvitePrefabs()
	{
		Prefab("Prefabs/UI_MENU/menupanel/pfInvitePanel", () => ListPanel<csInvitePanel>("pfInvitePanel"));
		Prefab("Prefabs/UI_MENU/listItem/pfInviteItem", () =>
		{
			var item = Wire(new GameObject("pfInviteItem").AddComponent<InviteItem>());
			// The name label starts at x -100 with a per-character width of 20; the send label's x
			// is placed after the name from these two values.
			item.label_usrID.transform.localPosition = new Vector3(-100f, 0f, 0f);
			item.label_usrID.transform.localScale = new Vector3(20f, 20f, 1f);
			item.label_send.transform.localPosition = new Vector3(0f, 5f, 0f);
			// Gives the send button a collider, so the checks on collider.enabled after inviting
			// have something to read.
			item.str_sendButton.gameObject.AddComponent<BoxCollider>();
			return item.gameObject;
		});
	}

	[Fact]
	public void InvitingMarksTheFriendAndDimsTheRow()
	{
		csMainMenu menu = Menu();
		InvitePrefabs();
		Data.NotPlayFriends.Add(new NotPlayFriendData { userID = "ann" });
		Data.NotPlayFriends.Add(new NotPlayFriendData { userID = "bob" });

		menu.OnClickInvite();
		// Half a second lets the slide-in tween finish at the origin.
		Engine.Run(0.5f);

		csInvitePanel panel = menu.panel_popup.GetComponentInChildren<csInvitePanel>();
		Assert.Equal(Vector3.zero, panel.transform.localPosition);
		InviteItem[] rows = Rows<InviteItem>(panel.grid);
		Assert.Equal(new[] { "'ann'", "'bob'" }, rows.Select(r => r.label_usrID.text));
		Assert.Equal(new[] { "rom2", "rom4" }, rows.Select(r => r.sprite_board_bg.spriteName));
		// "'bob'" is 5 characters, so the send label sits at -100 + 20·5 + 10 = 10.
		Assert.Equal(-100f + 20f * 5 + 10f, rows[1].label_send.transform.localPosition.x);
		Assert.Equal(5f, rows[1].label_send.transform.localPosition.y);

		rows[1].OnClickInviteButton();

		// The click writes isInvite back to the shared friend entry for that row only.
		Assert.True(Data.NotPlayFriends[1].isInvite);
		Assert.False(Data.NotPlayFriends[0].isInvite);
		// An invited row's background moves one step up, here from rom4 to rom5; the send button
		// swaps its sprite and stops taking clicks.
		Assert.Equal("rom5", rows[1].sprite_board_bg.spriteName);
		Assert.Equal("button_inv1", rows[1].str_sendButton.spriteName);
		Assert.False(rows[1].str_sendButton.collider.enabled);
		Assert.Equal(0.5f, rows[1].label_usrID.alpha);
		Assert.Equal(1f, rows[0].label_usrID.alpha);

		panel.OnClickClose();
		Engine.Run(0.5f);

		// Unity's overloaded == reports a destroyed object as null, so this confirms the panel
		// destroyed itself after sliding out.
		Assert.True(panel == null);
		Assert.Equal(0, menu.panel_popup.transform.childCount);
	}

	[Fact]
	public void ReopenedInviteListKeepsSentInvites()
	{
		csMainMenu menu = Menu();
		InvitePrefabs();
		// Friend f2 starts already invited, so one row is dimmed before any click.
		for(int i = 0; i < 4; i++) Data.NotPlayFriends.Add(new NotPlayFriendData { userID = "f" + i, isInvite = i == 2 });

		menu.OnClickInvite();
		Engine.Run(0.5f);
		csInvitePanel panel = menu.panel_popup.GetComponentInChildren<csInvitePanel>();
		Rows<InviteItem>(panel.grid)[3].OnClickInviteButton();
		panel.OnClickClose();
		Engine.Run(0.5f);
		Assert.True(panel == null);

		menu.OnClickInvite();
		Engine.Frame();
		panel = menu.panel_popup.GetComponentInChildren<csInvitePanel>();
		InviteItem[] rows = Rows<InviteItem>(panel.grid);
		// Uninvited rows alternate rom2 and rom4; invited rows use rom3 and rom5 in the same
		// places.
		Assert.Equal(new[] { "rom2", "rom4", "rom3", "rom5" }, rows.Select(r => r.sprite_board_bg.spriteName));
		Assert.Equal(new[] { "button_plus5", "button_plus5", "button_plus4", "button_plus4" }, rows.Select(r => r.sprite_plusIcon.spriteName));
		Assert.Equal(new[] { true, true, false, false }, rows.Select(r => r.str_sendButton.collider.enabled));
		Assert.Equal(new[] { 1f, 1f, 0.5f, 0.5f }, rows.Select(r => r.photo_texture.alpha));
		Assert.Equal("'f3'", rows[3].label_usrID.text);
		// "'f3'" is 4 characters, so the send label sits at -100 + 20·4 + 10 = -10.
		Assert.Equal(-100f + 20f * 4 + 10f, rows[3].label_send.transform.localPosition.x);
		// Both f2 and the f3 invite sent before closing survive in the data that the reopened list
		// is built from.
		Assert.Equal(new[] { false, false, true, true }, Data.NotPlayFriends.Select(f => f.isInvite));
	}

	static void GiftPrefabs()
	{
		// Receiving a gift opens a popup, so the popup prefab must be registered too.
		PopupPrefab();
		Prefab("Prefabs/UI_MENU/menupanel/pfMsgPanel", () => ListPanel<csMsgPanel>("pfMsgPanel"));
		Prefab("Prefabs/UI_MENU/listItem/pfMsgItem", () => Wire(new GameObject("pfMsgItem").AddComponent<MsgItem>()).gameObject);
	}

	[Fact]
	public void ReceivingAGiftCreditsItAndRebuildsTheInbox()
	{
		csMainMenu menu = Menu();
		GiftPrefabs();
		Data.GiftData.Add(new GiftItemData { sendUser = "ann", itemIndex = 0, itemCount = 2 });
		Data.GiftData.Add(new GiftItemData { sendUser = "bob", itemIndex = 1, itemCount = 30 });
		Data.GiftData.Add(new GiftItemData { sendUser = "cy", itemIndex = 2, itemCount = 500 });
		// Starting gold is read first because the saved MyData may not start at zero.
		int gold = Data.myData.goldCount;

		menu.OnClickMsg();
		Engine.Run(0.5f);

		csMsgPanel panel = menu.panel_popup.GetComponentInChildren<csMsgPanel>();
		MsgItem[] rows = Rows<MsgItem>(panel.grid);
		Assert.Equal(new[] { "'ann'", "'bob'", "'cy'" }, rows.Select(r => r.label_usrID.text));
		// Expected icons by itemIndex: 0 gives ico_1, 1 gives ico_2 and 2 gives ico_0; the mail
		// icons follow a different order.
		Assert.Equal(new[] { "ico_1", "ico_2", "ico_0" }, rows.Select(r => r.sprite_recvIcon.spriteName));
		Assert.Equal(new[] { "button_mail1", "button_mail0", "button_mail2" }, rows.Select(r => r.sprite_mailIcon.spriteName));
		Assert.Equal("선물 30개가 도착했습니다.", rows[1].label_msg.text);

		rows[1].OnClickRecvButton();
		Engine.Frame();

		Assert.Equal("bob님이 보낸 골드바 30개를 받았습니다.", Data.Popup_currentStr);
		Assert.Equal(Data.Popup_currentStr, Popups().Single().board.GetComponent<csPopupBoard>().label_contents.text);
		Assert.Equal(gold + 30, Data.myData.goldCount);
		Assert.Equal((gold + 30).ToString("N0"), menu.label_gold.text);
		Assert.Equal(gold + 30, new UserData().BinaryDeserialize<MyData>().goldCount);
		// The received entry is removed from GiftData and the grid is rebuilt from what is left.
		Assert.Equal(new[] { "ann", "cy" }, Data.GiftData.Select(g => g.sendUser));
		rows = Rows<MsgItem>(panel.grid);
		Assert.Equal(new[] { "'ann'", "'cy'" }, rows.Select(r => r.label_usrID.text));
		// After the rebuild the remaining rows alternate backgrounds again from the top.
		Assert.Equal(new[] { "rom2", "rom4" }, rows.Select(r => r.sprite_board_bg.spriteName));

		// The other kinds, the last row first, until the inbox is empty.
		Popups().Single().onClickButtonOK();
		Engine.Run(0.5f);
		int eggs = Data.myData.wingEggCount, coins = Data.myData.coinCount;
		// rows[1] is now cy's 500, which goes to coins.
		rows[1].OnClickRecvButton();
		Engine.Frame();
		Assert.Equal(coins + 500, Data.myData.coinCount);
		Assert.Equal((coins + 500).ToString("N0"), menu.label_coin.text);
		Popups().Single().onClickButtonOK();
		Engine.Run(0.5f);
		Rows<MsgItem>(panel.grid).Single().OnClickRecvButton();
		Engine.Frame();
		Assert.Equal("ann님이 보낸 날개알 2개를 받았습니다.", Data.Popup_currentStr);
		Assert.Equal(eggs + 2, new UserData().BinaryDeserialize<MyData>().wingEggCount);
		// Receiving the last gift leaves the grid with no rows.
		Assert.Equal(0, panel.grid.transform.childCount);
		panel.OnClickClose();
		Engine.Run(0.5f);
		Assert.True(panel == null);
	}
}
