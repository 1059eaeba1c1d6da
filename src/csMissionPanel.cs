/*
 * Inspector-wired mission panel that opens with a scale tween and pays out rewards for completed
 * missions. initPanel starts a coroutine that, at the end of the frame, shrinks the panel, fills
 * all three slots from csCommonData and plays the TweenScale forward. Each slot is finished,
 * claimable or in progress and passes 2, 1 or 0 to csMissionButton.setButton. Each prize handler
 * completes its slot's mission, redraws that slot and opens a box popup.
 */
using UnityEngine;
using System.Collections;

public class csMissionPanel : MonoBehaviour
{
    private TweenScale ts;

    /// <summary>
    /// Fixed at three slots; setPanel loops over exactly indexes 0 to 2.
    /// </summary>
    public UILabel[] label_mission = new UILabel[3];
    public UILabel[] label_progress = new UILabel[3];
    public UISlider[] slider_progress = new UISlider[3];
    public UISprite[] sprite_medal = new UISprite[3];
    public UISprite[] sprite_completeBoard = new UISprite[3];
    public csMissionButton[] button = new csMissionButton[3];

    // Use this for initialization
    void Start()
    {
        ts = transform.GetComponent<TweenScale>();
		
    }

    public void initPanel()
    {

        StartCoroutine(startOpen());

    }
    private void setPanel()
    {
        for(int i=0;i<3;i++)
        {
            setMissionBoard(i);
        }
    }
    private void setMissionBoard(int i)
    {
        int mission_kind = 0;

        if(Singleton<csCommonData>.Instance.myData.missionData.dailyTotalCount[i]==
            Singleton<csCommonData>.Instance.myData.missionData.dailyCompleteCount[i])
        {
            label_mission[i].text = Singleton<csCommonData>.Instance.StringValue["missionfinish"];
            
            Vector3 pos = label_mission[i].transform.localPosition;
            pos.y -= 20f;
            label_mission[i].transform.localPosition = pos;
            
            sprite_medal[i].spriteName = "misson_m3";
            sprite_completeBoard[i].gameObject.active = false;

            activeSlider(slider_progress[i], false);

            button[i].setButton(2);

        }else{
            
			mission_kind = Singleton<csCommonData>.Instance.myData.missionData.missionKind[i];
			
			label_mission[i].text = Singleton<csCommonData>.Instance.StringValue["missionStr"+
                Singleton<csCommonData>.Instance.myData.missionData.missionKind[i]].Replace("???",
                                    string.Empty +Singleton<csCommonData>.Instance.myData.missionData.missionCount[i]);

            if(Singleton<csCommonData>.Instance.myData.missionData.missionCount[i]==
                    Singleton<csCommonData>.Instance.myData.missionData.missionCompletCount[i])
            {
                sprite_completeBoard[i].gameObject.active = true;

                button[i].setButton(1);

            }else{
                sprite_completeBoard[i].gameObject.active = false;

                button[i].setButton(0);
            }
            activeSlider(slider_progress[i], true);


            slider_progress[i].sliderValue = (float)Singleton<csCommonData>.Instance.myData.missionData.missionCompletCount[i]/
                (float)Singleton<csCommonData>.Instance.myData.missionData.missionCount[i];
			// Kinds 0, 2 and 9 show a fixed "0 / 1" instead of their real counts.
			if(mission_kind==0 || mission_kind==2 || mission_kind==9)
			{
                label_progress[i].text = "0 / 1";
			}else{
                label_progress[i].text = Singleton<csCommonData>.Instance.myData.missionData.missionCompletCount[i]
                    + " / " + Singleton<csCommonData>.Instance.myData.missionData.missionCount[i];
			}

            sprite_medal[i].spriteName = "misson_m0";
        }
    }

    private IEnumerator startOpen()
    {
        yield return new WaitForEndOfFrame();

        // Starts at 0.1 scale so the forward tween grows the panel from small.
        transform.localScale = new Vector3(0.1f, 0.1f, 1f);
        setPanel();
        ts.Play(true);
    }
    private void activeSlider(UISlider wiget,bool isActive)
    {
        int count = wiget.transform.childCount;
        for(int i=0;i<count;i++)
        {
            wiget.transform.GetChild(i).gameObject.active = isActive;
        }
        wiget.gameObject.active = isActive;
    }

    public void onClickPrize0()
    {
        makeBoxOpen(0);
    }
    public void onClickPrize1()
    {
        makeBoxOpen(1);
    }
    public void onClickPrize2()
    {
        makeBoxOpen(2);
    }
    private void makeBoxOpen(int slot)
    {
        Singleton<csCommonData>.Instance.completeMission(slot);
        // Redrawn after completeMission so the slot reflects the updated counts.
        setMissionBoard(slot);

        GameObject popup = (GameObject)Instantiate(Resources.Load("Prefabs/gameOver/pfBoxOpen"));
        // Parented beside this panel rather than under it, and placed 5 units forward on z.
        popup.transform.parent = transform.parent;
        popup.transform.localPosition = new Vector3(0f, 0f, -5f);
        popup.transform.localScale = new Vector3(1f, 1f, 1f);

        // The coroutine belongs to this panel, so it stops if this panel is destroyed or
        // deactivated.
        StartCoroutine(popup.transform.GetComponent<csOpenBoxPopup>().startOpen());
    }
}
