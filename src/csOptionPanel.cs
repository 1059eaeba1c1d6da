/*
 * Runs the options panel with three on/off switches: background music, sound effects and push.
 * Their settings are stored as menuOption in csCommonData.Instance.myData. Start reads them into
 * optionOn and moves any switch that is off to the off side. A tap starts a 0.15 second slide of
 * that switch. Update flips its sprite and optionOn once it crosses x 135, and the tween's end
 * calls endSliding to let the switch take taps again. Each tap handler saves with BinarySerialize,
 * and the music one also messages the main menu.
 */
using UnityEngine;
using System.Collections;

public class csOptionPanel : MonoBehaviour {
	private csMainMenu menuMgr;
	
	public UISprite  bgmOnOff;
	public UISprite  effOnOff;
	public UISprite  pushOnOff;

	public TweenPosition tp;
	private	bool 		m_bIsOpenMove;

	public bool bgmOn = true;
	public bool effOn = true;
	public bool pushOn = true;

	/// <summary>
	/// Index 0 is music, 1 effects and 2 push, as InitializeOnOffButton and the click handlers use
	/// them. Start replaces this array with the saved settings.
	/// </summary>
	public bool[] optionOn = {true,true,true};
	
	public int clickKind;
	/// <summary>
	/// 0 when no slide is running, 1 while a switch slides from on to off, and 2 from off to on.
	/// </summary>
	public int clickMove;
	/// <summary>
	/// The switch that is sliding, kept from ClickOnOffSprite until endSliding.
	/// </summary>
	private UISprite clickSprite;

	private GameObject mainMenuObj; 


	// Use this for initialization
	void Start () {
		tp = transform.GetComponent<TweenPosition>(); 
		// Found by tag so the music toggle can send the main menu its new setting.
		mainMenuObj = GameObject.FindGameObjectWithTag("MAIN_MENU");

		InitializeOption();
		// The switches start on the on side and only those whose setting is off are moved, so
		// InitializeOption has to run first.
		InitializeOnOffButton();
	}

	void InitializeOption(){
		optionOn = Singleton<csCommonData>.Instance.myData.menuOption;
	}
	//설정 값에 따라 버튼의 위치를 이동시켜주는 부분.
	void InitializeOnOffButton(){
		for( int i = 0; i < optionOn.Length; ++i){
			if(optionOn[i] == false){
				if (i == 0){
					Vector3 mPos = bgmOnOff.transform.localPosition;
					bgmOnOff.spriteName = "off";
					bgmOnOff.MakePixelPerfect();
					// 188 is the off position and 82 the on position, the same targets
					// ClickOnOffSprite slides to.
					mPos.x = 188.0f;
					bgmOnOff.transform.localPosition = mPos;
				}
				if (i == 1){
					Vector3 mPos = effOnOff.transform.localPosition;
					effOnOff.spriteName = "off";
					effOnOff.MakePixelPerfect();
					mPos.x = 188.0f;
					effOnOff.transform.localPosition = mPos;
				}
				if (i == 2){
					Vector3 mPos = pushOnOff.transform.localPosition;
					pushOnOff.spriteName = "off";
					pushOnOff.MakePixelPerfect();
					mPos.x = 188.0f;
					pushOnOff.transform.localPosition = mPos;
				}
			}
		}
	}


	void Update () {
		if(clickMove == 1)
		{
			// 135 lies between 82 and 188, so the sprite and the setting change partway through
			// the slide rather than at its end.
			if(clickSprite.transform.localPosition.x >= 135.0f)
			{
				clickSprite.spriteName = "off";
				clickSprite.MakePixelPerfect();
				optionOn[clickKind] = false;
				clickMove = 0;
			}
		}
		else if(clickMove == 2)
		{
			if(clickSprite.transform.localPosition.x <= 135.0f)
			{
				clickSprite.spriteName = "on";
				clickSprite.MakePixelPerfect();
				optionOn[clickKind] = true;
				clickMove = 0;
			}
		}
	}
		
	public void endSliding()
	{
		clickSprite.transform.collider.enabled = true;
		// The box collider's centre follows the setting: 0.4 when on and -0.4 when off.
		Vector3 colCenter = ((BoxCollider)clickSprite.collider).center;
		if(optionOn[clickKind])
		{
			colCenter.x = 0.4f;
		}
		else
		{
			colCenter.x = -0.4f;
		}
		((BoxCollider)clickSprite.collider).center = colCenter;
	}
	
	
	public void OnClickBgmOnOff() {
		// A tap is ignored while the last switch's collider is off, that is while a slide runs.
		// The first tap passes because clickSprite is still null.
		if(clickSprite != null && !clickSprite.transform.collider.enabled) return;
		ClickOnOffSprite(bgmOnOff,0);
		
		// ClickOnOffSprite has already read optionOn, so the slide follows the old value, and the
		// saved value is its opposite.
		Singleton<csCommonData>.Instance.myData.menuOption[0] = !optionOn[0];
		Singleton<csCommonData>.Instance.UserData.BinarySerialize( Singleton<csCommonData>.Instance.myData );

		// SendMessage calls a BGMOnOff method on the main menu object, passing the new setting.
		mainMenuObj.SendMessage("BGMOnOff" , Singleton<csCommonData>.Instance.myData.menuOption[0]);
	}
	
	public void OnClickEffOnOff() {
		if(clickSprite != null && !clickSprite.transform.collider.enabled) return;
		ClickOnOffSprite(effOnOff,1);

		Singleton<csCommonData>.Instance.myData.menuOption[1] = !optionOn[1];
		Singleton<csCommonData>.Instance.UserData.BinarySerialize( Singleton<csCommonData>.Instance.myData );
	}
	
	public void OnClickPushOnOff() {
		if(clickSprite != null && !clickSprite.transform.collider.enabled) return;
		ClickOnOffSprite(pushOnOff,2);

		Singleton<csCommonData>.Instance.myData.menuOption[2] = !optionOn[2];
		// Push is saved in the binary save like the other two toggles, and through csSaveUserData too.
		Singleton<csCommonData>.Instance.UserData.BinarySerialize( Singleton<csCommonData>.Instance.myData );
		csSaveUserData.Instance().SetMenuOption( 2, Singleton<csCommonData>.Instance.myData.menuOption[2] );
	}

	public void ClickOnOffSprite(UISprite sp,int kind)
	{
		clickSprite = sp;
		
		Vector3 pos = clickSprite.transform.localPosition;
		
		// Collider stays off until endSliding, so a second tap can't start a new slide mid-way;
		// the On/Off handlers wait for it too, as clickSprite and clickKind serve one slide.
		clickSprite.transform.collider.enabled = false;
		clickKind = kind;

		// On slides to x 188 with mode 1, and off slides to x 82 with mode 2; Update finishes the
		// switch when the slide crosses 135.
		if(optionOn[kind])
		{
			pos.x = 188.0f;
			clickMove = 1;
		}
		else
		{
			pos.x = 82.0f;
			clickMove = 2;
		}
		// Begin starts the slide on the switch's own object and names endSliding on this panel as
		// the method to call when it ends.
		TweenPosition tween = TweenPosition.Begin(clickSprite.gameObject,0.15f,pos);
		tween.method = UITweener.Method.EaseInOut;
		tween.eventReceiver = this.gameObject;
		tween.callWhenFinished = "endSliding";
	}
	
	public void OnClickCopy() {
	}
	
	public void OnClickLogOut() {
	}
	
	public void OnClickLeave() {
	}
	
	public void OnClickInquiry() {
	}
	
	
	/// <summary>
	/// Only keeps the menu manager and starts the opening slide; the switches are set up in Start.
	/// </summary>
	public void initMsgPanel(csMainMenu mMgr) {
		menuMgr = mMgr;
		
		StartCoroutine( startOpen() );
	}
	
	IEnumerator startOpen() {
		yield return new WaitForEndOfFrame();
		
		m_bIsOpenMove = true;
		tp.Play(true);
		
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
	}
	
	IEnumerator startClose() {
		yield return new WaitForEndOfFrame();
		
		m_bIsOpenMove = false;
		tp.Play(false);
		
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
	}

	/// <summary>
	/// Destroys the panel only when the last move was a close; after an opening it does nothing.
	/// </summary>
	public void endMove() {
		if( m_bIsOpenMove ) {
			
		}else{
			Destroy( gameObject );
		}
	}
	
	public void OnClickClose() {
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);
		
		StartCoroutine( startClose() );
	}
}
