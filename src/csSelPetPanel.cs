/*
 * Controls the pet selection screen: eight reused pet icons per page across three pages, a focus
 * marker, a pet detail panel and a panel for the current pet. initPanel refreshes the icons,
 * builds the page indicator, focuses pet 0 and slides the screen in. endMove runs when the slide
 * ends: after opening it creates the info panel and shows the current pet; after closing it
 * disables the scroll mask's collider and destroys the screen. Choosing or gaining a pet writes
 * selectedPet to the shared player data and serializes it.
 */
using UnityEngine;
using System.Collections;

public class csSelPetPanel : MonoBehaviour {

	public csMainMenu menuMgr;
	public UISprite sprite_focus;
	public UIPanel panel_currentInfo;
	public csPetInfoPanel panel_petInfo;

	public TweenPosition tp;
	private bool m_bIsOpenMove;

	/// <summary>
	/// The eight icons are reused on every page; the pet index is current_page*8 plus the slot.
	/// </summary>
	public csPetIcon[] petIcon = new csPetIcon[8];
	/// <summary>
	/// The focused pet's overall index, or -1 until the first focus.
	/// </summary>
	public int m_iFocus;

	public int current_page;
	public int max_page;
	private csInfoPanel infoPanel;

	private csPage pagePanel;

	private int current_pet_index;
	public UILabel label_currentPetName;
	public UILabel label_currentEffBasic;
	public UILabel label_currentEffAdd;

	void Start(){
		tp = transform.GetComponent<TweenPosition>();
	}
	
	public void initPanel(csMainMenu mMgr){
		menuMgr = mMgr;
		current_page = 0;
		m_iFocus = -1;
		for(int i = 0; i < 8; i++){
			petIcon[i].setIcon();
		}

		// Evaluates to 3, so pages 0 to 2 and pets 0 to 23 can be reached.
		max_page = (int)Mathf.Ceil(3f);
		makePagePanel();

		// Focuses slot 0 of page 0, that is pet 0, before the slide in starts.
		clickPetIcon(0, petIcon[0].transform.localPosition);

		StartCoroutine(startOpen());
	}

	private void makePagePanel(){
		var obj = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/menupanel/pfPagePanel"));
		obj.transform.parent = this.transform;
		obj.transform.localScale = new Vector3(1,1,1);
		obj.transform.localPosition = new Vector3(0,110,-0.1f);
		pagePanel = obj.transform.GetComponent<csPage>();
		pagePanel.initPage(max_page, 0);
	}

	IEnumerator startOpen(){
		yield return new WaitForEndOfFrame();
		m_bIsOpenMove = true;
		tp.Play(true);

		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
	}

	IEnumerator startClose(){
		yield return new WaitForEndOfFrame();
		menuMgr.restoreBg();
		m_bIsOpenMove = false;
		tp.Play(false);

		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
	}

	public void OnClickClose(){
		StartCoroutine(startClose());
		// infoPanel is only created in endMove after the open tween finishes; closing before then
		// has none to close.
		if(infoPanel != null) infoPanel.closeInfo();

		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);
	}

	public void endMove(){
		// A GameObject tagged UI_MASK_SCROLL must exist: it is moved to the origin on open, and
		// its collider is turned off on close.
		GameObject obj = GameObject.FindGameObjectWithTag("UI_MASK_SCROLL");
		if(m_bIsOpenMove){
			
			obj.transform.localPosition = new Vector3(0,0,0);

			GameObject tmp = (GameObject)Instantiate(Resources.Load("Prefabs/popup/pfInfoPanel"));
			tmp.transform.parent = transform.parent;
			tmp.transform.localScale = new Vector3(1,1,1);
			tmp.transform.localPosition = new Vector3(0,0,0);
			infoPanel = tmp.transform.GetComponent<csInfoPanel>();
			// Passes panel_currentInfo, this screen and the method name setCurrentInfo to the info
			// panel.
			infoPanel.initPanel(panel_currentInfo, gameObject, "setCurrentInfo");
			setCurrentPetInfo();
		}
		else{
			obj.collider.enabled = false;
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Builds the current pet's text: slot 0 is the basic effect and slot 1 shows its effect or
	/// emptySlot, because an effKind of 0 marks an empty slot. The slot 2 text is appended after a
	/// slash only when PetEffCount is 2 and effKind[2] is not 0.
	/// </summary>
	public void setCurrentInfo(){
		int pIndex = Singleton<csCommonData>.Instance.myData.selectedPet;
		label_currentPetName.text = Singleton<csCommonData>.Instance.PetString["pName"+pIndex];
		label_currentEffBasic.text = Singleton<csCommonData>.Instance.getPetEffStr(pIndex,0,true);
		string eff01, eff02;
		bool TwoEff = false;
		if(Singleton<csCommonData>.Instance.myData.petData[pIndex].effKind[1]==0){
			eff01 = Singleton<csCommonData>.Instance.PetString["emptySlot"];
		}
		else{
			eff01 = Singleton<csCommonData>.Instance.getPetEffStr(pIndex,1,true);
		}

		if(Singleton<csCommonData>.Instance.PetEffCount[pIndex] == 2){
			if(Singleton<csCommonData>.Instance.myData.petData[pIndex].effKind[2]==0){
				eff02 = Singleton<csCommonData>.Instance.PetString["emptySlot"];
			}
			else{
				eff02 = Singleton<csCommonData>.Instance.getPetEffStr(pIndex,2,true);
				TwoEff = true;
			}
		}
		else{
			eff02 = Singleton<csCommonData>.Instance.PetString["blockSlot"];
		}
		label_currentEffAdd.text = eff01;
		if(TwoEff){
			label_currentEffAdd.text += "/" + eff02;
		}
	}

	/// <summary>
	/// Calls infoPanel, which is set only in endMove, so this must not run before the open slide
	/// has finished.
	/// </summary>
	private void setCurrentPetInfo(){
		current_pet_index = Singleton<csCommonData>.Instance.myData.selectedPet;
		infoPanel.changeInfo();
		menuMgr.changeSelectedPet(current_pet_index);
	}


	public void clickPetIcon(int index, Vector3 pos){
		// Turns the slot into an overall pet index: page 1, slot 3 gives pet 11.
		m_iFocus = current_page * 8 + index;
		
		if(!sprite_focus.gameObject.active){
			sprite_focus.gameObject.active = true;
		}


		// Places the marker one unit lower in z than the icon.
		pos.z--;
		sprite_focus.transform.localPosition = pos;
		// The marker jumps to 1.4 times its 144 by 142 size and shrinks back to that size over
		// 0.15 seconds.
		Vector3 endScale = new Vector3(144,142,1);
		Vector3 targetScale = Vector3.Scale(endScale, new Vector3(1.4f,1.4f,1));
		sprite_focus.transform.localScale = targetScale;
		TweenScale.Begin(sprite_focus.gameObject, 0.15f , endScale).method = UITweener.Method.EaseOut;
		panel_petInfo.setInfo(m_iFocus);
	}

	private void setPage(int initIndex){
		for(int i = 0; i < 8; i++){
			petIcon[i].setIcon();
		}

		clickPetIcon(initIndex, petIcon[initIndex].transform.localPosition);
		pagePanel.setPage(current_page);
	}

	/// <summary>
	/// Wraps round: going back from page 0 leads to page 2, and every page change focuses slot 0.
	/// </summary>
	public void OnClickPrePage(){
		current_page--;
		if(current_page<0){
			current_page = max_page-1;
		}

		setPage(0);

	}
	
	public void OnClickNextPage(){
		current_page++;
		// Going forward from the last page wraps to page 0.
		if(current_page>max_page-1){
			current_page = 0;
		}

		setPage(0);
	}

	public void OnClickPetLottery(){
		var obj = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/menupanel/pet/pfSelectPetLottery"));
		obj.transform.parent = this.transform;
		obj.transform.localPosition = new Vector3(0,0,-3);
		obj.transform.localScale = new Vector3(1,1,1);
		
		csPetLottery tmpPanel = obj.transform.GetComponent<csPetLottery>();
		tmpPanel.initPanel();
	}

	public void bornPet(){
		var obj = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/menupanel/pet/pfBornPet"));
		obj.transform.parent = this.transform;
		obj.transform.localPosition = new Vector3(0,0,-3);
		obj.transform.localScale = new Vector3(1,1,1);
	}

	public void OnClickSelectPet(){
		changePet(m_iFocus);
	}

	public void OnClickEffMgr(){
		var obj = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/menupanel/pet/pfPetEffMgrPanel"));
		obj.transform.parent = this.transform;
		obj.transform.localPosition = new Vector3(0,0,-3);
		obj.transform.localScale = new Vector3(1,1,1);
		
		csPetEffMgr tmpPanel = obj.transform.GetComponent<csPetEffMgr>();
		tmpPanel.initPanel(m_iFocus);
	}

	/// <summary>
	/// Marks the pet as gained and selects it. If the pet is on the shown page, changePet handles
	/// it; otherwise the screen jumps to its page (pet 13 gives page 1, slot 5), focuses it and
	/// updates the current pet. The data is serialized in either case.
	/// </summary>
	public void newPet(int index){
		Singleton<csCommonData>.Instance.myData.petData[index].isGain = true;
		int petPage = index/8;
		if(petPage == current_page){
			changePet(index);
		}
		else{
			m_iFocus = index;
			Singleton<csCommonData>.Instance.myData.selectedPet = index;
			current_page = petPage;
			setPage(m_iFocus%8);
			setCurrentPetInfo();
		}
		//			마이펫 데이터 저장.......
		Singleton<csCommonData>.Instance.UserData.BinarySerialize<MyData>(Singleton<csCommonData>.Instance.myData);

	}

	/// <summary>
	/// Does nothing if the pet is already selected. Otherwise it refreshes the old icon only if
	/// that pet is on the shown page, refreshes the icon at index%8, moves the focus there or just
	/// refreshes the detail panel if the focus is already on it, and then saves; the new pet is
	/// taken to be on the shown page.
	/// </summary>
	public void changePet(int index){
		int pIndex = Singleton<csCommonData>.Instance.myData.selectedPet;
		if(pIndex != index){
			Singleton<csCommonData>.Instance.myData.selectedPet = index;
			if(pIndex/8 == current_page){
				petIcon[pIndex%8].setIcon();
			}
			int target = index%8;
			petIcon[target].setIcon();

			if(m_iFocus != index){
				clickPetIcon(target, petIcon[target].transform.localPosition);
			}
			else{
				panel_petInfo.setInfo(index);
			}
			setCurrentPetInfo();
			Singleton<csCommonData>.Instance.UserData.BinarySerialize<MyData>(Singleton<csCommonData>.Instance.myData);
		}
	}

}
