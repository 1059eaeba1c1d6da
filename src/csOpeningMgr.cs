/*
 * Opening screen that blinks the "tap" sprite and, on any press of the primary mouse button,
 * starts loading "menuScene" and asks the GoogleAdmob singleton to load an interstitial ad.
 */
using UnityEngine;
using System.Collections;

public class csOpeningMgr : MonoBehaviour {
	
	private csCommonData commonData;
	
	public UISprite _tabToScreen;
	
	void Start () {
		commonData = Singleton<csCommonData>.Instance;

        StartCoroutine("TextToggle");
	}

    private IEnumerator TextToggle()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.2f);

            // Toggles every 0.2 s, giving 0.2 s visible and 0.2 s hidden.
            _tabToScreen.gameObject.SetActive(!_tabToScreen.gameObject.activeSelf);
        }
    }

		
	void Update () {
		// Checked every frame, anywhere on the screen, not only on the sprite.
		if(Input.GetMouseButtonDown(0))
		{
			OnclickLoginBotton();
		}
	}
	
	public void OnclickLoginBotton()
	{	
		csLoadingMgr.startLoading ("menuScene");
		
		Singleton<GoogleAdmob>.Instance.InterstitialLoad();
	}
}
