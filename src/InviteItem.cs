/*
 * Fills one row of the list of friends who do not play yet, from menuMgr.commonData.NotPlayFriends
 * at the row's index. The row shows one of two looks: still invitable, or invite already sent.
 * setItem picks the look from the friend's isInvite flag. Tapping the invite button sets that flag
 * and switches the row to the sent look. Both looks stripe the background by even or odd row and
 * place the send label just right of the user ID.
 */
using UnityEngine;

public class InviteItem : MonoBehaviour {

	private int index;	//리스트 순서

	private csMainMenu		menuMgr;

	public UILabel	label_usrID;
	public UILabel	label_msg;
	public UILabel	label_send;

	public UISprite sprite_plusIcon;

	public UISprite sprite_recvIcon;
	public UISprite sprite_board_bg;
	public UITexture photo_texture;
	public UISprite str_sendButton;	

	/// <summary>
	/// Must run before the other members, as they all read index and menuMgr. num is the friend's
	/// position in NotPlayFriends and also the row number used for the striped background.
	/// </summary>
	public void setItem(csMainMenu mMgr, int num) {

		index = num;
		menuMgr = mMgr;

    	if (menuMgr.commonData.NotPlayFriends[index].isInvite)
    	    setSentInvite();
    	else
    	    setNotInvite();
	}

	void setPosSendLabel(){
		float mValue = 10.0f;
		// The drawn width of the ID text is the label's x scale times its relative size. Adding 10
		// leaves a gap, so the send label follows the name whatever its length.
		float mPos = label_usrID.transform.localScale.x * label_usrID.relativeSize.x + mValue;

		Vector3 pos = label_send.transform.localPosition;
		pos.x = label_usrID.transform.localPosition.x + mPos;

		label_send.transform.localPosition = pos;
	}

	public void setNotInvite(){

		if(index%2 == 0)
		{
			sprite_board_bg.spriteName = "rom2";
		}
		else
		{
			sprite_board_bg.spriteName = "rom4";
		}
		sprite_board_bg.MakePixelPerfect();

		sprite_plusIcon.spriteName ="button_plus5";
		sprite_plusIcon.MakePixelPerfect();

		str_sendButton.spriteName ="button_inv0";
		str_sendButton.MakePixelPerfect();

		label_usrID.text = "'" + menuMgr.commonData.NotPlayFriends[index].userID +"'";
		setPosSendLabel() ;
		

		// Turns the button's collider back on so the invite can be tapped; setSentInvite turns it
		// off.
		str_sendButton.transform.collider.enabled = true;
		
		label_usrID.alpha = 1.0f;
		label_msg.alpha = 1.0f;
		label_send.alpha = 1.0f;
		sprite_plusIcon.alpha = 1.0f;
		sprite_recvIcon.alpha = 1.0f;
		photo_texture.alpha = 1.0f;
		str_sendButton.alpha = 1.0f;	

	}


	public void setSentInvite(){
		if(index%2 == 0)
		{
			sprite_board_bg.spriteName = "rom3";
		}
		else
		{
			sprite_board_bg.spriteName = "rom5";
		}
		sprite_board_bg.MakePixelPerfect();

		sprite_plusIcon.spriteName ="button_plus4";
		sprite_plusIcon.MakePixelPerfect();

		str_sendButton.spriteName ="button_inv1";
		str_sendButton.MakePixelPerfect();

		label_usrID.text = "'" + menuMgr.commonData.NotPlayFriends[index].userID +"'";
		setPosSendLabel() ;
		
		// With the collider off, the button takes no more taps, so the row can't invite twice. The
		// half alpha below greys the whole row.
		str_sendButton.transform.collider.enabled = false;

		
		label_usrID.alpha = 0.5f;
		label_msg.alpha = 0.5f;
		label_send.alpha = 0.5f;
		sprite_plusIcon.alpha = 0.5f;
		sprite_recvIcon.alpha = 0.5f;
		photo_texture.alpha = 0.5f;
		str_sendButton.alpha = 0.5f;	

	}
	
	public void OnClickInviteButton() {

		// The flag is written to the shared list before the row is redrawn, so a later setItem on
		// this index also shows the sent look.
		menuMgr.commonData.NotPlayFriends[index].isInvite = true;

		setSentInvite();
	}
}
