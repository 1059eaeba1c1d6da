/*
 * Fills the owned-pet board for one index. The two entry points differ only in showing the
 * selected marker or the select button, and both then write the effect texts. Slot 1 shows its
 * effect or the empty-slot string. Slot 2 does the same only when PetEffCount is 2, and otherwise
 * shows the blocked string.
 */
using UnityEngine;

public class csPetOpenPanel : MonoBehaviour {
    public UILabel label_basic;
    public UILabel label_addEff1;
    public UILabel label_addEff2;
    
    public UISprite sprite_selected;
    public UIImageButton button_select;
    public UIImageButton button_addEff;

    int m_iPetIndex;

    public void setBoardSelected(int index)
    {
        m_iPetIndex = index;
        sprite_selected.gameObject.active = true;
        button_select.gameObject.SetActive(false);
        setEffText();
    }
    public void setBoardNotSelected(int index)
    {
        m_iPetIndex = index;
        sprite_selected.gameObject.active = false;
        button_select.gameObject.SetActive(true);
        setEffText();
    }

    public void setEffText()
    {
        label_basic.text = Singleton<csCommonData>.Instance.getPetEffStr(m_iPetIndex, 0, true);
        if (Singleton<csCommonData>.Instance.myData.petData[m_iPetIndex].effKind[1] == 0)
        {
            label_addEff1.text = Singleton<csCommonData>.Instance.PetString["emptySlot"];
            // Placeholder texts use scale 26 and real effects use scale 30.
            label_addEff1.transform.localScale = new Vector3(26, 26, 1);
        }
        else
        {
            label_addEff1.text = Singleton<csCommonData>.Instance.getPetEffStr(m_iPetIndex,1, true);
            label_addEff1.transform.localScale = new Vector3(30, 30, 1);
        }

        // Slot 2's effKind is consulted only when the pet has two extra slots.
        if (Singleton<csCommonData>.Instance.PetEffCount[m_iPetIndex] == 2)
        {
            if (Singleton<csCommonData>.Instance.myData.petData[m_iPetIndex].effKind[2] == 0)
            {
                label_addEff2.text = Singleton<csCommonData>.Instance.PetString["emptySlot"];
                label_addEff2.transform.localScale = new Vector3(26, 26, 1);
            }
            else
            {
                label_addEff2.text = Singleton<csCommonData>.Instance.getPetEffStr(m_iPetIndex, 2, true);
                label_addEff2.transform.localScale = new Vector3(30, 30, 1);
            }
        }
        else {
            label_addEff2.text = Singleton<csCommonData>.Instance.PetString["blockSlot"];
            label_addEff2.transform.localScale = new Vector3(26, 26, 1);
        }
    }
}
