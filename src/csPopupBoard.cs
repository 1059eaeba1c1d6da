/*
 * Configures a popup's board from its ID. setPopupID, reached through csPopup's SendMessage, maps
 * the ID to an OK or yes/no kind. It then copies Popup_currentStr into the label and removes the
 * buttons that kind does not use.
 */
using UnityEngine;

public class csPopupBoard : MonoBehaviour {
	public UIImageButton		buttonYes;
	public UIImageButton		buttonNo;
	public UIImageButton		buttonOk;
	public UILabel				label_contents;
	
	private csCommonData.POPUP_ID		popupID;
	private csCommonData.POPUP_KIND popupKInd;
	
	/// <summary>
	/// Sets the button.
	/// </summary>
	private void setButton() {
		// DestroyImmediate removes the unused buttons at once, leaving only OK, or only yes and
		// no. Any other kind keeps all three.
		if(popupKInd == csCommonData.POPUP_KIND.POPKIND_OK) {
			NGUITools.DestroyImmediate(buttonYes.gameObject);
			NGUITools.DestroyImmediate(buttonNo.gameObject);
		}
		else if(popupKInd == csCommonData.POPUP_KIND.POPKIND_YESORNO) {
			NGUITools.DestroyImmediate(buttonOk.gameObject);
		}
	}
	
	/// <summary>
	/// Sets the popup identifier.
	/// </summary>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	public void setPopupID(csCommonData.POPUP_ID id) {
		
		popupID = id;	
		// IDs not listed below leave popupKInd unchanged, which on the first call is the enum's
		// default value.
		if(popupID == csCommonData.POPUP_ID.POPID_NONE || popupID == csCommonData.POPUP_ID.POPID_NOGOLD || popupID == csCommonData.POPUP_ID.POPID_NOCOIN) {
			popupKInd = csCommonData.POPUP_KIND.POPKIND_YESORNO;
		}
		else if(popupID == csCommonData.POPUP_ID.POPID_RECEIVEGIFT || popupID == csCommonData.POPUP_ID.POPID_LOGINERROR ||
				popupID == csCommonData.POPUP_ID.POPID_BUYHEROSUCC || popupID == csCommonData.POPUP_ID.POPID_WARNING ||
				popupID == csCommonData.POPUP_ID.POPID_PPOPRESULT_GIFT) {
			popupKInd = csCommonData.POPUP_KIND.POPKIND_OK;
		}
		else if(popupID == csCommonData.POPUP_ID.POPUP_SELL_EQUIPMENT) {
			popupKInd = csCommonData.POPUP_KIND.POPKIND_YESORNO;
		}
		else if(popupID == csCommonData.POPUP_ID.POPID_NOEGG || popupID == csCommonData.POPUP_ID.POPID_PURCHASE_COIN ||
				popupID == csCommonData.POPUP_ID.POPID_PURCHASE_GOLD || popupID == csCommonData.POPUP_ID.POPID_PURCHASE_WING) {
			popupKInd = csCommonData.POPUP_KIND.POPKIND_YESORNO;
		}
		else if(popupID == csCommonData.POPUP_ID.POPID_PURCHASE_SUCCESS) {
			popupKInd = csCommonData.POPUP_KIND.POPKIND_OK;
		}
		else if(popupID == csCommonData.POPUP_ID.POPID_GAME_QUIT) {
			popupKInd = csCommonData.POPUP_KIND.POPKIND_YESORNO;
		}
		else if(popupID == csCommonData.POPUP_ID.POPID_OVER_ITEM_AMOUNT)
		{
			popupKInd = csCommonData.POPUP_KIND.POPKIND_OK;
		}
		
		// The text must already be in Popup_currentStr when the ID is set.
		label_contents.text = Singleton<csCommonData>.Instance.Popup_currentStr;
		
		setButton();
	}
}
