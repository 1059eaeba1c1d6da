using UnityEngine;

public class csSausage : MonoBehaviour
{
	public void initSausage(bool isActive) {}
}
