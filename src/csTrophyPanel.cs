/*
 * Shows the trophy panel: four summary labels from csCommonData's achievement totals and a
 * scrolling list with one TrophyItem row per achievement. It then slides in. Closing plays the
 * same tween backwards, and endMove destroys the panel only after a close.
 */
using UnityEngine;
using System.Collections;

public class csTrophyPanel : MonoBehaviour {
	private csMainMenu menuMgr;

	//트로피, 점수, 배수 
	public UIDraggablePanel panel_list;
	public UIGrid grid;

	public UILabel label_totalRate;
	public UILabel label_totalCoin;
	public UILabel label_totalGold;
	public UILabel label_scoreRate;



	public TweenPosition tp;
	private	bool 		m_bIsOpenMove;

	// Use this for initialization
	void Start () {
		tp = transform.GetComponent<TweenPosition>(); 
	}

	public void initMsgPanel(csMainMenu mMgr) {
		menuMgr = mMgr;

		// The two rates get a percent sign, while the coin and gold totals show as plain numbers.
		label_totalRate.text = Singleton<csCommonData>.Instance.Achivement_totalRate + "%";
		label_totalCoin.text = ""+ Singleton<csCommonData>.Instance.Achivement_totalCoin;
		label_totalGold.text = ""+ Singleton<csCommonData>.Instance.Achivement_totalGold;
		label_scoreRate.text = Singleton<csCommonData>.Instance.Achivement_scoreRate + "%";


		int count = Singleton<csCommonData>.Instance.AchievementsCount;
		for ( int i=0; i<count; i++ ) {
			// Each row is made from the pfTrophyItem prefab under the grid and given its position
			// in the achievement list; grid.Reposition after the loop places the rows.
			GameObject item = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/listItem/pfTrophyItem"));
			item.transform.parent = grid.transform;
			item.transform.localPosition = new Vector3( 0.0f, 0.0f, -0.1f );
			item.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			TrophyItem itemScr = item.transform.GetComponent<TrophyItem>();
			itemScr.setItem(menuMgr, i);
		}

		grid.Reposition();
		panel_list.ResetPosition();

		StartCoroutine( startOpen() );
	}

	IEnumerator startOpen() {
		yield return new WaitForEndOfFrame();

		// Set before the tween so endMove keeps the panel after it opens.
		m_bIsOpenMove = true;
		tp.Play(true);

		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
	}

	IEnumerator startClose() {
		yield return new WaitForEndOfFrame();
		
		// Playing the tween backwards slides the panel out, and this flag lets endMove destroy it
		// afterwards.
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



}
