/*
 * Runs the same close-then-result sequence as a two-part door. startClose releases the game layer,
 * resets the close count, plays the left and right door tweens forward and plays the door sound
 * after 0.4 seconds. It does not call endClose itself; the result appears only once endClose has
 * been called twice after that reset. startResult then waits 0.1 seconds and creates the result
 * and mission panels under this object. showMissionPanel, started later by the result panel,
 * slides the two panels apart.
 */
using UnityEngine;
using System.Collections;

public class csGameOverDoor : MonoBehaviour
{
    public UIPanel objLeft;
    public UISprite objRight;

    int m_iCloseCount = 0;

    GameObject gameResult;
    GameObject mission;
    

    public IEnumerator startClose()
    {
        yield return new WaitForEndOfFrame();

        GameObject gMgr = GameObject.FindGameObjectWithTag("GAME_MGR");
        gMgr.SendMessage("releaseGameLayer", SendMessageOptions.DontRequireReceiver);

        // Cleared before the doors play, so endClose calls from an earlier close don't count
        // toward this one.
        m_iCloseCount = 0;

        objLeft.transform.GetComponent<TweenPosition>().Play(true);
        objRight.transform.GetComponent<TweenPosition>().Play(true);

        yield return new WaitForSeconds(0.4f);

        Singleton<csCommonData>.Instance.playSound((int)eSOUND_LIST.SOUND_DOOR);
    }

    public void endClose()
    {
        m_iCloseCount++;

        // Fires only on exactly the second call; a third call does nothing, so the panels are
        // created once per close.
        if (m_iCloseCount == 2)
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

        // The result keeps this door to call back its showMissionPanel.
        gameResult.transform.GetComponent<csGameResult>().initPanel(this);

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
        // Both fields are set in startResult, so this must not run before it; the result moves up
        // to y 232 and the mission panel down to y -374 over half a second.
        Vector3 pos = gameResult.transform.localPosition;
        pos.y = 232;
        TweenPosition.Begin(gameResult, 0.5f, pos).method = UITweener.Method.EaseInOut;


        pos = mission.transform.localPosition;
        pos.y = -374;
        TweenPosition.Begin(mission, 0.5f, pos).method = UITweener.Method.EaseInOut;
    }
}
