using UnityEngine;

/// <summary>
/// Game scene manager, on the object tagged GAME_MGR. Loads the effect animations the game scene
/// shares, starts the run's counters, and frees the game layers when the game is over.
/// </summary>
public class csGameManager : MonoBehaviour
{
	public enum GAMESTATE
	{
		PLAY = 0,
		PAUSE,
		GAMEOVER,
		LOADING,
	}

	public enum MOVEDIR
	{
		LEFT = 0,
		RIGHT,
	}

	// LOADING once a scene load has started, so the result and pause buttons load only once.
	public static GAMESTATE gState = GAMESTATE.PLAY;

	// Shared by every object that plays them: the fever trail, the monster burst and the twinkle of
	// the result popups (which open in this scene, under the game-over panel).
	public static ScriptData sd_item_off;
	public static ScriptData sd_mon_ppung;
	public static ScriptData sd_twinkle;

	// The game layers (play field, in-game UI) that the result panel is built on top of; the
	// game-over panel itself is not one of them.
	public GameObject[] gameLayer;

	void Awake()
	{
		gState = GAMESTATE.PLAY;

		// A new run: the counters start from zero and the player's place is the one on the rank list.
		PlayingData.floorCount = 0;
		PlayingData.getScore = 0;
		PlayingData.getCoinCount = 0;
		PlayingData.lastScore = 0;
		PlayingData.currentRanking = Singleton<csCommonData>.Instance.MyRanking;
		PlayingData.before_ranking = PlayingData.currentRanking;
		PlayingData.IsNewRecord = false;
		PlayingData.IsLaserAvoid = true;
		PlayingData.LaserAvoidCount = 0;
		PlayingData.killMonCount = 0;
		PlayingData.eggCount = 0;
		PlayingData.notHitCount = 0;
		PlayingData.comboCount = 0;
		PlayingData.comboFloorCount = 0;
		PlayingData.changeDirCount = 0;
		PlayingData.maxComboCount = 0;

		sd_item_off = new ScriptData();
		sd_item_off.loadScript("gs/effect/item_off");

		sd_mon_ppung = new ScriptData();
		sd_mon_ppung.loadScript("gs/effect/mon_ppung");

		sd_twinkle = new ScriptData();
		sd_twinkle.loadScript("gs/effect/twinkle");
	}

	/// <summary>
	/// The game is over (csGameOver, csGameOverDoor): play stops, so the pause no longer works; the
	/// layers stay on screen while the doors close.
	/// </summary>
	public void releaseGameLayer()
	{
		gState = GAMESTATE.GAMEOVER;
	}

	/// <summary>
	/// The result panel opens (csGameResult): every game layer under it is hidden.
	/// </summary>
	public void releaseAllGameLayer()
	{
		gState = GAMESTATE.GAMEOVER;

		for (int i = 0; i < gameLayer.Length; i++)
		{
			gameLayer[i].SetActiveRecursively(false);
		}
	}
}
