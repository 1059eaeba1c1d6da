/*
 * Shows and hides an info panel by driving a csGsScript2 component through a state machine that is
 * checked once per frame. initPanel takes over the given board, registers it and two sprites, and
 * loads "gs_ui/hInfo". It must run before changeInfo. Each changeInfo plays the animation in
 * reverse, sends event_function to event_receiver at frame 0, then plays it forward again.
 * closeInfo reverses the animation and destroys the object at frame 0.
 */
using UnityEngine;
using System.Collections;

public class csInfoPanel : MonoBehaviour
{
    csGsScript2 script;
    public UISprite sprite_0;
    public UISprite sprite_1;

    public UIPanel panel_board;
    /// <summary>
    /// 0 and 1 play forward and wait; 2 and 3 reverse and then notify; 4 and 5 reverse and then
    /// destroy.
    /// </summary>
    private int m_iState;

    public GameObject event_receiver;
    public string event_function;

    public bool isStart;
    

    private bool m_bIsPlayOnSound;
    

    public void initPanel(UIPanel board,GameObject receiver,string function)
    {
        isStart=false;
        m_bIsPlayOnSound=false;
        panel_board = board;

        event_receiver = receiver;
        event_function = function;

        board.transform.parent = transform;
        script = transform.GetComponent<csGsScript2>();
        script.addObj(sprite_0.gameObject);
        script.addObj(sprite_1.gameObject);
        script.addObj(panel_board.gameObject);

        script.loadScript("gs_ui/hInfo");
        script.setSpeed(48);
    }

    public void changeInfo()
    {
        // Every call restarts the reverse-then-notify cycle, even while the coroutine is already
        // running.
        m_iState = 2;
        if (isStart==false)
        {
            script.setShow(true);
            // StartCoroutine runs checkState up to its first yield at once, so isStart is already
            // true when this returns and a second call does not start a second loop.
            StartCoroutine(checkState());
        }
    }

    private IEnumerator checkState()
    {
        isStart = true;
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (m_iState == 0)
            {
                script.startAni(false);
                m_iState = 1;
            }
            else if (m_iState == 1)
            {
                
                // The flag stops the sound from replaying while the animation stays on frame 12
                // for several frames. If frame 12 is skipped, no sound plays.
                if(script.frame==12 && m_bIsPlayOnSound==false)
                {
                    Singleton<csCommonData>.Instance.playSound(3);
                    m_bIsPlayOnSound = true;
                }
            }
            else if (m_iState == 2)
            {
                script.startReverse(false);
                m_iState = 3;
            }
            else if (m_iState == 3)
            {
                if (script.frame == 0)
                {
                    // DontRequireReceiver means no error is raised if the receiver has no such
                    // method.
                    event_receiver.SendMessage(event_function, SendMessageOptions.DontRequireReceiver);
                    m_bIsPlayOnSound = false;
                    m_iState = 0;
                }
            }
            else if (m_iState == 4)
            {
                script.startReverse(false);
                m_iState = 5;
            }
            else if (m_iState == 5)
            {
                if (script.frame == 0)
                {
                    // break ends the loop; Destroy itself finishes at the end of the frame.
                    Destroy(gameObject);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Has an effect only after changeInfo has started the coroutine.
    /// </summary>
    public void closeInfo()
    {
        m_iState = 4;
    }
}
