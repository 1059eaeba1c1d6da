/*
 * Fills a hero detail panel for one hero index from csCommonData, using the GameObject.active
 * property. setInfo reads prices plus HP and skill text for the hero's level, then sets buttons,
 * board sprite, lock, open-condition label and level slider by whether the hero is open, gained
 * and selected. setRelayOn animates the relay icon. Unlike HeroInfoPanel, it sets no hero art or
 * effect and never writes the open-condition text.
 */
using UnityEngine;

public class csHeroInfoPanel : MonoBehaviour {
	
	public UIImageButton button_buy;
	public UIImageButton button_buy_direct;
	
	public UILabel label_name;
	public UILabel label_hp;
	public UILabel label_sp;
	public UISprite sprite_board;
	public UISprite sprite_grade;
	public UISprite sprite_lock;
	public UILabel label_openCondition;
    public UILabel label_priceCoin;
	public UILabel label_priceGold;
	public UISlider slider_lv;
	public UIImageButton button_lvup;
	public UIImageButton button_choice;

	public UISprite sprite_selected;
	public UISprite sprite_relayOn;

	public int hero_index;

	
	/// <summary>
	/// Levels are 1-based here as well: lv-1 indexes HeroHpValue and the slider table, so hero_lv
	/// must be 1 to 9.
	/// </summary>
	public void setInfo(int index){

		sprite_selected.gameObject.active = false;
		hero_index = index;
		int lv = Singleton<csCommonData>.Instance.myData.hero_lv[hero_index];
		label_priceGold.text = "" + Singleton<csCommonData>.Instance.HeroPriceGold[hero_index];
		label_priceCoin.text = "" + Singleton<csCommonData>.Instance.HeroPriceCoin[hero_index];
		label_hp.text = "" + Singleton<csCommonData>.Instance.HeroHpValue[hero_index,lv-1];
		label_sp.text = Singleton<csCommonData>.Instance.getHeroSkillStr(hero_index,lv-1);

		// A locked hero offers only the direct buy button and hides the level controls.
		if(!Singleton<csCommonData>.Instance.myData.hero_open[hero_index]){

			activeButton(button_buy, false);
			activeButton(button_buy_direct, true);
			activeButton(button_lvup, false);
			activeButton(button_choice, false);
			sprite_board.spriteName = "board2";
			activeLvSlider(false);
			sprite_lock.gameObject.active = true;
			label_openCondition.gameObject.active = true;
		}
		else{
			sprite_lock.gameObject.active = false;
			label_openCondition.gameObject.active = false;
			activeLvSlider(true);

			// Level 1 puts the slider at 26/176 ≈ 0.15 and level 9 puts it at 1.
			float[] target = {26f,44f,61f,79f,96f,114f,131f,149f,176f};
			slider_lv.sliderValue = target[lv-1] / 176f;


			// Level up is offered only for gained heroes below the level 9 cap.
			if(Singleton<csCommonData>.Instance.myData.hero_gain[hero_index] && 
			   Singleton<csCommonData>.Instance.myData.hero_lv[hero_index] < 9){
				activeButton(button_lvup, true);
			}
			else{
				activeButton(button_lvup, false);
			}
			
			// The selected hero shows no purchase or choice button and uses board0, even if it is
			// gained.
			if(hero_index == Singleton<csCommonData>.Instance.myData.selectedHero){
				activeButton(button_buy, false);
				activeButton(button_buy_direct,false);
				activeButton(button_choice, false);
				sprite_board.spriteName = "board0";
				sprite_selected.gameObject.active = true;
			}
			else{
				if(Singleton<csCommonData>.Instance.myData.hero_gain[hero_index]){
					activeButton(button_buy, false);
					activeButton(button_buy_direct,false);
					activeButton(button_choice, true);
					sprite_board.spriteName = "board1";
				}
				else{
					activeButton(button_buy, true);
					activeButton(button_buy_direct,false);
					activeButton(button_choice, false);
					sprite_board.spriteName = "board1";
				}
			}
		}
		
		sprite_board.MakePixelPerfect();

		// 릴레이 아이콘
		if(Singleton<csCommonData>.Instance.myData.selectedRelay == hero_index){
			sprite_relayOn.gameObject.active = true;
		}else{
			sprite_relayOn.gameObject.active = false;
		}

		sprite_grade.spriteName = "grade"+ Singleton<csCommonData>.Instance.HeroClass[hero_index];
		sprite_grade.MakePixelPerfect();
		label_name.text = Singleton<csCommonData>.Instance.StringValue["hName"+hero_index];
	}

	/// <summary>
	/// Sets the active flag on each direct child and then on the button itself, because setting the
	/// active property does not carry down to children; deeper descendants keep their state.
	/// </summary>
	public void activeButton(UIImageButton button, bool isActive){
		int count = button.transform.childCount;
		for(int i = 0; i < count; i++){
			button.transform.GetChild(i).gameObject.active = isActive;
		}
		button.gameObject.active = isActive;
	}

	/// <summary>
	/// Toggles the slider child by child in the same way, and when showing it writes the level into
	/// the first UILabel beneath it, so hero_index must already be set.
	/// </summary>
	public void activeLvSlider(bool isActive){
		int count = slider_lv.transform.childCount;
		for(int i = 0; i < count; i++){
			slider_lv.transform.GetChild(i).gameObject.active = isActive;
		}
		slider_lv.gameObject.active = isActive;
		if(isActive){
			slider_lv.transform.GetComponentInChildren<UILabel>().text = "" + Singleton<csCommonData>.Instance.myData.hero_lv[hero_index];
		}
	}

	/// <summary>
	/// Makes the relay icon jump to 1.5 times its current x and y scale and ease back to that scale
	/// over 0.25 seconds.
	/// </summary>
	public void setRelayOn(){
		sprite_relayOn.gameObject.active = true;
		Vector3 endScale = sprite_relayOn.transform.localScale;
		sprite_relayOn.transform.localScale = Vector3.Scale(endScale, new Vector3(1.5f,1.5f,1));
		TweenScale.Begin(sprite_relayOn.gameObject, 0.25f, endScale).method = UITweener.Method.EaseInOut;
	}
}
