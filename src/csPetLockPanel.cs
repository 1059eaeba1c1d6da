/*
 * Fills the locked-pet board with the basic effect and the lock-count string, whose ???
 * placeholder is replaced by the pet's PetEffCount.
 */
using UnityEngine;

public class csPetLockPanel : MonoBehaviour {

    public UILabel label_basicEff;
    public UILabel label_addCount;

    public void setBoard(int petIndex) {
        label_basicEff.text = Singleton<csCommonData>.Instance.getPetEffStr(petIndex , 0, true);
        label_addCount.text = Singleton<csCommonData>.Instance.PetString["strLockCount"].Replace( "???" , "" + Singleton<csCommonData>.Instance.PetEffCount[petIndex]);
    }
}
