/*
 * Flies a pooled fever item icon from a start point to a target, leaving a trail of effects, then
 * shrinks it and hands it back. OnEnable resets both tweens each time the pooled object is reused.
 * startMove sets the sprite, starts a 0.6-second move and starts the trail coroutine. The move's
 * finish calls endMove, which stops the trail and scales from 1 to 0.6 over 0.4 seconds. That
 * finish calls endScale, which tells the UI manager and returns the object to the pool.
 */
using UnityEngine;
using System.Collections;

public class csMoveFever2 : MonoBehaviour
{
	TweenPosition tp;
    TweenScale ts;
    csUIMgr uiMgr;
	int feverKind;
	public UISprite sprite_ferver;

    bool m_bIsStop = false;
    int count = 0;


    void Awake()
    {
		tp = GetComponent<TweenPosition>();
        ts = GetComponent<TweenScale>();
	}

    void Start()
    {
        count = 0;		
	}
	
	void OnEnable()
	{        
        InitMoveFever();
	}

    public void InitMoveFever()
    {
        InitTweenPosition();
        InitTweenScale();
    }

    void InitTweenPosition()
    {
        tp.eventReceiver = null;
		tp.callWhenFinished = null;
		tp.from = Vector3.zero;
		tp.to = Vector3.zero;
		tp.duration = 1.0f;
		tp.enabled = false;
		tp.Reset();
    }


    void InitTweenScale()
    {
        ts.duration = 1.0f;
        ts.from = new Vector3(1, 1, 1);
        ts.to = new Vector3(0.6f, 0.6f, 1);
        ts.enabled = false;
        ts.callWhenFinished = null;
        ts.eventReceiver = null;
        ts.Reset();
    }

    IEnumerator frameCheck()
    {
        // Spawns at most 10 trail effects, one every 0.05 seconds, so about half a second; endMove
        // ends it sooner by setting m_bIsStop.
        while (m_bIsStop == false && count < 10)
        {
            yield return new WaitForSeconds(0.05f);

            count++;
            csGsScriptExData2 itemOff = Singleton<PoolManager>.Instance.scriptEx2Pool.NewItem().GetComponent<csGsScriptExData2>();
            itemOff.transform.parent = this.transform.parent;
            itemOff.gameObject.layer = this.gameObject.layer;
            itemOff.init(csGameManager.sd_item_off);
            itemOff.transform.localScale = new Vector3(1, 1, 1);
            // Each effect goes under the same parent as this icon, at its current position, so the
            // trail follows the tween.
            itemOff.transform.localPosition = this.transform.localPosition;
            itemOff.startAni(false, true);    
        }
    }


    public void startMove(csUIMgr mgr, int kind, Vector3 startPos, Vector3 targetPos)
    {
        uiMgr = mgr;
        feverKind = kind;
        sprite_ferver.spriteName = "item" + feverKind;


		transform.localScale = new Vector3(1,1,1);
		transform.localPosition = startPos;

		tp.from = startPos;
		tp.to = targetPos;
		tp.eventReceiver = gameObject;
        tp.callWhenFinished = "endMove";
        tp.duration = 0.6f;
		tp.Play(true);

        // Both reset here, so a reused icon gets a fresh trail of up to 10 effects.
        m_bIsStop = false;
        count = 0;
        StartCoroutine("frameCheck");
    }


    public void endMove()
    {
        m_bIsStop = true;

        ts.duration = 0.4f;
        ts.eventReceiver = gameObject;
        ts.callWhenFinished = "endScale";
        ts.Play(true);


	}

    public void endScale()
    {

        uiMgr.activeFeverAlphabet(feverKind);
		Singleton<PoolManager>.Instance.moveFever2Pool.RemoveItem(gameObject);
		// Reparented under the pool manager so it no longer sits in the UI.
		gameObject.transform.parent = Singleton<PoolManager>.Instance.transform;
    }


}
