using UnityEngine;

/// <summary>
/// A coin pickup, laid out by ItemPattern from its pool.
/// </summary>
public class csCoin : MonoBehaviour
{
	/// <summary>
	/// Resets a pooled coin on reuse: shown when isActive, else hidden.
	/// </summary>
	public void initCoin(bool isActive)
	{
		gameObject.SetActive(isActive);
	}
}
