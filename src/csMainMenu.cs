using UnityEngine;

/// <summary>
/// Main menu manager on the menu scene's object tagged MAIN_MENU: it shows the gold, coin and wing
/// egg counts, the hero preview and the menu pet, plays the menu music, and opens every menu panel.
/// Panels made from prefabs go under panel_popup, the popup panel they also hand to their popups.
/// </summary>
public class csMainMenu : MonoBehaviour
{
	public enum GAMESTATE
	{
		MAIN = 0,
		READY,
	}

	// Set by csGameResult before it loads the menu: MAIN for its main button, READY for its ready
	// button.
	public static GAMESTATE gState = GAMESTATE.MAIN;

	public csCommonData commonData;
	public UIPanel panel_popup;
	public csMenuHero menuHero;
	public csMenuPet menuPet;
	public UILabel label_heroName;

	public UILabel label_gold;
	public UILabel label_coin;
	public UILabel label_wingEgg;

	// Hidden while the hero, costume or pet panel covers the menu; restoreBg shows it again.
	public GameObject obj_bg;

	// Panels kept in the scene, shown and hidden rather than made and destroyed.
	public SelHeroPanel panel_selHero;
	public TrophyPanel panel_trophy;
	public MissionPanel panel_mission;
	public csWorldMapPanel panel_worldMap;

	// Ranking board: one pfRankingItem row per RankList entry.
	public UIDraggablePanel panel_rankList;
	public UIGrid grid_rank;
	// Board shown beside a ranking row by its hero button; it sits in the list's space, outside
	// grid_rank, whose children are the rows.
	public GameObject obj_heroCos;
	public UILabel label_heroCosName;
	public csMenuHero heroCos_hero;

	// Index of the ranking row being made; RankingItem.addItemRaking reads it.
	public int makeNumber;

	private csMsgPanel msgPanel;
	private int m_iHeroCosIndex = -1;

	void Start () {
		commonData = Singleton<csCommonData>.Instance;

		label_gold.text = string.Format("{0:N0}", commonData.myData.goldCount);
		label_coin.text = string.Format("{0:N0}", commonData.myData.coinCount);
		label_wingEgg.text = string.Format("{0:N0}", commonData.myData.wingEggCount);

		// The preview wears the saved costume of the selected hero.
		menuHero.initHero(commonData.myData.selectedHero, commonData.myData.hatNum, commonData.myData.bodyNum,
			commonData.myData.mantoNum, commonData.myData.legNum);
		label_heroName.text = commonData.StringValue["hName" + commonData.myData.selectedHero];

		menuPet.makePet(commonData.myData.selectedPet);

		// menuOption[0] is the music switch of the options panel.
		BGMOnOff(commonData.myData.menuOption[0]);
	}

	//////////////////////////////////////////////////////////
	// counts
	//////////////////////////////////////////////////////////

	/// <summary>
	/// delta is added (negative to pay), the label shows the new count and the data is saved.
	/// </summary>
	public void updateGold(int delta) {
		commonData.myData.goldCount += delta;
		label_gold.text = string.Format("{0:N0}", commonData.myData.goldCount);
		commonData.UserData.BinarySerialize(commonData.myData);
	}

	public void updateCoin(int delta) {
		commonData.myData.coinCount += delta;
		label_coin.text = string.Format("{0:N0}", commonData.myData.coinCount);
		commonData.UserData.BinarySerialize(commonData.myData);
	}

	public void updateWingEgg(int delta) {
		commonData.myData.wingEggCount += delta;
		label_wingEgg.text = string.Format("{0:N0}", commonData.myData.wingEggCount);
		commonData.UserData.BinarySerialize(commonData.myData);
	}

	//////////////////////////////////////////////////////////
	// shop
	//////////////////////////////////////////////////////////

	public void OnClickGoldButton() {
		openInappPanel(csInappPanel.type.GOLD_PANEL);
	}

	public void OnClickCoinButton() {
		openInappPanel(csInappPanel.type.COIN_PANEL);
	}

	public void OnClickWingButton() {
		openInappPanel(csInappPanel.type.WING_PANE);
	}

	/// <summary>
	/// A shop icon on the menu opens the shop on its tab: index 0 gold, 1 coin, 2 wing egg.
	/// </summary>
	public void clickShopIcon(int index, Vector3 pos, bool isPress) {
		openInappPanel((csInappPanel.type)index);
	}

	void openInappPanel(csInappPanel.type panelType) {
		GameObject obj = makePanel("Prefabs/UI_MENU/menupanel/pfInappPanel");
		obj.transform.GetComponent<csInappPanel>().initMsgPanel(this, panelType);
	}

	//////////////////////////////////////////////////////////
	// panels
	//////////////////////////////////////////////////////////

	/// <summary>
	/// Makes a panel from its prefab under panel_popup, keeping the prefab's own position, with the
	/// button sound.
	/// </summary>
	GameObject makePanel(string path) {
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);
		GameObject obj = (GameObject)Instantiate(Resources.Load(path));
		Vector3 pos = obj.transform.localPosition;
		obj.transform.parent = panel_popup.transform;
		obj.transform.localPosition = pos;
		obj.transform.localScale = new Vector3(1f, 1f, 1f);
		return obj;
	}

	/// <summary>
	/// The hero, costume and pet panels cover the menu: its background is hidden until they call
	/// restoreBg, and the scroll mask takes touches again until they switch its collider off.
	/// </summary>
	GameObject makeCoverPanel(string path) {
		obj_bg.SetActive(false);
		GameObject.FindGameObjectWithTag("UI_MASK_SCROLL").collider.enabled = true;
		return makePanel(path);
	}

	public void restoreBg() {
		obj_bg.SetActive(true);
	}

	public void OnClickHero() {
		GameObject obj = makeCoverPanel("Prefabs/UI_MENU/menupanel/pfSelHeroPanel");
		obj.transform.GetComponent<csSelHeroPanel>().initPanel(this);
	}

	public void OnClickCostume() {
		GameObject obj = makeCoverPanel("Prefabs/UI_MENU/menupanel/pfSelectCostumePanel");
		obj.transform.GetComponent<csSelectCostumePanel>().initPanel(this);
	}

	public void OnClickPet() {
		GameObject obj = makeCoverPanel("Prefabs/UI_MENU/menupanel/pfSelPetPanel");
		obj.transform.GetComponent<csSelPetPanel>().initPanel(this);
	}

	/// <summary>
	/// The menu pet follows the pet chosen in the pet panel.
	/// </summary>
	public void changeSelectedPet(int petIndex) {
		menuPet.changeMenuPet(petIndex);
	}

	public void OnClickMsg() {
		GameObject obj = makePanel("Prefabs/UI_MENU/menupanel/pfMsgPanel");
		msgPanel = obj.transform.GetComponent<csMsgPanel>();
		msgPanel.initMsgPanel(this);
	}

	/// <summary>
	/// Called by a gift row after its popup text is built: the gift is credited by its item index,
	/// taken out of GiftData, and the inbox is rebuilt.
	/// </summary>
	public void receiveGift(int index) {
		GiftItemData gift = commonData.GiftData[index];
		creditItem(gift.itemIndex, gift.itemCount);

		commonData.GiftData.RemoveAt(index);

		msgPanel.updateList();
	}

	/// <summary>
	/// Credits count of an item (0 wing egg, 1 gold, 2 coin, as the trophy reward kinds); other
	/// items credit nothing.
	/// </summary>
	public void creditItem(int item, int count) {
		if(item == 0) {
			updateWingEgg(count);
		} else if(item == 1) {
			updateGold(count);
		} else if(item == 2) {
			updateCoin(count);
		}
	}

	public void OnClickTrophy() {
		GameObject obj = makePanel("Prefabs/UI_MENU/menupanel/pfTrophyPanel");
		obj.transform.GetComponent<csTrophyPanel>().initMsgPanel(this);
	}

	public void OnClickOption() {
		GameObject obj = makePanel("Prefabs/UI_MENU/menupanel/pfOptionPanel");
		obj.transform.GetComponent<csOptionPanel>().initMsgPanel(this);
	}

	public void OnClickInvite() {
		GameObject obj = makePanel("Prefabs/UI_MENU/menupanel/pfInvitePanel");
		obj.transform.GetComponent<csInvitePanel>().initPanel(this);
	}

	public void OnClickPpop() {
		GameObject obj = makePanel("Prefabs/UI_MENU/menupanel/pfPpopPanel");
		obj.transform.GetComponent<csPpopPanel>().initPpopPanel();
	}

	public void OnClickWorldMap() {
		panel_worldMap.OnClickOpen();
	}

	// SelHeroPanel, TrophyPanel and MissionPanel set themselves up when first shown (and
	// TrophyPanel refreshes each time), so their buttons show and hide them.
	public void OnClickSelHero() {
		togglePanel(panel_selHero.gameObject);
	}

	public void OnClickTrophyList() {
		togglePanel(panel_trophy.gameObject);
	}

	public void OnClickMission() {
		togglePanel(panel_mission.gameObject);
	}

	void togglePanel(GameObject panel) {
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);
		panel.SetActive(!panel.activeSelf);
	}

	//////////////////////////////////////////////////////////
	// ranking
	//////////////////////////////////////////////////////////

	/// <summary>
	/// Rebuilds the ranking board, one row per RankList entry in order; each row reads its index
	/// from makeNumber.
	/// </summary>
	public void OnClickRanking() {
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);

		for( int i = grid_rank.transform.childCount-1; i >= 0; i-- ) {
			NGUITools.DestroyImmediate( grid_rank.transform.GetChild(i).gameObject );
		}
		obj_heroCos.SetActive(false);
		m_iHeroCosIndex = -1;

		int count = commonData.RankList.Count;
		for ( makeNumber = 0; makeNumber < count; makeNumber++ ) {
			GameObject item = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/listItem/pfRankingItem"));
			item.transform.parent = grid_rank.transform;
			item.transform.localPosition = new Vector3( 0.0f, 0.0f, -0.1f );
			item.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			item.transform.GetComponent<RankingItem>().addItemRaking(this);
		}

		grid_rank.Reposition();
		panel_rankList.ResetPosition();
	}

	/// <summary>
	/// A row's hero button: the board opens at posY (the button's height in the list's space) with
	/// that row's player and hero in costume; the same button again closes it.
	/// </summary>
	public void viewHeroCos(int index, float posY) {
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);

		if(obj_heroCos.activeSelf && m_iHeroCosIndex == index) {
			obj_heroCos.SetActive(false);
			m_iHeroCosIndex = -1;
			return;
		}

		m_iHeroCosIndex = index;
		Vector3 pos = obj_heroCos.transform.localPosition;
		pos.y = posY;
		obj_heroCos.transform.localPosition = pos;
		RankData rank = commonData.RankList[index];
		label_heroCosName.text = rank.userName;
		// The preview's animation stops while the board is closed, so it starts when the board
		// opens; a player picked while the board is open only changes its costume.
		if(!obj_heroCos.activeSelf) {
			obj_heroCos.SetActive(true);
			heroCos_hero.initHero(rank.heroNum, rank.hatNum, rank.bodyNum, rank.mantoNum, rank.legNum);
		}
		heroCos_hero.hero_run.changeHeroCos(rank.heroNum, rank.hatNum, rank.bodyNum, rank.mantoNum, rank.legNum);
	}

	//////////////////////////////////////////////////////////
	// game start and music
	//////////////////////////////////////////////////////////

	public void OnClickStart() {
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);
		csLoadingMgr.startLoading("gameScene");
	}

	// called by name through SendMessage (csOptionPanel)
	public void BGMOnOff(bool isOn) {
		if(isOn) {
			audio.Play();
		} else {
			audio.Stop();
		}
	}
}
