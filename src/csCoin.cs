using UnityEngine;

/// <summary>
/// A coin pickup, laid out by ItemPattern from its pool.
/// </summary>
public class csCoin : MonoBehaviour
{
	/// <summary>
	/// True while the coin is laid out and can be taken.
	/// </summary>
	public bool isActive;
	
	/// <summary>
	/// Resets a pooled coin on reuse: shown and takeable when isActive, else hidden.
	/// </summary>
	public void initCoin(bool isActive)
	{
		this.isActive = isActive;
		gameObject.SetActive(isActive);
	}
}
