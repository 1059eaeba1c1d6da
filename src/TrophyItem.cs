/*
 * Fills one achievement row from the shared achievement definitions and the player's completion
 * flags, and shows a popup describing its reward on click. setItem first turns every optional
 * sprite and label on, then hides whatever does not apply. A completed row keeps the complete
 * sprite, plus the completed count for reward kind 3. An open row shows the reward background,
 * icon and count. OnClickComplete reads the index and menu stored by setItem, so setItem must run
 * first.
 */
using UnityEngine;

public class TrophyItem : MonoBehaviour {
	
	private int index;
	private csMainMenu menuMgr;
	public UILabel label_title;
	public UILabel label_contents;
	public UILabel label_rewardCount;
	public UISprite sprite_board_bg;
	public UISprite sprite_levelIcon;
	public UISprite sprite_reward_bg;
	public UISprite sprite_rewardIcon;
	public UISprite sprite_rewardIconScore;
	
	public UILabel label_completeRewardCount;
	public UISprite sprite_complete;
	public UISprite sprite_completeScore;
	
	/// <summary>
	/// Turns every optional element back on, so a reused row does not keep elements hidden by an
	/// earlier setItem.
	/// </summary>
	void SetSpriteActive(bool active = true)
	{
	label_rewardCount.gameObject.SetActive(active);
	sprite_board_bg.gameObject.SetActive(active);
	sprite_levelIcon.gameObject.SetActive(active);
	sprite_reward_bg.gameObject.SetActive(active);
	sprite_rewardIcon.gameObject.SetActive(active);
	sprite_rewardIconScore.gameObject.SetActive(active);
	
	label_completeRewardCount.gameObject.SetActive(active);
	sprite_complete.gameObject.SetActive(active);	
	sprite_completeScore.gameObject.SetActive(active);
	}
	
	public void setItem(csMainMenu mMgr, int num){
		
		SetSpriteActive(true);
		
		index = num;
		menuMgr = mMgr;
		label_title.text = Singleton<csCommonData>.Instance.AchievementsData[index].title;
		label_contents.text = Singleton<csCommonData>.Instance.AchievementsData[index].contents;
		// The level icon's sprite name is "lv" followed by the level; for example, level 2 uses
		// "lv2".
		sprite_levelIcon.spriteName = "lv"+Singleton<csCommonData>.Instance.AchievementsData[index].level;		
		if(Singleton<csCommonData>.Instance.myData.achievementsData[index].isComplete)
		{
			sprite_reward_bg.gameObject.SetActive(false);
			label_rewardCount.gameObject.SetActive(false);
			sprite_rewardIcon.gameObject.SetActive(false);
			sprite_rewardIconScore.gameObject.SetActive(false);
			// For reward kind 3 the completed count label and its score sprite stay visible; any
			// other kind hides both.
			if(Singleton<csCommonData>.Instance.AchievementsData[index].reward_kind==3)
				label_completeRewardCount.text = ""+Singleton<csCommonData>.Instance.AchievementsData[index].reward_count;
			else
			{
				label_completeRewardCount.gameObject.SetActive(false);
				sprite_completeScore.gameObject.SetActive(false);
			}
		}
		else
		{
			sprite_board_bg.spriteName = "rom2";
			// Reward backgrounds alternate by row index: even rows use reward_bg0 and odd rows use
			// reward_bg1.
			if(index%2==0)
				sprite_reward_bg.spriteName = "reward_bg0";
			else
				sprite_reward_bg.spriteName = "reward_bg1";		
			sprite_board_bg.MakePixelPerfect();
			sprite_reward_bg.MakePixelPerfect();
			// Kinds 1 and 2 set the icon to reward1 and reward0. Kinds 1, 2 and 3 hide the score
			// icon. Kind 0 leaves both icons as they were.
			if(Singleton<csCommonData>.Instance.AchievementsData[index].reward_kind==0){
				
			}
			else if(Singleton<csCommonData>.Instance.AchievementsData[index].reward_kind==1){
				sprite_rewardIcon.spriteName = "reward1";
				sprite_rewardIconScore.gameObject.SetActive(false);
				
			}
			else if(Singleton<csCommonData>.Instance.AchievementsData[index].reward_kind==2){
				sprite_rewardIcon.spriteName = "reward0";
				sprite_rewardIconScore.gameObject.SetActive(false);
				
			}
			else if(Singleton<csCommonData>.Instance.AchievementsData[index].reward_kind==3)
			{
				sprite_rewardIconScore.gameObject.SetActive(false);
				
			}
			
			
			label_rewardCount.text = ""+Singleton<csCommonData>.Instance.AchievementsData[index].reward_count;		
			label_completeRewardCount.gameObject.SetActive(false);
			sprite_complete.gameObject.SetActive(false);
			sprite_completeScore.gameObject.SetActive(false);
		}
	}
	
	public void OnClickComplete(){
		string popStr = Singleton<csCommonData>.Instance.StringValue["trophyStr0"];
		// The template's "???" becomes the row title, "###" the reward-kind word and "%d" the
		// reward count. A kind outside 0 to 3 replaces "###" with an empty string.
		popStr = popStr.Replace("???", label_title.text);
		string rewardKind = string.Empty;
		if(Singleton<csCommonData>.Instance.AchievementsData[index].reward_kind==0){
				rewardKind = "날개알";
			}
			else if(Singleton<csCommonData>.Instance.AchievementsData[index].reward_kind==1){
				rewardKind = "골드바";
			}
			else if(Singleton<csCommonData>.Instance.AchievementsData[index].reward_kind==2){
				rewardKind = "코인";				
			}
			else if(Singleton<csCommonData>.Instance.AchievementsData[index].reward_kind==3)
			{
				rewardKind = "점수";				
			}
		popStr = popStr.Replace("###", rewardKind);
		popStr = popStr.Replace("%d", 	Singleton<csCommonData>.Instance.AchievementsData[index].reward_count.ToString());
		Singleton<csCommonData>.Instance.Popup_currentStr = popStr;
		Singleton<csCommonData>.Instance.makePopup(csCommonData.POPUP_ID.POPID_WARNING, menuMgr.panel_popup);
	}
}
