using UnityEngine;

/// <summary>
/// Sprite-name flipbook on a UISprite: each clip shows its sprite for clipTime seconds, in order,
/// and the list loops until it is replaced or cleaned.
/// </summary>
public class NguiAnimtion : MonoBehaviour
{
	public struct AnimtionInfo
	{
		public string clipName;
		public float clipTime;
	}

	public UISprite _sprite;

	private AnimtionInfo[] m_aniInfo;
	private int m_iIndex;
	private float m_fTime;

	/// <summary>
	/// Starts the list from its first clip at once.
	/// </summary>
	public void SetAniInfo(AnimtionInfo[] info)
	{
		m_aniInfo = info;
		m_iIndex = 0;
		m_fTime = 0;
		setClip();
	}

	/// <summary>
	/// Stops the flipbook; the sprite keeps whatever name it has or is given next.
	/// </summary>
	public void CleanAnimation()
	{
		m_aniInfo = null;
		m_iIndex = 0;
		m_fTime = 0;
	}

	void Update()
	{
		if(m_aniInfo == null) return;

		m_fTime += Time.deltaTime;
		// A long frame can pass more than one clip; the time left over carries into the next clip.
		while(m_fTime >= m_aniInfo[m_iIndex].clipTime)
		{
			m_fTime -= m_aniInfo[m_iIndex].clipTime;
			m_iIndex = (m_iIndex + 1) % m_aniInfo.Length;
			setClip();
		}
	}

	private void setClip()
	{
		_sprite.spriteName = m_aniInfo[m_iIndex].clipName;
		_sprite.MakePixelPerfect();
	}
}
