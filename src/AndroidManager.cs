using UnityEngine;

public class AndroidManager : Singleton<AndroidManager>
{
	public void InAppPurchase(string key, csPopup popup) {}
}
