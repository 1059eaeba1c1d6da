/*
 * Shows a pet in the menu. makePet instantiates "Prefabs/pfScriptEx", parents it here on this
 * object's layer and records the kind in csCommonData.LoadPetKind. It then initialises the
 * animation with one of three data sets chosen by csCommonData.getPetKind and shows the pet's
 * name. changeMenuPet builds the first pet directly. Later calls remove the current pet at the end
 * of the frame and build the new one.
 */
using UnityEngine;
using System.Collections;

public class csMenuPet : MonoBehaviour
{
    private csGsScriptExData petAni;
    private int m_iPetKind;
    public UILabel label_name;

    public void makePet(int kind)
    {
        m_iPetKind = kind;
        GameObject scriptEx = (GameObject)Instantiate(Resources.Load("Prefabs/pfScriptEx"));
        petAni = scriptEx.transform.GetComponent<csGsScriptExData>();
        petAni.transform.parent = transform;
        // Matching the layer keeps the pet visible to the same camera as this menu.
        petAni.gameObject.layer = gameObject.layer;

        // Written before getPetKind and init are called.
        Singleton<csCommonData>.Instance.LoadPetKind = m_iPetKind;
        int petType = Singleton<csCommonData>.Instance.getPetKind(m_iPetKind);
        // Type 1 uses Sd_pet_double, type 2 uses Sd_pet_no, and any other value uses Sd_pet_sigle.
        if (petType==1)
        {
            petAni.init(Singleton<csCommonData>.Instance.Sd_pet_double);
        }
        else if (petType==2 )
        {
            petAni.init(Singleton<csCommonData>.Instance.Sd_pet_no);
        }
        else
        {
            petAni.init(Singleton<csCommonData>.Instance.Sd_pet_sigle);
        }
        
        
        petAni.transform.localScale = new Vector3(1f, 1f, 1f);
        petAni.transform.localPosition = new Vector3(10f, 0f, -2f);
        petAni.startAni(true,false);

        // The name key is "pName" plus the kind, for example "pName4".
        label_name.text = Singleton<csCommonData>.Instance.PetString["pName" + m_iPetKind];
    }

    public void changeMenuPet(int kind)
    {
        if (petAni != null)
        {
            StartCoroutine(changePet(kind));
        }
        else
        {
            makePet(kind);
        }
    }

    private IEnumerator changePet(int kind)
    {
        yield return new WaitForEndOfFrame();

        m_iPetKind = kind;
        // Hidden at once because Destroy only finishes at the end of the frame.
        petAni.setShow(false);
        Destroy(petAni.gameObject);

        makePet(kind);
    }
}
