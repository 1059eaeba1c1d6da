using UnityEngine;

/// <summary>
/// The hero in the game scene. heroDir is the way he is heading; the pet (csPet) takes its side
/// from it.
/// </summary>
public class csHero : MonoBehaviour
{
	public csGameManager.MOVEDIR heroDir = csGameManager.MOVEDIR.RIGHT;
}
