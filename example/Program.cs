// The start: plays the host's part from the intro movie to the main menu and prints what the
// player would see at each step.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// Saved data is pointed at a temporary folder, which is created before the first scene
		// loads.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-example");
		Directory.CreateDirectory(Application.persistentDataPath);
		Scenes.Register();
		// Scene loads run inside Engine.Frame, so the loop below pumps frames until "opening"
		// appears in LoadedScenes.
		Application.LoadLevel(Scenes.First);
		while (!Engine.LoadedScenes.Contains("opening")) Engine.Frame();
		Console.WriteLine("movie played: " + string.Join(", ", iPhoneUtils.played));

		var opening = (csOpeningMgr)UnityEngine.Object.FindObjectOfType(typeof(csOpeningMgr));
		// Each Run(0.2f) is Math.Ceiling(0.2 × 30 − 0.001) = 6 frames, so the prompt is checked
		// after 6, 12, 18 and 24 frames.
		for (int i = 0; i < 4; i++)
		{
			Engine.Run(0.2f);
			Console.WriteLine("title: tap prompt " + (opening._tabToScreen.gameObject.activeSelf ? "shown" : "hidden"));
		}

		// Tap only sets a pending flag; the next Frame turns it into a button press that lasts
		// that one frame.
		Engine.Tap();
		Engine.Frame();
		var loading = (Loading)UnityEngine.Object.FindObjectOfType(typeof(Loading));
		// A destroyed Object compares equal to null, so the loop ends once the Loading component
		// is destroyed; the inner check skips printing on the frame that destroys it.
		while (loading != null)
		{
			Engine.Frame();
			if (loading != null) Console.WriteLine("loading " + loading.label_percent.text + "%");
		}
		Engine.Frame();

		var menu = (csMainMenu)UnityEngine.Object.FindObjectOfType(typeof(csMainMenu));
		Console.WriteLine("scenes: " + string.Join(", ", Engine.LoadedScenes));
		Console.WriteLine("menu: gold " + menu.label_gold.text + ", coin " + menu.label_coin.text + ", wing eggs " + menu.label_wingEgg.text);
		Console.WriteLine("hero: " + menu.label_heroName.text + " (" + menu.menuHero.hero_run.transform.childCount + " parts), pet: " + menu.menuPet.label_name.text);
		Console.WriteLine("menu music " + (menu.audio.isPlaying ? "playing" : "stopped"));
		Engine.Quit();
	}
}
