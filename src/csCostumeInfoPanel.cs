/*
 * Fills one costume slot card in a shop-style list: for a costume kind (hat, top, cape or shoes)
 * and a costume id, it looks up that kind's price, effect and name tables in the shared
 * csCommonData singleton and checks the player's owned slots. setInfo picks the kind's tables,
 * then hands the display to setLabel for the shown costume and setEquipLabel for the costume
 * currently worn. The card ends in one of three states: owned and worn, owned but not worn (choice
 * button shown), or locked with its price.
 */
using UnityEngine;

public class csCostumeInfoPanel : MonoBehaviour {
	public UILabel 		label_current;
	public UILabel 		label_equip_name;
	public UILabel 		label_equip_value1;
	public UILabel 		label_equip_value2;
	public UILabel 		label_name;
	public UILabel 		label_value1;
	public UILabel 		label_value2;
	public UIImageButton button_choice;

	public UISprite sprite_selected;
	public UIImageButton button_buy;
	public UISprite sprite_coin;
	public UISprite sprite_lock;
	public UILabel 	label_price;
	public UISprite sprite_iconBg;
	public UISprite sprite_icon;
	private int m_iCostumeKind;	// 0 : 모자 1 : 상의 2 : 망토  3: 신발
	private int	m_iCostumeIndex;
	
	public UIPanel panel_lock;
	public UIPanel panel_open;
	
	/// <summary>
	/// Both arguments must be in range: kind selects the table set, and index is a costume id used
	/// directly as an array index into the price and effect tables. A kind outside 0..3 matches no
	/// branch, so eqCI stays 0, bIsOpen stays false and the icon is left as it was, and the card
	/// shows locked with a price of 0.
	/// </summary>
	public void setInfo(int kind, int index) {
		m_iCostumeKind = kind;
		m_iCostumeIndex = index;
		int eqCI = 0;
		bool bIsOpen = false;
		int priceValue = 0;
		if(m_iCostumeKind == 0) {
			eqCI = Singleton<csCommonData>.Instance.myData.hatNum;
			priceValue = Singleton<csCommonData>.Instance.HatPrice[m_iCostumeIndex];
			// Ownership is decided by id, not by slot position: the costume is open if any owned
			// slot's basic[0] equals the id. For example, hat id 2 sitting in the third hat slot
			// still counts as open.
			bIsOpen = System.Array.Exists(Singleton<csCommonData>.Instance.myData.hatSlot, s => s.basic[0] == m_iCostumeIndex);
			setLabel(Singleton<csCommonData>.Instance.StringValue["hatName" + m_iCostumeIndex],
				Singleton<csCommonData>.Instance.HatEff1[m_iCostumeIndex],Singleton<csCommonData>.Instance.HatEff2[m_iCostumeIndex],
				Singleton<csCommonData>.Instance.HatEff1Value[m_iCostumeIndex],Singleton<csCommonData>.Instance.HatEff2Value[m_iCostumeIndex]);
			// eqCI is the id of the worn costume of the same kind, so the same tables are indexed
			// with it to fill the "currently worn" side for comparison.
			setEquipLabel(Singleton<csCommonData>.Instance.StringValue["currentHat"], Singleton<csCommonData>.Instance.StringValue["hatName" + eqCI],
				Singleton<csCommonData>.Instance.HatEff1[eqCI],Singleton<csCommonData>.Instance.HatEff2[eqCI],
				Singleton<csCommonData>.Instance.HatEff1Value[eqCI],Singleton<csCommonData>.Instance.HatEff2Value[eqCI]);
			sprite_icon.spriteName = "icon_hat"+m_iCostumeIndex;
			sprite_icon.MakePixelPerfect();
		} else if(m_iCostumeKind == 1) {
			eqCI = Singleton<csCommonData>.Instance.myData.bodyNum;
			priceValue = Singleton<csCommonData>.Instance.BodyPrice[m_iCostumeIndex];
			bIsOpen = System.Array.Exists(Singleton<csCommonData>.Instance.myData.bodySlot, s => s.basic[0] == m_iCostumeIndex);
			setLabel(Singleton<csCommonData>.Instance.StringValue["bodyName" + m_iCostumeIndex],
				Singleton<csCommonData>.Instance.BodyEff1[m_iCostumeIndex],Singleton<csCommonData>.Instance.BodyEff2[m_iCostumeIndex],
				Singleton<csCommonData>.Instance.BodyEff1Value[m_iCostumeIndex],Singleton<csCommonData>.Instance.BodyEff2Value[m_iCostumeIndex]);
			setEquipLabel(Singleton<csCommonData>.Instance.StringValue["currentBody"], Singleton<csCommonData>.Instance.StringValue["bodyName" + eqCI],
				Singleton<csCommonData>.Instance.BodyEff1[eqCI],Singleton<csCommonData>.Instance.BodyEff2[eqCI],
				Singleton<csCommonData>.Instance.BodyEff1Value[eqCI],Singleton<csCommonData>.Instance.BodyEff2Value[eqCI]);
			sprite_icon.spriteName = "icon_body"+m_iCostumeIndex;
			sprite_icon.MakePixelPerfect();
		} else if(m_iCostumeKind == 2) {
			eqCI = Singleton<csCommonData>.Instance.myData.mantoNum;
			priceValue = Singleton<csCommonData>.Instance.MantoPrice[m_iCostumeIndex];
			bIsOpen = System.Array.Exists(Singleton<csCommonData>.Instance.myData.mantoSlot, s => s.basic[0] == m_iCostumeIndex);
			setLabel(Singleton<csCommonData>.Instance.StringValue["mantoName" + m_iCostumeIndex],
				Singleton<csCommonData>.Instance.MantoEff1[m_iCostumeIndex],Singleton<csCommonData>.Instance.MantoEff2[m_iCostumeIndex],
				Singleton<csCommonData>.Instance.MantoEff1Value[m_iCostumeIndex],Singleton<csCommonData>.Instance.MantoEff2Value[m_iCostumeIndex]);
			setEquipLabel(Singleton<csCommonData>.Instance.StringValue["currentManto"], Singleton<csCommonData>.Instance.StringValue["mantoName" + eqCI],
				Singleton<csCommonData>.Instance.MantoEff1[eqCI],Singleton<csCommonData>.Instance.MantoEff2[eqCI],
				Singleton<csCommonData>.Instance.MantoEff1Value[eqCI],Singleton<csCommonData>.Instance.MantoEff2Value[eqCI]);
			sprite_icon.spriteName = "icon_manto"+m_iCostumeIndex;
			sprite_icon.MakePixelPerfect();
		} else if(m_iCostumeKind == 3) {
			// shoes
			eqCI = Singleton<csCommonData>.Instance.myData.legNum;
			priceValue = Singleton<csCommonData>.Instance.ShoesPrice[m_iCostumeIndex];
			bIsOpen = System.Array.Exists(Singleton<csCommonData>.Instance.myData.shoesSlot, s => s.basic[0] == m_iCostumeIndex);
			setLabel(Singleton<csCommonData>.Instance.StringValue["shoesName" + m_iCostumeIndex],
				Singleton<csCommonData>.Instance.ShoesEff1[m_iCostumeIndex],Singleton<csCommonData>.Instance.ShoesEff2[m_iCostumeIndex],
				Singleton<csCommonData>.Instance.ShoesEff1Value[m_iCostumeIndex],Singleton<csCommonData>.Instance.ShoesEff2Value[m_iCostumeIndex]);
			setEquipLabel(Singleton<csCommonData>.Instance.StringValue["currentShoes"], Singleton<csCommonData>.Instance.StringValue["shoesName" + eqCI],
				Singleton<csCommonData>.Instance.ShoesEff1[eqCI],Singleton<csCommonData>.Instance.ShoesEff2[eqCI],
				Singleton<csCommonData>.Instance.ShoesEff1Value[eqCI],Singleton<csCommonData>.Instance.ShoesEff2Value[eqCI]);
			sprite_icon.spriteName = "icon_shoes"+m_iCostumeIndex;
			sprite_icon.MakePixelPerfect();
		}
		
		// A costume is open when a slot of its kind holds it; else it shows locked with its price.
		if(bIsOpen) {
			panel_open.gameObject.SetActiveRecursively(true);
			panel_lock.gameObject.SetActiveRecursively(false);
			// The worn costume is compared by id. When it is the one shown, the choice button is
			// hidden and the selected marker shown, so the worn item cannot be chosen again.
			if(m_iCostumeIndex == eqCI) {
				sprite_iconBg.spriteName = "3_r2";
				sprite_iconBg.MakePixelPerfect();
				button_choice.gameObject.SetActiveRecursively(false);
				sprite_selected.gameObject.active = true;
			} else {
				sprite_iconBg.spriteName = "3_r0";
				sprite_iconBg.MakePixelPerfect();
				button_choice.gameObject.SetActiveRecursively(true);
				sprite_selected.gameObject.active = false;
			}
		} else {
			panel_open.gameObject.SetActiveRecursively(false);
			panel_lock.gameObject.SetActiveRecursively(true);
			sprite_iconBg.spriteName = "3_r1";
			sprite_iconBg.MakePixelPerfect();
			// The price is only written in the locked state; owned costumes leave label_price
			// unchanged.
			label_price.text = string.Empty + priceValue;
		}
	}
	
	// 노멀 레이블 
	private void setLabel(string name, int eff1, int eff2, int value1, int value2) {
		// An effect value of 0 means the effect line is absent, so its label is hidden instead of
		// showing an empty entry.
		label_name.text = name;
		if(value1 != 0) {
			label_value1.gameObject.active = true;
			// The text is the effect name from "cosEff"+eff1, a space, then the "cosEffVal"+eff1
			// template with each "???" replaced by the value. For example, eff1 = 2 and value1 = 5
			// read keys cosEff2 and cosEffVal2 and put 5 in place of the marker.
			label_value1.text = Singleton<csCommonData>.Instance.StringValue["cosEff" + eff1] + " "
			+ Singleton<csCommonData>.Instance.StringValue["cosEffVal" + eff1].Replace("???", string.Empty + value1);
		} else {
			label_value1.gameObject.active = false;
		}
		if(value2 != 0) {
			label_value2.gameObject.active = true;
			label_value2.text = Singleton<csCommonData>.Instance.StringValue["cosEff" + eff2] + " "
			+ Singleton<csCommonData>.Instance.StringValue["cosEffVal" + eff2].Replace("???", string.Empty + value2);
		} else {
			label_value2.gameObject.active = false;
		}
	}
	
	// 장착 되어 있는 아이템 레이블 
	private void setEquipLabel(string tabName, string name, int eff1, int eff2, int value1, int value2) {
		// Mirrors setLabel for the worn costume, and also sets the heading text passed in per kind
		// (currentHat, currentBody and so on).
		label_current.text = tabName;
		label_equip_name.text = name;
		// As in setLabel, a zero value hides this line rather than showing an empty effect.
		if(value1 != 0) {
			label_equip_value1.gameObject.active = true;
			label_equip_value1.text = Singleton<csCommonData>.Instance.StringValue["cosEff" + eff1] + " "
			+ Singleton<csCommonData>.Instance.StringValue["cosEffVal" + eff1].Replace("???", string.Empty + value1);
		} else {
			label_equip_value1.gameObject.active = false;
		}
		if(value2 != 0) {
			label_equip_value2.gameObject.active = true;
			label_equip_value2.text = Singleton<csCommonData>.Instance.StringValue["cosEff" + eff2] + " "
			+ Singleton<csCommonData>.Instance.StringValue["cosEffVal" + eff2].Replace("???", string.Empty + value2);
		} else {
			label_equip_value2.gameObject.active = false;
		}
	}
}
