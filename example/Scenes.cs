// The host's part of the title-to-menu path: the scenes and prefabs the Unity editor would hold,
// built as GameObject trees with the fields the editor wires. Not the game's code.
using System;
using UnityEngine;

public static class Scenes
{
	/// <summary>The first scene of the build: the intro movie.</summary>
	public const string First = "intro";

	/// <summary>Registers the scenes intro, opening, loadingScene and menuScene and the prefabs they load.</summary>
	public static void Register()
	{
		Engine.RegisterScene(First, () => new GameObject("MoviePlay").AddComponent<MoviePlay>());
		Engine.RegisterScene("opening", Opening);
		Engine.RegisterScene("loadingScene", LoadingScreen);
		Engine.RegisterScene("menuScene", Menu);

		Engine.RegisterPrefab("Prefabs/pfScriptSprite", () =>
		{
			var go = new GameObject("pfScriptSprite");
			go.AddComponent<tk2dSprite>();
			go.AddComponent<csScriptSprite>();
			return go;
		});
		Engine.RegisterPrefab("Prefabs/pfScriptEx", () => new GameObject("pfScriptEx").AddComponent<csGsScriptExData>().gameObject);
	}

	static void Opening()
	{
		new GameObject("LoadingMgr").AddComponent<csLoadingMgr>();
		var root = new GameObject("UI Root");
		var opening = Child<csOpeningMgr>(root, "OpeningMgr");
		opening._tabToScreen = Child<UISprite>(root, "tabToScreen");
	}

	static void LoadingScreen()
	{
		// The loading screen outlives the change to the scene it loads.
		var root = new GameObject("UI Root (loading)");
		root.AddComponent<csDontRemove>();
		var loading = Child<Loading>(root, "Loading");
		loading.uiRoot = root;
		loading.label_percent = Child<UILabel>(loading.gameObject, "label_percent");
		loading.loadingSprite = Child<UISprite>(loading.gameObject, "loadingSprite");
		loading.loadingSprite.gameObject.AddComponent<UISpriteAnimation>();
	}

	static void Menu()
	{
		var root = new GameObject("UI Root (menu)");
		var menu = Child<csMainMenu>(root, "MainMenu");
		menu.gameObject.tag = "MAIN_MENU";
		menu.gameObject.AddComponent<AudioSource>();
		menu.label_gold = Child<UILabel>(menu.gameObject, "label_gold");
		menu.label_coin = Child<UILabel>(menu.gameObject, "label_coin");
		menu.label_wingEgg = Child<UILabel>(menu.gameObject, "label_wingEgg");
		menu.label_heroName = Child<UILabel>(menu.gameObject, "label_heroName");
		menu.obj_bg = Child<UISprite>(root, "bg").gameObject;

		menu.menuHero = Child<csMenuHero>(root, "menuHero");
		menu.menuHero.hero_run = Child<csGsScript>(menu.menuHero.gameObject, "hero_run");
		menu.menuPet = Child<csMenuPet>(root, "menuPet");
		menu.menuPet.label_name = Child<UILabel>(menu.menuPet.gameObject, "label_name");

		menu.panel_popup = Child<UIPanel>(root, "panel_popup");
		menu.panel_popup.gameObject.tag = "POPUP_PANEL";
		Child<BoxCollider>(root, "mask_scroll").gameObject.tag = "UI_MASK_SCROLL";
	}

	/// <summary>A new child object of parent named name, with a T on it.</summary>
	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}
}
