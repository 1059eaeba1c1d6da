/*
 * Plays the end of a run through the game-over panel and its door variant, the result board with
 * its new-record, trophy and rank-up popups, and the pause popup. It checks labels, the saved
 * data, scene loads and the order of sounds. GameScene reaches the game scene through the menu's
 * start button, then seeds the rank list and the run's floor, score and coins. Each test opens a
 * panel with its startClose coroutine and advances engine time in steps, so the asserts follow the
 * timed order of door sound, result opening, count-up and popups. Button presses made while a
 * count or popup is still running are expected to be ignored.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Game over, results and pause. The game scene's main loop is not in the code: the host builds
/// GAME_MGR, UI_GAME and the game-over prefabs and sets the run's figures in PlayingData as the loop would.
/// </summary>
public class GameOverTests : HostTest
{
	static csCommonData Data { get { return Singleton<csCommonData>.Instance; } }

	/// <summary>
	/// Registers factories for the five game-over prefabs. The opening code instantiates them by
	/// these paths, so they must exist before any panel opens.
	/// </summary>
	static void Prefabs()
	{
		Prefab("Prefabs/gameOver/pfGameResult", () =>
		{
			var r = Wire(new GameObject("pfGameResult").AddComponent<csGameResult>());
			r.gameObject.tag = "GAME_RESULT";
			// The result's AudioSource carries the count-up clip, whose name "count" the tests
			// look for in the played sounds.
			r.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "count" };
			// The result grows from 0.1 and reports endScale to itself when the tween finishes;
			// the tests later read its scale as one.
			Tween<TweenScale>(r, r.gameObject, "endScale").from = new Vector3(0.1f, 0.1f, 1);
			return r.gameObject;
		});
		MissionPanelPrefab();
		Prefab("Prefabs/gameOver/pfNewRecord", () =>
		{
			var n = Wire(new GameObject("pfNewRecord").AddComponent<csNewRecord>());
			// The new-record panel animates through its own csGsScript2.
			n.gameObject.AddComponent<csGsScript2>();
			return n.gameObject;
		});
		Prefab("Prefabs/gameOver/pfCompletTrophy", () =>
		{
			var t = Wire(new GameObject("pfCompletTrophy").AddComponent<csTrophyPopup>());
			PopupParts(t.gameObject, t.panel_bg, t.panel_popup, t.panel_trophy);
			return t.gameObject;
		});
		Prefab("Prefabs/gameOver/pfRankUp", () =>
		{
			var r = Wire(new GameObject("pfRankUp").AddComponent<csRankUpPopup>());
			PopupParts(r.gameObject, r.panel_bg, r.panel_popup, r.panel_trophy);
			// The rank-up board also animates with a csGsScript2, in addition to the trophy that
			// PopupParts gives it.
			r.panel_popup.gameObject.AddComponent<csGsScript2>();
			return r.gameObject;
		});
	}

	/// <summary>The trophy and rank-up popups: the dimming fades in, the board grows and reports endOpen to the popup, the trophy animates.</summary>
	static void PopupParts(GameObject popup, UIPanel bg, UIPanel board, UIPanel trophy)
	{
		// The dimming starts transparent; the trophy test reads its alpha as 1 once the popup is
		// open.
		Tween<TweenAlpha>(bg, null, null).from = 0;
		Tween<TweenScale>(board, popup, "endOpen").from = new Vector3(0.1f, 0.1f, 1);
		trophy.gameObject.AddComponent<csGsScript2>();
	}

	/// <summary>
	/// The game scene, from the menu's start button, with the player at myRanking of a rank list with these scores
	/// (the player's own entry holds the best score), then the run's figures as the loop leaves them. Scene loads
	/// and sounds are counted from the game scene on.
	/// </summary>
	static csUIMgr GameScene(int myRanking, int[] rankScores, int floor, int score, int coins)
	{
		var menu = Menu();
		Prefabs();
		Data.myData.userName = "me";
		// The player's best score is their own entry in the list, so a run beats it only by
		// scoring above rankScores[myRanking].
		Data.myData.bestScore = rankScores[myRanking];
		// Entries are named p0, p1 and so on; the rank-up popup shows these names for the player
		// who was passed.
		Data.RankList = rankScores.Select((s, i) => new RankData { userName = "p" + i, score = s }).ToList();
		Data.MyRanking = myRanking;
		csUIMgr ui = null;
		// The registered builder runs when the menu loads gameScene. It creates the tagged manager
		// with the field and UI layers and the UI manager with a hidden pause popup.
		Engine.RegisterScene("gameScene", () =>
		{
			var mgr = new GameObject("GameMgr").AddComponent<csGameManager>();
			mgr.gameObject.tag = "GAME_MGR";
			mgr.gameLayer = new[] { new GameObject("layer_field"), new GameObject("layer_ui") };
			ui = new GameObject("UIMgr").AddComponent<csUIMgr>();
			ui.gameObject.tag = "UI_GAME";
			ui.label_coin = Child<UILabel>(ui.gameObject, "label_coin");
			ui.pausePopup = Child<csPausePopup>(ui.gameObject, "pausePopup").gameObject;
			ui.pausePopup.SetActive(false);
		});
		menu.OnClickStart();
		// Waits up to 300 frames for the builder to run, then one more frame so the new scene has
		// been updated once before the records are cleared.
		for (int i = 0; i < 300 && ui == null; i++) Engine.Frame();
		Engine.Frame();
		Engine.LoadedScenes.Clear();
		AudioSource.played.Clear();
		// The run's figures go in only after the scene is built, so nothing the scene does on
		// loading can overwrite them.
		PlayingData.floorCount = floor;
		PlayingData.getScore = score;
		PlayingData.getCoinCount = coins;
		return ui;
	}

	static csGameOver GameOver()
	{
		var over = new GameObject("GameOver").AddComponent<csGameOver>();
		over._black = Child<UISprite>(over.gameObject, "black");
		return over;
	}

	/// <summary>
	/// Clip names in play order; Last() is the most recent sound.
	/// </summary>
	static string[] Sounds() { return AudioSource.played.Select(c => c.name).ToArray(); }

	/// <summary>The result opened by a game-over panel, its open tween played.</summary>
	static csGameResult OpenResult()
	{
		var over = GameOver();
		over.StartCoroutine(over.startClose());
		Engine.Run(1f);
		return Find<csGameResult>();
	}

	static int Count(string scene) { return Engine.LoadedScenes.Count(s => s == scene); }

	/// <summary>
	/// Runs frames until the menu exists or 300 frames have passed. A test that needs the menu
	/// asserts on it afterwards.
	/// </summary>
	static void RunToMenu() { for (int i = 0; i < 300 && Find<csMainMenu>() == null; i++) Engine.Frame(); }

	[Fact]
	public void Game_over_opens_the_result_and_mission_panel_counts_up_and_main_loads_the_menu_once()
	{
		// The player is ranked 1 with a best of 2000 and scores 1000, so the run is not a new
		// record and the ranking stays the same.
		GameScene(1, new[] { 5000, 2000, 900 }, 120, 1000, 35);
		var md = Data.myData.missionData;
		// A play-count mission with a target of 3 and none done yet; this game over makes it 1 /
		// 3.
		md.missionKind[0] = (int)MissionData.KIND.PLAY_COUNT;
		md.missionCount[0] = 3;
		md.missionCompletCount[0] = 0;
		int coins = Data.myData.coinCount;
		var layer = GameObject.Find("layer_field");
		// READY is set here so the test can see that the clicks made during the count leave it
		// unchanged.
		csMainMenu.gState = csMainMenu.GAMESTATE.READY;

		var over = GameOver();
		over.StartCoroutine(over.startClose());
		// One frame after the close starts, the manager is already in GAMEOVER while the field
		// layer is still shown.
		Engine.Frame();
		Assert.Equal(csGameManager.GAMESTATE.GAMEOVER, csGameManager.gState);
		Assert.True(layer.activeSelf);
		Engine.Run(0.4f);
		Assert.Equal("door", Sounds().Last());
		Engine.Run(0.2f);

		var result = Find<csGameResult>();
		var mission = Find<csMissionPanel>();
		Assert.Same(over.transform, result.transform.parent);
		Assert.Same(over.transform, mission.transform.parent);
		// The field layer is hidden once the result opens.
		Assert.False(layer.activeSelf);
		// The labels carry the run's figures with thousands separators, and the best stays at
		// 2,000. The total starts at 0 and counts up later.
		Assert.Equal("점수 1,000 층 120층 코인 35 최고 점수 2,000",
			string.Join(" ", result.label_score_txt.text, result.label_score_value.text, result.label_floor_txt.text, result.label_floor_value.text,
				result.label_coin_txt.text, result.label_coin_value.text, result.label_best_txt.text, result.label_best_value.text));
		Assert.Equal("도구 보너스 0% 트로피 보너스 0%", result.label_bonus.text);
		Assert.Equal("0", result.label_total_score.text);
		Assert.False(result.sprite_newRecord.gameObject.activeSelf);
		Assert.Equal("1 / 3", mission.label_progress[0].text);
		// Coins are added and the floor is saved as soon as the result opens, before the count
		// finishes.
		Assert.Equal(coins + 35, Saved().coinCount);
		Assert.Equal(120, Saved().totalFloorCount[0]);

		Assert.Equal("result", Sounds().Last());
		Engine.Run(0.4f);
		Assert.Equal("count", Sounds().Last());
		Assert.Equal(Vector3.one, result.transform.localScale);
		Assert.True(result.audioSource.isPlaying);
		Engine.Frame();
		// One frame into the count the total is between 0 and the final 1,000.
		Assert.NotEqual("0", result.label_total_score.text);
		Assert.NotEqual("1,000", result.label_total_score.text);
		// Main and ready pressed during the count are ignored: no loading scene starts and gState
		// stays READY.
		result.onClickMain();
		result.onClickReady();
		Engine.Frame();
		Assert.Equal(0, Count("loadingScene"));

		Engine.Run(4f);
		Assert.Equal("1,000", result.label_total_score.text);
		Assert.False(result.audioSource.isPlaying);
		Assert.Equal(csMainMenu.GAMESTATE.READY, csMainMenu.gState);
		Assert.Null(Find<csRankUpPopup>());
		// After the count, with no popup to wait for, the result slides up to y 232 and the
		// mission panel to y -374.
		Assert.Equal(232f, result.transform.localPosition.y, 3);
		Assert.Equal(-374f, mission.transform.localPosition.y, 3);

		// The first of these clicks wins. Main sets MAIN and starts loading, and the later clicks
		// are ignored, so each scene loads only once.
		result.onClickMain();
		result.onClickMain();
		result.onClickReady();
		Assert.Equal(csMainMenu.GAMESTATE.MAIN, csMainMenu.gState);
		Assert.Equal(csGameManager.GAMESTATE.LOADING, csGameManager.gState);
		RunToMenu();
		Assert.NotNull(Find<csMainMenu>());
		Assert.Equal(1, Count("loadingScene"));
		Assert.Equal(1, Count("menuScene"));
	}

	[Fact]
	public void Game_over_doors_close_then_open_one_result_and_mission_panel()
	{
		// Player at rank 0 scoring 500: there is no better entry left to pass.
		GameScene(0, new[] { 3000, 100 }, 40, 500, 8);
		csGameOverDoor door = null;
		Engine.Build(() =>
		{
			door = new GameObject("GameOverDoor").AddComponent<csGameOverDoor>();
			door.objLeft = Child<UIPanel>(door.gameObject, "left");
			door.objRight = Child<UISprite>(door.gameObject, "right");
			// Each door half ends 160 units out on its side, and each tween reports endClose to
			// the door.
			Tween<TweenPosition>(door.objLeft, door.gameObject, "endClose").to = new Vector3(-160, 0, 0);
			Tween<TweenPosition>(door.objRight, door.gameObject, "endClose").to = new Vector3(160, 0, 0);
		});

		door.StartCoroutine(door.startClose());
		Engine.Frame();
		Assert.Equal(csGameManager.GAMESTATE.GAMEOVER, csGameManager.gState);
		Engine.Run(0.4f);
		Assert.Equal(new Vector3(-160, 0, 0), door.objLeft.transform.localPosition);
		Assert.Equal(new Vector3(160, 0, 0), door.objRight.transform.localPosition);
		Assert.Contains("door", Sounds());
		Engine.Run(0.2f);

		// Both panels open as children of the door; each appears exactly once.
		var panels = Enumerable.Range(0, door.transform.childCount).Select(i => door.transform.GetChild(i)).ToList();
		var result = panels.Select(t => t.GetComponent<csGameResult>()).Single(r => r != null);
		Assert.Single(panels, t => t.GetComponent<csMissionPanel>() != null);
		Assert.Equal("500", result.label_score_value.text);
		// The result opens at y -270, one z step in front. After the count it moves to 232 like
		// the plain game-over result.
		Assert.Equal(new Vector3(0, -270, -4), result.transform.localPosition);
		Engine.Run(4.5f);
		Assert.Equal("500", result.label_total_score.text);
		Assert.Equal(40, Saved().totalFloorCount[0]);
		Assert.Equal(232f, result.transform.localPosition.y, 3);
		Assert.Equal(-374f, panels.Single(t => t.GetComponent<csMissionPanel>() != null).localPosition.y, 3);
	}

	[Fact]
	public void A_new_record_with_the_trophy_bonus_climbs_the_ranking_is_saved_at_once_and_its_popup_hands_on_to_the_rank_up_then_ready()
	{
		// Score 3200 at rank 3 of 5000, 3000, 2500 and 2000.
		GameScene(3, new[] { 5000, 3000, 2500, 2000 }, 47, 3200, 23);
		// Three achievements, found by title, are marked complete to earn the trophy bonus.
		foreach (var title in new[] { "중독", "그림자", "콤보 신" })
			Data.myData.achievementsData[Array.FindIndex(Data.AchievementsData, a => a.title == title)].isComplete = true;

		var result = OpenResult();
		Assert.Equal("도구 보너스 0% 트로피 보너스 5%", result.label_bonus.text);
		// A 5% trophy bonus: 3200 × 1.05 = 3360. That passes 3000, 2500 and 2000 but not 5000, so
		// currentRanking is 1, and it beats the old best of 2000.
		Assert.Equal(3360, PlayingData.lastScore);
		Assert.Equal(1, PlayingData.currentRanking);
		Assert.True(PlayingData.IsNewRecord);
		Assert.True(result.sprite_newRecord.gameObject.activeSelf);
		Assert.Equal("3,360", result.label_best_value.text);
		Assert.Equal(3360, Saved().bestScore);
		// The list keeps its order; only the player's own entry, index 3, takes the new score.
		Assert.Equal(new[] { 5000, 3000, 2500, 3360 }, Data.RankList.Select(r => r.score));

		// The count ends and the new-record panel shows its mask and plays new_record. The rank-up
		// popup waits for the record, and ready is still ignored.
		Engine.Run(3.4f);
		Assert.Equal("3,360", result.label_total_score.text);
		var record = Find<csNewRecord>();
		Assert.True(record.sprite_mask.gameObject.activeSelf);
		Assert.Equal("new_record", Sounds().Last());
		Assert.Null(Find<csRankUpPopup>());
		result.onClickReady();
		Engine.Frame();
		Assert.Equal(0, Count("loadingScene"));

		// After the record the rank-up popup fills both boards, animates and holds the flow until it closes.
		Engine.Run(3f);
		Assert.Null(Find<csNewRecord>());
		var rankUp = Find<csRankUpPopup>();
		// The popup numbers places from 1: the player at place 2 with 3,360, and p1 pushed down to
		// place 3 with 3,000.
		Assert.Equal("2 me 3,360 ranking_bg1", string.Join(" ", rankUp.label_ranking_up.text, rankUp.label_userNick_up.text,
			rankUp.label_score_up.text, rankUp.sprite_rankBg_up.spriteName));
		Assert.Equal("3 p1 3,000", string.Join(" ", rankUp.label_ranking_down.text, rankUp.label_userNick_down.text, rankUp.label_score_down.text));
		Assert.Equal(new Vector3(70, 70, 1), rankUp.label_ranking_up.transform.localScale);
		Assert.True(rankUp.panel_popup.gameObject.activeSelf);
		Assert.NotNull(rankUp.panel_trophy.GetComponentInChildren<csGsScriptExData>());
		result.onClickReady();
		Engine.Frame();
		Assert.Equal(0, Count("loadingScene"));
		// While the popup is open the result stays at its opening height of -270.
		Assert.Equal(-270f, result.transform.localPosition.y, 3);

		// Closing the popup destroys it within 0.5 s; the result and mission panel move up 0.6 s
		// later, and ready is accepted from then on.
		rankUp.OnClickOk();
		Engine.Run(0.5f);
		Assert.Null(Find<csRankUpPopup>());
		Engine.Run(0.6f);
		Assert.Equal(232f, result.transform.localPosition.y, 3);
		Assert.Equal(-374f, Find<csMissionPanel>().transform.localPosition.y, 3);
		result.onClickReady();
		Assert.Equal(csMainMenu.GAMESTATE.READY, csMainMenu.gState);
		RunToMenu();
		Assert.Equal(1, Count("menuScene"));
	}

	[Fact]
	public void Trophy_popup_opens_over_the_result_twinkles_and_its_close_hands_on_the_flow()
	{
		GameScene(0, new[] { 9000, 100 }, 10, 300, 1);
		var result = OpenResult();
		// Opens the trophy popup directly over the result while the count is still running.
		result.checkTrophy();
		Engine.Run(0.2f);
		var trophy = Find<csTrophyPopup>();
		Assert.Same(result.transform, trophy.transform.parent);
		Assert.True(trophy.gameObject.activeSelf);
		Assert.Equal("trophy_popup", Sounds().Last());
		Engine.Run(0.3f);
		Assert.Equal(1f, trophy.panel_bg.alpha);
		Assert.True(trophy.panel_trophy.gameObject.activeSelf);
		Assert.NotNull(trophy.panel_trophy.GetComponentInChildren<csGsScriptExData>());

		// Main is ignored while the popup is open.
		result.onClickMain();
		Engine.Frame();
		Assert.Equal(0, Count("loadingScene"));
		trophy.OnClickOk();
		Engine.Run(0.5f);
		Assert.Null(Find<csTrophyPopup>());
		// The count was not finished yet when the popup closed.
		Assert.NotEqual("300", result.label_total_score.text);
		// OK while it still opens closes it too.
		result.checkTrophy();
		Engine.Run(0.2f);
		Find<csTrophyPopup>().OnClickOk();
		Engine.Run(0.5f);
		Assert.Null(Find<csTrophyPopup>());
		result.onClickMain();
		Engine.Frame();
		Assert.Equal(1, Count("loadingScene"));
	}

	/// <summary>
	/// Scores tie the three 1000 entries: ties count as passed, so the ranking becomes 1. The score
	/// only equals the best of 1000, so there is no new record, and both the list and the best stay
	/// as they were.
	/// </summary>
	[Fact]
	public void Without_a_record_the_best_and_rank_list_stay_ties_are_climbed_coins_add_and_the_hero_keeps_his_best_floor()
	{
		GameScene(3, new[] { 3000, 1000, 1000, 1000 }, 150, 1000, 12);
		// The floor total is kept per hero. The current hero's 200 stays because 150 is lower, and
		// coins go from 50 to 62.
		Data.myData.heroNum = 2;
		Data.myData.totalFloorCount[2] = 200;
		Data.myData.coinCount = 50;

		var result = OpenResult();
		Assert.Equal(1, PlayingData.currentRanking);
		Assert.False(PlayingData.IsNewRecord);
		Assert.False(result.sprite_newRecord.gameObject.activeSelf);
		Assert.Equal(new[] { 3000, 1000, 1000, 1000 }, Data.RankList.Select(r => r.score));
		var saved = Saved();
		Assert.Equal(1000, saved.bestScore);
		Assert.Equal(62, saved.coinCount);
		Assert.Equal(new[] { 0, 0, 200, 0 }, saved.totalFloorCount);
	}

	[Fact]
	public void A_run_of_no_score_still_ends_its_count_and_reaches_the_buttons()
	{
		// With a zero score the count ends within half a second of the opening, and the buttons
		// work.
		GameScene(0, new[] { 500 }, 0, 0, 0);
		var result = OpenResult();
		Engine.Run(0.5f);
		Assert.False(result.audioSource.isPlaying);
		result.onClickMain();
		Assert.Equal(csGameManager.GAMESTATE.LOADING, csGameManager.gState);
	}

	[Fact]
	public void Pause_continue_resumes_through_the_ui_and_quit_restores_the_clock_and_loads_the_menu_once()
	{
		var ui = GameScene(0, new[] { 500 }, 3, 20, 0);
		var pause = ui.pausePopup.GetComponent<csPausePopup>();
		// A non-default time scale shows that continue restores the scale in use before the pause,
		// not 1.
		Time.timeScale = 0.5f;
		ui.OnClickPause();
		Assert.Equal(csGameManager.GAMESTATE.PAUSE, csGameManager.gState);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(ui.pausePopup.activeSelf);

		pause.OnClickContinue();
		Assert.Equal(csGameManager.GAMESTATE.PLAY, csGameManager.gState);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.False(ui.pausePopup.activeSelf);

		ui.OnClickPause();
		// Quit always sets the scale to 1 and starts loading. The second quit is ignored, so each
		// scene loads once.
		pause.OnClickQuit();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(csGameManager.GAMESTATE.LOADING, csGameManager.gState);
		pause.OnClickQuit();
		RunToMenu();
		Assert.NotNull(Find<csMainMenu>());
		Assert.Equal(1, Count("loadingScene"));
		Assert.Equal(1, Count("menuScene"));
	}
}
