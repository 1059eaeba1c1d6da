/*
 * Shows one hero card slot on a page of csSelHeroPanel, working out its hero from the panel's
 * current page and its own slot index. setCard fills in an empty, locked, selected or plain card
 * with level, HP, grade and name from csCommonData. Pressing a filled card that does not hold the
 * focus notifies the panel and plays a sound.
 */
using UnityEngine;

public class csHeroCard : MonoBehaviour {

	public csSelHeroPanel selHeroPanel;
	public int index;
	public UISprite sprite_bg;
	public UISprite sprite_hero;
	public UISprite sprite_selected;
	public UISprite sprite_grade;
	public UISprite sprite_lock;
	public UISprite sprite_up;
	public UILabel label_sp;
	public UILabel label_hp;
	public UILabel label_lv;
	public UILabel label_name;
	
	private int hIndex;
	private bool m_bIsEmpty;

	public void setCard(){
		// Three cards per page, so page 2, slot 1 gives hero 7.
		hIndex = selHeroPanel.current_page*3 + index;
		Debug.Log("setCard : " + hIndex);
		
		// Slots past HERO_MAXNUM become empty cards: every child is deactivated, then only the
		// card itself and its card3 background are shown again.
		if(hIndex >= csCommonData.HERO_MAXNUM){

			m_bIsEmpty = true;
			base.gameObject.SetActiveRecursively(false);
			base.gameObject.active = true;
			sprite_bg.gameObject.active = true;
			sprite_bg.spriteName = "card3";
			sprite_bg.MakePixelPerfect();
		}
		else{
			base.gameObject.SetActiveRecursively(true);
			m_bIsEmpty = false;
			sprite_hero.spriteName = "char" + hIndex;
			sprite_hero.MakePixelPerfect();
			sprite_grade.spriteName = "grade" + Singleton<csCommonData>.Instance.HeroClass[hIndex];
			int lv = Singleton<csCommonData>.Instance.myData.hero_lv[hIndex];
			label_sp.text = "";
			label_hp.text = "" + Singleton<csCommonData>.Instance.HeroHpValue[hIndex,lv-1];
			label_lv.text = "" + lv;
			label_name.text = Singleton<csCommonData>.Instance.StringValue["hName"+hIndex];
			if(!Singleton<csCommonData>.Instance.myData.hero_open[hIndex]){
				sprite_bg.spriteName = "card2";
				sprite_bg.MakePixelPerfect();
				selectedHero(false);
				sprite_lock.gameObject.active = true;
			}
			else{
				if(hIndex == Singleton<csCommonData>.Instance.myData.selectedHero){
					sprite_bg.spriteName = "card1";
					sprite_bg.MakePixelPerfect();
					selectedHero(true);
				}
				else{
					sprite_bg.spriteName = "card0";
					sprite_bg.MakePixelPerfect();
					selectedHero(false);
				}
				sprite_lock.gameObject.active = false;
			}
		}
	}

	/// <summary>
	/// One sprite carries both markers: the selected hero gets selected_icon, otherwise the relay
	/// hero gets relay_on_icon, and any other hero gets no marker.
	/// </summary>
	private void selectedHero(bool isSelected){
		if(isSelected){
			sprite_selected.gameObject.active = true;
			sprite_selected.spriteName = "selected_icon";
			sprite_selected.MakePixelPerfect();
		}
		else{
			if(hIndex == Singleton<csCommonData>.Instance.myData.selectedRelay){
				sprite_selected.gameObject.active = true;
				sprite_selected.spriteName = "relay_on_icon";
				sprite_selected.MakePixelPerfect();
			}
			else{
				sprite_selected.gameObject.active = false;
			}
		}
	}

	private void OnPress(bool isPressed){
		if(isPressed){
			// Ignores empty slots and the hero that m_iFocus already holds; the panel receives the
			// slot index, not hIndex.
			if(!m_bIsEmpty && selHeroPanel.m_iFocus != hIndex){
				selHeroPanel.clickHeroIcon(index, transform.localPosition);
				Singleton<csCommonData>.Instance.playSound(4);
			}
		}
	}
}
