using UnityEngine;

/// <summary>
/// Billing bridge: a purchase asks the store by product key ("gold_" + amount, from csPopup).
/// </summary>
public class AndroidManager : Singleton<AndroidManager>
{
	/// <summary>
	/// Paid: the popup goes on as if Yes was pressed, which credits the gold when it has closed.
	/// Not paid: the popup closes as if No was pressed, so nothing is credited.
	/// </summary>
	public void InAppPurchase(string key, csPopup popup)
	{
		if(Store.Purchase(key))
		{
			popup.ClickButtonYes();
		}
		else
		{
			popup.onClickButtonNo();
		}
	}
}
