/*
 * Reward box popup with two animated stages, "ready" and "open", each a csGsScript2 on its own
 * panel. Start hides the whole object, makes the background transparent, registers the stage
 * sprites and loads both scripts. startOpen shows everything except the close button and plays the
 * background fade and popup scale forward. endOpen plays the ready animation after opening and
 * destroys the popup after closing. OnClickOpen runs the open stage and shows the close button
 * when it ends. OnClickClose reverses the tweens.
 */
using UnityEngine;
using System.Collections;

public class csOpenBoxPopup : MonoBehaviour
{
    public UIPanel panel_bg;
    public UIPanel panel_popup;
    public UIPanel panel_ready;
    public UIPanel panel_open;
    private csGsScript2 script_ready;
    private csGsScript2 script_open;
    public UISprite sprite_ready0;
    public UISprite sprite_ready1;
    public GameObject msg;
    public UISprite sprite_open1;
    public UISprite sprite_open2;
    public UISprite sprite_open3;
    public UISprite sprite_open4;
    public UISprite sprite_open5;
    public UISprite sprite_open6;
    public UISprite sprite_open7;
    public UISprite sprite_open8;
    public UISprite sprite_open9;
    public UISprite sprite_open10;
    public UIImageButton button_close;
    public UISprite sprite_tab_msg;

    private TweenAlpha ta_bg;
    private TweenScale ts_pop;
    private bool m_bIsOpen;
    // Use this for initialization
    void Start()
    {

        // The popup stays hidden until startOpen turns it back on.
        gameObject.SetActiveRecursively(false);
        panel_bg.alpha = 0f;
        script_ready = panel_ready.transform.GetComponent<csGsScript2>();
        script_ready.addObj(sprite_ready0.gameObject);
        script_ready.addObj(sprite_ready1.gameObject);
        script_ready.loadScript("gs_ui/open_box_ready");
        script_ready.setSpeed(24);

        script_open = panel_open.transform.GetComponent<csGsScript2>();
        script_open.addObj(msg);
        script_open.addObj(sprite_open1.gameObject);
        script_open.addObj(sprite_open2.gameObject);
        script_open.addObj(sprite_open3.gameObject);
        script_open.addObj(sprite_open4.gameObject);
        script_open.addObj(sprite_open5.gameObject);
        script_open.addObj(sprite_open6.gameObject);
        script_open.addObj(sprite_open7.gameObject);
        script_open.addObj(sprite_open8.gameObject);
        script_open.addObj(sprite_open9.gameObject);
        script_open.addObj(sprite_open10.gameObject);
        script_open.loadScript("gs_ui/open_box_open");
        script_open.setSpeed(36);

        ta_bg = panel_bg.transform.GetComponent<TweenAlpha>();
        ts_pop = panel_popup.transform.GetComponent<TweenScale>();

    }


    /// <summary>
    /// The caller runs this as its own coroutine, so it keeps running even though this object
    /// starts inactive.
    /// </summary>
    public IEnumerator startOpen()
    {
        yield return new WaitForEndOfFrame();

        m_bIsOpen = true;

        gameObject.SetActiveRecursively(true);
        activeButton(button_close, false);

        script_open.setShow(false);
        script_ready.setShow(true);
        // Resets the ready stage to its first frame so each opening starts from the beginning.
        script_ready.setFrame(0);

        ta_bg.Play(true);
        ts_pop.Play(true);
    }

    public void endOpen()
    {
        // Tells the end of the opening tween apart from the end of the closing tween.
        if(m_bIsOpen)
        {
            script_ready.startAni(true);
        }else{
            Destroy(gameObject);
        }
    }

    
    public void OnClickOpen()
    {
        // The ready panel stops taking further hits, so the open sequence can start only once.
        panel_ready.collider.enabled = false;
        StartCoroutine(startBoxOpen());
    }

    private IEnumerator startBoxOpen()
    {
        yield return new WaitForEndOfFrame();

        sprite_tab_msg.gameObject.active = false;

        script_ready.setShow(false);
        script_open.startAni(false);

        while(script_open.getIsEndAni()==false)
        {
            // Yielding any value other than the Unity wait types waits one frame, so this checks
            // for the end of the animation once per frame.
            yield return true;
        }
        activeButton(button_close, true);
    }

    public void OnClickClose()
    {
        // Cleared before the tweens reverse, so the next endOpen call destroys the popup.
        m_bIsOpen = false;

        ta_bg.Play(false);
        ts_pop.Play(false);
    }
    
    private void activeButton(UIImageButton button,bool isActive)
    {
        int count = button.transform.childCount;
        for(int i=0;i<count;i++)
        {
            button.transform.GetChild(i).gameObject.active = isActive;
        }
        button.gameObject.active = isActive;
    }
}
