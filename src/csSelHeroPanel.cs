/*
 * Runs the hero selection panel, which shows three hero cards per page and a focus frame on the
 * chosen card. Its buttons select, buy, level up or set as relay the focused hero. initPanel must
 * be called first: it fills the cards, builds the page indicator, focuses slot 0 and plays the
 * open tween. endMove then creates the info panel after opening and destroys this panel after
 * closing. m_iFocus is the absolute hero index used by the button handlers, and their changes to
 * csCommonData.Instance.myData are saved with BinarySerialize.
 */
using UnityEngine;
using System.Collections;

public class csSelHeroPanel : MonoBehaviour
{	
	public csMainMenu		menuMgr;
	
	/// <summary>
	/// The handlers map hero h to slot h % HEROCARD_NUM on page h / HEROCARD_NUM, e.g. hero 7 is
	/// slot 1 of page 2.
	/// </summary>
	public csHeroCard []	heroCard = new csHeroCard[HEROCARD_NUM];
	public UISprite 		sprite_focus;
	
	public UIPanel 			panel_currentHeroInfo;

	public csHeroInfoPanel  panel_heroInfo;
	
	public UILabel			label_currentHeroLv;
	public UILabel			label_currentHeroHp;
	public UILabel			label_currentHeroName;
	public UILabel			label_currentHeroSp;
	
	public TweenPosition	tp;
	
	/// <summary>
	/// True between startOpen and startClose; endMove reads it to tell an opening from a closing.
	/// </summary>
	bool 					m_bIsOpenMove;
	/// <summary>
	/// Absolute index of the focused hero; it is -1 only until initPanel focuses slot 0.
	/// </summary>
	public int				m_iFocus;
	
	public int				current_page = 0;
	const int				HEROCARD_NUM = 3;
	/// <summary>
	/// Number of pages: HERO_MAXNUM divided by 3, rounded up.
	/// </summary>
	public int 				max_page;
	
	/// <summary>
	/// Created in endMove after opening. setCurrentHeroInfo calls it, so endMove must have run
	/// before a hero is selected or the current hero is levelled.
	/// </summary>
	csInfoPanel				infoPanel;
	
	csPage					pagePanel;
	
	// Use this for initialization
	void Start () 
	{
		tp = transform.GetComponent<TweenPosition>();
	}
	
	/// <summary>
	/// Hero shown as current. setCurrentHeroInfo sets it from myData.selectedHero; it is -1 before
	/// then.
	/// </summary>
	int current_hero_index = -1;
	
	public void initPanel(csMainMenu mMgr)
	{
		menuMgr = mMgr;
		
		current_page = 0;
		
		m_iFocus = -1;
		
		for(int i=0;i<HEROCARD_NUM;i++)
		{
			heroCard[i].setCard();
		}
		
		// With 7 heroes this gives ceil(7 / 3.0) = 3 pages; the float division keeps the remainder
		// from being dropped.
		max_page = (int)Mathf.Ceil(csCommonData.HERO_MAXNUM / (float)HEROCARD_NUM);
		
		makePagePanel();
		
		clickHeroIcon(0, heroCard[0].transform.localPosition);
		
		StartCoroutine(startOpen());
	}

	void makePagePanel()
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/menupanel/pfPagePanel"));
		obj.transform.parent = transform;
		obj.transform.localScale = new Vector3(1f,1f,1f);
		obj.transform.localPosition = new Vector3(0f,110f,-0.1f);
		
		pagePanel = obj.transform.GetComponent<csPage>();
		pagePanel.initPage(max_page, 0);
	}
	
	/// <summary>
	/// Waits a frame, then marks the move as an opening before the tween plays forward.
	/// </summary>
	IEnumerator startOpen()
	{
		yield return new WaitForEndOfFrame();
		m_bIsOpenMove = true;
		tp.Play(true);
		
		csCommonData.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
	}
	
	/// <summary>
	/// The flag is cleared before the tween plays backward, so endMove takes the destroy branch.
	/// </summary>
	IEnumerator startClose()
	{
		yield return new WaitForEndOfFrame();
		menuMgr.restoreBg();
		m_bIsOpenMove = false;
		tp.Play(false);
	
		csCommonData.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);

	}
	
	public void OnClickClose()
	{
		StartCoroutine(startClose());
		// infoPanel is only created in endMove after the open tween; closing before that finishes
		// has none to close.
		if(infoPanel != null) infoPanel.closeInfo();
		
		csCommonData.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);
	}
	
	/// <summary>
	/// Finds the scroll mask by tag. After opening, it resets the mask's position and builds the
	/// info panel beside this one, naming setCurrentInfo as the method to call on this object.
	/// </summary>
	public void endMove()
	{
		GameObject obj = GameObject.FindGameObjectWithTag("UI_MASK_SCROLL");
		
		if(m_bIsOpenMove)
		{
			obj.transform.localPosition = new Vector3(0f,0f,0f);
			
			GameObject tempobj = (GameObject)Instantiate(Resources.Load("Prefabs/popup/pfInfoPanel"));
			
			tempobj.transform.parent = transform.parent;
			tempobj.transform.localScale = new Vector3(1f,1f,1f);
			tempobj.transform.localPosition = new Vector3(0f,0f,0f);
			
			infoPanel = tempobj.transform.GetComponent<csInfoPanel>();
			infoPanel.initPanel(panel_currentHeroInfo,this.gameObject,"setCurrentInfo");
			
			setCurrentHeroInfo(false);
		}
		else
		{
			// After closing, disables the mask's collider and destroys this panel.
			obj.collider.enabled = false;
			
			Destroy(this.gameObject);
		}
	}
	
	public void clickHeroIcon(int index, Vector3 pos)
	{
		// The absolute hero index, e.g. page 2, slot 1 gives 7.
		m_iFocus = (current_page * HEROCARD_NUM) + index;
			
		if(sprite_focus.gameObject.active == false)
		{
			sprite_focus.gameObject.active = true;
		}
		
		pos.z--;
		sprite_focus.transform.localPosition = pos;
		
		// The frame starts at 1.4 times the card size, 288.4 by 400.4, and shrinks back to 206 by
		// 286 over 0.15 s.
		Vector3 nowscale = new Vector3(206f,286f,1f);
		Vector3 tempscale =  Vector3.Scale(nowscale, new Vector3(1.4f,1.4f,1f));
		
		sprite_focus.transform.localScale = tempscale;
		
		TweenScale tw = TweenScale.Begin(sprite_focus.gameObject,0.15f,nowscale);
		tw.method = UITweener.Method.EaseOut;
		
		panel_heroInfo.setInfo(m_iFocus);
		
	}
	
	void changeSelectedHero(int index)
	{
		Debug.Log("changeSelectedHero ");
		
		// If the new hero was the relay, the relay takes the old selection. For example, with
		// selected 2 and relay 4, selecting 4 gives selected 4 and relay 2.
		int origin = csCommonData.Instance.myData.selectedHero;
		
		csCommonData.Instance.myData.selectedHero = index;
		
		if(csCommonData.Instance.myData.selectedRelay == index)
			csCommonData.Instance.myData.selectedRelay = origin;
		
		// The old card is refreshed only when it is on the page shown. The new card always is,
		// since every caller passes m_iFocus, which comes from that page.
		int page = origin/HEROCARD_NUM;
		
		if(page == current_page) heroCard[(origin%HEROCARD_NUM)].setCard();
		
		heroCard[(index%HEROCARD_NUM)].setCard();
		
		panel_heroInfo.setInfo(index);
		
		
		setCurrentHeroInfo(true);
		// Saves the selection and relay together with any flags set before the call.
		csCommonData.Instance.UserData.BinarySerialize<MyData>(csCommonData.Instance.myData);
	}
	
	void setCurrentHeroInfo(bool changeHeroCos)
	{
		current_hero_index = csCommonData.Instance.myData.selectedHero;
		
		csCommonData.Instance.myData.heroNum = csCommonData.Instance.myData.selectedHero;
		
		if(changeHeroCos)
		{
			// Only heroes below HERO_COSNUM change the menu costume; the name label updates for
			// every hero.
			if(current_hero_index < csCommonData.HERO_COSNUM)
			{
				menuMgr.menuHero.changeHeroNum(current_hero_index);
			}
			
			menuMgr.label_heroName.text =csCommonData.Instance.StringValue["hName"+current_hero_index];
		}
		
		infoPanel.changeInfo();
	}
	
	/// <summary>
	/// Hero levels start at 1, so the HP table and skill text are read at level minus 1: level 3
	/// reads column 2. The level replaces "???" in the currentLv string.
	/// </summary>
	public void setCurrentInfo()
	{
		int herolv = csCommonData.Instance.myData.hero_lv[current_hero_index];
	
		label_currentHeroLv.text = csCommonData.Instance.StringValue["currentLv"].Replace("???", ""+herolv);
		
		label_currentHeroHp.text = ""+ csCommonData.Instance.HeroHpValue[current_hero_index,(herolv-1)];
		
		label_currentHeroName.text = csCommonData.Instance.StringValue["hName"+current_hero_index];
		
		label_currentHeroSp.text = csCommonData.Instance.getHeroSkillStr(current_hero_index, (herolv-1));
	}
	
	public void clickSelectHero()
	{
		
		changeSelectedHero(m_iFocus);
	}
	
	public void clickBuyHeroGold()
	{
		// The purchase goes through when the balance equals the price exactly.
		if(csCommonData.Instance.myData.goldCount >= csCommonData.Instance.HeroPriceGold[m_iFocus])
		{
			menuMgr.updateGold(-(csCommonData.Instance.HeroPriceGold[m_iFocus]));
			// Gold purchase sets both hero_open and hero_gain, the coin path below only hero_gain;
			// changeSelectedHero saves them with the selection.
			csCommonData.Instance.myData.hero_open[m_iFocus] = true;
			csCommonData.Instance.myData.hero_gain[m_iFocus] = true;
			
			changeSelectedHero(m_iFocus);
			
			csCommonData.Instance.Popup_currentStr = csCommonData.Instance.StringValue["heroBuySucc"];
		
			csCommonData.Instance.makePopup(csCommonData.POPUP_ID.POPID_BUYHEROSUCC, menuMgr.panel_popup);
		}
		else
		{
			csCommonData.Instance.Popup_currentStr = csCommonData.Instance.StringValue["noGold"];
			
			csCommonData.Instance.makePopup(csCommonData.POPUP_ID.POPID_NOGOLD, menuMgr.panel_popup);
		}
	}
	
	public void clickBuyHeroCoin()
	{
		if(csCommonData.Instance.myData.coinCount >= csCommonData.Instance.HeroPriceCoin[m_iFocus])
		{
			menuMgr.updateCoin(-(csCommonData.Instance.HeroPriceCoin[m_iFocus]));
			csCommonData.Instance.myData.hero_gain[m_iFocus] = true;
			
			changeSelectedHero(m_iFocus);
			
			csCommonData.Instance.Popup_currentStr = csCommonData.Instance.StringValue["heroBuySucc"];
		
			csCommonData.Instance.makePopup(csCommonData.POPUP_ID.POPID_BUYHEROSUCC, menuMgr.panel_popup);
		}
		else
		{
			csCommonData.Instance.Popup_currentStr = csCommonData.Instance.StringValue["noCoin"];
			
			csCommonData.Instance.makePopup(csCommonData.POPUP_ID.POPID_NOCOIN, menuMgr.panel_popup);
		}
	}
		
	/// <summary>
	/// The confirm panel is placed at z -3 under this panel and receives the focused hero.
	/// heroLevelUp and heroLevelUpOk use m_iFocus as it is when they run.
	/// </summary>
	public void clickLevelUp()
	{
		GameObject tempobj = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/menupanel/pfIsLevelUpPanel"));
		tempobj.transform.parent = transform;
		tempobj.transform.localPosition = new Vector3(0f,0f,-3f);
		tempobj.transform.localScale = new Vector3(1f,1f,1f);
						
		tempobj.transform.GetComponent<csIsLevelUpPanel>().initPanel(m_iFocus);
	}
	
	public void heroLevelUp()
	{
		++csCommonData.Instance.myData.hero_lv[m_iFocus];
		
		csCommonData.Instance.UserData.BinarySerialize<MyData>(csCommonData.Instance.myData);
		
		panel_heroInfo.setInfo(m_iFocus);
		
		// The card is refreshed only when the focused hero is on the page shown. The current-hero
		// labels are refreshed only when it is the selected hero.
		if(m_iFocus/HEROCARD_NUM == current_page)
			heroCard[(m_iFocus%HEROCARD_NUM)].setCard();
		
		if(m_iFocus == current_hero_index)
		{
			setCurrentHeroInfo(false);
		}
	}
	
	public void heroLevelUpOk()
	{
		GameObject tempobj = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/menupanel/pfLevelUpOkPanel"));
		tempobj.transform.parent = transform;
		tempobj.transform.localPosition = new Vector3(0f,0f,-3f);
		tempobj.transform.localScale = new Vector3(1f,1f,1f);
						
		tempobj.transform.GetComponent<csLevelUpOkPanel>().initPanel(m_iFocus);
		
		
	}
	
	public void OnClickRelay()
	{
		// Rejects the selected hero and heroes not gained; choosing the existing relay does
		// nothing.
		if(m_iFocus == csCommonData.Instance.myData.selectedHero)
		{
			csCommonData.Instance.Popup_currentStr = csCommonData.Instance.StringValue["popup_alreadyuse"];
			
			csCommonData.Instance.makePopup(csCommonData.POPUP_ID.POPID_WARNING, menuMgr.panel_popup);
		}
		else if(!csCommonData.Instance.myData.hero_gain[m_iFocus])
		{
			csCommonData.Instance.Popup_currentStr = csCommonData.Instance.StringValue["popup_notopen"];
			
			csCommonData.Instance.makePopup(csCommonData.POPUP_ID.POPID_WARNING, menuMgr.panel_popup);		
		}
		else if(m_iFocus != csCommonData.Instance.myData.selectedRelay)
		{
			int origin = csCommonData.Instance.myData.selectedRelay;
			
			csCommonData.Instance.myData.selectedRelay = m_iFocus;
			
			// A negative relay has no card to refresh.
			if(origin >= 0 && (origin/HEROCARD_NUM == current_page))
				heroCard[(origin%HEROCARD_NUM)].setCard();
			
			heroCard[(m_iFocus%HEROCARD_NUM)].setCard();
			
			panel_heroInfo.setRelayOn();
			csCommonData.Instance.UserData.BinarySerialize<MyData>(csCommonData.Instance.myData);

		}
	}
	
	public void OnClickPrePage()
	{
		// Adding max_page - 1 steps back one page without going negative: with 3 pages, page 0
		// goes to 2.
		current_page = (current_page + (max_page - 1)) % max_page;
		
		setCard();
		
		pagePanel.setPage(current_page);
	}
	
	public void OnClickNextPage()
	{
		// Wraps forward: with 3 pages, page 2 goes to 0.
		current_page = (current_page + 1) % max_page;
		
		setCard();
		
		pagePanel.setPage(current_page);
		
	}
	
	/// <summary>
	/// Refreshes all three cards and refocuses slot 0. clickHeroIcon then sets m_iFocus to
	/// current_page * 3, overwriting the 0 set here.
	/// </summary>
	public void setCard()
	{
		m_iFocus = 0;
		for(int i=0;i<HEROCARD_NUM;i++)
		{
			heroCard[i].setCard();
		}
		
		clickHeroIcon(0, heroCard[0].transform.localPosition);
		
	}
	
}
