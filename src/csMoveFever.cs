/*
 * Flies a fever item icon from a start point to a target with a position tween and leaves a trail
 * of effect copies on the way. It then scales the icon and hands the item kind back to the UI
 * manager. startMove sets up the tween and the trail coroutine. The tween's finish callback
 * endMove stops the trail and starts a scale tween, whose callback endScale notifies csUIMgr and
 * destroys the icon.
 */
using UnityEngine;
using System.Collections;

public class csMoveFever : MonoBehaviour {

    private TweenPosition tp;
    private TweenScale ts;

    private csUIMgr uiMgr;
    private int feverKind;

    public UISprite sprite_ferver;

    private bool m_bIsStop;
    private int count;

    private void Start()
    {
        count = 0;
    }

    /// <summary>
    /// Frames the check.
    /// </summary>
    /// <returns>
    /// The check.
    /// </returns>
    private IEnumerator frameCheck()
    {
        // Spawns at most ten trail effects, one every 0.05 s, which takes about 0.5 s. The cap can
        // therefore end the loop before the 0.6 s move finishes and endMove sets the stop flag.
        while (m_bIsStop == false && count < 10)
        {
            yield return new WaitForSeconds(0.05f);
            count++;
            GameObject pfOff = (GameObject)Instantiate(Resources.Load("Prefabs/pfScriptEx"));
            csGsScriptExData itemOff = pfOff.transform.GetComponent<csGsScriptExData>();
            // Each copy goes under the icon's parent on the same layer, at the icon's current
            // position, so the copies stay behind as the icon moves on.
            itemOff.transform.parent = transform.parent;
            itemOff.gameObject.layer = gameObject.layer;
            itemOff.init(csGameManager.sd_item_off);
            itemOff.transform.localScale = new Vector3(1, 1, 1);
            itemOff.transform.localPosition = transform.localPosition;

            itemOff.startAni(false, true);
        }
    }

    /// <summary>
    /// Starts the move.
    /// </summary>
    /// <param name='mgr'>
    /// Mgr.
    /// </param>
    /// <param name='kind'>
    /// Kind.
    /// </param>
    /// <param name='startPos'>
    /// Start position.
    /// </param>
    /// <param name='targetPos'>
    /// Target position.
    /// </param>
    public void startMove(csUIMgr mgr,int kind,Vector3 startPos,Vector3 targetPos)
    {
        uiMgr = mgr;

        feverKind = kind;

        sprite_ferver.spriteName = "item" + feverKind;
        transform.localScale = new Vector3(1, 1, 1);

        transform.localPosition = startPos;

        tp = transform.GetComponent<TweenPosition>();
        tp.from = startPos;
        tp.to = targetPos;
        // The tween calls endMove by name on this object when it finishes.
        tp.eventReceiver = gameObject;
        tp.callWhenFinished = "endMove";
        tp.duration = 0.6f;

        tp.Play(true);

        m_bIsStop = false;

        StartCoroutine(frameCheck());
    }

    /// <summary>
    /// Ends the move.
    /// </summary>
    public void endMove()
    {
        m_bIsStop = true;

        ts = transform.GetComponent<TweenScale>();
        ts.duration = 0.4f;
        ts.eventReceiver = gameObject;
        ts.callWhenFinished = "endScale";
        ts.Play(true);
    }

    /// <summary>
    /// Ends the scale.
    /// </summary>
    public void endScale()
    {
        Debug.Log("endScale");

        uiMgr.activeFeverAlphabet(feverKind);

        Destroy(gameObject);
    }

}
