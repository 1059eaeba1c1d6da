using UnityEngine;

/// <summary>
/// Spins its object about z (the costume upgrade's glow). Speeds are in turns per second; a speed
/// change runs linearly over its change time and then holds the end speed.
/// </summary>
public class csRotationAni : MonoBehaviour
{
	private float m_fAngle;
	private float m_fChangeTime;
	private float m_fFromSpeed;
	private float m_fToSpeed;
	private float m_fTime;
	// Seconds left to spin: 0 still (until a speed is set), below 0 no end.
	private float m_fRemain = 0f;

	/// <summary>
	/// The speed goes from fromSpeed to toSpeed over changeTime seconds, from the current angle,
	/// and the spin goes on until restart gives it an end.
	/// </summary>
	public void setChangeSpeed(float changeTime, float fromSpeed, float toSpeed)
	{
		m_fChangeTime = changeTime;
		m_fFromSpeed = fromSpeed;
		m_fToSpeed = toSpeed;
		m_fTime = 0;
		m_fRemain = -1f;
	}

	/// <summary>
	/// Turns back to angle 0 and spins again for time seconds with the given speed change.
	/// </summary>
	public void restart(float time, float changeTime, float fromSpeed, float toSpeed)
	{
		m_fAngle = 0;
		transform.localRotation = Quaternion.Euler(0, 0, 0);
		setChangeSpeed(changeTime, fromSpeed, toSpeed);
		m_fRemain = time;
	}

	void Update()
	{
		if(m_fRemain == 0) return;

		float dt = Time.deltaTime;
		if(m_fRemain > 0)
		{
			if(dt > m_fRemain) dt = m_fRemain;
			m_fRemain -= dt;
		}

		m_fTime += dt;
		float speed = m_fToSpeed;
		if(m_fTime < m_fChangeTime)
		{
			speed = m_fFromSpeed + (m_fToSpeed - m_fFromSpeed) * (m_fTime / m_fChangeTime);
		}

		m_fAngle += speed * 360f * dt;
		m_fAngle %= 360f;
		transform.localRotation = Quaternion.Euler(0, 0, m_fAngle);
	}
}
