/*
 * Runs the pet lottery popup. Opening activates selPanel, starts its animation, fades in the mask
 * and scales up. A paid draw marks m_bIsPressLottery, closes the popup and charges gold through
 * the parent csSelPetPanel's menu manager. When the closing scale ends, endScale destroys the
 * popup and, if a draw was made, calls the parent's bornPet.
 */
using UnityEngine;
using System.Collections;

public class csPetLottery : MonoBehaviour {
    public TweenScale ts;
    Vector3 initScale;
    private bool m_bIsOpenScale;
    public UISprite sprite_mask;
    private bool m_bIsPressLottery;
    public csSelPetLottery selPanel;

	// Use this for initialization
	void Start () {
        ts = selPanel.transform.GetComponent<TweenScale>();
        sprite_mask.alpha = 0;
        selPanel.gameObject.SetActiveRecursively(false);
	}

	public void initPanel() {
        StartCoroutine(startOpen());
	}

	IEnumerator startOpen() {
        yield return new WaitForEndOfFrame();
        selPanel.gameObject.SetActiveRecursively(true);
        selPanel.startAni();

        TweenAlpha.Begin(sprite_mask.gameObject, 0.3f, 1).method = UITweener.Method.EaseInOut;
        m_bIsOpenScale = true;
        ts.Play(m_bIsOpenScale);
	}

    IEnumerator startClose() {
        yield return new WaitForEndOfFrame();
        TweenAlpha.Begin(sprite_mask.gameObject, 0.3f, 0).method = UITweener.Method.EaseInOut;
        // Closing also fades the whole popup out over 0.5 s, longer than the mask's 0.3 s.
        TweenAlpha.Begin(this.gameObject, 0.5f, 0).method = UITweener.Method.EaseInOut;
        m_bIsOpenScale = false;
        ts.Play(m_bIsOpenScale);
    }
    public void endScale()
    {
        if (m_bIsOpenScale == false)
        {
            // Destroy takes effect at the end of the frame, so transform.parent is still usable on
            // the next line.
            Destroy(this.gameObject);
            if (m_bIsPressLottery) 
                this.transform.parent.GetComponent<csSelPetPanel>().bornPet();
        }
    }

	public void OnClickClose() {
        // Closing without buying must not spawn a pet; after a draw the popup is already closing.
        if (m_bIsPressLottery) return;
        StartCoroutine(startClose());
	}

    public void OnClickLottery1() {
        // Each button passes its gold price: 1, 10 or 20.
        clickLottery(1);
    }
    public void OnClickLottery10() {
        clickLottery(10);
    }
    public void OnClickLottery20() {
        clickLottery(20);
    }

    public void clickLottery(int price) {
        // Gold is only spent when enough is held; otherwise a no-gold popup opens in the menu's
        // popup panel. A second tap while the popup closes draws nothing.
        if (m_bIsPressLottery) return;
        // For example, with 15 gold a price of 10 passes and updateGold receives -10, while a
        // price of 20 opens the no-gold popup.
        if (Singleton<csCommonData>.Instance.myData.goldCount >= price) {
            m_bIsPressLottery = true;
            StartCoroutine(startClose());
            this.transform.parent.GetComponent<csSelPetPanel>().menuMgr.updateGold(-price);
        }
        else {
            Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["noGold"];
            Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_NOGOLD, this.transform.parent.GetComponent<csSelPetPanel>().menuMgr.panel_popup);
        }
    }
}
