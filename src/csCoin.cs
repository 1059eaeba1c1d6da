using UnityEngine;

public class csCoin : MonoBehaviour
{
	public void initCoin(bool isActive) {}
}
