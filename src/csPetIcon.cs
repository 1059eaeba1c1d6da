/*
 * Drives one icon in the pet selection grid. setIcon turns the icon's slot and selPetPanel's
 * current page into a pet index: page 2, slot 3 gives 8*2+3 = 19. Indexes from 24 up show the
 * coming-soon sprite and ignore presses. Other pets get sprites built from their index and class,
 * with a background chosen by ownership and selection.
 */
using UnityEngine;

public class csPetIcon : MonoBehaviour {
    public int index;
    public UISprite sprite_bg;
    public UISprite sprite_petIcon;
    public UISprite sprite_selected;
    public UISprite sprite_grade;
    public UISprite sprite_comingsoon;
    public csSelPetPanel selPetPanel;
    int m_iPetIndex;

	void OnPress(bool isPressed) {
        // Reacts only on press-down, for a pet below 24 that is not already focused. It passes the
        // icon's slot and position to the panel and plays sound 4.
        if (isPressed == true && m_iPetIndex < 24 && selPetPanel.m_iFocus != m_iPetIndex) {
            
            selPetPanel.clickPetIcon(index, this.transform.localPosition);
            Singleton<csCommonData>.Instance.playSound(4);
        }
	}

    public void setIcon() {

        m_iPetIndex = 8 * selPetPanel.current_page + index;

        if (m_iPetIndex >= 24) {
            sprite_bg.spriteName = "icon_bg2";
            sprite_bg.MakePixelPerfect();

            sprite_comingsoon.gameObject.active = true;
            sprite_selected.gameObject.active = false;
            sprite_petIcon.gameObject.active = false;
            sprite_grade.gameObject.active = false;
            return;
        }

        sprite_comingsoon.gameObject.active = false;
        sprite_selected.gameObject.active = true;
        sprite_petIcon.gameObject.active = true;

        sprite_petIcon.spriteName = "petcon_" + m_iPetIndex;
        sprite_grade.gameObject.active = true;
        sprite_grade.spriteName = "r_"+Singleton<csCommonData>.Instance.PetClass[m_iPetIndex];
        sprite_grade.MakePixelPerfect();

        // Unowned pets get icon_bg2 without the marker, the selected owned pet gets icon_bg0 with
        // it, and other owned pets get icon_bg1 without it.
        if (Singleton<csCommonData>.Instance.myData.petData[m_iPetIndex].isGain == false) {
            sprite_bg.spriteName = "icon_bg2";
            sprite_bg.MakePixelPerfect();
            sprite_selected.gameObject.active = false;
        }
        else if (Singleton<csCommonData>.Instance.myData.selectedPet == m_iPetIndex) {
            sprite_bg.spriteName = "icon_bg0";
            sprite_bg.MakePixelPerfect();
            sprite_selected.gameObject.active = true;
        }
        else {
            sprite_bg.spriteName = "icon_bg1";
            sprite_bg.MakePixelPerfect();
            sprite_selected.gameObject.active = false;
        }
    }
}
