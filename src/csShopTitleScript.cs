/*
 * Hides three title sprites, registers them with the csGsScript2 on this object, loads
 * "gs_ui/shop" and starts the animation.
 */
using UnityEngine;

public class csShopTitleScript : MonoBehaviour
{
    public UISprite sprite0;
    public UISprite sprite1;
    public UISprite sprite2;
    public csGsScript2 script;
    // Use this for initialization
    void Start()
    {
        sprite0.gameObject.active = false;
        sprite1.gameObject.active = false;
        sprite2.gameObject.active = false;

        // Overwrites whatever was assigned to script in the inspector.
        script = gameObject.GetComponent<csGsScript2>();
        script.addObj(sprite0.gameObject);
        script.addObj(sprite1.gameObject);
        script.addObj(sprite2.gameObject);
        script.loadScript("gs_ui/shop");
        // The sprites stay hidden until the animation shows them.
        script.startAni(true);
    }
}
