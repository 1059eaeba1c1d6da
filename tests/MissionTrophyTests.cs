/*
 * Drives the daily mission and trophy screens through the headless host and checks what they show,
 * pay and save. Slot writes one mission slot straight into the shared csCommonData save. The
 * builders put up the scene objects and prefabs the UI code looks up, by child name or by field.
 * Each test therefore seeds data first, builds the UI, then calls the real click handlers and
 * advances Engine time so tweens and timers run. Saved state is read back through a fresh UserData
 * deserialize, which shows a step wrote to disk and not only to memory.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Daily missions (MissionPanel, csMissionPanel, missionCheck, prize and box popup); trophies (TrophyPanel, csTrophyPanel, TrophyItem).</summary>
public class MissionTrophyTests : HostTest
{
	/// <summary>
	/// Every helper and test reads this one shared instance, so Slot and Complete change exactly
	/// the data the panels read.
	/// </summary>
	static csCommonData Data { get { return Singleton<csCommonData>.Instance; } }

	/// <summary>
	/// Fills slot i of the day's missions: kind picks the text and rule, count is the target and
	/// done the progress so far. dailyTotalCount is always 3 here, so a dailyDone of 3 marks the
	/// slot finished for the day.
	/// </summary>
	static void Slot(int i, int kind, int count, int done, int dailyDone = 0)
	{
		MissionData md = Data.myData.missionData;
		md.missionKind[i] = kind;
		md.missionCount[i] = count;
		md.missionCompletCount[i] = done;
		md.dailyTotalCount[i] = 3;
		md.dailyCompleteCount[i] = dailyDone;
	}

	/// <summary>
	/// Transform.Find returns null for a path with no match, so a renamed child fails the test at
	/// this lookup rather than at a later assertion.
	/// </summary>
	static T Find<T>(Component root, string path) where T : Component { return root.transform.Find(path).GetComponent<T>(); }

	static string Text(Component root, string path) { return Find<UILabel>(root, path).text; }

	/// <summary>
	/// Reads activeSelf, the child's own flag, which stays true even while a parent is hidden.
	/// </summary>
	static bool On(Component root, string path) { return root.transform.Find(path).gameObject.activeSelf; }

	static bool Shown(Component c) { return c.gameObject.activeSelf; }

	/// <summary>
	/// Marks achievements done by index directly in the save data, without paying their rewards.
	/// </summary>
	static void Complete(params int[] indices)
	{
		foreach (int i in indices) Data.myData.achievementsData[i].isComplete = true;
	}

	// The menu scene's mission board, inactive until its button shows it; children found by name.
	static MissionPanel MissionBoard(csMainMenu menu)
	{
		// Built inactive under the menu's parent, so it stays hidden until the first
		// OnClickMission.
		var go = new GameObject("panel_mission");
		go.SetActive(false);
		go.transform.parent = menu.transform.parent;
		var panel = go.AddComponent<MissionPanel>();
		// Each of the three slots gets the same set of children, with the slot index placed as a
		// suffix, inside parentheses or as a prefix, and each name must match exactly.
		for (int i = 0; i < 3; i++)
		{
			Child<UILabel>(go, "Label_s" + i);
			var slider = Child<UISlider>(go, "Slider_s" + i);
			Child<UILabel>(slider.gameObject, "Label");
			Child<UISprite>(go, "Sprite (misson_m" + i + ")");
			Child<UISprite>(go, i + "_Sprite (rom2)");
			var button = Child<MissionButton>(go, "b_s" + i);
			Child<UIImageButton>(button.gameObject, "button");
			Child<UISprite>(button.gameObject, "Sprite (misson1_b2)");
			Child<UILabel>(button.gameObject, "Label_time");
		}
		// The menu reaches the board only through this field; the test's two OnClickMission calls
		// show and then hide it.
		menu.panel_mission = panel;
		return panel;
	}

	// The game over's mission panel, wired as the editor would, and the reward box popup it opens.
	static void MissionPrefabs()
	{
		// Registers the mission panel prefab first; the box prefab below is what a prize claim
		// creates beside the panel.
		MissionPanelPrefab();
		Prefab("Prefabs/gameOver/pfBoxOpen", () =>
		{
			var box = new GameObject("pfBoxOpen").AddComponent<csOpenBoxPopup>();
			box.panel_bg = Child<UIPanel>(box.gameObject, "bg");
			box.panel_popup = Child<UIPanel>(box.gameObject, "popup");
			var pop = box.panel_popup.gameObject;
			// Both tweens report to endOpen on the box: the background fades in from alpha 0 while
			// the popup grows from a tenth of its size.
			Tween<TweenAlpha>(box.panel_bg, box.gameObject, "endOpen").from = 0f;
			Tween<TweenScale>(box.panel_popup, box.gameObject, "endOpen").from = new Vector3(0.1f, 0.1f, 1f);
			box.panel_ready = Child<UIPanel>(pop, "ready");
			// The ready panel needs a collider, because OnClickOpen disables it to block a second
			// tap.
			box.panel_ready.gameObject.AddComponent<csGsScript2>();
			box.panel_ready.gameObject.AddComponent<BoxCollider>();
			box.sprite_ready0 = Child<UISprite>(box.panel_ready.gameObject, "ready0");
			box.sprite_ready1 = Child<UISprite>(box.panel_ready.gameObject, "ready1");
			box.panel_open = Child<UIPanel>(pop, "open");
			box.panel_open.gameObject.AddComponent<csGsScript2>();
			box.msg = Child<UILabel>(box.panel_open.gameObject, "msg").gameObject;
			// The ten open-frame sprites are the fields sprite_open1 to sprite_open10, set by
			// reflection; GetField returns null for a missing name, so a renamed field throws
			// here.
			for (int i = 1; i <= 10; i++)
				typeof(csOpenBoxPopup).GetField("sprite_open" + i).SetValue(box, Child<UISprite>(box.panel_open.gameObject, "open" + i));
			box.sprite_tab_msg = Child<UISprite>(pop, "tab_msg");
			box.button_close = Child<UIImageButton>(pop, "close");
			Child<UISprite>(box.button_close.gameObject, "label");
			return box.gameObject;
		});
	}

	static csMissionPanel OpenMissionPanel(GameObject root)
	{
		// Loads the prefab registered by MissionPrefabs, parents it under the game over root, and
		// initPanel fills the slots from the save, so missionCheck has to run before this.
		var mission = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/gameOver/pfMissionPanel"));
		mission.transform.parent = root.transform;
		var panel = mission.GetComponent<csMissionPanel>();
		panel.initPanel();
		return panel;
	}

	[Fact]
	public void Menu_mission_board_shows_each_slot_and_the_time_left_of_the_day()
	{
		var menu = Menu();
		var board = MissionBoard(menu);
		// Slot 0 is kind 4 with 1 of 3 games played, slot 1 is kind 0 with its 50 reached, and
		// slot 2 has all 3 of the day done.
		Slot(0, 4, 3, 1);
		Slot(1, 0, 50, 50);
		Slot(2, 6, 20, 0, 3);
		// The label shows only hours and minutes, so 5:30:30 reads 5시간 30분; the spare 30 seconds
		// keep that minute while the test runs.
		Data.myData.missionData.missionEndTime = DateTime.Now.AddHours(5).AddMinutes(30).AddSeconds(30);

		// One frame runs after the click before anything is read.
		menu.OnClickMission();
		Engine.Frame();

		Assert.Equal("게임 3번 하기", Text(board, "Label_s0"));
		Assert.Equal("1 / 3", Text(board, "Slider_s0/Label"));
		// 1 of 3 gives a slider value of 0.333…, compared to 4 decimal places.
		Assert.Equal(1f / 3f, Find<UISlider>(board, "Slider_s0").sliderValue, 4);
		// The completed-board sprite and the claim button stay hidden while progress falls short
		// of the target.
		Assert.False(On(board, "0_Sprite (rom2)"));
		Assert.Equal("misson1_b2", Find<UISprite>(board, "b_s0/Sprite (misson1_b2)").spriteName);
		Assert.Equal("5시간 30분", Text(board, "b_s0/Label_time"));
		Assert.False(On(board, "b_s0/button"));

		// Reached: the complete board and the claim button; kind 0 shows the fixed "0 / 1".
		Assert.Equal("한 번에 50층 오르기", Text(board, "Label_s1"));
		Assert.Equal("0 / 1", Text(board, "Slider_s1/Label"));
		Assert.True(On(board, "1_Sprite (rom2)"));
		Assert.True(On(board, "b_s1/button"));
		Assert.False(On(board, "b_s1/Sprite (misson1_b2)") || On(board, "b_s1/Label_time"));

		// All three of the day done: the finish text, moved down where the slider was.
		Assert.Equal(Data.StringValue["missionfinish"], Text(board, "Label_s2"));
		// With the slider hidden, the finish text drops to y = -20 into the slider's place.
		Assert.Equal(-20f, Find<UILabel>(board, "Label_s2").transform.localPosition.y);
		Assert.Equal("misson_m3", Find<UISprite>(board, "Sprite (misson_m2)").spriteName);
		Assert.Equal("misson1_b3", Find<UISprite>(board, "b_s2/Sprite (misson1_b2)").spriteName);
		Assert.False(On(board, "Slider_s2"));
		Assert.False(On(board, "Slider_s2/Label"));

		// The label follows the end time once a minute.
		Data.myData.missionData.missionEndTime = DateTime.Now.AddHours(2).AddMinutes(5).AddSeconds(30);
		// 59 seconds is not yet a minute, so the label still shows the old time; 2 more cross the
		// minute and it becomes 2시간 05분, with the minutes always in two digits.
		Engine.Run(59);
		Assert.Equal("5시간 30분", Text(board, "b_s0/Label_time"));
		Engine.Run(2);
		Assert.Equal("2시간 05분", Text(board, "b_s0/Label_time"));

		// A second click on the same button hides the board.
		menu.OnClickMission();
		Assert.False(board.gameObject.activeSelf);
	}

	[Fact]
	public void Game_over_mission_panel_counts_the_run_pays_a_prize_and_plays_the_box()
	{
		MissionPrefabs();
		var root = new GameObject("gameOver");
		// Slot 0 is a coin total at 450 of 500, slot 1 is kind 9 with a target of 100, and slot 2
		// is already finished for today.
		Slot(0, 8, 500, 450);
		Slot(1, 9, 100, 0);
		Slot(2, 4, 3, 0, 3);
		// The finished run collected 60 coins and reached a 20 combo; missionCheck reads both.
		PlayingData.getCoinCount = 60;
		PlayingData.maxComboCount = 20;
		int coins = Data.myData.coinCount;

		// A running total adds up to its target, a one-run goal not reached counts nothing, a slot done for the day is left alone.
		Data.missionCheck();
		Assert.Equal(new[] { 500, 0, 0 }, new UserData().BinaryDeserialize<MyData>().missionData.missionCompletCount);
		var panel = OpenMissionPanel(root);
		Engine.Frame();

		Assert.Equal("코인 500개 모으기", panel.label_mission[0].text);
		Assert.Equal("500 / 500", panel.label_progress[0].text);
		Assert.True(Shown(panel.sprite_completeBoard[0]) && Shown(panel.button[0].button));
		Assert.Equal("0 / 1", panel.label_progress[1].text);
		Assert.True(Shown(panel.button[1].label_timer));
		Assert.False(Shown(panel.button[1].button.transform.GetChild(0)));
		Assert.Equal(Data.StringValue["missionfinish"], panel.label_mission[2].text);
		Assert.False(Shown(panel.slider_progress[2]));
		// After 0.4 s the panel's open tween has brought it to full scale.
		Engine.Run(0.4f);
		Assert.Equal(Vector3.one, panel.transform.localScale);

		// Seeds Unity's random generator before the claim, so any random choice in it repeats on
		// every run.
		UnityEngine.Random.InitState(5);
		panel.onClickPrize0();
		MissionData md = Data.myData.missionData;
		// A claim pays 200 coins, counts one of the day's 3, resets progress to 0 and raises the
		// target to the silver grade of the same kind. The label is rebuilt from the kind's
		// missionStr text, with ??? replaced by the new target.
		Assert.Equal(coins + 200, Data.myData.coinCount);
		Assert.Equal(1, md.dailyCompleteCount[0]);
		Assert.Equal(0, md.missionCompletCount[0]);
		Assert.Equal(MissionData.ScoreGradeTable[md.missionKind[0], (int)MissionData.GRADE.SILVER], md.missionCount[0]);
		Assert.Equal(Data.StringValue["missionStr" + md.missionKind[0]].Replace("???", "" + md.missionCount[0]), panel.label_mission[0].text);
		// The claim is written to the save as well, with the new coin total and the slot's kind.
		MyData saved = new UserData().BinaryDeserialize<MyData>();
		Assert.Equal(coins + 200, saved.coinCount);
		Assert.Equal(md.missionKind[0], saved.missionData.missionKind[0]);

		// The box: a sibling of the panel in front, ready loop after the tweens, a tap opens it, close destroys it.
		var box = root.transform.GetChild(1).GetComponent<csOpenBoxPopup>();
		Assert.Equal(new Vector3(0f, 0f, -5f), box.transform.localPosition);
		Engine.Frame();
		Assert.True(box.gameObject.activeSelf);
		Assert.True(Shown(box.panel_ready));
		Assert.False(Shown(box.panel_open));
		Assert.False(Shown(box.button_close));
		var ready = box.panel_ready.GetComponent<csGsScript2>();
		// 0.4 s finishes the open tweens: the background alpha reaches 1, and the ready animation
		// is playing on a loop.
		Engine.Run(0.4f);
		Assert.Equal(1f, box.panel_bg.alpha);
		Assert.True(ready.isPlaying() && ready.m_bIsLoop);

		// Opening disables the ready collider at once; the switch from the ready panel to the open
		// panel comes on the next frame.
		box.OnClickOpen();
		Assert.False(box.panel_ready.collider.enabled);
		Engine.Frame();
		Assert.False(Shown(box.sprite_tab_msg));
		Assert.False(Shown(box.panel_ready));
		Assert.True(Shown(box.panel_open));
		// The close button appears between 0.5 and 1 s after opening, together with its label
		// child.
		Engine.Run(0.5f);
		Assert.False(Shown(box.button_close));
		Engine.Run(0.5f);
		Assert.True(Shown(box.button_close));
		Assert.True(Shown(box.button_close.transform.GetChild(0)));

		// Close destroys the box once its tween ends; Unity's overloaded == makes the destroyed
		// reference compare equal to null, while the mission panel stays.
		box.OnClickClose();
		Engine.Run(0.4f);
		Assert.True(box == null);
		Assert.True(panel != null);

		// Slot 1 pays nothing until a run reaches its goal; then silver, gold, and the day ends.
		panel.onClickPrize1();
		Assert.Equal(coins + 200, Data.myData.coinCount);
		PlayingData.maxComboCount = 100;
		// A run with a combo of 100 now reaches the one-run goal.
		Data.missionCheck();
		Assert.Equal(100, md.missionCompletCount[1]);
		// Each pass claims, checks the new target from ScoreGradeTable, then sets progress to that
		// target so the next claim can pay.
		foreach (var grade in new[] { MissionData.GRADE.SILVER, MissionData.GRADE.GOLD })
		{
			panel.onClickPrize1();
			Assert.Equal(MissionData.ScoreGradeTable[md.missionKind[1], (int)grade], md.missionCount[1]);
			md.missionCompletCount[1] = md.missionCount[1];
		}
		// The first of these two claims pays the gold prize and fills the day's 3; the second
		// finds the day done and pays nothing. The total is 200 from slot 0 plus 3 × 200 from slot
		// 1 = 800.
		panel.onClickPrize1();
		panel.onClickPrize1();
		Assert.Equal(3, md.dailyCompleteCount[1]);
		Assert.Equal(coins + 800, Data.myData.coinCount);
	}

	// ---- trophies ----

	static GameObject TrophyItem(string name)
	{
		// Builds a row with every widget field TrophyItem sets, each as a named child so its
		// visibility can be checked on its own.
		var item = new GameObject(name).AddComponent<TrophyItem>();
		var go = item.gameObject;
		item.label_title = Child<UILabel>(go, "title");
		item.label_contents = Child<UILabel>(go, "contents");
		item.label_rewardCount = Child<UILabel>(go, "rewardCount");
		item.sprite_board_bg = Child<UISprite>(go, "board_bg");
		item.sprite_levelIcon = Child<UISprite>(go, "levelIcon");
		item.sprite_reward_bg = Child<UISprite>(go, "reward_bg");
		item.sprite_rewardIcon = Child<UISprite>(go, "rewardIcon");
		item.sprite_rewardIcon.spriteName = "reward2";
		item.sprite_rewardIconScore = Child<UISprite>(go, "rewardIconScore");
		item.label_completeRewardCount = Child<UILabel>(go, "completeRewardCount");
		item.sprite_complete = Child<UISprite>(go, "complete");
		item.sprite_completeScore = Child<UISprite>(go, "completeScore");
		return go;
	}

	/// <summary>
	/// Reads the grid's rows in child order, so in these tests row i is the achievement at index i.
	/// </summary>
	static TrophyItem[] Rows(UIGrid grid)
	{
		return Enumerable.Range(0, grid.transform.childCount).Select(i => grid.transform.GetChild(i).GetComponent<TrophyItem>()).ToArray();
	}

	[Fact]
	public void Menu_trophy_list_builds_a_row_per_achievement_and_refreshes_when_shown()
	{
		var menu = Menu();
		// The list builds its rows from this prefab.
		Prefab("Prefabs/UI_MENU/listItem/pfTrophyItem2", () => TrophyItem("pfTrophyItem2"));
		var go = new GameObject("panel_trophy");
		go.SetActive(false);
		go.transform.parent = menu.transform.parent;
		menu.panel_trophy = go.AddComponent<TrophyPanel>();
		var list = Child<UIDraggablePanel>(go, "Panel_list");
		var grid = Child<UIGrid>(list.gameObject, "Grid");
		// Achievement 3 is done before the first show.
		Complete(3);

		// The first show creates one row per achievement in the grid and lays them out so no two
		// rows share a position.
		menu.OnClickTrophyList();
		var rows = Rows(grid);
		Assert.Equal(Data.AchievementsCount, rows.Length);
		Assert.Equal("게임을 100회 플레이", rows[3].label_contents.text);
		Assert.False(Shown(rows[3].sprite_reward_bg));
		Assert.NotEqual(rows[0].transform.localPosition, rows[1].transform.localPosition);
		Assert.True(Shown(rows[0].sprite_reward_bg));

		// The second click hides the list; after achievement 0 completes, the third shows it
		// again. The same row objects are refreshed in place rather than rebuilt.
		menu.OnClickTrophyList();
		Complete(0);
		menu.OnClickTrophyList();
		Assert.Equal(rows, Rows(grid));
		Assert.False(Shown(rows[0].sprite_reward_bg));
		Assert.True(Shown(rows[0].sprite_complete));
	}

	[Fact]
	public void Trophy_panel_shows_the_totals_and_rows_slides_in_and_closes()
	{
		var menu = Menu();
		Prefab("Prefabs/UI_MENU/listItem/pfTrophyItem", () => TrophyItem("pfTrophyItem"));
		Prefab("Prefabs/UI_MENU/menupanel/pfTrophyPanel", () =>
		{
			var panel = new GameObject("pfTrophyPanel").AddComponent<csTrophyPanel>();
			// Starts 800 up; the endMove tween slides it to the origin in 0.4 s on open.
			panel.transform.localPosition = new Vector3(0f, 800f, 0f);
			Tween<TweenPosition>(panel, panel.gameObject, "endMove").from = panel.transform.localPosition;
			panel.panel_list = Child<UIDraggablePanel>(panel.gameObject, "list");
			panel.grid = Child<UIGrid>(panel.panel_list.gameObject, "grid");
			panel.label_totalRate = Child<UILabel>(panel.gameObject, "totalRate");
			panel.label_totalCoin = Child<UILabel>(panel.gameObject, "totalCoin");
			panel.label_totalGold = Child<UILabel>(panel.gameObject, "totalGold");
			panel.label_scoreRate = Child<UILabel>(panel.gameObject, "scoreRate");
			return panel.gameObject;
		});
		// Five achievements are done, and the summary labels show the totals their rewards add up
		// to.
		Complete(0, 1, 2, 13, 16);

		menu.OnClickTrophy();
		// The trophy panel opens as a child of the menu's popup holder.
		var panel = menu.panel_popup.GetComponentInChildren<csTrophyPanel>();
		Assert.Equal("16%", panel.label_totalRate.text);
		Assert.Equal("400", panel.label_totalCoin.text);
		Assert.Equal("5", panel.label_totalGold.text);
		Assert.Equal("4%", panel.label_scoreRate.text);
		Assert.Equal(Data.AchievementsCount, Rows(panel.grid).Length);
		Engine.Run(0.4f);
		Assert.Equal(Vector3.zero, panel.transform.localPosition);

		// Close slides the panel out and destroys it once the tween ends.
		panel.OnClickClose();
		Engine.Run(0.4f);
		Assert.True(panel == null);
	}

	[Fact]
	public void Trophy_rows_show_their_reward_by_kind_and_the_complete_popup_names_it()
	{
		// The completion popup needs the shared popup prefab.
		PopupPrefab();
		var menu = Menu();
		Complete(0, 7);
		// These rows sit outside any grid and are filled by calling setItem(menu, index) directly.
		var rows = Enumerable.Range(0, Data.AchievementsCount).Select(i => TrophyItem("row" + i).GetComponent<TrophyItem>()).ToArray();
		for (int i = 0; i < rows.Length; i++) rows[i].setItem(menu, i);

		// Done: the pending reward widgets hidden; a score reward keeps its count and score mark.
		foreach (int i in new[] { 0, 7 })
		{
			Assert.False(Shown(rows[i].sprite_reward_bg) || Shown(rows[i].label_rewardCount) || Shown(rows[i].sprite_rewardIcon) || Shown(rows[i].sprite_rewardIconScore));
			Assert.True(Shown(rows[i].sprite_complete));
		}
		Assert.False(Shown(rows[0].label_completeRewardCount) || Shown(rows[0].sprite_completeScore));
		Assert.True(Shown(rows[7].label_completeRewardCount) && Shown(rows[7].sprite_completeScore));
		// Row 7's reward is score, so its count of 1 stays visible beside the score mark after
		// completion; row 0 shows neither once done.
		Assert.Equal("1", rows[7].label_completeRewardCount.text);

		// Pending: striped backgrounds, the icon by kind (1 gold bar, 2 coin), the count.
		Assert.Equal(new[] { "reward_bg0", "reward_bg1" }, new[] { rows[4].sprite_reward_bg.spriteName, rows[5].sprite_reward_bg.spriteName });
		Assert.Equal("reward0", rows[4].sprite_rewardIcon.spriteName);
		Assert.Equal("reward1", rows[6].sprite_rewardIcon.spriteName);
		Assert.Equal("reward2", rows[8].sprite_rewardIcon.spriteName);
		Assert.Equal("5", rows[6].label_rewardCount.text);
		Assert.False(Shown(rows[6].sprite_rewardIconScore) || Shown(rows[6].sprite_complete));

		// A row set again for a pending achievement shows its widgets again.
		rows[7].setItem(menu, 6);
		Assert.True(Shown(rows[7].sprite_reward_bg) && Shown(rows[7].label_rewardCount));

		// Reward names indexed by reward_kind: 0 wing egg, 1 gold bar, 2 coin, 3 score.
		var names = new[] { "날개알", "골드바", "코인", "점수" };
		// One row per reward kind: row 8 coin, 6 gold bar, 4 wing egg, 7 score. Each completion
		// adds a popup that names the title, the reward and its count.
		foreach (int i in new[] { 8, 6, 4, 7 })
		{
			rows[i].setItem(menu, i);
			rows[i].OnClickComplete();
			var info = Data.AchievementsData[i];
			Assert.Equal("[" + info.title + "] 업적 달성!\n보상으로 " + names[info.reward_kind] + " " + info.reward_count + "개를 받았습니다.",
				Popups().Last().board.GetComponent<csPopupBoard>().label_contents.text);
		}
		// Four completions give four popups.
		Assert.Equal(4, Popups().Length);
	}
}
