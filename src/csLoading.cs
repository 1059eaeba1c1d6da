/*
 * Runs a loading screen with two door panels and a progress bar. startLoading plays both door
 * tweens and the door sound. endClose acts on its second call: it either starts csLoadingMgr's
 * scene change or, once loading has ended, destroys the screen. Each frame, Update moves the bar
 * forward, catching up with csLoadingMgr.getProgress. When the bar reaches 1, Update opens the
 * doors with openFrame.
 */
using UnityEngine;
using System.Collections;

public class csLoading : MonoBehaviour {
	public UIPanel 		objLeft;
	public UISprite		objRight;
	
	public UISlider		slider_progress;
	public UILabel		label_percent;
	/// <summary>
	/// Counts endClose calls since the last reset; only the second one acts.
	/// </summary>
	private int m_iCloseCount = 0;
	
	private float		pValue;    

	private bool		m_bIsLoading;
	private bool		m_bIsOpen;

	private float m_fAmount;

	public GameObject uiRoot;

	// Use this for initialization
	void Start () {
		m_bIsOpen = false;
		// The smallest step per frame; Update changes it to follow the real progress.
		m_fAmount = 0.01f;

		pValue = 0.0f;
		StartCoroutine( startLoading() );
	}
	
	// Update is called once per frame
	void Update () {
		if ( !m_bIsOpen ){

			pValue += m_fAmount;

			if ( m_bIsLoading ) {
				float progreeRate = csLoadingMgr.getProgress();
				if ( progreeRate < 1.0f ) {
					if ( pValue < progreeRate ) {
						// A third of the gap, before the bar jumps to the real progress.
						m_fAmount = (progreeRate - pValue)/3;
						pValue = progreeRate;


						// The step is kept between 0.01 and 0.05 per frame. For example, a gap of
						// 0.3 gives 0.1, which is cut to 0.05.
						if ( m_fAmount < 0.01f ) {
							m_fAmount = 0.01f;
						} else if ( m_fAmount > 0.05f ) {
							m_fAmount = 0.05f;
						}
					}
				}else{
					// Once loading reports done, the step is a fifth of what remains, so the bar
					// fills in about five frames. For example, from 0.6 the step is 0.08.
					m_fAmount = (1.0f-pValue)/5;
					m_bIsLoading = false;
				}
			} else {
				if ( pValue >= 1.0f ) {
					// m_bIsOpen stops Update from coming here again, so openFrame starts only
					// once; pValue is pinned to 1 for the bar.
					m_bIsOpen = true;
					StartCoroutine( openFrame() );
					
					pValue = 1.0f;
				}
			}

			slider_progress.sliderValue = pValue;
			// 1이 넘지 않도록.
			int rate = (int)(pValue * 100);
			if ( rate >= 100 ) {
				rate = 100;
			}
			label_percent.text = "" + rate.ToString();
		}
	}


	IEnumerator startLoading() {
		yield return new WaitForEndOfFrame();

		slider_progress.sliderValue = 0.0f;
		label_percent.text = "0";

		m_bIsLoading = true;
		objLeft.transform.GetComponent<TweenPosition>().Play(true);
		objRight.transform.GetComponent<TweenPosition>().Play(true);

		yield return new WaitForSeconds( 0.4f );
		Singleton<csCommonData>.Instance.playSound((int)eSOUND_LIST.SOUND_DOOR);
	}

	public void endClose() {
		m_iCloseCount++;
		if ( m_iCloseCount == 2 ) {
			// m_bIsLoading is true from startLoading until Update or openFrame clears it. So the
			// second call either starts the scene change, or, after loading, removes this object
			// and uiRoot.
			if ( m_bIsLoading ) {
				pValue = 0.0f;
				StartCoroutine( csLoadingMgr.changeScene() );
			} else {
				Destroy( gameObject );
				Destroy( uiRoot );
			}
		}
	}

	public void endLoad() {
		Debug.Log( "End Load" );
		slider_progress.sliderValue = 1.0f;
		label_percent.text = "100";

		// Clears the counter so the next pair of endClose calls is counted from zero. Then it puts
		// both doors back at fixed x positions.
		m_iCloseCount = 0;

		Vector3 pos = objLeft.transform.localPosition;
		pos.x = -633.0f;
		objLeft.transform.localPosition = pos;
		pos = objRight.transform.localPosition;
		pos.x = 672.0f;
		objRight.transform.localPosition = pos;
	}

	IEnumerator openFrame() {
		Debug.Log( "open Frame" );
		yield return new WaitForEndOfFrame();

		m_bIsLoading = false;
		m_iCloseCount = 0;



		Vector3 pos = objLeft.transform.localPosition;
		TweenPosition tpL= objLeft.transform.GetComponent<TweenPosition>();
		// Each tween now runs from where its door stands to far off screen: left to -1333 and
		// right to 1376. Reset comes before Play so the tweens start from these new from values.
		tpL.from = pos;
		pos.x = -1333.0f;
		tpL.to = pos;
		pos = objRight.transform.localPosition;
		TweenPosition tpR= objRight.transform.GetComponent<TweenPosition>();
		tpR.from = pos;
		pos.x = 1376f;
		tpR.to = pos;			

		tpL.Reset();
		tpR.Reset();
		tpL.Play(true);
		tpR.Play(true);

	}

	public void startOpen() {
		Debug.Log( "startOpen" );
		StartCoroutine( openFrame() );
	}
}
