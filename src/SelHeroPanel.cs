/*
 * Runs the hero selection screen: a row of HeroCard objects, a focus frame, an info panel, and
 * purchase and level-up actions, all reading and writing the shared csCommonData player data.
 * Start refreshes every card and selects the first. Clicking a card moves the focus frame, records
 * _selectedCardIndex and may scroll the draggable panel. The buy, select and level-up handlers all
 * act on that stored index. changeSelectedHero redraws the affected cards, updates the menu's hero
 * and serializes the player data.
 */
using UnityEngine;

public class SelHeroPanel : MonoBehaviour {
	public csMainMenu menuMgr;
	
	public UISprite sprite_focus;
	public HeroInfoPanel panel_heroInfo;
	public HeroCard[] _heroCards;
	public UIPanel _draggablePanel;
	
	
	/// <summary>
	/// This is -1 only until Start selects card 0. The price, flag and level arrays are all indexed
	/// with it.
	/// </summary>
	private int _selectedCardIndex = -1;
	
	void Awake(){
		// Awake needs an object tagged MAIN_MENU and a child named DraggablePanel, and finds both
		// before Start runs.
		GameObject obj = GameObject.FindGameObjectWithTag("MAIN_MENU");
		menuMgr = obj.GetComponent<csMainMenu>();
		_draggablePanel = transform.Find("DraggablePanel").GetComponent<UIPanel>();
	}
	
	void Start () {
		initPanel();
	}
	
	private void initPanel(){
		
		for (int i = 0; i < _heroCards.Length; i++ ){
			_heroCards[i].setCard();
		}
		
		// Selecting card 0 fills the info panel and frame at startup. This requires _heroCards to
		// have at least one entry.
		clickHeroIcon(_heroCards[0].gameObject);	
	}
	
	public void clickHeroIcon(GameObject cardObj){
		
		if(!sprite_focus.gameObject.activeSelf){
			sprite_focus.gameObject.SetActive(true);	
		}
		
		// The frame is placed one unit lower in z than the card and 2 units to its right.
		Vector3 position = cardObj.transform.localPosition;
		position.z--;
		position.x = position.x + 2.0f;
		sprite_focus.transform.localPosition = position;
		
		// The frame starts at 1.4 times its rest size (263.2 by 421.4) and eases down to 188 by
		// 301 over 0.15 seconds.
		Vector3 scale = new Vector3(188.0f, 301.0f, 1.0f);
		Vector3 tempScale = Vector3.Scale(scale, new Vector3(1.4f, 1.4f, 1.0f));
		sprite_focus.transform.localScale = tempScale;
		TweenScale.Begin(sprite_focus.gameObject, 0.15f, scale).method = UITweener.Method.EaseOut;

		HeroCard card = cardObj.GetComponent<HeroCard>();
		_selectedCardIndex = card.CardIndex;
		
		panel_heroInfo.setInfo(_selectedCardIndex);
		
		// For cards 0 to 3, when the panel's x is past a threshold, the panel is moved to a fixed
		// x and the clip range x is set to the negation of that x. For example, card 1 beyond -200
		// moves the panel to -203 and the clip range to 203.
		if(_selectedCardIndex==0){
			Vector3 tmpPos = _draggablePanel.transform.localPosition;
			if(tmpPos.x<0){
				_draggablePanel.transform.localPosition = new Vector3(0,tmpPos.y,tmpPos.z);
				Vector4 tmpCR = _draggablePanel.clipRange;
				tmpCR.x = 0;
				_draggablePanel.clipRange = tmpCR;
			}
		}
		
		if(_selectedCardIndex==1){
			Vector3 tmpPos = _draggablePanel.transform.localPosition;
			if(tmpPos.x<-200){
				_draggablePanel.transform.localPosition = new Vector3(-203,tmpPos.y,tmpPos.z);
				
				Vector4 tmpCR = _draggablePanel.clipRange;
				tmpCR.x = 203;
				_draggablePanel.clipRange = tmpCR;
			}
		}
		if(_selectedCardIndex==2){
			Vector3 tmpPos = _draggablePanel.transform.localPosition;
			// Card 2 snaps only when x lies strictly between -120 and -40; anywhere else the panel
			// stays put.
			if(tmpPos.x<-40 && tmpPos.x>-120){
				_draggablePanel.transform.localPosition = new Vector3(-1.4f,tmpPos.y,tmpPos.z);
				
				Vector4 tmpCR = _draggablePanel.clipRange;
				tmpCR.x = 1.4f;
				_draggablePanel.clipRange = tmpCR;
			}
		}
		if(_selectedCardIndex==3){
			Vector3 tmpPos = _draggablePanel.transform.localPosition;
			if(tmpPos.x<-60){
				_draggablePanel.transform.localPosition = new Vector3(-194,tmpPos.y,tmpPos.z);
				
				Vector4 tmpCR = _draggablePanel.clipRange;
				tmpCR.x = 194;
				_draggablePanel.clipRange = tmpCR;
			}
		}
	}
	
	/// <summary>
	/// A gold purchase sets both hero_open and hero_gain; changeSelectedHero saves them with the selection.
	/// </summary>
	public void clickBuyHeroGold(){
		// A balance exactly equal to the price is enough. The price is removed by passing its
		// negative to menuMgr.updateGold, and the purchase also makes this hero the selected one.
		if(Singleton<csCommonData>.Instance.myData.goldCount>=Singleton<csCommonData>.Instance.HeroPriceGold[_selectedCardIndex]){
			menuMgr.updateGold(-Singleton<csCommonData>.Instance.HeroPriceGold[_selectedCardIndex]);
			Singleton<csCommonData>.Instance.myData.hero_open[_selectedCardIndex] = true;
			Singleton<csCommonData>.Instance.myData.hero_gain[_selectedCardIndex] = true;
			changeSelectedHero(_selectedCardIndex);
			
			Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["heroBuySucc"];
			Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_BUYHEROSUCC, menuMgr.panel_popup);
		}
		else{
			Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["noGold"];
			Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_NOGOLD, menuMgr.panel_popup);
		}
		
	}
	
	/// <summary>
	/// A coin purchase sets only hero_gain; changeSelectedHero saves it with the selection.
	/// </summary>
	public void clickBuyHeroCoin(){
		// This follows the same flow as the gold purchase, checked against coinCount and deducted
		// through updateCoin.
		if(Singleton<csCommonData>.Instance.myData.coinCount>=Singleton<csCommonData>.Instance.HeroPriceCoin[_selectedCardIndex]){
			menuMgr.updateCoin(-Singleton<csCommonData>.Instance.HeroPriceCoin[_selectedCardIndex]);
			Singleton<csCommonData>.Instance.myData.hero_gain[_selectedCardIndex] = true;
			changeSelectedHero(_selectedCardIndex);
			Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["heroBuySucc"];
			Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_BUYHEROSUCC, menuMgr.panel_popup);
		}
		else{
			Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["noCoin"];
			Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_NOCOIN, menuMgr.panel_popup);
		}
	}
	
	private void changeSelectedHero(int index){
		// The previous hero is kept so that, if the new hero was the relay choice, the two swap.
		// For example, with selected 2 and relay 5, choosing 5 leaves selected 5 and relay 2.
		int tmpHero = Singleton<csCommonData>.Instance.myData.selectedHero;
		Singleton<csCommonData>.Instance.myData.selectedHero = index;
		if(Singleton<csCommonData>.Instance.myData.selectedRelay==index)
			Singleton<csCommonData>.Instance.myData.selectedRelay = tmpHero;
		// Both the old and new cards are redrawn by finding children named "card N". The second
		// lookup uses _selectedCardIndex, which equals index for every caller here.
		transform.Find("DraggablePanel/UIGrid/card "+tmpHero).GetComponent<HeroCard>().setCard();
		transform.Find("DraggablePanel/UIGrid/card "+_selectedCardIndex).GetComponent<HeroCard>().setCard();
		panel_heroInfo.setInfo(index);
		setCurrentHeroInfo(true);
		// A single serialization at the end stores the selection, the relay and any purchase flags
		// together.
		Singleton<csCommonData>.Instance.UserData.BinarySerialize<MyData>(Singleton<csCommonData>.Instance.myData);
	}
	
	private void setCurrentHeroInfo(bool changeHeroCos){
		
		
		int tmpHero = Singleton<csCommonData>.Instance.myData.selectedHero;
		
		// heroNum is set to mirror selectedHero. The menu's displayed hero is changed only when
		// the number is below 8.
		Singleton<csCommonData>.Instance.myData.heroNum = Singleton<csCommonData>.Instance.myData.selectedHero;
		if(changeHeroCos&&tmpHero<8)
			menuMgr.menuHero.changeHeroNum(tmpHero);
	}
	
	public void clickSelectHero(){
		changeSelectedHero(_selectedCardIndex);
		
	}
	
	public void clickLevelUp(){
		// Opens a confirmation panel as a child of this panel at z -3, passing the selected card
		// index.
		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/menupanel/pfIsLevelUpPanel"));
		obj.transform.parent = this.transform;
		obj.transform.localPosition = new Vector3(0,0,-3);
		obj.transform.localScale = new Vector3(1, 1, 1);
		obj.transform.GetComponent<csIsLevelUpPanel>().initPanel(_selectedCardIndex);
		
	}
	
	public void heroLevelUp(){
		
		// The level rises by one and is capped at 9, so a level-9 hero is saved unchanged. The
		// data is saved before the info panel is refreshed.
		Singleton<csCommonData>.Instance.myData.hero_lv[_selectedCardIndex] += 1;
		if(Singleton<csCommonData>.Instance.myData.hero_lv[_selectedCardIndex]>=9){
			Singleton<csCommonData>.Instance.myData.hero_lv[_selectedCardIndex] = 9;
		}
		Singleton<csCommonData>.Instance.UserData.BinarySerialize<MyData>(Singleton<csCommonData>.Instance.myData);
		panel_heroInfo.setInfo(_selectedCardIndex);
	}
	
	public void heroLevelUpOk(){
		
		// Shows the level-up result panel the same way clickLevelUp shows its confirmation.
		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/menupanel/pfLevelUpOkPanel"));
		obj.transform.parent = this.transform;
		obj.transform.localPosition = new Vector3(0,0,-3);
		obj.transform.localScale = new Vector3(1, 1, 1);
		obj.transform.GetComponent<csLevelUpOkPanel>().initPanel(_selectedCardIndex);
	}
}
