/*
 * Shows and runs the upgrade dialog for one owned costume slot, previewing each effect's current
 * and next value and the level change. A normal upgrade plays a timed press animation, then a
 * 50/50 roll opens either a success or a failure popup. A special upgrade applies the result at
 * once. In both cases the result is applied by upgradeOk, which passes the new level and values to
 * csSelectCostumePanel.upgradeDone. initPanel must run first, because it stores the kind, slot
 * index, owning panel, icon name and next level that every later step reads. Tween and animation
 * callbacks (endPressAni, endFailOpen, endSuccOpen) each expect to be called twice, once on open
 * and once on close, and they track which call this is with boolean fields.
 */
using UnityEngine;
using System.Collections;

public class csCosutmeUpgradePanel : MonoBehaviour {
	public UIPanel panel_base;

	public UILabel label_name;
	
	public UILabel label_const_now;
	public UILabel label_const_next;
	
	public UILabel label_current_eff0;
	public UILabel label_current_eff1;
	public UILabel label_current_eff2;
	public UILabel label_next_eff0;
	public UILabel label_next_eff1;
	public UILabel label_next_eff2;

	public UILabel label_current_lv;
	public UILabel label_next_lv;
	
	public UILabel label_price_normal;
	public UILabel label_price_special;
	
	public UISprite sprite_icon;
	
	private int m_iCosKind;
	private int m_iCosIndex;
	
	/// <summary>
	/// Owning list panel, set in initPanel. upgradeOk reports the result to it, so it must be set
	/// before either upgrade button is used.
	/// </summary>
	private csSelectCostumePanel selCosPanel;
	
	/// <summary>
	/// Icon sprite name built in initPanel from the costume id and reused by the animation and
	/// success popups.
	/// </summary>
	private string strIcon = string.Empty;
	
	////////////// 연출 패널 /////////////////
	public UIPanel panel_upgradeAni;
	public UISprite sprite_eff0;
	public UISprite sprite_eff1;
	public UISprite sprite_press;
	
	public UISprite sprite_aniIcon;
	/// <summary>
	/// Stays set across runs of the animation: the first run calls setChangeSpeed on the rotation
	/// effect, and later runs call restart instead.
	/// </summary>
	private bool playEff1;
	private TweenPosition tp;
	/// <summary>
	/// Set true when the press animation starts. endPressAni uses it to tell its first call, which
	/// shows the effects, from its second call, which hides them.
	/// </summary>
	private bool isAniStart;
	
	////////////// 실패 패널 /////////////////
	public UIPanel panel_upgradeFail;
	/// <summary>
	/// False while the failure popup is opening, true once it is open. The next endFailOpen call,
	/// after the close tween, destroys the dialog.
	/// </summary>
	private bool m_bIsCompleteOpenFail;
	////////////// 성공 패널 /////////////////
	public UIPanel panel_upgradeSucc;
	public UILabel label_succ_constLv;
	public UILabel label_succ_lv;
	public UILabel label_succ_name;
	public UILabel label_succ_constSucc;
	public UISprite sprite_succIcon;
	
	private bool m_bIsCompleteOpenSucc;
	/// <summary>
	/// Level the slot will reach, computed once in initPanel and shown by the success popup.
	/// </summary>
	private int m_iNextLv;
	
	// 해당 효과 문자열 추출  k : 변경하려는 효과 인덱스  val : 변경값
	private string getCostuemEffStr(int k, int val) {
		// A negative value yields an empty string, so a missing effect shows nothing. Otherwise
		// the "costumeEff"+k template gets the value in place of "???".
		string strTemp = string.Empty;
		if(val >= 0) {
			strTemp = Singleton<csCommonData>.Instance.StringValue["costumeEff" + k].Replace("???", string.Empty + val);
		}
		return strTemp; 
	}
	
	
	/// <summary>
	/// Next value by effect kind: kinds 0 and 1 add 1 and kind 2 adds 3, so a kind 2 value of 5
	/// becomes 8. Any other kind returns the value unchanged. The result does not depend on lv.
	/// </summary>
	private int getNextValue(int lv, int kind, int cValue) {
		int nextV = cValue;
		if(kind == 0) {			// 체력 1 증가
			nextV++;
		} else if(kind == 1) {	// 공격력 1 증가
			nextV++;
		} else if(kind == 2) {	// 스피드 3 증가
			nextV+= 3;
		}
		return nextV;
	}
	
	/// <summary>
	/// Here m_iCosIndex is a position in the owned slot array, not a costume id. The slot's own
	/// basic, addOn1 and addOn2 arrays hold [id or marker, effect kind, value].
	/// </summary>
	public void setEffStr() {
		CostumeData cD = null;
		if(m_iCosKind == 0) {
			cD = Singleton<csCommonData>.Instance.myData.hatSlot[m_iCosIndex];		
		} else if(m_iCosKind == 1) {
			cD = Singleton<csCommonData>.Instance.myData.bodySlot[m_iCosIndex];		
		} else if(m_iCosKind == 2) {
			cD = Singleton<csCommonData>.Instance.myData.mantoSlot[m_iCosIndex];				
		} else if(m_iCosKind == 3) {
			cD = Singleton<csCommonData>.Instance.myData.shoesSlot[m_iCosIndex];	
		}

		// All six effect labels are cleared first, so an absent add-on (marker below 0) leaves
		// blank labels rather than text from a previously shown slot.
		label_current_eff1.text = string.Empty;
		label_next_eff1.text = string.Empty;
		label_current_eff2.text = string.Empty;
		label_next_eff2.text = string.Empty;
		label_current_eff0.text = string.Empty;
		label_next_eff0.text = string.Empty;
		if(cD.addOn1[0] >= 0) {
			label_current_eff1.text = getCostuemEffStr(cD.addOn1[1], cD.addOn1[2]);
			label_next_eff1.text = getCostuemEffStr(cD.addOn1[1], getNextValue(cD.lv, cD.addOn1[1], cD.addOn1[2]));
		}
		if(cD.addOn2[0] >= 0) {
			label_current_eff2.text = getCostuemEffStr(cD.addOn2[1], cD.addOn2[2]);
			label_next_eff2.text = getCostuemEffStr(cD.addOn2[1], getNextValue(cD.lv, cD.addOn2[1], cD.addOn2[2]));
		}
		label_current_eff0.text = getCostuemEffStr(cD.basic[1], cD.basic[2]);
		label_next_eff0.text = getCostuemEffStr(cD.basic[1], getNextValue(cD.lv, cD.basic[1], cD.basic[2]));
		
		label_current_lv.text = Singleton<csCommonData>.Instance.StringValue["cosugrlv"].Replace("???", string.Empty + cD.lv);
		// Levels come from the "cosugrlv" template, with "???" replaced by lv and lv+1.
		label_next_lv.text = Singleton<csCommonData>.Instance.StringValue["cosugrlv"].Replace("???", string.Empty + (cD.lv + 1));
	}
	
	/// <summary>
	/// Hides all three overlay panels so the dialog opens on the base panel only, then reads the
	/// slot at cIndex of the chosen kind and caches what the later steps need.
	/// </summary>
	public void initPanel(csSelectCostumePanel panel, int cKind, int cIndex) {
		selCosPanel = panel;
		panel_upgradeAni.gameObject.SetActiveRecursively(false);
		panel_upgradeFail.gameObject.SetActiveRecursively(false);
		panel_upgradeSucc.gameObject.SetActiveRecursively(false);

		
		string strEff = string.Empty;
		string strEff2 = string.Empty;
		string strName = string.Empty;
		bool bIsAdd = false;
		m_iCosKind = cKind;
		m_iCosIndex = cIndex;
		CostumeData cD = null;
		if(m_iCosKind == 0) {
			cD = Singleton<csCommonData>.Instance.myData.hatSlot[m_iCosIndex];
			strName = Singleton<csCommonData>.Instance.StringValue["hatName" + cD.basic[0]];
			strIcon = "icon_hat"+cD.basic[0];
		} else if(m_iCosKind == 1) {
			cD = Singleton<csCommonData>.Instance.myData.bodySlot[m_iCosIndex];
			strName = Singleton<csCommonData>.Instance.StringValue["bodyName" + cD.basic[0]];
			strIcon = "icon_body"+cD.basic[0];
		} else if(m_iCosKind == 2) {
			cD = Singleton<csCommonData>.Instance.myData.mantoSlot[m_iCosIndex];
			strName = Singleton<csCommonData>.Instance.StringValue["mantoName" + cD.basic[0]];
			strIcon = "icon_manto"+cD.basic[0];
		} else if(m_iCosKind == 3) {
			cD = Singleton<csCommonData>.Instance.myData.shoesSlot[m_iCosIndex];
			strName = Singleton<csCommonData>.Instance.StringValue["shoesName" + cD.basic[0]];
			strIcon = "icon_shoes"+cD.basic[0];
		}
		
		if(cD.addOn1[0] >= 0) {
			strEff = Singleton<csCommonData>.Instance.StringValue["adjective0_" + cD.addOn1[0]];
			bIsAdd = true;
		}
		if(cD.addOn2[0] >= 0) {
			// The add-on adjectives are placed addOn2 first, then addOn1. Only the addOn2 text
			// carries a trailing space to separate the two.
			strEff2 = Singleton<csCommonData>.Instance.StringValue["adjective1_" + cD.addOn2[0]] +" ";
			bIsAdd = true;
		}
		
		if(bIsAdd) {
			// The name is wrapped in an NGUI color tag and "[-]" closes it. With add-ons present,
			// the adjectives sit on a line above the costume name.
			label_name.text = "[603b00]" + strEff2 + strEff + "\n" + strName + "[-]";
		} else {
			label_name.text = "[603b00]" + strName + "[-]";
		}
		
		label_const_now.text = Singleton<csCommonData>.Instance.StringValue["const_now"];
		label_const_next.text = Singleton<csCommonData>.Instance.StringValue["const_next"];
		
		sprite_icon.spriteName = strIcon;
		sprite_icon.MakePixelPerfect();
		
		// Taken here, before any upgrade, so the success popup shows the level that upgradeOk will
		// report.
		m_iNextLv = cD.lv + 1;
		
		setEffStr();
	}
	
	public void OnClickClose() {
		Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);
		DestroyImmediate(gameObject);
	}
	
	/////////////// 업그레이드 /////////////
	private void upgradeOk() {
		// 업그레이드 가능함 
		CostumeData cD = null;
		if(m_iCosKind == 0) {
			cD = Singleton<csCommonData>.Instance.myData.hatSlot[m_iCosIndex];		
		} else if(m_iCosKind == 1) {
			cD = Singleton<csCommonData>.Instance.myData.bodySlot[m_iCosIndex];		
		} else if(m_iCosKind == 2) {
			cD = Singleton<csCommonData>.Instance.myData.mantoSlot[m_iCosIndex];				
		} else if(m_iCosKind == 3) {
			cD = Singleton<csCommonData>.Instance.myData.shoesSlot[m_iCosIndex];	
		}

		// Slots without an add-on send 0 in v[1] or v[2]. v[0] is always the basic effect's next
		// value.
		int[] v = new int[3];
		v[0] = v[1] = v[2] = 0;
		v[0] = getNextValue(cD.lv, cD.basic[1], cD.basic[2]);
		if(cD.addOn1[0] >= 0) {
			v[1] = getNextValue(cD.lv, cD.addOn1[1], cD.addOn1[2]);
		}
		if(cD.addOn2[0] >= 0) {
			v[2] = getNextValue(cD.lv, cD.addOn2[1], cD.addOn2[2]);
		}
		
		// The upgrade is not stored here; the new level and values are handed to the owning panel.
		selCosPanel.upgradeDone(cD.lv + 1, v);
	}
	
		
	///////// 일반 강화 /////////////
	public void OnclickUpgradeNormal() {
		// 연출 
		Singleton<csCommonData>.Instance.playSound(0);
		// The normal path only starts the animation. Whether the upgrade applies is decided later,
		// inside startPressAni.
		StartCoroutine(startPressAni());
	}
	///////// 빠른 강화 /////////////
	public void OnClickUpgradeSpecial() {
		// The special upgrade skips the animation and the roll: it applies at once and closes the
		// dialog.
		Singleton<csCommonData>.Instance.playSound(0);
		// 강화 
		upgradeOk();
		// 없어짐 
		DestroyImmediate(gameObject);
	}
	// 연출 관련 함수 
	IEnumerator startPressAni() {
		// The animation overlay is shown with its effect and press sprites hidden, and the press
		// tween is disabled until the first wait has passed.
		panel_upgradeAni.gameObject.SetActiveRecursively(true);
		tp = ((TweenPosition)sprite_press.transform.GetComponent("TweenPosition"));
		tp.enabled = false;
		sprite_eff0.gameObject.active = false;
		sprite_eff1.gameObject.active = false;
		sprite_press.gameObject.active = false;
		isAniStart = true;
		sprite_aniIcon.spriteName = strIcon;
		sprite_aniIcon.MakePixelPerfect();
		
		yield return new WaitForSeconds(0.5f);
		sprite_press.gameObject.active = true;
		tp.enabled = true;
		tp.Play(true);
		// While the press sprite moves in, the base panel fades to fully transparent over one
		// second.
		TweenAlpha.Begin(panel_base.gameObject, 1.0f, 0.0f);

		yield return new WaitForSeconds(3.5f);
		TweenAlpha.Begin(sprite_eff0.gameObject, 0.2f, 0);
		TweenAlpha.Begin(sprite_eff1.gameObject, 0.2f, 0);		
		tp.Play(false);
		// The coroutine waits here until sprite_eff0 is deactivated, which the second call to
		// endPressAni does. If that call never comes, the roll below is never reached.
		while(sprite_eff0.gameObject.active) {
			yield return new WaitForEndOfFrame();
		}
		// 여기 에니 종료 
		if(Random.Range(0,100) < 50) {
			// Random.Range with int arguments returns 0..99, so 50 of 100 outcomes open the
			// success popup and the rest open the failure popup.
			startSuccPanel();
		} else {
			startFailPanel();
		}

		yield return new WaitForSeconds(0.5f);
		panel_upgradeAni.gameObject.SetActiveRecursively(false);
		
	}
	
	// 에니 종료 	
	public void endPressAni() {
		// Expects two calls per run. The first (isAniStart true) shows both effect sprites at full
		// alpha and starts or restarts the rotation. The second fades the press sprite and hides
		// the effects, which releases the wait loop in startPressAni.
		if(isAniStart) {
			sprite_eff0.gameObject.active = true;
			sprite_eff1.gameObject.active = true;
			sprite_eff0.alpha = 1.0f;
			sprite_eff1.alpha = 1.0f;

			if(!playEff1) {
				((csRotationAni)sprite_eff1.transform.GetComponent("csRotationAni")).setChangeSpeed(0.5f, 0.05f, 0.1f);
				playEff1 = true;				
			} else {
				((csRotationAni)sprite_eff1.transform.GetComponent("csRotationAni")).restart(4.0f, 0.5f, 0.05f, 0.1f);
			}
			isAniStart = false;
		} else {
			sprite_eff0.gameObject.active = false;
			sprite_eff1.gameObject.active = false;
			TweenAlpha.Begin(sprite_press.gameObject, 1.0f, 0);
		}
	
	}
	///////// 실패 /////////////
	public void startFailPanel() {
		// The open flag is reset before the tween plays, so the first endFailOpen after this only
		// marks the popup as open.
		panel_upgradeFail.gameObject.SetActiveRecursively(true);
		TweenScale ts = ((TweenScale)panel_upgradeFail.transform.GetComponent("TweenScale"));
		m_bIsCompleteOpenFail = false;
		ts.Play(true);
	}
	
	public void endFailOpen() {
		// The first call comes after the popup opens. A second call, after closeUpgradeFail plays
		// the tween in reverse, destroys the dialog without applying any upgrade.
		if(!m_bIsCompleteOpenFail) {
			m_bIsCompleteOpenFail = true;
		} else {
			// 종료 
			DestroyImmediate(gameObject);
		}
	}
	
	// 실페 닫기 
	public void closeUpgradeFail() {
		// Reversing the open tween leads to the second endFailOpen call, which closes the dialog.
		TweenScale ts = ((TweenScale)panel_upgradeFail.transform.GetComponent("TweenScale"));		
		ts.Play(false);		
	}
	
	
	////////// 성공 /////////////
	public void startSuccPanel() {
		panel_upgradeSucc.gameObject.SetActiveRecursively(true);
		label_succ_constLv.text = Singleton<csCommonData>.Instance.StringValue["const_lv"];
		// The popup reuses the name label's text, including its color tags, and the level cached
		// in initPanel.
		label_succ_lv.text =  string.Empty + m_iNextLv;
		label_succ_name.text = label_name.text;
		label_succ_constSucc.text = Singleton<csCommonData>.Instance.StringValue["const_ugr_succ"];
		sprite_succIcon.spriteName = strIcon;
		sprite_succIcon.MakePixelPerfect();		
		TweenScale ts = ((TweenScale)panel_upgradeSucc.transform.GetComponent("TweenScale"));
		m_bIsCompleteOpenSucc = false;
		ts.Play(true);
		
	}
	
	public void startSuccClose() {
		TweenScale ts = ((TweenScale)panel_upgradeSucc.transform.GetComponent("TweenScale"));		
		ts.Play(false);
	}
	
	public void endSuccOpen() {
		// On the second call, after startSuccClose reverses the tween, the upgrade is applied and
		// the dialog destroyed. A success therefore only takes effect once its popup has been
		// closed.
		if(!m_bIsCompleteOpenSucc) {
			m_bIsCompleteOpenSucc = true;
		} else {
			// 종료 
			upgradeOk();
			DestroyImmediate(gameObject);
		}
	}
}
