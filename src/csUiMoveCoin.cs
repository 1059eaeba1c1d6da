/*
 * Moves a spinning coin icon to a fixed point on screen and then adds it to the UI manager's coin
 * count. initMoveCoin starts a one-second move and scale, and the move's finish calls endMove.
 */
using UnityEngine;

public class csUiMoveCoin : MonoBehaviour
{   
	/// <summary>
	/// Frames climb 0 to 4 and back to 1 over nine steps.
	/// </summary>
	int[] getFrame = {0,1,2,3,4,4,3,2,1};
	
	float dest_x = -34.0f;
	float dest_y = 624.0f;
	float frame = 0;

	
    float offX;
    float offY;
	TweenPosition tp;
    TweenScale ts;

    public UISprite sprite_coin;
	int coinKind;
    int m_iFrame=0;
	
	
	csUIMgr uiMgr;


	
	void Update ()
	{
        m_iFrame = (m_iFrame + 1) % 9;

		Vector3 scale = sprite_coin.transform.localScale;
		// The sprite is mirrored from step 5 and unmirrored at step 0, so frames 4, 3, 2 and 1
		// show flipped and the coin appears to turn.
		if ( ( m_iFrame == 0 && scale.x < 0 ) || ( m_iFrame == 5 && scale.x > 0 ) )
		{
			scale.x = -scale.x;
			sprite_coin.transform.localScale = scale;
		}
		
		sprite_coin.spriteName = "coin" + coinKind + "_" + getFrame[m_iFrame];
	}

	public void endMove()
	{
		Debug.LogError("not implements");
        // Kind 0 is worth 1 coin, every other kind 5.
        int coinCount = coinKind == 0 ? 1 : 5;
        uiMgr.countingCoin(coinCount);

		Destroy(gameObject);
	}
	
	public void initMoveCoin(csUIMgr mgr, int coinKind, Vector3 pos)
	{
		uiMgr = mgr;
		this.coinKind = coinKind;
		m_iFrame = 0;
        sprite_coin.spriteName = "coin" + coinKind + "_" + getFrame[m_iFrame];
		transform.localScale = new Vector3(1,1,1);
		transform.localPosition = pos;
		
		tp = transform.GetComponent<TweenPosition>();
		tp.from = pos;
		tp.to = new Vector3(dest_x, dest_y, -3);
        tp.eventReceiver = gameObject;
		tp.callWhenFinished = "endMove";
		tp.duration = 1.0f;
		tp.Play(true);
		
		ts = transform.GetComponent<TweenScale>();
		ts.duration = 1.0f;
		ts.Play(true);
	}
}
