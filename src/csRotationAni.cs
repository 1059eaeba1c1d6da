using UnityEngine;

public class csRotationAni : MonoBehaviour
{
	public void setChangeSpeed(float a, float b, float c) {}
	public void restart(float time, float a, float b, float c) {}
}
