/*
 * Drives a costume inventory screen with four tabs (hat, body, manto, shoes), each a paged grid of
 * twelve icons over slot arrays in the shared csCommonData.myData. initPanel selects tab 0 and
 * slides the panel in; when endMove runs with the open flag set, it creates a csInfoPanel for the
 * equipped item, and the same method destroys the panel after a close. Clicking an icon turns its
 * page position into an absolute slot index in m_iFocus, which the details, equip, buy, sell and
 * upgrade code all read. Equipping, buying and upgrading write myData and save it with
 * BinarySerialize.
 */
using UnityEngine;
using System.Collections;

public class csSelectCostumePanel : MonoBehaviour  
{
	/// <summary>
	/// Icons per page, and the divisor that splits an absolute slot index into page and position,
	/// e.g. slot 14 is page 1, icon 2.
	/// </summary>
	public const int COUNTPERPAGE = 12;
	/// <summary>
	/// Menu manager used to restore the background, change coins, change the hero model and host
	/// popups; initPanel must set it before closing, selling or buying.
	/// </summary>
	public csMainMenu menuMgr;
	/// <summary>
	/// Slide tween for opening and closing; Start overwrites any Inspector value with the
	/// TweenPosition on this object.
	/// </summary>
	public TweenPosition tp;
	/// <summary>
	/// True after startOpen and false after startClose; endMove reads it to tell a finished opening
	/// from a finished closing.
	/// </summary>
	private bool m_bIsOpenMove;
	/// <summary>
	/// Absolute slot index into the open kind's slot array, current_page * COUNTPERPAGE plus the
	/// icon position, not the position on the page.
	/// </summary>
	public int m_iFocus;
	public int m_iPage;
	/// <summary>
	/// 0 hat, 1 body, 2 manto, 3 shoes; selects the slot array, equip index, string keys and price
	/// table in every branch below.
	/// </summary>
	public int m_iCostumeKind;
	public    UISprite       sprite_hat;
	public    UISprite       sprite_body;
	public    UISprite       sprite_manto;
	public    UISprite       sprite_shoes;
	public    UISprite       sprite_focus;
	/// <summary>
	/// Zero-based page shown; setTab resets it to 0 and the page buttons wrap it modulo max_page,
	/// which setTab sets to 2.
	/// </summary>
	public    int            current_page;
	public    int            max_page;
	/// <summary>
	/// Created by endMove after the opening tween; setCurrentCosInfo dereferences it.
	/// </summary>
	private   csInfoPanel    infoPanel;
	/// <summary>
	/// Created on the first setPage call and only moved to a new page afterwards.
	/// </summary>
	private   csPage pagePanel;
	public csCostumeInfoPanel panel_costumeInfo;
	/// <summary>
	/// One icon per page position, shared by both pages; each is redrawn with setIcon whenever the
	/// page, tab or slot contents change.
	/// </summary>
	public    csCostumeIcon[] costumeIcon = new csCostumeIcon[COUNTPERPAGE];
	public UIPanel panel_currentCosInfo;
	public UISprite sprite_equipIcon;
	public UILabel  label_equipCosName;
	public UILabel  label_equipEff0;
	public UILabel  label_equipEff1;
	public UILabel  label_equipEff2;
	
	public UIPanel panel_info;
	public UISprite sprite_infoIcon;
	public UILabel  label_infoName;
	public UILabel  label_infoEff0;
	public UILabel  label_infoEff1;
	public UILabel  label_infoEff2;
	public UILabel  label_infoLv;
	public UIImageButton button_equip;
	public UISprite sprite_equipped;
	public UIImageButton button_upgrade;
	public UISprite sprite_ugradeComplete;

	
	void Start ()
	{
		tp = GetComponent<TweenPosition>();
	}

	/// <summary>
	/// Switches to kind k: highlights one tab, resets to page 0 and slot 0 and selects that slot. A
	/// k outside 0 to 3 leaves every tab unhighlighted.
	/// </summary>
	public void setTab(int k)
	{
		m_iCostumeKind = k;
		sprite_hat.spriteName = "hat";
		sprite_body.spriteName = "body";
		sprite_manto.spriteName = "manto";
		sprite_shoes.spriteName = "leg";
		
		// MakePixelPerfect resizes each sprite to its new image and can shift its local position,
		// so positions are saved here and written back after it.
		Vector3 pos_hat   = sprite_hat.transform.localPosition;
		Vector3 pos_body  = sprite_body.transform.localPosition;
		Vector3 pos_manto = sprite_manto.transform.localPosition;
		Vector3 pos_shoes = sprite_shoes.transform.localPosition;
		
		if (m_iCostumeKind == 0) 
		{
			sprite_hat.spriteName = "hat_focus";
		}
		else if(m_iCostumeKind == 1) 
		{
			sprite_body.spriteName = "body_focus";
		}
		else if(m_iCostumeKind == 2) 
		{
			sprite_manto.spriteName = "manto_focus";
		}
		else if(m_iCostumeKind == 3) 
		{
			sprite_shoes.spriteName = "leg_focus";
		}

		max_page = 2;
		
		sprite_hat.MakePixelPerfect();
		sprite_body.MakePixelPerfect();
		sprite_manto.MakePixelPerfect();
		sprite_shoes.MakePixelPerfect();
		
		sprite_hat.transform.localPosition   = pos_hat;
		sprite_body.transform.localPosition  = pos_body;
		sprite_manto.transform.localPosition = pos_manto;
		sprite_shoes.transform.localPosition = pos_shoes;
		
		current_page = 0;
		m_iFocus = 0;
		// current_page and m_iFocus are reset first so that clickCostumeIcon computes slot 0 of
		// page 0.
		setPage(m_iFocus);
		// setPage may have opened the details through setInfoPanel; hiding them here opens a newly
		// chosen tab with details closed.
		panel_info.gameObject.SetActiveRecursively(false);
	}
	/// <summary>
	/// Redraws all twelve icons, selects position initIndex (0 to 11) on current_page, then builds
	/// the page indicator once or moves it to current_page.
	/// </summary>
	void setPage(int initIndex)
	{
		for (int i = 0 ; i < COUNTPERPAGE ; i++)
		{
			costumeIcon[i].setIcon();
		}
		clickCostumeIcon(initIndex, costumeIcon[initIndex].transform.localPosition);
		
		if (pagePanel == null) makePagePanel();
		else                   pagePanel.setPage(current_page);
	}
	
	public void initPanel(csMainMenu mMgr)
	{
		menuMgr = mMgr;
		setTab(0);
		StartCoroutine(startOpen());
	}
	
	/// <summary>
	/// Loads the page indicator prefab as a child placed below the grid and starts it at page 0 of
	/// max_page pages.
	/// </summary>
	void makePagePanel()
	{
		GameObject obj = Instantiate(Resources.Load("Prefabs/UI_MENU/menupanel/pfPagePanel")) as GameObject;
		obj.transform.parent = transform;
		obj.transform.localScale = new Vector3(1f,1f,1f);
		obj.transform.localPosition = new Vector3(0f, -136f, -0.1f);
		pagePanel = obj.transform.GetComponent<csPage>();
		pagePanel.initPage(max_page , 0);
	}
	
	/// <summary>
	/// Waits to the end of the frame, then marks the move as an opening before the tween starts, so
	/// endMove creates the info panel when it runs.
	/// </summary>
	IEnumerator startOpen()
	{
		yield return new WaitForEndOfFrame();
		m_bIsOpenMove = true;
		tp.Play(true);
		
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
	}
	
	/// <summary>
	/// Restores the menu background and clears the flag before reversing the tween, so endMove
	/// takes its destroying branch.
	/// </summary>
	IEnumerator startClose()
	{
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);
		yield return new WaitForEndOfFrame();
		menuMgr.restoreBg();
		m_bIsOpenMove = false;
		tp.Play(false);
		
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
	}
	
	/// <summary>
	/// infoPanel is only set by endMove after the opening tween; closing before that finishes has
	/// none to close.
	/// </summary>
	public void OnClickClose() 
	{
		StartCoroutine(startClose());
		if (infoPanel != null) infoPanel.closeInfo();
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);
	}
	/// <summary>
	/// Handles the end of either tween, chosen by m_bIsOpenMove. Opening: the scroll mask goes to
	/// the origin, a csInfoPanel is created beside this panel with panel_currentCosInfo, this
	/// object and the method name setCurrentEquipEff, and is refreshed at once. Closing: the mask's
	/// collider is turned off and this panel is destroyed. Both branches need an object tagged
	/// UI_MASK_SCROLL.
	/// </summary>
	public void endMove()
	{
		GameObject maskObj = GameObject.FindGameObjectWithTag("UI_MASK_SCROLL");
		if (m_bIsOpenMove) 
		{
			maskObj.transform.localPosition = new Vector3(0f,0f,0f);
			GameObject obj = Instantiate(Resources.Load("Prefabs/popup/pfInfoPanel")) as GameObject;
			obj.transform.parent = transform.parent;
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			obj.transform.localPosition = new Vector3(0f, 0f, 0f);
			infoPanel = obj.transform.GetComponent<csInfoPanel>();
			infoPanel.initPanel(panel_currentCosInfo, gameObject, "setCurrentEquipEff");
			setCurrentCosInfo();
		}
		else
		{	
			maskObj.collider.enabled = false;
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Fills the "costumeEff"+k string by replacing its ??? placeholder with val; e.g. k 2 and val
	/// 15 take costumeEff2 with 15 in place of ???. A negative val returns an empty string, which
	/// blanks that effect's label.
	/// </summary>
	public    string  getCostuemEffStr(int k, int val)
	{
		string effStr = string.Empty;
		if (val >= 0)
		{
			effStr = Singleton<csCommonData>.Instance.StringValue["costumeEff" + k].Replace("???", string.Empty + val);
		}
		return effStr;
	}
	
	/// <summary>
	/// Fills the details panel for slot m_iFocus of the open tab. A slot whose basic[0] is negative
	/// is empty and leaves the panel as it was. basic[0] picks the item's name and icon, basic[1]
	/// and basic[2] its main effect kind and value; addOn1 and addOn2 each add an adjective by
	/// their [0] and an effect by [1] and [2] when [0] is not negative.
	/// </summary>
	void setInfoPanel()
	{
		bool bActive = false;
		string adjectiveStr = string.Empty;
		string adjectiveStr2 = string.Empty;
		string costumeName = string.Empty;
		string iconName = string.Empty;
		bool   isEquip = false;
		
		CostumeData data = null;
		
		if (m_iCostumeKind == 0 && Singleton<csCommonData>.Instance.myData.hatSlot[m_iFocus].basic[0] >= 0)
		{
			data = Singleton<csCommonData>.Instance.myData.hatSlot[m_iFocus];
			costumeName = Singleton<csCommonData>.Instance.StringValue["hatName" + data.basic[0]];
			iconName = "icon_hat" + data.basic[0];
			bActive = true;
			if (Singleton<csCommonData>.Instance.myData.equipIndexHat == m_iFocus) isEquip = true;
		}
		else if(m_iCostumeKind == 1 && Singleton<csCommonData>.Instance.myData.bodySlot[m_iFocus].basic[0] >= 0) 
		{
			data = Singleton<csCommonData>.Instance.myData.bodySlot[m_iFocus];
			costumeName = Singleton<csCommonData>.Instance.StringValue["bodyName" + data.basic[0]];
			iconName = "icon_body" + data.basic[0];
			bActive = true;
			if (Singleton<csCommonData>.Instance.myData.equipIndexBody == m_iFocus) isEquip = true;
		}
		else if(m_iCostumeKind == 2 && Singleton<csCommonData>.Instance.myData.mantoSlot[m_iFocus].basic[0] >= 0)
		{
			data = Singleton<csCommonData>.Instance.myData.mantoSlot[m_iFocus];
			costumeName = Singleton<csCommonData>.Instance.StringValue["mantoName" + data.basic[0]];
			iconName = "icon_manto" + data.basic[0];
			bActive = true;
			if (Singleton<csCommonData>.Instance.myData.equipIndexManto == m_iFocus) isEquip = true;
		}
		else if(m_iCostumeKind == 3 && Singleton<csCommonData>.Instance.myData.shoesSlot[m_iFocus].basic[0] >= 0)
		{
			data = Singleton<csCommonData>.Instance.myData.shoesSlot[m_iFocus];
			costumeName = Singleton<csCommonData>.Instance.StringValue["shoesName" + data.basic[0]];
			iconName = "icon_shoes" + data.basic[0];
			bActive = true;
			panel_info.gameObject.SetActiveRecursively(true);
			if (Singleton<csCommonData>.Instance.myData.equipIndexShoes == m_iFocus) isEquip = true;
		}
		
		if (bActive)
		{
			label_infoEff0.text = string.Empty;
			label_infoEff1.text = string.Empty;
			label_infoEff2.text = string.Empty;
			
			if (data.addOn1[0] >= 0)
			{
				adjectiveStr   = Singleton<csCommonData>.Instance.StringValue["adjective0_" + data.addOn1[0]] + " ";
				label_infoEff1.text = getCostuemEffStr(data.addOn1[1], data.addOn1[2]);
			}
			
			if (data.addOn2[0] >= 0)
			{
				adjectiveStr2  = Singleton<csCommonData>.Instance.StringValue["adjective1_" + data.addOn2[0]] + " ";
				label_infoEff2.text = getCostuemEffStr(data.addOn2[1], data.addOn2[2]);
			}
			
			// The name reads the addOn2 adjective, then the addOn1 adjective, then the item name,
			// wrapped in an NGUI colour tag pair.
			label_infoName.text     = "[603b00]" + adjectiveStr2 + adjectiveStr + costumeName + "[-]";
			label_infoEff0.text     = getCostuemEffStr(data.basic[1], data.basic[2]);
			label_infoLv.text       = "Lv "+ data.lv;
			
			sprite_infoIcon.spriteName = iconName;
			sprite_infoIcon.MakePixelPerfect();
			// Activating recursively turns every child back on, both buttons and both state
			// sprites, so each check below then hides one of its pair.
			panel_info.gameObject.SetActiveRecursively(true);
			
			// Worn item: hide the equip button and keep the equipped mark; otherwise keep the
			// button and hide the mark.
			if (isEquip) button_equip.gameObject.SetActiveRecursively(false);
			else sprite_equipped.gameObject.active = false;
			
			
			// Level 9 or higher: hide the upgrade button and keep the finished mark; below that
			// the reverse.
			if (data.lv >= 9) button_upgrade.gameObject.SetActiveRecursively(false);
			else sprite_ugradeComplete.gameObject.active = false;
			
		}
	}
	
	/// <summary>
	/// Turns a page position into an absolute slot; e.g. page 1, index 3 gives 1 * 12 + 3 = 15.
	/// </summary>
	public void clickCostumeIcon(int index, Vector3 pos)
	{
		m_iFocus = (((current_page) * COUNTPERPAGE) + index);
		setInfoPanel();
	}
	public void clickCloseInfo()
	{
		panel_info.gameObject.SetActiveRecursively(false);
	}
	/// <summary>
	/// Equips the focused slot and swaps the equip button for the equipped mark without rebuilding
	/// the details.
	/// </summary>
	public void clickEquip()
	{
		selectCostume();
		Singleton<csCommonData>.Instance.playSound(0);
		button_equip.gameObject.SetActiveRecursively(false);
		sprite_equipped.gameObject.active = true;
	}
	/// <summary>
	/// Opens the upgrade panel as a child of this panel, passing it this panel, the open tab and
	/// the absolute slot; upgradeDone is the method here that stores upgrade results.
	/// </summary>
	public void clickGoUpgrade()
	{
		Singleton<csCommonData>.Instance.playSound(0);
		GameObject obj = Instantiate(Resources.Load("Prefabs/UI_MENU/menupanel/costume/pfUpgradeCosPanel")) as GameObject;
		csCosutmeUpgradePanel temp = obj.transform.GetComponent<csCosutmeUpgradePanel>();
		temp.transform.parent = transform;
		temp.transform.localPosition = new Vector3(0f, 172f, -4f);
		temp.transform.localScale = new Vector3(1f, 1f, 1f);
		temp.initPanel(transform.GetComponent<csSelectCostumePanel>(), m_iCostumeKind, m_iFocus);
	}
	/// <summary>
	/// Builds the confirmation text from the name now in the details, so it matches the slot last
	/// shown by setInfoPanel; the popup's yes button is wired to sellYes on this object.
	/// </summary>
	public void clickSell()
	{
		// The sale message shows the 50 coins that sellYes pays.
		string costumeStr = ("[" + label_infoName.text + "]\n \n" + Singleton<csCommonData>.Instance.StringValue["sell_equipment"].Replace("???", string.Empty + 50));
		Singleton<csCommonData>.Instance.Popup_currentStr = costumeStr;
		GameObject popup_obj = (GameObject)Instantiate(Resources.Load("Prefabs/popup/pfPopup"));
		csPopup popup_instance = popup_obj.transform.GetComponent<csPopup>();
		popup_instance.setPopupID(csCommonData.POPUP_ID.POPUP_SELL_EQUIPMENT);
		popup_instance.setYesButtonMsg(this.gameObject, "sellYes");
		popup_obj.transform.parent = transform;
		popup_obj.transform.localScale = new Vector3(1f, 1f, 1f);
		popup_obj.transform.localPosition = new Vector3(0f, 0f, -100f);

	}
	/// <summary>
	/// Selling marks the slot empty (basic[0] = -1) and pays 50 coins. Selling the worn costume
	/// leaves its kind unworn: equip index -1, and the default costume 0 on the hero.
	/// </summary>
	public void sellYes()
	{
		if (m_iCostumeKind == 0)
		{
			Singleton<csCommonData>.Instance.myData.hatSlot[m_iFocus].basic[0] = -1;
			if (Singleton<csCommonData>.Instance.myData.equipIndexHat == m_iFocus)
			{
				Singleton<csCommonData>.Instance.myData.equipIndexHat = -1;
				Singleton<csCommonData>.Instance.myData.hatNum = 0;
				menuMgr.menuHero.changeHeroHat(0);
				setCurrentCosInfo();
			}
		}
		else if(m_iCostumeKind == 1)
		{
			Singleton<csCommonData>.Instance.myData.bodySlot[m_iFocus].basic[0] = -1;
			if (Singleton<csCommonData>.Instance.myData.equipIndexBody == m_iFocus)
			{
				Singleton<csCommonData>.Instance.myData.equipIndexBody = -1;
				Singleton<csCommonData>.Instance.myData.bodyNum = 0;
				menuMgr.menuHero.changeHeroBody(0);
				setCurrentCosInfo();
			}
		}
		else if(m_iCostumeKind == 2)
		{
			Singleton<csCommonData>.Instance.myData.mantoSlot[m_iFocus].basic[0] = -1;
			if (Singleton<csCommonData>.Instance.myData.equipIndexManto == m_iFocus)
			{
				Singleton<csCommonData>.Instance.myData.equipIndexManto = -1;
				Singleton<csCommonData>.Instance.myData.mantoNum = 0;
				menuMgr.menuHero.changeHeroManto(0);
				setCurrentCosInfo();
			}
		}
		else if(m_iCostumeKind == 3)
		{
			Singleton<csCommonData>.Instance.myData.shoesSlot[m_iFocus].basic[0] = -1;
			if (Singleton<csCommonData>.Instance.myData.equipIndexShoes == m_iFocus)
			{
				Singleton<csCommonData>.Instance.myData.equipIndexShoes = -1;
				Singleton<csCommonData>.Instance.myData.legNum = 0;
				menuMgr.menuHero.changeHeroShoes(0);
				setCurrentCosInfo();
			}
		}

		// The sold slot can be any position on the page, so all twelve icons are redrawn.
		for (int i = 0 ; i < COUNTPERPAGE ; i++)
		{
			costumeIcon[i].setIcon();
		}
		// The focused slot is now empty, so its details are closed.
		panel_info.gameObject.SetActiveRecursively(false);
		menuMgr.updateCoin(50);
	}
	
	/// <summary>
	/// Each tab handler acts only on a change of tab: setTab rebuilds page 0, the info panel
	/// refreshes for the new kind, and sound 4 plays. Clicking the open tab does nothing.
	/// setCurrentCosInfo needs the infoPanel that endMove creates.
	/// </summary>
	public void OnClickTabHat() 
	{
		if (m_iCostumeKind != 0)
		{
			setTab(0);
			setCurrentCosInfo();
			Singleton<csCommonData>.Instance.playSound(4);
		}
	}	
	public void OnClickTabBody() 
	{
		if (m_iCostumeKind != 1)
		{
			setTab(1);
			setCurrentCosInfo();
			Singleton<csCommonData>.Instance.playSound(4);
		}
	}	
	public void OnClickTabManto() 
	{
		if (m_iCostumeKind != 2)
		{
			setTab(2);
			setCurrentCosInfo();
			Singleton<csCommonData>.Instance.playSound(4);
		}
	}
	
	public void OnClickTabShoes() 
	{
		if (m_iCostumeKind != 3)
		{
			setTab(3);
			setCurrentCosInfo();
			Singleton<csCommonData>.Instance.playSound(4);
		}
	}
	
	public void OnclickChoiceButton() 
	{
		selectCostume();
		Singleton<csCommonData>.Instance.playSound(0);
	}
	
	/// <summary>
	/// Equips slot m_iFocus of the open tab and saves. The old equip index is kept, the new one
	/// stored, and the worn-item number copied from the slot's basic[0]. The old slot's icon is
	/// redrawn only when it is on the page shown: old index 14 on page 1 gives 14 / 12 = 1, so icon
	/// 14 % 12 = 2 is redrawn; -1 means nothing was worn and is skipped. The hero model changes
	/// only for numbers below 12 (hat, body) or 8 (manto, shoes).
	/// </summary>
	public void selectCostume() 
	{
		int lastIndex = 0;
		if (this.m_iCostumeKind == 0)
		{
			lastIndex = Singleton<csCommonData>.Instance.myData.equipIndexHat;
			Singleton<csCommonData>.Instance.myData.equipIndexHat = m_iFocus;
			Singleton<csCommonData>.Instance.myData.hatNum = Singleton<csCommonData>.Instance.myData.hatSlot[Singleton<csCommonData>.Instance.myData.equipIndexHat].basic[0];
			if (lastIndex >= 0 && lastIndex / COUNTPERPAGE == current_page) costumeIcon[lastIndex % COUNTPERPAGE].setIcon();
			if (Singleton<csCommonData>.Instance.myData.hatNum < COUNTPERPAGE) menuMgr.menuHero.changeHeroHat(Singleton<csCommonData>.Instance.myData.hatNum);
		}
		else if(this.m_iCostumeKind == 1) 
		{
			lastIndex = Singleton<csCommonData>.Instance.myData.equipIndexBody;
			Singleton<csCommonData>.Instance.myData.equipIndexBody = m_iFocus;
			Singleton<csCommonData>.Instance.myData.bodyNum = Singleton<csCommonData>.Instance.myData.bodySlot[Singleton<csCommonData>.Instance.myData.equipIndexBody].basic[0];
			if (lastIndex >= 0 && lastIndex / COUNTPERPAGE == current_page) costumeIcon[lastIndex % COUNTPERPAGE].setIcon();
			if (Singleton<csCommonData>.Instance.myData.bodyNum < COUNTPERPAGE) menuMgr.menuHero.changeHeroBody(Singleton<csCommonData>.Instance.myData.bodyNum);
		}
		else if(this.m_iCostumeKind == 2) 
		{
			lastIndex = Singleton<csCommonData>.Instance.myData.equipIndexManto;
			Singleton<csCommonData>.Instance.myData.equipIndexManto = m_iFocus;
			Singleton<csCommonData>.Instance.myData.mantoNum = Singleton<csCommonData>.Instance.myData.mantoSlot[Singleton<csCommonData>.Instance.myData.equipIndexManto].basic[0];
			if (lastIndex >= 0 && lastIndex / COUNTPERPAGE == current_page) costumeIcon[lastIndex % COUNTPERPAGE].setIcon();
			if (Singleton<csCommonData>.Instance.myData.mantoNum < 8) menuMgr.menuHero.changeHeroManto(Singleton<csCommonData>.Instance.myData.mantoNum);
		}
		else if(this.m_iCostumeKind == 3) 
		{
			lastIndex = Singleton<csCommonData>.Instance.myData.equipIndexShoes;
			Singleton<csCommonData>.Instance.myData.equipIndexShoes = m_iFocus;
			Singleton<csCommonData>.Instance.myData.legNum = Singleton<csCommonData>.Instance.myData.shoesSlot[Singleton<csCommonData>.Instance.myData.equipIndexShoes].basic[0];
			if (lastIndex >= 0 && lastIndex / COUNTPERPAGE == current_page) costumeIcon[lastIndex % COUNTPERPAGE].setIcon();
			if (Singleton<csCommonData>.Instance.myData.legNum < 8) menuMgr.menuHero.changeHeroShoes(Singleton<csCommonData>.Instance.myData.legNum);
		}
		
		// The new slot is on the page shown, since m_iFocus is only set from that page's
		// positions.
		costumeIcon[m_iFocus % COUNTPERPAGE].setIcon();
		setCurrentCosInfo();
		// Saves the whole myData after the equip change.
		Singleton<csCommonData>.Instance.UserData.BinarySerialize<MyData>(Singleton<csCommonData>.Instance.myData);
	}
	
	/// <summary>
	/// The price comes from the open kind's price table at index m_iFocus. With enough coins (an
	/// equal count is enough) the price is taken, the slot is equipped through selectCostume and a
	/// success popup shows; otherwise only the no-coin popup shows. Sound 0 plays in both cases.
	/// </summary>
	public void OnClickBuyButton() 
	{
		int price = 0;
		int currentHero = m_iFocus;
		if (m_iCostumeKind == 0)
		{
			price = Singleton<csCommonData>.Instance.HatPrice[currentHero];
		}
		else if(m_iCostumeKind == 1)
		{
			price = Singleton<csCommonData>.Instance.BodyPrice[currentHero];
		}
		else if(m_iCostumeKind == 2)
		{
			price = Singleton<csCommonData>.Instance.MantoPrice[currentHero];
		}
		else if(m_iCostumeKind == 3)
		{
			price = Singleton<csCommonData>.Instance.ShoesPrice[currentHero];
		}
		
		if (Singleton<csCommonData>.Instance.myData.coinCount >= price)
		{
			menuMgr.updateCoin(-price);
			selectCostume();
			Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["heroBuySucc"];
			Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_BUYHEROSUCC, menuMgr.panel_popup);
		}
		else
		{
			Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["noCoin"];
			Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_NOCOIN, menuMgr.panel_popup);
		}
		Singleton<csCommonData>.Instance.playSound(0);
	}
	/// <summary>
	/// Shows the equipped item of the open tab. data stays null when nothing of the kind is worn
	/// (equip index -1, or an empty manto or shoes slot), and the board is left empty.
	/// </summary>
	public void setCurrentEquipEff()
	{
		int invenIndex = 0;
		string adjectiveStr  = string.Empty;
		string adjectiveStr2 = string.Empty;
		string costumeName   = string.Empty;
		string iconName      = string.Empty;
		
		CostumeData data = null;
		
		if (m_iCostumeKind == 0 && Singleton<csCommonData>.Instance.myData.equipIndexHat >= 0)
		{
			invenIndex = Singleton<csCommonData>.Instance.myData.equipIndexHat;
			data = Singleton<csCommonData>.Instance.myData.hatSlot[invenIndex];
			costumeName = Singleton<csCommonData>.Instance.StringValue["hatName" + data.basic[0]];
			iconName    = "icon_hat"  + data.basic[0];
		}
		else if(m_iCostumeKind == 1 && Singleton<csCommonData>.Instance.myData.equipIndexBody >= 0)
		{
			invenIndex = Singleton<csCommonData>.Instance.myData.equipIndexBody;
			data = Singleton<csCommonData>.Instance.myData.bodySlot[invenIndex];
			costumeName = Singleton<csCommonData>.Instance.StringValue["bodyName" + data.basic[0]];
			iconName    = "icon_body" + data.basic[0];
		}
		else if(m_iCostumeKind == 2 && Singleton<csCommonData>.Instance.myData.equipIndexManto >= 0 && Singleton<csCommonData>.Instance.myData.mantoSlot[Singleton<csCommonData>.Instance.myData.equipIndexManto].basic[0] >= 0)
		{
			invenIndex = Singleton<csCommonData>.Instance.myData.equipIndexManto;
			data = Singleton<csCommonData>.Instance.myData.mantoSlot[invenIndex];
			costumeName = Singleton<csCommonData>.Instance.StringValue["mantoName" + data.basic[0]];
			iconName    = "icon_manto"  + data.basic[0];
		}
		else if(m_iCostumeKind == 3 && Singleton<csCommonData>.Instance.myData.equipIndexShoes >= 0 && Singleton<csCommonData>.Instance.myData.shoesSlot[Singleton<csCommonData>.Instance.myData.equipIndexShoes].basic[0] >= 0)
		{
			invenIndex = Singleton<csCommonData>.Instance.myData.equipIndexShoes;
			data = Singleton<csCommonData>.Instance.myData.shoesSlot[invenIndex];
			costumeName = Singleton<csCommonData>.Instance.StringValue["shoesName" + data.basic[0]];
			iconName    = "icon_shoes"  + data.basic[0];
		}
		
		// Cleared on every call so effects of the previous tab or item don't remain when the new
		// item has fewer effects or none.
		label_equipEff0.text = string.Empty;
		label_equipEff1.text = string.Empty;
		label_equipEff2.text = string.Empty;
		
		if (data != null && data.addOn1[0] >= 0)
		{
			adjectiveStr   = Singleton<csCommonData>.Instance.StringValue["adjective0_" + data.addOn1[0]] + " ";
			label_equipEff1.text = getCostuemEffStr(data.addOn1[1], data.addOn1[2]);
		}

		if (data != null && data.addOn2[0] >= 0)
		{
			adjectiveStr2  = Singleton<csCommonData>.Instance.StringValue["adjective1_" + data.addOn2[0]] + " ";
			label_equipEff2.text = getCostuemEffStr(data.addOn2[1], data.addOn2[2]);
		}
		
		// With data null only the colour tags remain and the name label shows no item name.
		label_equipCosName.text = "[603b00]" + adjectiveStr2 + adjectiveStr + costumeName + "[-]";
		if (data != null) label_equipEff0.text = getCostuemEffStr(data.basic[1], data.basic[2]);

		sprite_equipIcon.spriteName = iconName;
		sprite_equipIcon.MakePixelPerfect();
	}
	
	public void setCurrentTotalEff()
	{
	}
	
	/// <summary>
	/// Asks infoPanel to refresh; endMove must have created it first.
	/// </summary>
	void setCurrentCosInfo()
	{
		infoPanel.changeInfo();
	}
	
	/// <summary>
	/// Steps back one page with wrap-around: adding max_page before the modulo keeps the result
	/// non-negative, e.g. page 0 gives (0 + 2 - 1) % 2 = 1. setPage(0) then selects the first icon
	/// of the new page and, unlike setTab, leaves its details open when that slot holds an item.
	/// </summary>
	public void OnClickPrePage()
	{
		Singleton<csCommonData>.Instance.playSound(0);
		current_page = (current_page + max_page - 1) % max_page;
		setPage(0);
	}

	/// <summary>
	/// Steps forward with wrap-around, e.g. page 1 gives (1 + 1) % 2 = 0.
	/// </summary>
	public void OnClickNextPage()
	{
		Singleton<csCommonData>.Instance.playSound(0);
		current_page = (current_page + 1) % max_page;
		setPage(0);
	}
	
	/// <summary>
	/// Stores an upgrade of slot m_iFocus: lv becomes its level, and nextval[0], [1] and [2]
	/// replace the values of the main effect, addOn1 and addOn2, so nextval needs at least three
	/// entries. The details are redrawn, the info panel is refreshed only when the upgraded slot is
	/// worn, and myData is saved.
	/// </summary>
	public void upgradeDone(int lv, int[] nextval)
	{
		bool isUpgreadedIndex = false;
		if (this.m_iCostumeKind == 0)
		{
			Singleton<csCommonData>.Instance.myData.hatSlot[m_iFocus].lv       = lv;
			Singleton<csCommonData>.Instance.myData.hatSlot[m_iFocus].basic[2] = nextval[0];
			Singleton<csCommonData>.Instance.myData.hatSlot[m_iFocus].addOn1[2] = nextval[1];
			Singleton<csCommonData>.Instance.myData.hatSlot[m_iFocus].addOn2[2] = nextval[2];
			if (Singleton<csCommonData>.Instance.myData.equipIndexHat == m_iFocus) isUpgreadedIndex = true;
		}
		else if(this.m_iCostumeKind == 1) 
		{
			Singleton<csCommonData>.Instance.myData.bodySlot[m_iFocus].lv       = lv;
			Singleton<csCommonData>.Instance.myData.bodySlot[m_iFocus].basic[2] = nextval[0];
			Singleton<csCommonData>.Instance.myData.bodySlot[m_iFocus].addOn1[2] = nextval[1];
			Singleton<csCommonData>.Instance.myData.bodySlot[m_iFocus].addOn2[2] = nextval[2];
			if (Singleton<csCommonData>.Instance.myData.equipIndexBody == m_iFocus) isUpgreadedIndex = true;
		}
		else if(this.m_iCostumeKind == 2) 
		{
			Singleton<csCommonData>.Instance.myData.mantoSlot[m_iFocus].lv       = lv;
			Singleton<csCommonData>.Instance.myData.mantoSlot[m_iFocus].basic[2] = nextval[0];
			Singleton<csCommonData>.Instance.myData.mantoSlot[m_iFocus].addOn1[2] = nextval[1];
			Singleton<csCommonData>.Instance.myData.mantoSlot[m_iFocus].addOn2[2] = nextval[2];
			if (Singleton<csCommonData>.Instance.myData.equipIndexManto == m_iFocus) isUpgreadedIndex = true;
		}
		else if(this.m_iCostumeKind == 3) 
		{
			Singleton<csCommonData>.Instance.myData.shoesSlot[m_iFocus].lv       = lv;
			Singleton<csCommonData>.Instance.myData.shoesSlot[m_iFocus].basic[2] = nextval[0];
			Singleton<csCommonData>.Instance.myData.shoesSlot[m_iFocus].addOn1[2] = nextval[1];
			Singleton<csCommonData>.Instance.myData.shoesSlot[m_iFocus].addOn2[2] = nextval[2];
			if (Singleton<csCommonData>.Instance.myData.equipIndexShoes == m_iFocus) isUpgreadedIndex = true;
		}
		
		setInfoPanel();
		if (isUpgreadedIndex) setCurrentCosInfo();
		Singleton<csCommonData>.Instance.UserData.BinarySerialize<MyData>(Singleton<csCommonData>.Instance.myData);
	}
}
