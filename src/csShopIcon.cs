/*
 * Passes presses on a shop icon to csMainMenu.clickShopIcon with this icon's index and local
 * position. Click and setCount do nothing.
 */
using UnityEngine;

public class csShopIcon : MonoBehaviour
{
    public int index;

    public csMainMenu menuMgr;

    private void OnClick()
    {
    }
    /// <summary>
    /// NGUI calls OnPress(true) on press and OnPress(false) on release; only the press is handled.
    /// </summary>
    private void OnPress(bool isPress)
    {
        if (isPress)
        {
            menuMgr.clickShopIcon(index, transform.localPosition, false);
        }
    }

    public void setCount(int count)
    {

    }
	
}
