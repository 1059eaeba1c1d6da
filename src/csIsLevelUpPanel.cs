/*
 * Runs a level-up confirm popup for one hero. initPanel fills in the price, the next-level text
 * and the HP change, then opens the popup with a mask fade and a scale tween. Closing plays the
 * scale tween backwards. endScale does nothing while the open flag is set; after a close it
 * destroys the popup and, if a level up was bought, first sends heroLevelUpOk to the parent.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Level-up confirm popup. It must be a direct child of the hero panel that opens it (SelHeroPanel or csSelHeroPanel).
/// </summary>
public class csIsLevelUpPanel : MonoBehaviour {

	public TweenScale ts;

	private Vector3 initScale;

	public UIPanel lvUpPanel;
	public UISprite sprite_mask;
	public UILabel label_exp;
	public UILabel label_hp;
	public UILabel label_sp;
	public UILabel label_price;

	private int hero_index;
	private int m_iPrice;

	private bool m_bIsOpenScale;
	private bool m_bIsPressLvup;

	// Use this for initialization
	void Start () {
		m_bIsPressLvup = false;
		// Replaces any TweenScale assigned in the inspector with the one on lvUpPanel.
		ts = lvUpPanel.transform.GetComponent<TweenScale>();
		sprite_mask.alpha = 0;
		lvUpPanel.gameObject.SetActiveRecursively(false);
		sprite_mask.gameObject.active = false;
	}
	
	/// <summary>
	/// For a hero at level 3: the text key is LvUpInfo3, the price is LevelupPrice[hero,2], HP goes
	/// from column 2 (???) to column 3 (&amp;&amp;&amp;), and the skill text is for column 3.
	/// Because column lv+1 is read, the level must be below the last column of those tables.
	/// </summary>
	public void initPanel(int focus){
		hero_index = focus;
		int lv = Singleton<csCommonData>.Instance.myData.hero_lv[hero_index];

		label_exp.text = Singleton<csCommonData>.Instance.StringValue["LvUpInfo"+lv];

		lv--;
		m_iPrice = Singleton<csCommonData>.Instance.LevelupPrice[hero_index,lv];

		string str = Singleton<csCommonData>.Instance.StringValue["LvUpHp"];
		string tmp = str.Replace("???", "" + Singleton<csCommonData>.Instance.HeroHpValue[hero_index,lv]);
		label_hp.text = tmp.Replace("&&&", "" + Singleton<csCommonData>.Instance.HeroHpValue[hero_index,(lv+1)]);

		label_price.text = "" + m_iPrice;

		label_sp.text = Singleton<csCommonData>.Instance.getHeroSkillStr(hero_index,lv+1);

		StartCoroutine(startOpen());
	}
	
	IEnumerator startOpen(){
		// Waits for the end of the frame before showing the popup or starting the tweens.
		yield return new WaitForEndOfFrame();
		lvUpPanel.gameObject.SetActiveRecursively(true);
		sprite_mask.gameObject.active = true;

		TweenAlpha.Begin(sprite_mask.gameObject, 0.3f, 1).method = UITweener.Method.EaseInOut;
		// endScale reads this flag to tell the end of the opening tween from the end of the
		// closing one.
		m_bIsOpenScale = true;
		ts.Play(true);
	}
	
	IEnumerator startClose(){
		yield return new WaitForEndOfFrame();
		TweenAlpha.Begin(sprite_mask.gameObject, 0.3f, 0).method = UITweener.Method.EaseInOut;
		m_bIsOpenScale = false;
		ts.Play(false);
	}

 	public void endScale(){
		if(!m_bIsOpenScale){
			if(m_bIsPressLvup){
				transform.parent.gameObject.SendMessage("heroLevelUpOk");
			}
			Destroy(gameObject);
		}
	}
	
	public void OnClickClose(){
		StartCoroutine(startClose());
	}

	public void OnClickLevelUp(){
		// Buying starts the level up, closes the popup and then takes the coins. heroLevelUpOk
		// runs later, once the close tween ends; a second tap while it closes buys nothing.
		if(m_bIsPressLvup) return;
		if(Singleton<csCommonData>.Instance.myData.coinCount >= m_iPrice){
			csMainMenu menuMgr = GameObject.FindGameObjectWithTag("MAIN_MENU").GetComponent<csMainMenu>();
			transform.parent.gameObject.SendMessage("heroLevelUp");
			m_bIsPressLvup = true;
			StartCoroutine(startClose());
			menuMgr.updateCoin(-m_iPrice);
		}
		else{
			// Without enough coins nothing is sent to the parent, and a no-coin popup opens on the
			// main menu's popup panel.
			Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["noCoin"];
			Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_NOCOIN,GameObject.FindGameObjectWithTag("MAIN_MENU").GetComponent<csMainMenu>().panel_popup);
		}
	}
}
