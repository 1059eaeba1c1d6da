/*
 * Shows a rank-up popup with two boards: the player at their new place, and the entry stored at
 * that index one place below. Start hides everything, binds two csGsScript2 animators and fills
 * both boards, so PlayingData and csCommonData must be ready before Start. startOpen fades and
 * scales the popup in. endOpen then either starts the trophy, twinkle and wave animations or, once
 * closePopup has cleared m_iIsOpen, runs closeEnd. closeEnd hides the panels, calls nextFlow on
 * the GAME_RESULT object if present and destroys the popup.
 */
using UnityEngine;
using System.Collections;

public class csRankUpPopup : MonoBehaviour {
	public UIPanel	panel_bg;
	public UIPanel	panel_popup;
	public UIPanel	panel_trophy;
	public UISprite	sprite_wingL;
	public UISprite	sprite_wingR;
	public UISprite	sprite_trophy;
	
	public UISprite	sprite_arrowDown;
	public UISprite	sprite_arrowUp;
	public UIPanel	panel_toDown;
	public UIPanel	panel_toUp;
	
	public UISprite sprite_round;
	
	private csGsScript2		script_arrow;
	private csGsScript2		script_rankup;
	private TweenAlpha		ta_bg;
	private TweenScale		ts_pop;
	private csGsScriptExData twinkle;
	/// <summary>
	/// This is true from startOpen until closePopup; endOpen uses it to tell an opening from a
	/// closing.
	/// </summary>
	private bool			m_iIsOpen;
	
	public UILabel	label_ranking_up;
	public UILabel	label_score_up;
	public UILabel	label_userNick_up;
	public UISprite	sprite_rankBg_up;
	public UITexture texture_profile_up;	
	
	public UILabel	label_ranking_down;
	public UILabel	label_score_down;
	public UILabel	label_userNick_down;
	public UISprite	sprite_rankBg_down;
	public UITexture texture_profile_down;	
	
	void Start () {		
		gameObject.SetActiveRecursively(false);
		
		panel_bg.alpha = 0;
			
		script_arrow = panel_trophy.transform.GetComponent<csGsScript2>();
		script_arrow.addObj(sprite_wingR.gameObject);
		script_arrow.addObj(sprite_wingL.gameObject);
		script_arrow.addObj(sprite_trophy.gameObject);
		script_arrow.loadScript("gs_ui/trophyani");
		script_arrow.setSpeed(36);
		
		script_rankup = panel_popup.transform.GetComponent<csGsScript2>();
		script_rankup.addObj(sprite_arrowDown.gameObject);
		script_rankup.addObj(sprite_arrowUp.gameObject);
		script_rankup.addObj(panel_toUp.gameObject);
		script_rankup.addObj(panel_toDown.gameObject);
		script_rankup.loadScript("gs_ui/rankup");
		script_rankup.setSpeed(36);
		
		setBoardToUp();
		setBoardToDown();
		
		ta_bg = panel_bg.transform.GetComponent<TweenAlpha>();
		ts_pop = panel_popup.transform.GetComponent<TweenScale>();
	}
	
	private void setRankingSprite(int ranking, UILabel label_ranking) {
		// Ranks 1 to 3 get a gold colour; other ranks keep the label's existing colour.
		if(ranking < 4)
		{
			label_ranking.color = new Color(1.0f,219.0f/255.0f,0,1.0f);
		}
		label_ranking.text = "" + ranking;
		// More digits get a smaller scale and a lower offset: rank 25 gets scale 56 at y -2, and
		// rank 250 gets scale 40 at y -8.
		if(ranking == 1 )
		{
			label_ranking.transform.localPosition = new Vector3(-176.0f, 0.0f, -0.1f);
			label_ranking.transform.localScale = new Vector3(80.0f,80.0f,1.0f);
		}
		else if (ranking < 10)
		{
			label_ranking.transform.localPosition = new Vector3(-176.0f, 0.0f, -0.1f);
			label_ranking.transform.localScale = new Vector3(70.0f,70.0f,1.0f);
		}
		else if(ranking < 100)
		{
			label_ranking.transform.localPosition = new Vector3(-176.0f, -2.0f, -0.1f);
			label_ranking.transform.localScale = new Vector3(56.0f,56.0f,1.0f);
		}
		else if(ranking < 1000)
		{
			label_ranking.transform.localPosition = new Vector3(-176.0f, -8.0f, -0.1f);
			label_ranking.transform.localScale = new Vector3(40.0f, 40.0f,1.0f);
		}
		else
		{
			label_ranking.transform.localPosition = new Vector3(-176.0f, -8.0f, -0.1f);
			label_ranking.transform.localScale = new Vector3(36.0f,36.0f,1.0f);
		}
	}
	
	public void setBoardToUp()
	{
		// currentRanking counts from zero, and the player is shown as currentRanking+1, so 0 shows
		// as 1st.
		int ranking = PlayingData.currentRanking;
		setRankingSprite(ranking+1, label_ranking_up);
		label_userNick_up.text = Singleton<csCommonData>.Instance.myData.userName;
		
		// N0 adds group separators and no decimals, so 12345 shows as 12,345 in an English
		// culture.
		label_score_up.text = string.Format("{0:N0}",PlayingData.lastScore);
		
		// Index 0 gets bg0, 1 and 2 get bg1, and the rest get bg2.
		if(ranking == 0)
		{
			sprite_rankBg_up.spriteName = "ranking_bg0";	
		}
		else if(ranking < 3)
		{
			sprite_rankBg_up.spriteName = "ranking_bg1";
		}
		else
		{
			sprite_rankBg_up.spriteName = "ranking_bg2";
		}
		
		sprite_rankBg_up.MakePixelPerfect();
		texture_profile_up.mainTexture = Singleton<csCommonData>.Instance.userPhotoTexture;
		texture_profile_up.transform.localScale = new Vector3(80.0f,80.0f,1.0f);
	}
	
	public void setBoardToDown()
	{
		int ranking = PlayingData.currentRanking;
		setRankingSprite(ranking+2, label_ranking_down);
		// RankList[currentRanking] is shown one place below the player. For example,
		// currentRanking 2 shows the player 3rd and that entry 4th. currentRanking must be a valid
		// RankList index.
		label_userNick_down.text = Singleton<csCommonData>.Instance.RankList[ranking].userName;
		
		label_score_down.text = string.Format("{0:N0}",Singleton<csCommonData>.Instance.RankList[ranking].score);
		
		// The background follows the shown place, ranking+1 counted from zero.
		if(ranking + 1 == 0)
		{
			sprite_rankBg_down.spriteName = "ranking_bg0";	
		}
		else if(ranking + 1 < 3)
		{
			sprite_rankBg_down.spriteName = "ranking_bg1";
		}
		else
		{
			sprite_rankBg_down.spriteName = "ranking_bg2";
		}
		
		sprite_rankBg_down.MakePixelPerfect();
		texture_profile_down.mainTexture = Singleton<csCommonData>.Instance.RankList[ranking].userPhotoTexture;
		texture_profile_down.transform.localScale = new Vector3(80.0f,80.0f,1.0f);
	
	}
	
	public IEnumerator startOpen()
	{
		// Waiting for the end of the frame makes the popup activate after the current frame has
		// rendered.
		yield return new WaitForEndOfFrame();
		
		m_iIsOpen = true;
		gameObject.SetActiveRecursively(true);
		script_arrow.setShow(false);
		// The round glow and the trophy animation stay hidden until endOpen; the rank-up animation
		// shows from frame 0.
		sprite_round.gameObject.active = false;
		script_rankup.setShow(true);
		script_rankup.setFrame(0);
		
		ta_bg.Play(true);
		ts_pop.Play(true);
		
		Singleton<csCommonData>.Instance.playSound(22);
	}
	
	public void endOpen()
	{

		if(m_iIsOpen)
		{
			script_arrow.startAni(false);
			
			// A fresh twinkle is made from the prefab and parented to the trophy panel with that
			// panel's layer, so it draws with it.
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
			// This fades the round sprite from 0 to 1 over one second.
			TweenAlpha ta2 = TweenAlpha.Begin(sprite_round.gameObject, 1.0f, 1.0f);
			ta2.method = UITweener.Method.EaseInOut;
			
			// wave.
			script_rankup.startAni(false);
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
	
	IEnumerator closePopup()
	{
		yield return new WaitForEndOfFrame();
		m_iIsOpen = false;
		if(twinkle != null) twinkle.setShow(false);
		// The trophy animation plays backwards while both tweens run in reverse.
		script_arrow.startReverse(true);
		
		ta_bg.Play(false);
		ts_pop.Play(false);
	}
	
	IEnumerator closeEnd()
	{
		// Zeroing all three panels hides the popup at once for the 0.05 s wait before the result
		// flow continues.
		panel_bg.alpha = 0;
		panel_popup.alpha = 0;
		panel_trophy.alpha = 0;
		yield return new WaitForSeconds(0.05f);
		GameObject gResult = GameObject.FindGameObjectWithTag("GAME_RESULT");
		if(gResult != null)
		{
			gResult.transform.GetComponent<csGameResult>().nextFlow();
		}
		Destroy(gameObject);
	}
	
	public void OnClickBoast()
	{
		
	}
}
