using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host's part for the tests: a fresh engine and save folder for each test.</summary>
public abstract class HostTest : IDisposable
{
	protected HostTest()
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Application.persistentDataPath);
	}

	/// <summary>Registers a prefab under its Resources path: an object named after the path's last part with the given components.</summary>
	protected static GameObject Prefab(string path, params Type[] components)
	{
		return Engine.RegisterPrefab(path, () =>
		{
			var g = new GameObject(path.Split('/').Last());
			foreach (var type in components) g.AddComponent(type);
			return g;
		});
	}

	/// <summary>Registers a prefab under its Resources path, built by build.</summary>
	protected static GameObject Prefab(string path, Func<GameObject> build)
	{
		return Engine.RegisterPrefab(path, build);
	}

	/// <summary>A new child object of parent named name, with a T on it.</summary>
	protected static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Scenes.Child<T>(parent, name);
	}

	/// <summary>The editor's wiring: each unset public widget, panel, button or slider field of c gets a child named after the field (under parent, else under c).</summary>
	protected static T Wire<T>(T c, Component parent = null) where T : Component
	{
		foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.GetValue(c) == null && (typeof(UIWidget).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(UIPanel)
				|| f.FieldType == typeof(UIImageButton) || f.FieldType == typeof(UISlider)))
			{
				var go = new GameObject(f.Name);
				go.transform.parent = (parent ?? c).transform;
				f.SetValue(c, go.AddComponent(f.FieldType));
			}
		return c;
	}

	/// <summary>A tween as the editor leaves it on a prefab or scene object: waiting for Play, then sending call to receiver.</summary>
	protected static T Tween<T>(Component on, GameObject receiver, string call) where T : UITweener
	{
		var t = on.gameObject.AddComponent<T>();
		t.enabled = false;
		t.duration = 0.3f;
		t.eventReceiver = receiver;
		t.callWhenFinished = call;
		return t;
	}

	/// <summary>Runs run under the device locale name (de-DE writes decimals with a comma and dates day first), then restores it.</summary>
	protected static void InCulture(string name, Action run)
	{
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo(name);
		try { run(); } finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	protected static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

	/// <summary>The player's data as saved.</summary>
	protected static MyData Saved() { return new UserData().BinaryDeserialize<MyData>(); }

	/// <summary>The example's scenes and prefabs registered, and its menu scene loaded and started.</summary>
	protected static csMainMenu Menu()
	{
		Scenes.Register();
		Application.LoadLevel("menuScene");
		Engine.Frame();
		Engine.Frame();
		return (csMainMenu)UnityEngine.Object.FindObjectOfType(typeof(csMainMenu));
	}

	/// <summary>Registers Prefabs/popup/pfPopup: csPopup and its csGsScript2, the icons, the dimming sprite and the csPopupBoard with its three buttons and text.</summary>
	protected static void PopupPrefab()
	{
		Prefab("Prefabs/popup/pfPopup", () =>
		{
			var popup = new GameObject("pfPopup").AddComponent<csPopup>();
			popup.gameObject.AddComponent<csGsScript2>();
			popup.sprite_icon0 = Child<UISprite>(popup.gameObject, "icon0");
			popup.sprite_icon1 = Child<UISprite>(popup.gameObject, "icon1");
			popup.sprite_off = Child<UISprite>(popup.gameObject, "off");
			var board = Child<csPopupBoard>(popup.gameObject, "board");
			popup.board = board.gameObject;
			board.buttonYes = Child<UIImageButton>(board.gameObject, "buttonYes");
			board.buttonNo = Child<UIImageButton>(board.gameObject, "buttonNo");
			board.buttonOk = Child<UIImageButton>(board.gameObject, "buttonOk");
			board.label_contents = Child<UILabel>(board.gameObject, "label_contents");
			return popup.gameObject;
		});
	}

	/// <summary>Registers Prefabs/gameOver/pfMissionPanel: csMissionPanel scaling in, with its three slots and their buttons.</summary>
	protected static void MissionPanelPrefab()
	{
		Prefab("Prefabs/gameOver/pfMissionPanel", () =>
		{
			var panel = new GameObject("pfMissionPanel").AddComponent<csMissionPanel>();
			Tween<TweenScale>(panel, null, null).from = new Vector3(0.1f, 0.1f, 1f);
			for (int i = 0; i < 3; i++)
			{
				panel.label_mission[i] = Child<UILabel>(panel.gameObject, "label_mission" + i);
				panel.slider_progress[i] = Child<UISlider>(panel.gameObject, "slider" + i);
				panel.label_progress[i] = Child<UILabel>(panel.slider_progress[i].gameObject, "label");
				panel.sprite_medal[i] = Child<UISprite>(panel.gameObject, "medal" + i);
				panel.sprite_completeBoard[i] = Child<UISprite>(panel.gameObject, "completeBoard" + i);
				var button = panel.button[i] = Child<csMissionButton>(panel.gameObject, "button" + i);
				button.button = Child<UIImageButton>(button.gameObject, "button");
				Child<UISprite>(button.button.gameObject, "icon");
				button.sprite_board = Child<UISprite>(button.gameObject, "board");
				button.label_timer = Child<UILabel>(button.gameObject, "timer");
			}
			return panel.gameObject;
		});
	}

	protected static readonly string[] tabs = { "1. pfInappPanelGold", "2. pfInappPanelCoin", "3. pfInappPanelWing" };

	/// <summary>Registers pfInappPanel: the shop tagged POPUP_INAPP, sliding up with a TweenPosition that reports endMove,
	/// a title played by csShopTitleScript and three tab panels of purchase buttons Button_1..Button_5.</summary>
	protected static void ShopPrefab()
	{
		Prefab("Prefabs/UI_MENU/menupanel/pfInappPanel", () =>
		{
			var shop = new GameObject("pfInappPanel").AddComponent<csInappPanel>();
			shop.gameObject.tag = "POPUP_INAPP";
			shop.transform.localPosition = new Vector3(0, -800, 0);
			Tween<TweenPosition>(shop, shop.gameObject, "endMove").from = new Vector3(0, -800, 0);
			var title = Child<csShopTitleScript>(shop.gameObject, "title");
			title.gameObject.AddComponent<csGsScript2>();
			title.sprite0 = Child<UISprite>(title.gameObject, "title0");
			title.sprite1 = Child<UISprite>(title.gameObject, "title1");
			title.sprite2 = Child<UISprite>(title.gameObject, "title2");
			foreach (var tab in tabs)
			{
				var panel = new GameObject(tab);
				panel.transform.parent = shop.transform;
				for (int i = 1; i <= 5; i++) Child<UIImageButton>(panel, "Button_" + i);
			}
			return shop.gameObject;
		});
	}

	protected static csInappPanel Shop() { return Find<csInappPanel>(); }

	protected static GameObject Tab(int index) { return Shop().transform.Find(tabs[index]).gameObject; }

	/// <summary>The popups under the POPUP_PANEL panel.</summary>
	protected static csPopup[] Popups()
	{
		return Enumerable.Range(0, GameObject.FindGameObjectWithTag("POPUP_PANEL").transform.childCount)
			.Select(i => GameObject.FindGameObjectWithTag("POPUP_PANEL").transform.GetChild(i).GetComponent<csPopup>())
			.Where(p => p != null).ToArray();
	}

	public void Dispose()
	{
		Engine.Reset();
		Directory.Delete(Application.persistentDataPath, true);
	}
}
