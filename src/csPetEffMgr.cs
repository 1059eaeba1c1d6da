/*
 * Shows a pet's effect-management popup for the index passed to initPanel. Opening waits for the
 * frame end, activates the panel, fills it from csCommonData's pet data, fades in the mask and
 * scales up. The basic effect is always shown. Slot 1 offers add or change depending on
 * effKind[1]. Slot 2 does the same only when PetEffCount is 2, and is otherwise shown blocked.
 * Both change handlers open a lottery popup as a child, and closing reverses the scale before
 * endScale destroys the popup.
 */
using UnityEngine;
using System.Collections;

public class csPetEffMgr : MonoBehaviour {
    public TweenScale ts;
    private bool m_bIsOpenScale;

    public UIPanel mgrPanel;
    public UIImageButton button_add1;
    public UIImageButton button_change1;
    public UIImageButton button_add2;
    public UIImageButton button_change2;

    public UISprite sprite_mask;
    public UILabel label_eff_basic;
    public UILabel label_eff_basic_exp;
    public UILabel label_eff1;
    public UILabel label_eff1_exp;
    public UILabel label_eff2;
    public UILabel label_eff2_exp;
    public UILabel label_price1;
    public UILabel label_price2;
    public UISprite sprite_icon0;       // 옵션1 reroll 숫자 아이콘
    public UISprite sprite_icon1;       // 옵션2 reroll 숫자 아이콘
    /// <summary>
    /// Set by initPanel before the open coroutine runs; setMgrPanel reads every value through it.
    /// </summary>
    int m_iPetIndex;

	// Use this for initialization
	void Start () {	
		mgrPanel.gameObject.SetActiveRecursively(false);
        ts = mgrPanel.transform.GetComponent<TweenScale>();
        sprite_mask.alpha = 0;
        mgrPanel.gameObject.SetActiveRecursively(false);
        
	}


    public void initPanel(int index)
    {
        m_iPetIndex = index;
        StartCoroutine(startOpen());
    }

	public void setMgrPanel() {
        // An effect kind above 0 hides add, shows change and prints the effect and its
        // explanation. Otherwise add is shown with the empty-slot string.
        if (Singleton<csCommonData>.Instance.myData.petData[m_iPetIndex].effKind[1] > 0) {
            activeButton(button_add1, false);
            activeButton(button_change1, true);
            label_eff1.text = Singleton<csCommonData>.Instance.getPetEffStr(m_iPetIndex, 1, true);
            label_eff1_exp.text = Singleton<csCommonData>.Instance.getPetEffExpStr(m_iPetIndex, 1);
        }
        else {
            activeButton(button_add1, true);
            activeButton(button_change1, false);
            label_eff1.text = Singleton<csCommonData>.Instance.PetString["emptySlot2"];
            label_eff1_exp.text = string.Empty;
        }

        // The second extra slot works only when PetEffCount is exactly 2. Any other count hides
        // both of its buttons, shows the blocked string and hides its reroll icon.
        if (Singleton<csCommonData>.Instance.PetEffCount[m_iPetIndex] == 2) {
            if (Singleton<csCommonData>.Instance.myData.petData[m_iPetIndex].effKind[2] > 0) {
                activeButton(button_add2, false);
                activeButton(button_change2, true);
                label_eff2.text = Singleton<csCommonData>.Instance.getPetEffStr(m_iPetIndex, 2, true);
                label_eff2_exp.text = Singleton<csCommonData>.Instance.getPetEffExpStr(m_iPetIndex, 2);
            }
            else {
                activeButton(button_add2, true);
                activeButton(button_change2, false);
                label_eff2.text = Singleton<csCommonData>.Instance.PetString["emptySlot2"];
                label_eff2_exp.text = string.Empty;
            }
        }
        else {
            activeButton(button_add2, false);
            activeButton(button_change2, false);
            label_eff2.text = Singleton<csCommonData>.Instance.PetString["blockSlot2"];
            label_eff2_exp.text = string.Empty;
            sprite_icon1.gameObject.active = false;
        }

        // Slot 0, the basic effect, is filled in every case.
        label_eff_basic.text = Singleton<csCommonData>.Instance.getPetEffStr(m_iPetIndex, 0, true);
        label_eff_basic_exp.text = Singleton<csCommonData>.Instance.getPetEffExpStr(m_iPetIndex, 0);
	}
	

    IEnumerator startOpen()
    {
        yield return new WaitForEndOfFrame();
        mgrPanel.gameObject.SetActiveRecursively(true);
        setMgrPanel();

        // The mask fades to alpha 1 over 0.3 s while the scale tween plays forward.
        TweenAlpha.Begin(sprite_mask.gameObject, 0.3f, 1).method = UITweener.Method.EaseInOut;
        m_bIsOpenScale = true;
        ts.Play(m_bIsOpenScale);
    }
    IEnumerator startClose()
    {
        yield return new WaitForEndOfFrame();

        TweenAlpha.Begin(sprite_mask.gameObject, 0.3f, 0).method = UITweener.Method.EaseInOut;

        m_bIsOpenScale = false;
        ts.Play(m_bIsOpenScale);
    }
    public void endScale()
    {
        // Only a close leaves the flag false, so finishing the opening scale keeps the popup.
        if (m_bIsOpenScale == false) Destroy(this.gameObject);
    }

	public void OnClickClose() {
        StartCoroutine(startClose());
	}

    public void activeButton(UIImageButton button, bool isActive)
    {
        // Toggles the button and its whole child hierarchy together.
        button.gameObject.SetActiveRecursively(isActive);
    }

    public void OnClickChangeEff1()
    {
        // Loads the lottery prefab, parents it under this popup at z -2 with unit scale, and
        // starts its opening. It is passed 0 whichever slot was pressed.
        GameObject o = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/menupanel/pet/pfPetEffLottery"));
        o.transform.parent = this.transform;
        o.transform.localPosition = new Vector3(0, 0, -2.0f);
        o.transform.localScale = new Vector3(1, 1, 1);
        o.transform.GetComponent<csPetEffLottery>().initPanel(0);
    }
    public void OnClickChangeEff2()
    {
        // The second slot opens the same lottery as the first.
        OnClickChangeEff1();
    }
}
