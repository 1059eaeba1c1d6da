/*
 * Runs a friend invite popup. initPanel creates one InviteItem row per FriendsCount from the
 * menu's common data, lays the rows out, scrolls the list back to its start and slides the panel
 * in. Closing plays the same TweenPosition backward, and endMove destroys the object only after a
 * close has started. The open and close coroutines both wait for the end of the frame before they
 * act.
 */
using UnityEngine;
using System.Collections;

public class csInvitePanel : MonoBehaviour {
    private csMainMenu menuMgr;
    public UIDraggablePanel panel_list;
    public UIGrid grid;
    public TweenPosition tp;
    private bool m_bIsOpenMove;

    // Use this for initialization
    void Start()
    {
        tp = base.GetComponent<TweenPosition>(); 
    }

    public void initPanel(csMainMenu mMgr)
    {
        menuMgr = mMgr;

        int length = menuMgr.commonData.FriendsCount;

        for (int i = 0; i < length; i++)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/listItem/pfInviteItem"));
            go.transform.parent = this.grid.transform;
            go.transform.localPosition = new Vector3(0, 0, -0.1f);
            go.transform.localScale = new Vector3(1, 1, 1);
            InviteItem item = go.transform.GetComponent<InviteItem>();
            item.setItem(menuMgr, i);
        }
        // Reposition arranges the new rows in the grid. ResetPosition then scrolls the draggable
        // list back to its starting position.
        grid.Reposition();
        panel_list.ResetPosition();

        StartCoroutine(startOpen());
    }

    /// <summary>
    /// Plays the open tween again without creating any new rows.
    /// </summary>
    public void openPopup()
    {
        StartCoroutine(startOpen());
    }

    public void closePopup()
    {
        StartCoroutine(startClose());
    }

    public void endOpen()
    {
    }
    IEnumerator startOpen()
    {
        yield return new WaitForEndOfFrame();
        m_bIsOpenMove = true;
        tp.Play(true);
        Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
    }

    IEnumerator startClose()
    {
        yield return new WaitForEndOfFrame();
        m_bIsOpenMove = false;
        tp.Play(false);
        Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
    }

    public void OnClickClose()
    {
        Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);
        StartCoroutine(startClose());
    }

    /// <summary>
    /// m_bIsOpenMove decides the outcome: it is true after an open, so nothing happens, and false
    /// after a close, so the object is destroyed.
    /// </summary>
    public void endMove()
    {
        if (m_bIsOpenMove)
        {
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
