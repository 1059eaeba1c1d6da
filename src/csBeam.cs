/*
 * Plays a charge-up animation and sound when enabled, then on the first animation completion
 * switches to the firing clip, shows the beam sprite, and two seconds later disables itself,
 * counting an avoided laser when PlayingData.IsLaserAvoid is set.
 */
using UnityEngine;
using System.Collections;

public class csBeam : MonoBehaviour {

	public tk2dSpriteAnimator ani_beam;
	public tk2dSprite sprite_beam;

	int m_iReadyCount;
	bool m_bIsFire;

	public static AudioSource audioSource;

	public void Awake()
	{
		audioSource = GetComponent<AudioSource>();
	}

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable()
	{
		m_bIsFire = false;
		m_iReadyCount = 0;

		ani_beam.AnimationCompleted = AniCompleteDelegate;
		ani_beam.Play("beam_ready");

		sprite_beam.gameObject.SetActive(false);
		sprite_beam.transform.localPosition = new Vector3(1f, -80f, 0f);

		audioSource.Play();
	}

	void OnDisable()
	{
		if(ani_beam.IsPlaying("beam_ready"))
		{
			ani_beam.Stop();
		}
	}

	void AniCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		// The flag lets only the first completion start firing, so the fire clip's own completion
		// is ignored.
		if(m_bIsFire == false)
		{
			m_iReadyCount ++;
			m_bIsFire = true;

			audioSource.Stop();
			ani_beam.Play("beam_fire");
			sprite_beam.gameObject.SetActive(true);
			StartCoroutine(checkFrame());
			Singleton<csCommonData>.Instance.playSound(16);
		}
	}

	IEnumerator checkFrame()
	{
		yield return new WaitForSeconds(2f);

		// Code after this still runs until the coroutine next yields.
		gameObject.SetActive(false);

		if(PlayingData.IsLaserAvoid == true)
		{
			PlayingData.LaserAvoidCount ++;
		}
	}

}
