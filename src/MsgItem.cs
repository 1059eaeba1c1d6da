/*
 * Shows one received gift, read from menuMgr.commonData.GiftData at the row's index. The receive
 * button fills in a popup about the gift and hands the index to the menu. itemIndex picks the icon
 * pair: 0, 1 and 2 each have their own, and any other value keeps the sprites the prefab had.
 */
using UnityEngine;

public class MsgItem : MonoBehaviour {

	private int index;	//리스트 순서

	private csMainMenu		menuMgr;

	public UILabel	label_usrID;
	public UILabel	label_msg;

	public UISprite sprite_mailIcon;

	public UISprite sprite_recvIcon;
	public UISprite sprite_board_bg;
	public UITexture photo_texture;
	
	public UIImageButton btn_recv;

	public void setItem(csMainMenu mMgr, int num) {

		index = num;
		menuMgr = mMgr;

		int iNum = menuMgr.commonData.GiftData[index].itemIndex;
		
		if(index%2 == 0)
		{
			sprite_board_bg.spriteName = "rom2";
		}
		else
		{
			sprite_board_bg.spriteName = "rom4";
		}
		sprite_board_bg.MakePixelPerfect();

		if(iNum == 0)
		{
			sprite_recvIcon.spriteName ="ico_1";
			sprite_mailIcon.spriteName ="button_mail1";
		}
		else if(iNum == 1)
		{
			sprite_recvIcon.spriteName ="ico_2";
			sprite_mailIcon.spriteName ="button_mail0";
		}
		else if(iNum == 2)
		{
			sprite_recvIcon.spriteName ="ico_0";
			sprite_mailIcon.spriteName ="button_mail2";
		}

		sprite_recvIcon.MakePixelPerfect();
		sprite_mailIcon.MakePixelPerfect();

		label_usrID.text = "'" + menuMgr.commonData.GiftData[index].sendUser +"'";
		// The shared gift message template has its ?count? marker replaced by the item count, so a
		// count of 5 puts "5" in that place.
		label_msg.text = Singleton<csCommonData>.Instance.Str_gift_msg.Replace("?count?", ""+menuMgr.commonData.GiftData[index].itemCount);

	}

	public void OnClickRecvButton() {
		// Destroy takes effect only after the current frame's updates, so the lines below can
		// still read index and menuMgr.
		Destroy( gameObject );
		
		int iNum = menuMgr.commonData.GiftData[index].itemIndex;

		// Popup_str[1] is filled in three passes: ???? becomes the sender, ?item? the item name
		// looked up by itemIndex, and ?count? the count. The result is left in Popup_currentStr
		// before makePopup is called.
		string temp = Singleton<csCommonData>.Instance.Popup_str[1].Replace("????", menuMgr.commonData.GiftData[index].sendUser);
		string temp2 = temp.Replace("?item?", Singleton<csCommonData>.Instance.Str_itemName[iNum]);
		Singleton<csCommonData>.Instance.Popup_currentStr = temp2.Replace("?count?", ""+menuMgr.commonData.GiftData[index].itemCount);
		
		Singleton<csCommonData>.Instance.makePopup( csCommonData.POPUP_ID.POPID_RECEIVEGIFT, menuMgr.panel_popup );

		menuMgr.receiveGift(index);
	}
}
