/*
 * Shows a trophy popup with the same open and close cycle as csRankUpPopup, but with only the
 * trophy animation. startOpen fades and scales it in. endOpen starts the trophy and twinkle
 * effects while m_iIsOpen is set and otherwise runs closeEnd. closeEnd calls nextFlow on the
 * GAME_RESULT object if present, then destroys the popup.
 */
using UnityEngine;
using System.Collections;

public class csTrophyPopup : MonoBehaviour {
	public UIPanel	panel_bg;
	public UIPanel	panel_popup;
	public UIPanel	panel_trophy;
	
	public UISprite	sprite_wingL;
	public UISprite	sprite_wingR;
	public UISprite	sprite_trophy;
	public UISprite sprite_round;
	
	private csGsScript2		script;
	private TweenAlpha		ta_bg;
	private TweenScale		ts_pop;
	private csGsScriptExData twinkle;
	private bool			m_iIsOpen;
	
	void Start () {		
		// The popup is hidden at start; only startOpen activates it.
		gameObject.SetActiveRecursively(false);
		
		panel_bg.alpha = 0;
			
		script = panel_trophy.transform.GetComponent<csGsScript2>();
		script.addObj(sprite_wingR.gameObject);
		script.addObj(sprite_wingL.gameObject);
		script.addObj(sprite_trophy.gameObject);
		script.loadScript("gs_ui/trophyani");
		script.setSpeed(36);
		
		ta_bg = panel_bg.transform.GetComponent<TweenAlpha>();
		ts_pop = panel_popup.transform.GetComponent<TweenScale>();
	}
	
	public IEnumerator startOpen()
	{
		yield return new WaitForEndOfFrame();
		
		m_iIsOpen = true;
		gameObject.SetActiveRecursively(true);
		// The trophy stays hidden until endOpen starts its animation.
		script.setShow(false);
		sprite_round.gameObject.active = false;
		
		ta_bg.Play(true);
		ts_pop.Play(true);
		
		Singleton<csCommonData>.Instance.playSound(22);
	}
	
	public void endOpen()
	{

		if(m_iIsOpen)
		{
			script.startAni(false);
			
			// Each open makes a new twinkle under the trophy panel, on that panel's layer, and
			// sets it to speed 36.
			twinkle = ((GameObject)Instantiate(Resources.Load("Prefabs/pfScriptEx"))).transform.GetComponent<csGsScriptExData>(); 
			twinkle.transform.parent = panel_trophy.transform;		// attach.
			twinkle.gameObject.layer = panel_trophy.gameObject.layer;
			twinkle.init(csGameManager.sd_twinkle);
			
			twinkle.transform.localPosition = new Vector3(0, 0, 0);
			twinkle.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			twinkle.setSpeed(36);
			twinkle.startAni(true, false);
			
			sprite_round.alpha = 0;
			sprite_round.gameObject.active = true;
			// This fades the round sprite in over one second with ease-in-out.
			TweenAlpha ta2 = TweenAlpha.Begin(sprite_round.gameObject, 1.0f, 1.0f);
			ta2.method = UITweener.Method.EaseInOut;
		}
		else
		{
			StartCoroutine(closeEnd());
		}
	}
	
	public void OnClickOk()
	{
		StartCoroutine(closePopup());
	}
	
	/// <summary>
	/// twinkle exists only after endOpen has run while open, so an OK while opening has none to hide.
	/// </summary>
	IEnumerator closePopup()
	{
		yield return new WaitForEndOfFrame();
		m_iIsOpen = false;
		if(twinkle != null) twinkle.setShow(false);
		script.startReverse(true);
		
		ta_bg.Play(false);
		ts_pop.Play(false);
	}
	
	
	IEnumerator closeEnd()
	{
		// Unlike in csRankUpPopup, the panels are not cleared first, and only one frame passes
		// before nextFlow.
		yield return new WaitForEndOfFrame();
		GameObject gResult = GameObject.FindGameObjectWithTag("GAME_RESULT");
		if(gResult != null)
		{
			gResult.transform.GetComponent<csGameResult>().nextFlow();
		}
		Destroy(gameObject);
	}
}
