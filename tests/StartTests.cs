/*
 * Tests for the example's start-up path: the intro movie, the blinking title and its tap, and the
 * loading screen that brings in the main menu. Scenes.Register installs the scene builders,
 * Application.LoadLevel starts a scene, and Engine.Frame or Engine.Run advance time while
 * Engine.LoadedScenes records the order of loads. Two tests build a door-style loading screen
 * whose halves tween shut, wait for loading and tween open. The last test seeds saved player data
 * and checks that the menu shows it, saves changes and starts the game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The example's start, from the intro movie through the loading screen to the main menu.</summary>
public class StartTests : HostTest
{
	[Fact]
	public void Intro_movie_plays_then_the_title_loads()
	{
		Scenes.Register();
		Application.LoadLevel(Scenes.First);
		Engine.Frame();
		// The movie only plays on the second frame.
		Assert.Empty(iPhoneUtils.played);
		Engine.Frame();

		Assert.Equal(new[] { "pro.mp4" }, iPhoneUtils.played);
		Assert.Equal(new[] { "intro", "opening" }, Engine.LoadedScenes);
		// After the title loads, no MoviePlay is left.
		Assert.Null(Find<MoviePlay>());
	}

	[Fact]
	public void Title_blinks_every_fifth_of_a_second_and_a_tap_loads_the_menu_with_an_interstitial()
	{
		Scenes.Register();
		Application.LoadLevel("opening");
		Engine.Frame();
		var prompt = Find<csOpeningMgr>()._tabToScreen.gameObject;
		var shown = Enumerable.Range(0, 12).Select(i => { Engine.Frame(0.1f); return prompt.activeSelf; }).ToArray();
		// Sampled every 0.1 s, the prompt is on for two samples and off for two, so it toggles
		// every 0.2 s.
		Assert.Equal(new[] { true, true, false, false, true, true, false, false, true, true, false, false }, shown);
		// The ad object does not exist until the tap.
		Assert.Null(GameObject.Find("GoogleAdmob"));

		Engine.Tap();
		Engine.Frame();
		Assert.Equal("loadingScene", Engine.LoadedScenes.Last());
		Assert.NotNull(GameObject.Find("GoogleAdmob").GetComponent<GoogleAdmob>().interstitial);
	}

	[Fact]
	public void Loading_screen_counts_up_while_the_menu_loads_then_removes_itself()
	{
		Scenes.Register();
		Application.LoadLevel("opening");
		Engine.Frame();
		int ends = 0;
		System.Action counted = () => ends++;
		// loadingEnd is static, so the handler is removed in the finally block so it cannot count
		// ends in later tests.
		Loading.loadingEnd += counted;
		try
		{
			Find<csOpeningMgr>().OnclickLoginBotton();
			Engine.Frame();
			var loading = Find<Loading>();
			var root = loading.uiRoot;
			// Progress reads 0 before any loading frame has run.
			Assert.Equal(0f, csLoadingMgr.getProgress());

			var percents = new System.Collections.Generic.List<int>();
			// The cap of 60 frames stops the loop if the loading screen never removes itself.
			for (int i = 0; i < 60 && loading != null; i++)
			{
				Engine.Frame();
				if (loading != null) percents.Add(int.Parse(loading.label_percent.text));
			}
			// Both the Loading component and its UI root must be destroyed; Unity's == treats
			// destroyed objects as null.
			Assert.True(loading == null && root == null);
			Assert.Equal(1, ends);
			// Percentages never go down from frame to frame.
			Assert.Equal(percents.OrderBy(p => p), percents);
			Assert.Equal(100, percents.Last());
			Assert.Equal(new[] { "opening", "loadingScene", "menuScene" }, Engine.LoadedScenes);
			Assert.NotNull(Find<csMainMenu>());
			// The loading manager and the ad object are kept across the change; the title is not.
			Assert.NotNull(Find<csLoadingMgr>());
			Assert.NotNull(Find<GoogleAdmob>());
			Assert.Null(Find<csOpeningMgr>());
		}
		finally { Loading.loadingEnd -= counted; }
	}

	/// <summary>The door-style loading screen: two halves tween shut, report endClose, and tween open again.</summary>
	static csLoading DoorLoadingScene()
	{
		// The root carries csDontRemove so it lives through the scene change, yet the test expects
		// csLoading to destroy it at the end.
		var root = new GameObject("UI Root (loading)");
		root.AddComponent<csDontRemove>();
		var loading = Child<csLoading>(root, "Loading");
		loading.uiRoot = root;
		loading.objLeft = Child<UIPanel>(loading.gameObject, "left");
		loading.objRight = Child<UISprite>(loading.gameObject, "right");
		foreach (var half in new Component[] { loading.objLeft, loading.objRight })
		{
			var tween = Tween<TweenPosition>(half, loading.gameObject, "endClose");
			// Sets both the tween's start and the half's current position, so each half begins
			// open at -1333 or 1376.
			tween.from = half.transform.localPosition = new Vector3(half == loading.objLeft ? -1333 : 1376, 0, 0);
			tween.to = new Vector3(half == loading.objLeft ? -633 : 672, 0, 0);
		}
		loading.slider_progress = Child<UISlider>(loading.gameObject, "slider");
		loading.label_percent = Child<UILabel>(loading.gameObject, "label_percent");
		return loading;
	}

	[Fact]
	public void Door_loading_screen_closes_loads_and_opens_again()
	{
		Scenes.Register();
		Engine.RegisterScene("loadingScene", () => DoorLoadingScene());
		// An unrelated csDontRemove object that must still exist after the screen removes itself.
		var kept = new GameObject("kept").AddComponent<csDontRemove>();
		Application.LoadLevel("opening");
		Engine.Frame();

		csLoadingMgr.startLoading("menuScene");
		Engine.Frame();
		var loading = Find<csLoading>();
		var left = loading.objLeft.transform;
		Engine.Run(0.2f);
		// Closing: the halves move in and the scene waits until both have reported.
		Assert.InRange(left.localPosition.x, -1300, -700);
		Assert.Equal(new[] { "opening", "loadingScene" }, Engine.LoadedScenes);
		// Loading has not begun: no menu scene is loaded and progress is 0 while the doors are
		// still closing.
		Assert.Equal(0f, csLoadingMgr.getProgress());
		Engine.Run(0.2f);
		// After 0.4 s the left half rests at its closed x of -633.
		Assert.Equal(-633, left.localPosition.x);

		float last = 0;
		for (int i = 0; i < 20 && loading.slider_progress.sliderValue < 1; i++)
		{
			Engine.Frame();
			Assert.True(loading.slider_progress.sliderValue >= last);
			last = loading.slider_progress.sliderValue;
		}
		Assert.Equal("menuScene", Engine.LoadedScenes.Last());
		Assert.Equal("100", loading.label_percent.text);
		var root = loading.uiRoot;
		Engine.Run(0.5f);
		// Once loading ends, the halves tween back out to their open positions.
		Assert.Equal(-1333, left.localPosition.x);
		Assert.True(loading == null && root == null);
		Assert.True(kept != null);
	}

	[Fact]
	public void Door_loading_screen_snaps_shut_on_endLoad_and_opens_on_startOpen()
	{
		Engine.RegisterScene("menuScene", () => { });
		Engine.Build(() => DoorLoadingScene());
		var loading = Find<csLoading>();
		Engine.Frame();
		// endLoad forces both halves to their closed ends and fills the bar to 100 without waiting
		// for the tweens.
		loading.endLoad();
		Assert.Equal(new Vector3(-633, 0, 0), loading.objLeft.transform.localPosition);
		Assert.Equal(new Vector3(672, 0, 0), loading.objRight.transform.localPosition);
		Assert.Equal(1f, loading.slider_progress.sliderValue);
		Assert.Equal("100", loading.label_percent.text);

		loading.startOpen();
		Engine.Run(0.5f);
		Assert.Equal(new Vector3(-1333, 0, 0), loading.objLeft.transform.localPosition);
		Assert.Equal(new Vector3(1376, 0, 0), loading.objRight.transform.localPosition);
		// After opening, the screen destroys itself.
		Assert.True(loading == null);
	}

	[Fact]
	public void Main_menu_shows_the_saved_player_changes_counts_pet_and_music_and_starts_the_game()
	{
		MyData saved = new MyData();
		saved.goldCount = 1234;
		saved.coinCount = 56;
		saved.wingEggCount = 7;
		saved.selectedHero = 2;
		saved.hatNum = 7; saved.bodyNum = 8; saved.mantoNum = 9; saved.legNum = 10;
		saved.selectedPet = 4;
		// Saved before Menu() so that the menu starts from these values.
		new UserData().BinarySerialize<MyData>(saved);

		var menu = Menu();
		var data = Singleton<csCommonData>.Instance;
		Assert.Equal(new[] { "1,234", "56", "7" }, new[] { menu.label_gold.text, menu.label_coin.text, menu.label_wingEgg.text });
		Assert.Equal(data.StringValue["hName2"], menu.label_heroName.text);
		var run = menu.menuHero.hero_run.transform;
		// The preview's parts in child order: hat 7, hero 2 three times, then body 8, leg 10 and
		// manto 9.
		Assert.Equal("hero_7 hero_2 hero_2 hero_2 hero_8 hero_10 hero_9",
			string.Join(" ", Enumerable.Range(0, run.childCount).Select(i => run.GetChild(i).GetComponent<tk2dSprite>().Collection.name)));
		Assert.Equal(data.PetString["pName4"], menu.menuPet.label_name.text);
		Assert.True(menu.audio.isPlaying);

		menu.changeSelectedPet(5);
		Engine.Frame();
		Assert.Equal(data.PetString["pName5"], menu.menuPet.label_name.text);
		Assert.Equal(1, menu.menuPet.transform.childCount - 1);

		menu.BGMOnOff(false);
		Assert.False(menu.audio.isPlaying);

		menu.updateGold(-234);
		menu.updateCoin(1000);
		menu.updateWingEgg(-2);
		// 1234 - 234 = 1000, 56 + 1000 = 1056 and 7 - 2 = 5, each shown with thousands separators.
		Assert.Equal(new[] { "1,000", "1,056", "5" }, new[] { menu.label_gold.text, menu.label_coin.text, menu.label_wingEgg.text });
		MyData read = new UserData().BinaryDeserialize<MyData>();
		// The changes are also written to saved data.
		Assert.Equal(new[] { 1000, 1056, 5 }, new[] { read.goldCount, read.coinCount, read.wingEggCount });

		Engine.RegisterScene("gameScene", () => { });
		menu.OnClickStart();
		Engine.Run(2f);
		// Starting the game goes through the loading scene before gameScene.
		Assert.Equal(new[] { "menuScene", "loadingScene", "gameScene" }, Engine.LoadedScenes);
	}
}
