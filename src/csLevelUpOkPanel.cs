/*
 * Shows a level-up popup for one hero. Start hides the panel, mask and background and makes them
 * fully transparent. initPanel writes the hero's level, starts the opening coroutine and sets up
 * the hero picture. Heroes 0 and 1 get a seven-clip animation, and any other index gets one static
 * sprite named after the index. OnClickOk fades out and plays the scale tween backwards. endScale
 * destroys the popup only when the scale that just played was the closing one.
 */
using UnityEngine;
using System.Collections;

public class csLevelUpOkPanel : MonoBehaviour
{
    public const int ANI_CLIP_COUNT = 7;

    public TweenScale ts;
    private bool m_bIsOpenScale;
    public UIPanel lvUpPanel;
    public UISprite sprite_mask;
	public UISprite sprite_bg;
    public UILabel label_lv;

    /// <summary>
    /// Also the index into myData.hero_lv.
    /// </summary>
    private int hero_index;
    public NguiAnimtion _heroAnimation;
    // Use this for initialization
    void Start()
    {
        ts = lvUpPanel.transform.GetComponent<TweenScale>();
        sprite_mask.alpha = 0f;
		sprite_bg.alpha = 0f;
        lvUpPanel.gameObject.SetActive(false);
        sprite_mask.gameObject.active = false;
		sprite_bg.gameObject.active = false;

    }

    public void initPanel(int index)
    {
        hero_index = index;
        label_lv.text = string.Empty + Singleton<csCommonData>.Instance.myData.hero_lv[hero_index];
        StartCoroutine(startOpen());

        if (index == 0 || index == 1)
        {
            string name = "hero" + index + "_";
            // Writing fields directly into new array elements works only because AnimtionInfo is a
            // struct; with a class the elements would be null.
            NguiAnimtion.AnimtionInfo[] info = new NguiAnimtion.AnimtionInfo[ANI_CLIP_COUNT];
            for (int i=0;i< ANI_CLIP_COUNT;i++)
            {
                info[i].clipTime = 0.12f;
            }
            // The clip order is 00, 01, 00, 01, 02, 03, 04. The timings are 4 × 0.12 + 2 × 0.15 +
            // 0.3, which makes 1.08 s per pass.
            info[0].clipName = name+"00";
            info[1].clipName = name+"01";
            info[2].clipName = name+"00";
            info[3].clipName = name+"01";
            info[4].clipName = name+"02";
            info[5].clipName = name+"03";
            info[6].clipName = name+"04";
            
            info[4].clipTime = 0.15f;
            info[5].clipTime = 0.15f;
            info[6].clipTime = 0.3f;

            _heroAnimation.SetAniInfo(info);


            // Moved 0.1 along z and placed at the fixed local point (-40, 10).
            Vector3 pos = _heroAnimation.transform.localPosition;
            pos.z -= 0.1f;
            pos.x = -40f;
            pos.y = 10f;
            _heroAnimation.transform.localPosition = pos;
        }
        else
        {
            _heroAnimation._sprite.spriteName = "hero" + index;
            _heroAnimation._sprite.MakePixelPerfect();
            Vector3 pos = _heroAnimation._sprite.transform.localPosition;
            pos.z -= 0.1f;
            _heroAnimation._sprite.transform.localPosition = pos;
        }
    }
    private IEnumerator startOpen()
    {
        yield return new WaitForEndOfFrame();
		
        lvUpPanel.gameObject.SetActive(true);
        sprite_mask.gameObject.active = true;
		sprite_bg.gameObject.active = true;

        // Both fades reach full opacity over 0.3 s while the panel scales up.
        TweenAlpha.Begin(sprite_mask.gameObject, 0.3f, 1.0f).method = UITweener.Method.EaseInOut;
		TweenAlpha.Begin(sprite_bg.gameObject, 0.3f, 1.0f).method = UITweener.Method.EaseInOut;

		// Set before the tween starts, so endScale keeps the popup when the opening scale
		// finishes.
		m_bIsOpenScale = true;
		ts.Play(true);

        yield return new WaitForSeconds(0.2f);
		
        // Sound 26 plays 0.2 s after the opening begins.
        Singleton<csCommonData>.Instance.playSound(26);

        

    }
    private IEnumerator startClose()
    {
        yield return new WaitForEndOfFrame();

		
        TweenAlpha.Begin(sprite_mask.gameObject, 0.3f, 0f).method = UITweener.Method.EaseInOut;
		TweenAlpha.Begin(sprite_bg.gameObject, 0.3f, 0f).method = UITweener.Method.EaseInOut;

        // Cleared before the reverse tween, so the next endScale call destroys the popup.
        m_bIsOpenScale = false;
        ts.Play(false);

    }
	
	public void endScale()
	{
		if(m_bIsOpenScale==false)
		{
			Destroy(gameObject);
		}
	}

    public void OnClickOk()
    {
        StartCoroutine(startClose());
    }
}
