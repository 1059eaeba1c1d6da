/*
 * Shows the gift list as a panel that slides in and out. initMsgPanel makes one MsgItem row per
 * gift up to menuMgr.commonData.GiftCount, lays them out and plays the opening tween. updateList
 * removes the rows and builds them again a frame later. endMove destroys the panel only when the
 * last move was a close.
 */
using UnityEngine;
using System.Collections;

public class csMsgPanel : MonoBehaviour {
	private csMainMenu menuMgr;
	
	public UIDraggablePanel panel_list;
	public UIGrid grid;

	public TweenPosition tp;
	private	bool 		m_bIsOpenMove;

	// Use this for initialization
	void Start () {
		tp = transform.GetComponent<TweenPosition>(); 
	}

	public void initMsgPanel(csMainMenu mMgr) {
		menuMgr = mMgr;

		int count = menuMgr.commonData.GiftCount;
		for ( int i=0; i<count; i++ ) {
			GameObject item = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/listItem/pfMsgItem"));
			item.transform.parent = grid.transform;
			// A z of -0.1 keeps each row just in front of the grid; grid.Reposition below sets the
			// rows' x and y.
			item.transform.localPosition = new Vector3( 0.0f, 0.0f, -0.1f );
			item.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			MsgItem itemScr = item.transform.GetComponent<MsgItem>();
			itemScr.setItem(menuMgr, i);
		}

		// Reposition lays the rows out, then ResetPosition scrolls the list back to its start.
		grid.Reposition();
		panel_list.ResetPosition();

		StartCoroutine( startOpen() );
	}

	IEnumerator startOpen() {
		yield return new WaitForEndOfFrame();

		// Set before the tween plays, so endMove sees an opening move and keeps the panel.
		m_bIsOpenMove = true;
		tp.Play(true);

		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
	}

	IEnumerator startClose() {
		yield return new WaitForEndOfFrame();
		
		m_bIsOpenMove = false;
		tp.Play(false);

		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
	}

	public void endMove() {
		if( m_bIsOpenMove ) {
			
		}else{
			Destroy( gameObject );
		}
	}
	
	public void OnClickClose() {
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);
		
		StartCoroutine( startClose() );
	}

	public void updateList() {
		for( int i= grid.transform.childCount-1; i>=0; i-- ) {
			// DestroyImmediate removes the old rows at once. Counting down from the last child
			// keeps the indexes valid while children are removed.
			NGUITools.DestroyImmediate( grid.transform.GetChild(i).gameObject );
		}

		StartCoroutine( repositionItem() );
	}



	IEnumerator repositionItem() {
		// Waits a frame before rebuilding; GiftCount is read again at this point, not when
		// updateList was called.
		yield return new WaitForEndOfFrame();
		int count = menuMgr.commonData.GiftCount;
		for ( int i=0; i<count; i++ ) {
			GameObject item = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/listItem/pfMsgItem"));
			item.transform.parent = grid.transform;
			item.transform.localPosition = new Vector3( 0.0f, 0.0f, -0.1f );
			item.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			MsgItem itemScr = item.transform.GetComponent<MsgItem>();
			itemScr.setItem(menuMgr, i);
		}

		grid.Reposition();
		panel_list.ResetPosition();
	}
}
