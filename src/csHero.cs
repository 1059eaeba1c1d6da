using UnityEngine;

public class csHero : MonoBehaviour
{
	public csGameManager.MOVEDIR heroDir = csGameManager.MOVEDIR.RIGHT;
}
