using UnityEngine;

/// <summary>
/// A sausage pickup, laid out by ItemPattern from its pool.
/// </summary>
public class csSausage : MonoBehaviour
{
	/// <summary>
	/// Resets a pooled sausage on reuse: shown when isActive, else hidden.
	/// </summary>
	public void initSausage(bool isActive)
	{
		gameObject.SetActive(isActive);
	}
}
