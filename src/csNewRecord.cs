/*
 * Plays the new-record popup for csGameResult. Start hides the object, registers the wing and text
 * sprites with csGsScript2 and loads the gs_ui/new_record animation. startNewRecord shows it,
 * fades the mask in and grows the round sprite over half a second while the animation plays. After
 * holding for a second, it fades and shrinks them while the animation plays in reverse.
 */
using UnityEngine;
using System.Collections;

public class csNewRecord : MonoBehaviour
{
    
    public UISprite sprite_mask;
    public UISprite sprite_round;
    public UISprite sprite_nr;
    
    public UISprite sprite_wingL;
    public UISprite sprite_wingR;
    
    public csGsScript2 script;


    void Start()
    {
        gameObject.SetActiveRecursively(false);

        sprite_mask.alpha = 0;

        script = GetComponent<csGsScript2>();
        script.addObj(sprite_wingR.gameObject);
        script.addObj(sprite_wingL.gameObject);
        script.addObj(sprite_nr.gameObject);
        script.loadScript("gs_ui/new_record");
        script.setSpeed(36);
    }
    
    public IEnumerator startNewRecord(csGameResult gResult)
    {
        yield return new WaitForEndOfFrame();
        gameObject.SetActiveRecursively(true);


        sprite_mask.alpha = 0;
        sprite_round.transform.localScale = new Vector3(300, 300, 1);

        TweenAlpha.Begin(sprite_mask.gameObject, 0.5f, 1).method = UITweener.Method.EaseInOut;
        TweenScale.Begin(sprite_round.gameObject, 0.5f, new Vector3(600, 600, 1)).method = UITweener.Method.EaseInOut;

        script.startAni(false);
        Singleton<csCommonData>.Instance.playSound((int)eSOUND_LIST.SOUND_RECORD);
        yield return new WaitForSeconds(1.0f);


        TweenAlpha.Begin(sprite_mask.gameObject, 0.6f, 0).method = UITweener.Method.EaseInOut;
        TweenScale.Begin(sprite_round.gameObject, 0.6f, new Vector3(0.1f, 0.1f, 1)).method = UITweener.Method.EaseInOut;

        script.startReverse(true);

        // Waits frame by frame for the reverse animation to end, so nextFlow is only called once
        // the popup has closed and the result panel carries on after it.
        while (script.isPlaying())
        {
            yield return true;
        }

        gameObject.SetActiveRecursively(false);

        yield return new WaitForEndOfFrame();
        gResult.nextFlow();
        Destroy(gameObject);
    }
}
