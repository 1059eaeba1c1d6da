using UnityEngine;

public class csGameManager : MonoBehaviour
{
	public enum GAMESTATE
	{
		READY = 0,
		PLAY,
		PAUSE,
		GAMEOVER,
		LOADING,
	}

	public enum MOVEDIR
	{
		LEFT = 0,
		RIGHT,
	}

	public static GAMESTATE gState = GAMESTATE.READY;

	public static ScriptData sd_item_off;
	public static ScriptData sd_mon_ppung;
	public static ScriptData sd_twinkle;

	// called by name through SendMessage (csGameOver, csGameOverDoor, csGameResult)
	public void releaseGameLayer() {}
	public void releaseAllGameLayer() {}
}
