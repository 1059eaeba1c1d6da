using UnityEngine;

public class NguiAnimtion : MonoBehaviour
{
	public struct AnimtionInfo
	{
		public string clipName;
		public float clipTime;
	}

	public UISprite _sprite;

	public void SetAniInfo(AnimtionInfo[] info) {}
	public void CleanAnimation() {}
}
