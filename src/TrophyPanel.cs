/*
 * Builds a scrollable list with one trophy row per achievement, using the count from the shared
 * csCommonData, and refreshes every row each time the panel is enabled again. Awake creates each
 * row from a prefab, puts it under the grid and stores it in itemList. OnEnable then calls setItem
 * again with the same index, so row i always shows achievement i.
 */
using UnityEngine;

public class TrophyPanel : MonoBehaviour {

    private csMainMenu  _mainMenu;
    private UIDraggablePanel _panelList;
    private UIGrid _grid;
    private TrophyItem[]    itemList;

    // Use this for initialization
    void Awake () {
        _mainMenu = GameObject.FindGameObjectWithTag("MAIN_MENU").GetComponent<csMainMenu>();
        _panelList = transform.Find("Panel_list").GetComponent<UIDraggablePanel>();
        _grid = transform.Find("Panel_list/Grid").GetComponent<UIGrid>();

        int  count = Singleton<csCommonData>.Instance.AchievementsCount;

        itemList = new TrophyItem[count];

        for (int i = 0; i < count; i++)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/UI_MENU/listItem/pfTrophyItem2"));
            go.transform.parent = _grid.transform;
            go.transform.localPosition = new Vector3(0, 0, -0.1f);
            go.transform.localScale = new Vector3(1, 1, 1);
            TrophyItem item = go.transform.GetComponent<TrophyItem>();
            item.setItem(_mainMenu, i);
            itemList[i] = item;
        }

        _grid.Reposition();
    }

    /// <summary>
    /// This relies on Awake having filled itemList first. Unity calls Awake before the first
    /// OnEnable, so the first enable only refreshes rows that already exist.
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < itemList.Length; i++)
        {
            itemList[i].setItem(_mainMenu, i);
        }
        _grid.Reposition();
    }
}
