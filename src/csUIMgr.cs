using UnityEngine;

public class csUIMgr : MonoBehaviour
{
	public void activeFeverAlphabet(int kind) {}
	public void countingCoin(int count) {}
	public void countingKillMon(bool isGuard, Transform mon) {}

	// also called by name through SendMessage (csPausePopup)
	public void OnClickPause() {}
}
