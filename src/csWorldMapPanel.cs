/*
 * Opens and closes the panel by playing its TweenScale forward or in reverse with a click sound,
 * and uses the isOpen flag so the tween-finished callback deactivates the object only after a
 * close.
 */
using UnityEngine;

public class csWorldMapPanel : MonoBehaviour
{
    public TweenScale _ts;

    /// <summary>
    /// Starts true, so a tween that finishes while the panel is open leaves it active.
    /// </summary>
    private bool isOpen = true;

    // Use this for initialization
    void Awake()
    {
        _ts = this.GetComponent<TweenScale>();
    }

    #region UI

    public void OnClickClose()
    {
        Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);
        _ts.Play(false);
        // OnFinished reads this flag once the reverse tween ends and hides the object then.
        isOpen = false;
    }
	


	void PopupTweenScale()
	{
		TweenScale tw = TweenScale.Begin( this.gameObject , 0.5f , new Vector3(0.01f, 0.01f , 0.01f));
		tw.method = UITweener.Method.EaseInOut;
		tw.onFinished = new UITweener.OnFinished(OnFinished);
	}

    void OnFinished(UITweener tween)
    {
        if (!isOpen)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void OnClickOpen()
    {
        isOpen = true;
        // The object is activated before the tween plays, because the tween on an inactive object
        // would not run.
        this.gameObject.SetActive(true);
        Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);
        _ts.Play(true);
    }

    public void SetHideObject()
    {
        this.gameObject.SetActive(false);
    }

    #endregion
}
