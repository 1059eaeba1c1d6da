using UnityEngine;

/// <summary>
/// A sausage pickup, laid out by ItemPattern from its pool.
/// </summary>
public class csSausage : MonoBehaviour
{
	/// <summary>
	/// True while the sausage is laid out and can be taken.
	/// </summary>
	public bool isActive;
	
	/// <summary>
	/// Resets a pooled sausage on reuse: shown and takeable when isActive, else hidden.
	/// </summary>
	public void initSausage(bool isActive)
	{
		this.isActive = isActive;
		gameObject.SetActive(isActive);
	}
}
