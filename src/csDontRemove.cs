using UnityEngine;

/// <summary>
/// Keeps the attached object alive across scene loads.
/// </summary>
public class csDontRemove : MonoBehaviour {

	// Use this for initialization
	public void Awake () {
        DontDestroyOnLoad( gameObject );
	}
}
