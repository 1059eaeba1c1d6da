/*
 * Shows three daily mission slots built from the shared mission data in csCommonData. Awake finds
 * each slot's widgets by child name with the slot index appended. Start fills every slot and then
 * starts a coroutine that rewrites the countdown labels once a minute. A slot is either finished
 * for the day, claimable (target reached) or in progress, and it passes 2, 1 or 0 to
 * MissionButton.setButton.
 */
using UnityEngine;
using System.Collections;

public class MissionPanel : MonoBehaviour{
	
	private const int MAX_MISSION=3;
	
	/// <summary>
	/// Indexed by slot 0 to 2; for slot 1, Awake looks for children such as "Label_s1", "Slider_s1"
	/// and "b_s1".
	/// </summary>
	private UILabel[] _labelMission = new UILabel[MAX_MISSION];
	private UILabel[] _labelProgress = new UILabel[MAX_MISSION];
	private UISlider[] _sliderProgress = new UISlider[MAX_MISSION];
	private UISprite[] _spriteMedal = new UISprite[MAX_MISSION];
	private UISprite[] _spriteCompleteBoard = new UISprite[MAX_MISSION];
	private MissionButton[] _button = new MissionButton[MAX_MISSION];
	private UILabel[] _labelTime = new UILabel[MAX_MISSION];
	
	void Awake(){
		
		for(int i=0;i<MAX_MISSION;i++)
		{
			_labelMission[i] = transform.Find("Label_s"+i).GetComponent<UILabel>();
		}
		
		for(int i=0;i<MAX_MISSION;i++)
		{
			_labelProgress[i] = transform.Find("Slider_s"+i+"/Label").GetComponent<UILabel>();
		}
		
		for(int i=0;i<MAX_MISSION;i++)
		{
			_sliderProgress[i] = transform.Find("Slider_s"+i).GetComponent<UISlider>();
		}
		
		for(int i=0;i<MAX_MISSION;i++)
		{
			_spriteMedal[i] = transform.Find("Sprite (misson_m"+i+")").GetComponent<UISprite>();
		}
		
		for(int i=0;i<MAX_MISSION;i++)
		{
			_spriteCompleteBoard[i] = transform.Find(i+"_Sprite (rom2)").GetComponent<UISprite>();
		}
		
		for(int i=0;i<MAX_MISSION;i++)
		{
			_button[i] = transform.Find("b_s"+i).GetComponent<MissionButton>();
		}
		
		for(int i=0;i<MAX_MISSION;i++)
		{
			// Taken from the button's own child, which is the same label MissionButton shows or
			// hides.
			_labelTime[i] = _button[i].transform.Find("Label_time").GetComponent<UILabel>();
		}
	}
	
	
	void Start(){
		
		initPanel();
		// Started by name, so StopCoroutine("CheckEndTime") can stop it.
		StartCoroutine("CheckEndTime");
	}
	
	private IEnumerator CheckEndTime()
	{
		while(true)
		{
			// The time left until the day's missions end (MissionData.missionEndTime).
			System.DateTime nowTime = System.DateTime.Now;
			System.DateTime nextTime = Singleton<csCommonData>.Instance.myData.missionData.missionEndTime;
			// Negative once the end time has passed, and the hour and minute parts are then
			// negative too.
			System.TimeSpan diff = nextTime - nowTime;
			
			for(int i=0;i<MAX_MISSION; i++)
			{
				// Hours are not padded but minutes are padded to two digits, so 2 h 5 min gives
				// "2시간 05분". TimeSpan.Hours drops whole days, so 26 hours left shows as 2.
				_labelTime[i].text = string.Empty+diff.Hours+"시간 " +diff.Minutes.ToString("D2") +"분";
			}
			// The label can lag the real time by up to a minute.
			yield return new WaitForSeconds(60);
		}
	}

	
	/// <summary>
	/// Each call moves the label of a finished slot down by another 20 units, because the offset at
	/// 281 is relative.
	/// </summary>
	public void initPanel()
	{
		setPanel();
	}
	private void setPanel()
	{
		for(int i=0;i<MAX_MISSION;i++)
		{
			setMissionBoard(i);
		}
	}
	private void setMissionBoard(int i)
	{
		int missionKind=0;
		
		// The slot counts as done for the day when the total count equals the completed count;
		// this check wins over the claimable check.
		if(Singleton<csCommonData>.Instance.myData.missionData.dailyTotalCount[i]==
			Singleton<csCommonData>.Instance.myData.missionData.dailyCompleteCount[i])
		{
			_labelMission[i].text = Singleton<csCommonData>.Instance.StringValue["missionfinish"];
			
			Vector3 pos = _labelMission[i].transform.localPosition;
			pos.y -= 20f;
			_labelMission[i].transform.localPosition = pos;
			
			_spriteMedal[i].spriteName = "misson_m3";
			_spriteCompleteBoard[i].gameObject.SetActive(false);
			
			activeSlider(_sliderProgress[i],false);
			
			_button[i].setButton(2);
			
		}else{
			
			missionKind = Singleton<csCommonData>.Instance.myData.missionData.missionKind[i];
			
			// The text key is "missionStr" plus the kind, with "???" replaced by the target. For
			// example, kind 3 with target 50 reads "missionStr3" and puts in "50".
			_labelMission[i].text = Singleton<csCommonData>.Instance.StringValue["missionStr"+
				Singleton<csCommonData>.Instance.myData.missionData.missionKind[i]].Replace("???",
				    				string.Empty +Singleton<csCommonData>.Instance.myData.missionData.missionCount[i]);
				
			// When the target is reached, the reward can be claimed: state 1 shows the claim button.
			if(Singleton<csCommonData>.Instance.myData.missionData.missionCount[i]==
					Singleton<csCommonData>.Instance.myData.missionData.missionCompletCount[i])
			{
                _spriteCompleteBoard[i].gameObject.SetActive(true);
				
				_button[i].setButton(1);
				
			}else{
                _spriteCompleteBoard[i].gameObject.SetActive(false);

                _button[i].setButton(0);
			}
            activeSlider(_sliderProgress[i], true);
			
			
			// The float casts prevent integer division: 3 of 10 gives 0.3 here, whereas integer
			// division would give 0.
			_sliderProgress[i].sliderValue = (float)Singleton<csCommonData>.Instance.myData.missionData.missionCompletCount[i]/
				(float)Singleton<csCommonData>.Instance.myData.missionData.missionCount[i];
			// These kinds show a fixed "0 / 1" instead of their real counts.
			if(missionKind==(int)MissionData.KIND.FLOOR_COUNT || missionKind==(int)MissionData.KIND.NOT_HIT_COUNT || missionKind==(int)MissionData.KIND.MAX_COMBO_COUNT)
			{
				_labelProgress[i].text = "0 / 1";
			}else{
				_labelProgress[i].text = Singleton<csCommonData>.Instance.myData.missionData.missionCompletCount[i]
					+ " / " + Singleton<csCommonData>.Instance.myData.missionData.missionCount[i];
			}
			
			_spriteMedal[i].spriteName = "misson_m0";
		}
	}
	/// <summary>
	/// Sets each direct child and then the slider itself through the legacy active property, which
	/// affects only the object it is set on.
	/// </summary>
	private void activeSlider(UISlider wiget,bool isActive)
	{
		int count = wiget.transform.childCount;
		for(int i=0;i<count;i++)
		{
			wiget.transform.GetChild(i).gameObject.active = isActive;
		}
        wiget.gameObject.active = isActive;
	}
	
}
