/*
 * Draws one slot of a paged costume grid and forwards presses to csSelectCostumePanel. setIcon
 * reads the panel's costume kind and current page, turns this icon's index into a slot number, and
 * looks up that slot in the matching player slot array. A non-negative first basic entry means an
 * item is present and selects its icon. The background then marks the slot as equipped, filled or
 * empty.
 */
using UnityEngine;

public class csCostumeIcon : MonoBehaviour {
	public int index;
	public UISprite sprite_bg;
	public UISprite sprite_icon;
	public UISprite sprite_selected;
	
	private int m_iCostumeKind;
	private int m_iIconIndex;
	
	public csSelectCostumePanel selCostumePanel;
	
	/// <summary>
	/// Acts on press-down only. It passes this icon's index and local position to the panel, then
	/// plays sound 4.
	/// </summary>
	void OnPress(bool isPressed){
		if(isPressed){
			selCostumePanel.clickCostumeIcon(index, transform.localPosition);
			Singleton<csCommonData>.Instance.playSound(4);
		}
	}
	
	
	public void setIcon(){
		m_iCostumeKind = selCostumePanel.m_iCostumeKind;
		// The slot number is page times COUNTPERPAGE plus the icon index; with 8 icons per page,
		// icon 3 on page 2 maps to slot 19.
		m_iIconIndex = csSelectCostumePanel.COUNTPERPAGE*selCostumePanel.current_page+index;
		int card_num = 0;
		bool bIsExistingItem = false;
		// Kinds 0 to 3 select the hat, body, manto and shoes slot arrays and their equipped index.
		// For any other kind, card_num stays 0 and the icon sprite is left untouched.
		if(m_iCostumeKind==0){
			card_num = Singleton<csCommonData>.Instance.myData.equipIndexHat;
			int _ItemNum= Singleton<csCommonData>.Instance.myData.hatSlot[m_iIconIndex].basic[0];
			// A negative item number marks an empty slot and hides the icon. Otherwise the sprite
			// name is the type prefix plus the number, such as "icon_hat3".
			if(_ItemNum>=0){
				bIsExistingItem = true;
				sprite_icon.gameObject.active = true;
				sprite_icon.spriteName = "icon_hat"+_ItemNum;
				sprite_icon.MakePixelPerfect();
				sprite_icon.transform.localPosition = new Vector3(0,0,-0.1f);
			}else{
				bIsExistingItem = false;
				sprite_icon.gameObject.active = false;
			}
		}else if(m_iCostumeKind==1){
			card_num = Singleton<csCommonData>.Instance.myData.equipIndexBody;
			int _ItemNum= Singleton<csCommonData>.Instance.myData.bodySlot[m_iIconIndex].basic[0];
			if(_ItemNum>=0){
				bIsExistingItem = true;
				sprite_icon.gameObject.active = true;
				sprite_icon.spriteName = "icon_body"+_ItemNum;
				sprite_icon.MakePixelPerfect();
				sprite_icon.transform.localPosition = new Vector3(0,0,-0.1f);
			}else{
				bIsExistingItem = false;
				sprite_icon.gameObject.active = false;
			}
		}else if(m_iCostumeKind==2){
			card_num = Singleton<csCommonData>.Instance.myData.equipIndexManto;
			int _ItemNum= Singleton<csCommonData>.Instance.myData.mantoSlot[m_iIconIndex].basic[0];
			if(_ItemNum>=0){
				bIsExistingItem = true;
				sprite_icon.gameObject.active = true;
				sprite_icon.spriteName = "icon_manto"+_ItemNum;
				sprite_icon.MakePixelPerfect();
				sprite_icon.transform.localPosition = new Vector3(0,0,-0.1f);
			}else{
				bIsExistingItem = false;
				sprite_icon.gameObject.active = false;
			}
		}else if(m_iCostumeKind==3){
			card_num = Singleton<csCommonData>.Instance.myData.equipIndexShoes;
			int _ItemNum= Singleton<csCommonData>.Instance.myData.shoesSlot[m_iIconIndex].basic[0];
			if(_ItemNum>=0){
				bIsExistingItem = true;
				sprite_icon.gameObject.active = true;
				sprite_icon.spriteName = "icon_shoes"+_ItemNum;
				sprite_icon.MakePixelPerfect();
				sprite_icon.transform.localPosition = new Vector3(0,0,-0.1f);
			}else{
				bIsExistingItem = false;
				sprite_icon.gameObject.active = false;
			}
		}
		
		
		// The equipped slot gets cos_icon_bg0 and the selected marker, another filled slot gets
		// cos_icon_bg1, and an empty slot gets cos_icon_bg2. The equipped check comes first, so it
		// wins even when that slot's item number is negative.
		if(m_iIconIndex==card_num){
			sprite_bg.spriteName = "cos_icon_bg0";
			sprite_bg.MakePixelPerfect();
			sprite_selected.gameObject.active = true;
		}else{
			if(bIsExistingItem){
				sprite_bg.spriteName = "cos_icon_bg1";
				sprite_bg.MakePixelPerfect();
				sprite_selected.gameObject.active = false;
			}else{
				sprite_bg.spriteName = "cos_icon_bg2";
				sprite_bg.MakePixelPerfect();
				sprite_selected.gameObject.active = false;
			}
		}
		
	}
}
