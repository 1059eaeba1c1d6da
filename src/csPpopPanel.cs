/*
 * Runs a pick-one-of-five box draw. initPpopPanel hides the boxes, fills the start screen and
 * plays the opening tween. OnClickPpopGift swaps the start screen for five reset boxes. chooseBox
 * accepts one pick, after which openBox rolls contents for all five, credits only the picked one,
 * reveals the rest and shows a result popup. Closing plays the tween backward, and endMove
 * destroys the panel only when the last move was a close.
 */
using UnityEngine;
using System.Collections;

public class csPpopPanel : MonoBehaviour {
	public csPpopBox[] box = new csPpopBox[5];
	
	public TweenPosition tp;
	
	private bool m_bIsOpenMove;
	
	public GameObject objPpop;
	public csPpopStartGift objStartGift;
	public GameObject objPPopPet;
	
	public UISprite sprite_spin;
	
	private bool m_bIsChosen;
	
	void Start () {
		// Start overwrites any inspector value with this object's own TweenPosition.
		tp = transform.GetComponent<TweenPosition>();
		
		
		
	}
	
	public void initPpopPanel(){
		objPpop.SetActiveRecursively(false);
		objStartGift.init();
		StartCoroutine(startOpen());
	}
	
	IEnumerator startOpen(){
		yield return new WaitForEndOfFrame();
		// m_bIsOpenMove records the tween's direction; endMove destroys the panel only while it is
		// false.
		m_bIsOpenMove = true;
		tp.Play(true);
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
	}
	
	IEnumerator startClose(){
		yield return new WaitForEndOfFrame();
		m_bIsOpenMove = false;
		
		tp.Play(false);
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
	}
	
	
	public void endMove(){
		if(m_bIsOpenMove){
		}else{
			Destroy(gameObject);
		}
	}
	
	public void OnClickClose(){
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);
		StartCoroutine(startClose());
	}
	
	public void OnClickPpopGift(){
		objStartGift.gameObject.SetActiveRecursively(false);
		objPpop.gameObject.SetActiveRecursively(true);
		sprite_spin.gameObject.active = false;
		objPPopPet.SetActiveRecursively(false);
		m_bIsChosen = false;
		csPpopPanel tmpPanel = transform.GetComponent<csPpopPanel>();
		// Each box receives this panel so its presses reach chooseBox. The loop needs all five
		// array entries assigned.
		for(int i=0; i<5; i++){
			box[i].init(tmpPanel);
		}
		
	}
	
	public void chooseBox(int index){
		// One pick per draw: the other boxes are only revealed.
		if(m_bIsChosen) return;
		m_bIsChosen = true;
		StartCoroutine(openBox(index));
	}
	
	IEnumerator openBox(int index){
		int[] kind = new int[5];
		int[] gift_val = new int[5];
		
		
		int rand = 0;
		
		for(int i=0; i<5; i++){
			// Kinds 0 to 4 are equally likely. Kind 0 is credited with updateCoin, 1 with
			// updateWingEgg, 2 with creditItem, and 3 or 4 with nothing.
			kind[i] = Random.Range(0,5);
					rand = Random.Range(0,100);
					gift_val[i] = 1;
					if(kind[i]==0){
						
						// The coin amount comes from rand 0 to 99: 20% each for 50, 100 and 300,
						// 15% for 500, 10% for 1000, and 5% each for 3000, 5000 and 10000. For
						// example, rand 87 gives 3000.
						if(rand<20)	gift_val[i] = 50;
						else if(rand<40)	gift_val[i] = 100;
						else if(rand<60)	gift_val[i] = 300;
						else if(rand<75)	gift_val[i] = 500;
						else if(rand<85)	gift_val[i] = 1000;
						else if(rand<90)	gift_val[i] = 3000;
						else if(rand<95)	gift_val[i] = 5000;
						else				gift_val[i] = 10000;
					}else if(kind[i]==1){
						
						// Kind 1 gives 2 with a 20% chance, otherwise 1.
						if(rand<20)	gift_val[i] = 2;
						else gift_val[i] = 1;
					}else if(kind[i]==2){
						
						// Kind 2 picks an item number from 0 to 4.
						gift_val[i] = Random.Range(0, 5);
					}else{
						
						gift_val[i] = 1;
					}
		}
		box[index].openBox(kind[index], gift_val[index]);
		// Only the picked box is credited, one item as the gift inbox credits it.
		csMainMenu menuMgr = GameObject.FindGameObjectWithTag("MAIN_MENU").GetComponent<csMainMenu>();
		if(kind[index]==0)	menuMgr.updateCoin(gift_val[index]);
		else if(kind[index]==1)	menuMgr.updateWingEgg(gift_val[index]);
		else if(kind[index]==2)	menuMgr.creditItem(gift_val[index], 1);
		
		// The spin marker moves onto the picked box. After 0.5 seconds the other four are
		// revealed, and after another second the popup fills "???" with the picked box's
		// m_strResult.
		sprite_spin.transform.localPosition = box[index].transform.localPosition;
		sprite_spin.gameObject.active = true;
		Singleton<csCommonData>.Instance.playSound(21);
		yield return new WaitForSeconds(0.5f);
		for(int i=0; i<5; i++){
			if(i != index)				
				box[i].openBox(kind[i], gift_val[i]);
		}
		
		yield return new WaitForSeconds(1f);
		string str = Singleton<csCommonData>.Instance.StringValue["ppopgift"];
		Singleton<csCommonData>.Instance.Popup_currentStr = str.Replace("???", box[index].m_strResult);
		GameObject popobj = GameObject.FindGameObjectWithTag("POPUP_PANEL");
		// The popup is attached to the UIPanel on this object's parent.
		Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_PPOPRESULT_GIFT, transform.parent.transform.GetComponent<UIPanel>());
	}
}
