/*
 * Runs a shop popup with three tabbed sub-panels, slides it in and out with a TweenPosition, and
 * turns purchase button clicks into popups. initMsgPanel stores the menu manager and starts two
 * end-of-frame coroutines: one shows the chosen tab and the other plays the open tween.
 * ClickPurchaseButton reads a tier number from the clicked button's name and passes it to the
 * handler for the current tab. That handler picks an amount and a price, checks the values in
 * csCommonData, and asks csCommonData for either a warning popup or a purchase popup. Closing
 * plays the tween backward, and endMove destroys the object once that close has started.
 */
using UnityEngine;
using System.Collections;

public class csInappPanel : MonoBehaviour
{
    //////////////////////////////////////////////////////////
    // Types
    //////////////////////////////////////////////////////////

    #region [ PUBLIC TYPES ]
    public enum type
    {
        GOLD_PANEL,
        COIN_PANEL,
        WING_PANE
    }

    #endregion

    //////////////////////////////////////////////////////////
    // Fields
    //////////////////////////////////////////////////////////

    #region [ PRIVATE FIELDS ]
    
    private csMainMenu  menuMgr    ;
    /// <summary>
    /// This is public, but Start replaces it with the TweenPosition on this same object.
    /// </summary>
    public TweenPosition tp;
    /// <summary>
    /// Set to true when an open tween starts and to false when a close tween starts. endMove reads
    /// it to decide whether to destroy the popup.
    /// </summary>
    private bool m_bIsOpenMove;
    private GameObject _goldPanel;
    private GameObject _coinPanel;
    private GameObject _wingPanel;
    
    /// <summary>
    /// Holds the tab that is showing. ClickPurchaseButton also uses it to choose the handler, so a
    /// click is always handled by the most recently selected tab.
    /// </summary>
    private type _panelType;
    #endregion

    //////////////////////////////////////////////////////////
    // Private Methods
    //////////////////////////////////////////////////////////
    #region [ PRIVATE METHODS ]

    // Use this for initialization
    void Start()
    {
        // The three sub-panels are found by their exact child names. If a child is renamed, Find
        // returns null and reading .gameObject throws.
        tp = transform.GetComponent<TweenPosition>();
        _goldPanel = transform.Find("1. pfInappPanelGold").gameObject;
        _coinPanel = transform.Find("2. pfInappPanelCoin").gameObject;
        _wingPanel = transform.Find("3. pfInappPanelWing").gameObject;
        _panelType = type.GOLD_PANEL;
    }

    #endregion

    //////////////////////////////////////////////////////////
    // Public Methods
    //////////////////////////////////////////////////////////
    #region [ PUBLIC METHODS ]

    public void initMsgPanel(csMainMenu mMgr, type panelType = type.GOLD_PANEL)
    {
        // Both coroutines do their work after the current frame ends, not during this call.
        menuMgr = mMgr;
        StartCoroutine(changePanel(panelType));
        StartCoroutine(startOpen());
    }

    public void changeGoldPanel()
    {
        StartCoroutine(changePanel(type.GOLD_PANEL));
    }

    public void chagneCoinPanel()
    {
        StartCoroutine(changePanel(type.COIN_PANEL));
    }

    public void changeWingPanel()
    {
        StartCoroutine(changePanel(type.WING_PANE));
    }

    #endregion


    //////////////////////////////////////////////////////////
    // Purchase
    //////////////////////////////////////////////////////////
    #region [ PURCHASE ]
    public void ClickPurchaseButton(GameObject button)
    {
        string name = button.name;
        // The button name must be "Button_" followed by an integer. For example, "Button_3" loses
        // its first seven characters and gives 3. A suffix that is not a number makes
        // Convert.ToInt32 throw, and a name shorter than the prefix makes Substring throw.
        int num = System.Convert.ToInt32(name.Substring("Button_".Length));

        // gold
        if (_panelType == type.GOLD_PANEL)
        {
            ClickGoldPurchaseButton(num);
        }
        // coin
        else if (_panelType == type.COIN_PANEL)
        {
            ClickCoinPurchaseButton(num);
        }
        // wing
        else if (_panelType == type.WING_PANE)
        {
            ClickWingPurchaseButton(num);
        }
    }

    /// <summary>
    /// Returns true when the gold balance covers the price, including an exact match. A balance of
    /// 110 with a price of 110 returns true.
    /// </summary>
    private bool CheckGoldBar(int goldBar)
    {
        if(Singleton<csCommonData>.Instance.myData.goldCount >= goldBar)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Maps tiers 1 to 5 to an amount and a second number, goldBar, which replaces ### in the text
    /// and is passed to makeInappPopup. Unlike the coin and wing handlers, this one checks only the
    /// amount limit and never calls CheckGoldBar.
    /// </summary>
    private void ClickGoldPurchaseButton(int num)
    {
        string str = Singleton<csCommonData>.Instance.StringValue["purchase_gold"];
        int count = 0;
        int goldBar = 0;

        switch (num)
        {
            case 1:
                count = 10;
                goldBar = 1100;
                break;
            case 2:
                count = 55;
                goldBar = 5500;
                break;
            case 3:
                count = 120;
                goldBar = 11000;
                break;
            case 4:
                count = 360;
                goldBar = 29700;
                break;
            case 5:
                count = 675;
                goldBar = 49500;
                break;
            // An unknown tier logs an error and leaves both values at 0, and the method then goes
            // on with those zeros.
            default:
                Debug.LogError("Num exception!");
                break;
        }

        // The purchase is refused when it would take the stored gold above 999999. For example,
        // 999990 plus tier 1 (10) gives 1000000, so the overItemAmount warning is shown instead.
        if (Singleton<csCommonData>.Instance.myData.goldCount + count > 999999)
        {
            Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["overItemAmount"];
            GameObject popup = GameObject.FindGameObjectWithTag("POPUP_PANEL");
            Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_OVER_ITEM_AMOUNT, popup.transform.GetComponent<UIPanel>());
        }
        else
        {
            // In the localized template, ??? becomes the amount and ### becomes the price. Both
            // use the "n0" format, so under a comma-grouping culture 29700 shows as "29,700".
            str = str.Replace("???", "" + count.ToString("n0")).
                      Replace("###", "" + goldBar.ToString("n0"));

            Singleton<csCommonData>.Instance.Popup_currentStr = str;
            // The popup host is looked up by its POPUP_PANEL tag on every click. Its UIPanel is
            // then passed to csCommonData, which builds the popup.
            GameObject popup = GameObject.FindGameObjectWithTag("POPUP_PANEL");
            Singleton<csCommonData>.Instance.makeInappPopup(csCommonData.POPUP_ID.POPID_PURCHASE_GOLD, popup.transform.GetComponent<UIPanel>(), count, goldBar, menuMgr);
        }
        
    }

    /// <summary>
    /// Checks run in a fixed order: first the balance with CheckGoldBar, then the coin limit of
    /// 999999, and only then the confirmation. With 100 gold, tier 3 (price 110) fails the first
    /// check and shows the noGold popup.
    /// </summary>
    private void ClickCoinPurchaseButton(int num)
    {
        string str = Singleton<csCommonData>.Instance.StringValue["purchase_coin"];
        int count = 0;
        int goldBar = 0;

        switch (num)
        {
            case 1:
                count = 10000;
                goldBar = 10;
                break;
            case 2:
                count = 55000;
                goldBar = 50;
                break;
            case 3:
                count = 132000;
                goldBar = 110;
                break;
            case 4:
                count = 312000;
                goldBar = 240;
                break;
            case 5:
                count = 720000;
                goldBar = 480;
                break;
            default:
                Debug.LogError("Num exception!");
                break;
        }
        
        // The text is built before the checks, but only the confirmation branch uses it. Both
        // warning branches replace Popup_currentStr with their own strings.
        str = str.Replace("???", "" + count.ToString("n0")).
                  Replace("###", "" + goldBar.ToString("n0"));

        if (CheckGoldBar(goldBar))
        {
            if (Singleton<csCommonData>.Instance.myData.coinCount + count > 999999)
            {
                Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["overItemAmount"];
                GameObject popup = GameObject.FindGameObjectWithTag("POPUP_PANEL");
                Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_OVER_ITEM_AMOUNT, popup.transform.GetComponent<UIPanel>());
            }
            else
            {
                Singleton<csCommonData>.Instance.Popup_currentStr = str;
                GameObject popup = GameObject.FindGameObjectWithTag("POPUP_PANEL");
                Singleton<csCommonData>.Instance.makeInappPopup(csCommonData.POPUP_ID.POPID_PURCHASE_COIN, popup.transform.GetComponent<UIPanel>(), count, goldBar, menuMgr);
            }
        }
        else
        {
            Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["noGold"];
            GameObject popup = GameObject.FindGameObjectWithTag("POPUP_PANEL");
            Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_NOGOLD, popup.transform.GetComponent<UIPanel>());
        }
    }

    /// <summary>
    /// Follows the same order as the coin handler, but checks wingEggCount against 1004. Holding
    /// 999 and buying tier 1 (5) gives exactly 1004, which passes; holding 1000 gives 1005, which
    /// shows the warning.
    /// </summary>
    private void ClickWingPurchaseButton(int num)
    {
        string str = Singleton<csCommonData>.Instance.StringValue["purchase_wing"];
        int count = 0;
        int goldBar = 0;

        switch (num)
        {
            case 1:
                count = 5;
                goldBar = 5;
                break;
            case 2:
                count = 11;
                goldBar = 10;
                break;
            case 3:
                count = 24;
                goldBar = 20;
                break;
            case 4:
                count = 65;
                goldBar = 50;
                break;
            case 5:
                count = 150;
                goldBar = 100;
                break;
            default:
                Debug.LogError("Num exception!");
                break;
        }

        str = str.Replace("???", "" + count.ToString("n0")).
                  Replace("###", "" + goldBar.ToString("n0"));

        if (CheckGoldBar(goldBar))
        {
            if (Singleton<csCommonData>.Instance.myData.wingEggCount + count > 1004)
            {
                Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["overItemAmount"];
                GameObject popup = GameObject.FindGameObjectWithTag("POPUP_PANEL");
                Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_OVER_ITEM_AMOUNT, popup.transform.GetComponent<UIPanel>());
            }
            else
            {
                Singleton<csCommonData>.Instance.Popup_currentStr = str;
                GameObject popup = GameObject.FindGameObjectWithTag("POPUP_PANEL");
                Singleton<csCommonData>.Instance.makeInappPopup(csCommonData.POPUP_ID.POPID_PURCHASE_WING, popup.transform.GetComponent<UIPanel>(), count, goldBar, menuMgr);
            }
        }
        else
        {
            Singleton<csCommonData>.Instance.Popup_currentStr = Singleton<csCommonData>.Instance.StringValue["noGold"];
            GameObject popup = GameObject.FindGameObjectWithTag("POPUP_PANEL");
            Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_NOGOLD, popup.transform.GetComponent<UIPanel>());
        }
    }

    #endregion

    //////////////////////////////////////////////////////////
    // Tween System
    //////////////////////////////////////////////////////////
    #region [ TWEEN ]
    IEnumerator changePanel(type panelType)
    {
        // All three sub-panels are turned off first and then only the chosen one is turned on, so
        // at most one tab is visible. SetActiveRecursively also changes every child.
        yield return new WaitForEndOfFrame();
        _panelType = panelType;
        _goldPanel.SetActiveRecursively(false);
        _coinPanel.SetActiveRecursively(false);
        _wingPanel.SetActiveRecursively(false);
        if (_panelType == type.GOLD_PANEL)
        {
            _goldPanel.SetActiveRecursively(true);
        }
        else if (_panelType == type.COIN_PANEL)
        {
            _coinPanel.SetActiveRecursively(true);
        }
        else if (_panelType == type.WING_PANE)
        {
            _wingPanel.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// The flag is set before Play(true), so a later endMove treats the popup as open and keeps it.
    /// </summary>
    IEnumerator startOpen()
    {
        yield return new WaitForEndOfFrame();
        m_bIsOpenMove = true;
        tp.Play(true);
        Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
    }

    /// <summary>
    /// Clearing the flag marks this tween as a close, so the next endMove destroys the popup.
    /// </summary>
    IEnumerator startClose()
    {
        yield return new WaitForEndOfFrame();
        m_bIsOpenMove = false;
        tp.Play(false);
        Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_OPENPOPUP);
    }

    /// <summary>
    /// After an open it does nothing. After a close it destroys the whole popup object, including
    /// its three sub-panels.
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
    #endregion

    //////////////////////////////////////////////////////////
    // Game UI Event Handler
    //////////////////////////////////////////////////////////

    #region [ UI EVENT HANDLER ]

    public void OnClickClose()
    {
        // Plays the click sound now. The close tween and its sound start at the end of the frame.
        Singleton<csCommonData>.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_CLICKSMASHBUTTON);
        StartCoroutine(startClose());
    }

    #endregion
}
