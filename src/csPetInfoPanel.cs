/*
 * Fills the pet detail board for one index. Name and grade come from csCommonData. An owned pet
 * shows the open panel, in its selected or unselected form, and an unowned pet shows the lock
 * panel, each given the index to fill its own labels. The animated pet beside the board is then
 * rebuilt. An existing one is hidden and destroyed after the frame ends, and otherwise one is
 * built at once.
 */
using UnityEngine;
using System.Collections;

public class csPetInfoPanel : MonoBehaviour {
    public UIPanel panel_lock;
    public UIPanel panel_open;

    public UISprite sprite_bg;
    public UISprite sprite_patIcon;
    public UISprite sprite_grade;
    public UILabel label_petName;
    public UISprite petCon;
    int m_iPetIndex;
    csGsScriptExData petScript;

	public void setInfo(int index) {
        m_iPetIndex = index;

        // From 24 up only the index is stored, leaving the board and the shown pet as they were.
        if (m_iPetIndex >= 24) return;

        petCon.gameObject.active = false;
        label_petName.text = Singleton<csCommonData>.Instance.PetString["pName" + m_iPetIndex];
        sprite_grade.spriteName = "grade" + Singleton<csCommonData>.Instance.PetClass[m_iPetIndex];

        if (Singleton<csCommonData>.Instance.myData.petData[m_iPetIndex].isGain == true){
            panel_lock.gameObject.SetActiveRecursively(false);
            panel_open.gameObject.SetActiveRecursively(true);
            csPetOpenPanel panel = panel_open.transform.GetComponent<csPetOpenPanel>();
            if (Singleton<csCommonData>.Instance.myData.selectedPet == m_iPetIndex) {
                sprite_bg.spriteName = "board0";
                panel.setBoardSelected(m_iPetIndex);
            }
            else if (Singleton<csCommonData>.Instance.myData.petData[m_iPetIndex].isGain == true) {
                sprite_bg.spriteName = "board1";
                panel.setBoardNotSelected(m_iPetIndex);
            }
        }
        else {
            sprite_bg.spriteName = "board2";
            panel_lock.gameObject.SetActiveRecursively(true);
            panel_open.gameObject.SetActiveRecursively(false);
            csPetLockPanel panel = panel_lock.transform.GetComponent<csPetLockPanel>();
            panel.setBoard(m_iPetIndex);
        }
        changePetIcon();
	}


    public void activeButton(UIImageButton button , bool isActive) {
        // Sets each direct child's active flag before the button's own.
        for (int i = 0; i < button.transform.childCount; i++) {
            button.transform.GetChild(i).gameObject.active = isActive;
        }
        button.gameObject.active = isActive;
    }


    public void makePetIcon() {

        petScript = ((GameObject)Instantiate(Resources.Load("Prefabs/pfScriptEx"))).transform.GetComponent<csGsScriptExData>();
        petScript.transform.parent = this.transform;
        petScript.gameObject.layer = this.gameObject.layer;
        // LoadPetKind is set to this pet before init. Kind 1 uses Sd_pet_double, kind 2 uses
        // Sd_pet_no, and any other kind uses Sd_pet_sigle.
        Singleton<csCommonData>.Instance.LoadPetKind = m_iPetIndex;
        int kind = Singleton<csCommonData>.Instance.getPetKind(m_iPetIndex);
        if (kind == 1) {
            petScript.init(Singleton<csCommonData>.Instance.Sd_pet_double);
        }
        else if (kind == 2) {
            petScript.init(Singleton<csCommonData>.Instance.Sd_pet_no);
        }
        else {
            petScript.init(Singleton<csCommonData>.Instance.Sd_pet_sigle);
        }
        petScript.transform.localScale = new Vector3(1, 1, 1);

        // Kind 2 sits at (-206, 20). Other kinds use x -196, with pet 0 at y -10 and the rest at y
        // 10. Every case uses z -0.1.
        if (kind == 2) {
            petScript.transform.localPosition = new Vector3(-206, 20, -0.1f);
        }
        else if (m_iPetIndex == 0) {
            petScript.transform.localPosition = new Vector3(-196, -10, -0.1f);
        }
        else {
            petScript.transform.localPosition = new Vector3(-196, 10, -0.1f);
        }
        petScript.startAni(true);
    }


    public void changePetIcon() {
        if (petScript != null) {
            StartCoroutine(changePet());
        }
        else {
            makePetIcon();
        }
    }

    IEnumerator changePet() {
        // After the frame end the old animation is hidden and destroyed, and makePetIcon then
        // replaces petScript.
        yield return new WaitForEndOfFrame();
        petScript.setShow(false);
        Destroy(petScript.gameObject);
        makePetIcon();
    }
}
