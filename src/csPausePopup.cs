/*
 * Pause popup buttons: continue sends OnClickPause to the UI_GAME object, and quit resets the time
 * scale and loads the menu scene. Both hide the half banner.
 */
using UnityEngine;

public class csPausePopup : MonoBehaviour {
	public void OnClickContinue()
	{
		GameObject pauseUI = GameObject.FindGameObjectWithTag("UI_GAME");
		
		pauseUI.SendMessage("OnClickPause", SendMessageOptions.DontRequireReceiver);
		
		Singleton<GoogleAdmob>.Instance.HideHalfBanner();
	}
	
	public void OnClickQuit()
	{
		// Once loading has started this check fails, so repeated quit taps start only one load.
		if(csGameManager.gState != csGameManager.GAMESTATE.LOADING)
		{
			Debug.Log("OnClickQuit");
			Time.timeScale = 1.0f;
			csLoadingMgr.startLoading("menuScene");
			csGameManager.gState = csGameManager.GAMESTATE.LOADING;
			
			Singleton<GoogleAdmob>.Instance.HideHalfBanner();
			Singleton<GoogleAdmob>.Instance.InterstitialLoad();
		}
	}
}
