/*
 * Shows a loading screen whose percent label climbs smoothly toward the real progress reported by
 * csLoadingMgr, then announces the end and removes itself. Start launches startLoading, which
 * waits one frame, starts the scene change and switches on m_bIsLoading. Update then advances
 * pValue every frame, adjusting its step m_fAmount from the reported progress. When pValue reaches
 * 1, openFrame raises loadingEnd after 0.2 seconds and destroys this object and uiRoot.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
	public static event System.Action loadingEnd;

	public UILabel label_percent;
	public UISprite loadingSprite;
	private UISpriteAnimation loadingAnim;
	private int m_iCloseCount;
	private float pValue;
	private bool m_bIsLoading;
	private bool m_bIsOpen;
	private float m_fAmount;
	public GameObject uiRoot;
	
	void Awake(){
		Singleton<GoogleAdmob>.Instance.SetUICameraViewPortRect();
	}
	
	void Start(){
		m_bIsOpen = false;
		m_fAmount = 0.01f;
		pValue = 0.0f;		
		StartCoroutine(startLoading());
		loadingAnim = loadingSprite.GetComponent<UISpriteAnimation>();
	}
	
	void Update(){
		if(!m_bIsOpen)
		{
			pValue += m_fAmount;
			if(m_bIsLoading){
				float value = csLoadingMgr.getProgress();
				if(value<1.0f){
					// When real progress is ahead of the display, the step becomes a third of the
					// gap (0.01 to 0.05) and the display jumps to it.
					if(pValue<value)
					{
						m_fAmount = (value - pValue)/3.0f;
						pValue = value;
						if(m_fAmount<0.01f)
							m_fAmount = 0.01f;
						else if(m_fAmount>0.05f)
							m_fAmount = 0.05f;
					}
				}
				else{
					// Once real progress reaches 1, the step becomes a fifth of what remains,
					// clamped to 0.01 to 0.05. For example, from 0.8 the step is 0.04, so the
					// label reaches 100 in about five frames.
					m_fAmount = (1.0f-pValue)/5.0f;
					if(m_fAmount<0.01f)
							m_fAmount = 0.01f;
						else if(m_fAmount>0.05f)
							m_fAmount = 0.05f;
					
					m_bIsLoading = false;
				}		
			}else{
				if(pValue>=1.0f){
					// Setting m_bIsOpen stops all of Update's work, so openFrame is started only
					// once.
					m_bIsOpen = true;
					StartCoroutine(openFrame());
					pValue = 1.0f;
				}
			}
			
			// The percent is floored and capped at 100, since pValue can pass 1 by up to one step.
			// For example, 0.567 shows 56.
			int currentPercentage = (int)(pValue*100);
			if(currentPercentage>=100){
				currentPercentage = 100;
			}
			label_percent.text = ""+currentPercentage;
		}
	}
	
	IEnumerator startLoading(){
		yield return new WaitForEndOfFrame();
		label_percent.text = "0";
		m_bIsLoading = true;
		pValue = 0.0f;
		StartCoroutine(csLoadingMgr.changeScene());
		
	}
	
	IEnumerator openFrame(){		
		
		yield return new WaitForEndOfFrame();
		m_bIsLoading = false;
		m_iCloseCount = 0;
		
		yield return new WaitForSeconds(0.2f);
		if (loadingEnd != null) loadingEnd();
		Destroy(gameObject);
		Destroy(uiRoot);
	}
}
