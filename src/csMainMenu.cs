using UnityEngine;

public class csMainMenu : MonoBehaviour
{
	public enum GAMESTATE
	{
		MAIN = 0,
		READY,
	}

	public static GAMESTATE gState = GAMESTATE.MAIN;

	public csCommonData commonData;
	public UIPanel panel_popup;
	public csMenuHero menuHero;
	public UILabel label_heroName;
	public int makeNumber;

	public void updateGold(int delta) {}
	public void updateCoin(int delta) {}
	public void updateWingEgg(int delta) {}

	public void OnClickGoldButton() {}
	public void OnClickCoinButton() {}
	public void OnClickWingButton() {}

	public void changeSelectedPet(int petIndex) {}
	public void clickShopIcon(int index, Vector3 pos, bool isPress) {}
	public void receiveGift(int index) {}
	public void restoreBg() {}
	public void viewHeroCos(int index, float posY) {}

	// called by name through SendMessage (csOptionPanel)
	public void BGMOnOff(bool isOn) {}
}
