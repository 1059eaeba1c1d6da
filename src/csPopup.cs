/*
 * Runs a generic popup that plays 15 scripted frames to open, then plays them backwards on a
 * button press and destroys itself. Update steps frameCount, maps it to a frame and fades
 * sprite_off with it. The button handlers only set m_bIsClose and rewind the counters. ClosePopUp
 * acts on the stored ID and button once the close passes frame 0.
 */
using UnityEngine;

public class csPopup : MonoBehaviour {
	private enum ButtonType
	{
		NONE = 0,
		YES,
		NO,
		OK,
	};
	public GameObject	board;
	public UISprite		sprite_icon0;
	public UISprite		sprite_icon1;
	public UISprite		sprite_off;
	
	/// <summary>
	/// This is 1/96 s per frame, but frameCount advances at most once per Update. At 60 fps the 15
	/// frames therefore take about 0.25 s.
	/// </summary>
	private float 		timePerFrame = 0.010416667f;
	private float 		frameTime = 0;
	private int			frameCount = 0;
	
	private bool		m_bStarted = false;
	private bool		m_bIsClose = false;
	
	private Vector3		basePosIcon1;
	private Vector3		baseSizeIcon0;
	
	public csGsScript2	script;
	
	public GameObject 	objYes		= null;
	public string	funcYes		= null;
	public GameObject 	objNo		= null;
	public string	funcNo		= null;
	public GameObject 	objOK		= null;
	public string	funcOK		= null;
	
	private csCommonData.POPUP_ID _popId;
	
	/// <summary>
	/// ClosePopUp reads these on a YES close: _val1 is the quantity added, and _val2 is the gold
	/// taken for coin and wing purchases.
	/// </summary>
	public int	_val1;
	public int	_val2;
	public csMainMenu _menuMgr;
	
	
	private ButtonType _buttonType;
	
	void Awake () {
		_val1 = 0;
		_val2 = 0;
		_buttonType = ButtonType.NONE;
		// This must be set before a purchase popup closes with YES, since ClosePopUp calls it.
		_menuMgr = null;
	}
	
	void Start () {
		sprite_icon0.gameObject.active = false;
		sprite_icon1.gameObject.active = false;
		sprite_off.gameObject.active = false;
		
		frameCount = 0;
		
		board.active = false;
		
		m_bStarted = false;
		
		m_bIsClose = false;
		board.gameObject.SetActiveRecursively(false);
		script = gameObject.GetComponent<csGsScript2>();
		script.addObj(sprite_icon0.gameObject);
		script.addObj(sprite_icon1.gameObject);
		script.addObj(board);
		script.loadScript("gs_ui/popup");
		
		m_bIsClose = false;
	}
	
	public void setPopupID(csCommonData.POPUP_ID popID)
	{
		board.SendMessage("setPopupID",popID,SendMessageOptions.DontRequireReceiver);
		_popId = popID;
	}
	
	// Update is called once per frame.
	void Update () {
		// On the first Update only, the scripted objects are shown and the overlay starts at alpha
		// 0.
		if(!m_bStarted) {
			script.setShow(true);
			m_bStarted = true;
			sprite_off.gameObject.active = true;
			sprite_off.alpha = 0.0f;
		}

		
		if(frameCount<15) {
			
			frameTime += Time.deltaTime;
			if(frameTime>=timePerFrame) {
				frameTime = 0;
				frameCount++;
			}
			
			int showFrame = 0;
			// Closing counts down: frameCount 0 to 15 gives frames 14 to -1, and -1 calls
			// ClosePopUp. Opening ends at frameCount 15, which is clamped to 14.
			if(m_bIsClose) {
				showFrame = 14-frameCount;
			}
			else {
				showFrame = frameCount;	
			}
			
			if(showFrame>14) {
				showFrame = 14;	
			} 
			
			script.setFrame(showFrame);
			if(showFrame<0)	ClosePopUp();
			
			sprite_off.alpha = ((float)showFrame)/((float)14);
		}
		
	}
	
	/// <summary>
	/// Destroy takes effect at the end of the frame, so the follow-up below still runs. NO and OK
	/// closes do nothing more here.
	/// </summary>
	private void ClosePopUp() {
		// closePopup
		Destroy(gameObject);
		
		// close 스크립트 처리
		if(_buttonType == ButtonType.YES)
		{
			if(_popId == csCommonData.POPUP_ID.POPID_PURCHASE_GOLD)
			{
				// csPopupBoard takes its label from Popup_currentStr, so the text is set before
				// makePopup.
				Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["purchase_success"];
				GameObject gPopupPanel = GameObject.FindGameObjectWithTag("POPUP_PANEL");
				Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_PURCHASE_SUCCESS, gPopupPanel.transform.GetComponent<UIPanel>());
				
				_menuMgr.updateGold(_val1);				
			}
			else if(_popId == csCommonData.POPUP_ID.POPID_PURCHASE_COIN)
			{
				Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["purchase_success"];
				GameObject gPopupPanel = GameObject.FindGameObjectWithTag("POPUP_PANEL");
				Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_PURCHASE_SUCCESS, gPopupPanel.transform.GetComponent<UIPanel>());
				_menuMgr.updateCoin(_val1);
				// Coin and wing purchases also take _val2 gold away.
				_menuMgr.updateGold(-_val2);
			}
			else if(_popId == csCommonData.POPUP_ID.POPID_PURCHASE_WING)
			{
				Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["purchase_success"];
				GameObject gPopupPanel = GameObject.FindGameObjectWithTag("POPUP_PANEL");
				Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_PURCHASE_SUCCESS, gPopupPanel.transform.GetComponent<UIPanel>());
				_menuMgr.updateWingEgg(_val1);
				_menuMgr.updateGold(-_val2);
			}
			else if(_popId == csCommonData.POPUP_ID.POPID_NOGOLD)
			{
				GameObject gObj = GameObject.FindGameObjectWithTag("POPUP_INAPP");
				// An open in-app panel switches to its gold page; otherwise the main menu's gold
				// handler runs.
				if(gObj)
				{
					csInappPanel _inapp = gObj.GetComponent<csInappPanel>();
					_inapp.changeGoldPanel();
				}
				else
				{	
					csMainMenu mainmenu = GameObject.FindGameObjectWithTag("MAIN_MENU").GetComponent<csMainMenu>();
					mainmenu.OnClickGoldButton();
				}
			}
			else if(_popId == csCommonData.POPUP_ID.POPID_NOCOIN)
			{
				csMainMenu mainmenu = GameObject.FindGameObjectWithTag("MAIN_MENU").GetComponent<csMainMenu>();
				mainmenu.OnClickCoinButton();
			}
			else if(_popId == csCommonData.POPUP_ID.POPID_NOEGG)
			{
				csMainMenu mainmenu = GameObject.FindGameObjectWithTag("MAIN_MENU").GetComponent<csMainMenu>();
				mainmenu.OnClickWingButton();
			}
		}
	}
	
	public void onClickButtonYes() {
		if(_popId == csCommonData.POPUP_ID.POPID_PURCHASE_GOLD)
		{
			// For example, _val1 of 500 gives the key gold_500. This popup is passed to the
			// purchase call and does not start closing here.
			string key = "gold_" + _val1;
			// verify
			Singleton<AndroidManager>.Instance.InAppPurchase(key, this.GetComponent<csPopup>());
		}
		else
		{
			ClickButtonYes();
		}
	}
	
	public void ClickButtonYes() {
		if(!m_bIsClose)
		{
			// SendMessage
			if(objYes != null) {
				objYes.SendMessage(funcYes, SendMessageOptions.DontRequireReceiver);
			}
			m_bIsClose = true;
			// Rewinding to 0 re-enters Update's animation branch, which stops at 15. Closing
			// therefore always starts from frame 14.
			frameCount = 0;
			frameTime = 0;
			_buttonType = ButtonType.YES;
		}

	}
	
	public void onClickButtonNo() {

		// There is no guard here, so a second press restarts the close from frame 14.
		m_bIsClose = true;
		frameCount = 0;
		frameTime = 0;
		_buttonType = ButtonType.NO;
		Singleton<GoogleAdmob>.Instance.HideHalfBanner();
	}
	
	public void onClickButtonOK() {

		m_bIsClose = true;
		frameCount = 0;
		frameTime = 0;
		_buttonType = ButtonType.OK;
	}
	
	public void setYesButtonMsg(GameObject gObj, string func) {
		objYes = gObj;
		funcYes = func;
	}
	
}
