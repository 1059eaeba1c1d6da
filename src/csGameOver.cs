/*
 * Runs the game-over close sequence and then brings up the result and mission panels. startClose
 * releases the game layer through the GAME_MGR object, waits 0.4 seconds, plays the door sound and
 * calls endClose twice itself, so the second call reaches a count of two and starts startResult.
 * startResult builds both panels as children of this object. The result panel is handed this
 * component so that it can later start showMissionPanel by name, which slides the two panels
 * apart.
 */
using UnityEngine;
using System.Collections;

public class csGameOver : MonoBehaviour
{
	public UISprite _black;

	int m_iCloseCount = 0;

    GameObject gameResult;
	GameObject mission;
	
	
	public IEnumerator startClose()
	{
		yield return new WaitForEndOfFrame();
		
		GameObject gMgr = GameObject.FindGameObjectWithTag("GAME_MGR");
		gMgr.SendMessage("releaseGameLayer", SendMessageOptions.DontRequireReceiver);

        // Reset before the two endClose calls below, so a repeated close counts from zero again.
        m_iCloseCount = 0;

        yield return new WaitForSeconds(0.4f);
        Singleton<csCommonData>.Instance.playSound((int)eSOUND_LIST.SOUND_DOOR);

        endClose();
        endClose();
	}
	
	public void endClose()
	{
        m_iCloseCount++;
		
        // Fires only on exactly the second call; further calls do nothing, so the panels are built
        // once per close.
        if ( m_iCloseCount == 2 )
        {
			StartCoroutine(startResult());
        }
	}
	
	IEnumerator startResult()
	{
		yield return new WaitForSeconds(0.1f);
		
		gameResult = (GameObject)Instantiate(Resources.Load("Prefabs/gameOver/pfGameResult"));
		gameResult.transform.parent = this.transform;
		gameResult.transform.localPosition = new Vector3(0, -270, -4);
		gameResult.transform.localScale = new Vector3(0.1f, 0.1f, 1);

		gameResult.transform.GetComponent<csGameResult>().initPanel(this.transform.GetComponent<csGameOver>());

        Singleton<csCommonData>.Instance.missionCheck();
        
		mission = (GameObject)Instantiate(Resources.Load("Prefabs/gameOver/pfMissionPanel"));
		mission.transform.parent = this.transform;
		mission.transform.localPosition = new Vector3(0, -270, -2);
		mission.transform.localScale = new Vector3(0.1f, 0.1f, 1);
		
		mission.transform.GetComponent<csMissionPanel>().initPanel();
	}
	

	public IEnumerator showMissionPanel()
	{
		yield return new WaitForEndOfFrame();
		// Both panels are set in startResult, so this must not run before it.
		Vector3 pos = gameResult.transform.localPosition;
		pos.y = 232;
		TweenPosition.Begin(gameResult, 0.5f, pos).method = UITweener.Method.EaseInOut;


		pos = mission.transform.localPosition;
		pos.y = -374;
		TweenPosition.Begin(mission, 0.5f, pos).method = UITweener.Method.EaseInOut;
	}
}
