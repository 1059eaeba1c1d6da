/*
 * Starts the lottery popup's intro animation. startAni takes the csGsScript2 on this object and
 * bases it on sprite_e0's position. It then registers the sprites, loads the gs_ui/select_ppop2
 * script and plays it.
 */
using UnityEngine;


public class csSelPetLottery : MonoBehaviour {

    public UISprite sprite_bg;
    public UISprite sprite_e0;
    public UISprite sprite_e1;
    public UISprite sprite_e2;
    public UISprite sprite_e3;
    public UISprite sprite_spin;
    public UISprite sprite_tag;
    public UISprite sprite_try0;
    public UISprite sprite_try1;
    public UISprite sprite_qmark0;
    public UISprite sprite_qmark1;
    csGsScript2 script;
    public bool isLoadOk;

    public void startAni()
    {
        script = this.gameObject.GetComponent<csGsScript2>();
        script.setBasePosition(sprite_e0.transform.localPosition);
        // The sprites are registered in this fixed order, with e3 added before e2.
        script.addObj(sprite_qmark0.gameObject);
        script.addObj(sprite_qmark1.gameObject);
        script.addObj(sprite_try0.gameObject);
        script.addObj(sprite_try1.gameObject);
        script.addObj(sprite_e0.gameObject);
        script.addObj(sprite_e1.gameObject);
        script.addObj(sprite_e3.gameObject);
        script.addObj(sprite_e2.gameObject);
        script.addObj(sprite_tag.gameObject);
        script.addObj(sprite_spin.gameObject);
        script.loadScript("gs_ui/select_ppop2");
        
        script.startAni(true);
    }
}
