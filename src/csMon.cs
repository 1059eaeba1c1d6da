/*
 * Runs one monster from start, through an optional shield phase, to a death burst and its own
 * destruction. startMon resets the monster's flags and launches checkFrame, a per-frame loop that
 * reads the hit flag set by HitMon or monPang. A monster with a shield animator raises its shield
 * after its floor is reached and 1.5 idle seconds pass. When hit, it reports the kill to the UI
 * manager, waits for makeDieEff to load the burst, plays it and destroys itself.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Cs monster
/// </summary>
public class csMon : MonoBehaviour {

    /// <summary>
    /// mon state enum
    /// </summary>
    public enum MONSTATE
    {
        IDLE = 0,
        DEFENCE = 1,
        DIE
    }

    public tk2dSpriteAnimator ani_mon;
    /// <summary>
    /// When left null the monster never guards, because startMon decides guard status from this
    /// reference alone.
    /// </summary>
    public tk2dSpriteAnimator ani_shield = null;

    public csGsScriptExData ppung;

    private int m_iFloorCount;
    /// <summary>
    /// makeDieEff sets this once the burst data is loaded, and the DIE branch of checkFrame waits
    /// on it.
    /// </summary>
    private bool m_bloadDieEff = false;
    private bool m_bIsGuardMon = false;
    private float m_fWaitTime = 0;
    private bool m_bIsHit = false;	
	private MONSTATE state = MONSTATE.IDLE;

    /// <summary>
    /// Starts the mon.
    /// </summary>
    /// <param name='fNum'>
    /// F number.
    /// </param>
    public void startMon(int fNum)
    {
        m_iFloorCount = fNum;
        m_bIsHit = false;
        m_bloadDieEff = false;

        if (ani_shield == null)
        {
            m_bIsGuardMon = false;
        }
        else
        {
            ani_shield.gameObject.SetActiveRecursively(false);
            m_bIsGuardMon = true;
            m_fWaitTime = 1.5f;
        }

        state = MONSTATE.IDLE;
        ani_mon.Play("idle");

        StartCoroutine(checkFrame());
    }

    /// <summary>
    /// Makes the die eff.
    /// </summary>
    /// <returns>
    /// The die eff.
    /// </returns>
    private IEnumerator makeDieEff()
    {

        // Polls once per frame until the shared burst data finishes loading, so init never runs on
        // partial data.
        while (csGameManager.sd_mon_ppung.m_bLoadComplete == false)
        {
            yield return new WaitForEndOfFrame();
        }

        ppung.init(csGameManager.sd_mon_ppung);
        ppung.transform.localScale = new Vector3(0.6f, 0.6f, 1);
        m_bloadDieEff = true;
    }

	/// <summary>
	/// Hits the mon.
	/// </summary>
	public void HitMon()
	{
		m_bIsHit = true;
	}

    /// <summary>
    /// Checks the frame.
    /// </summary>
    /// <returns>
    /// The frame.
    /// </returns>
    private IEnumerator checkFrame()
    {
        while (true)
        {            
            yield return new WaitForEndOfFrame();

            // m_bIsHit is never cleared, but the DIE branch below runs in this same pass and
            // leaves only by breaking out of the loop, so the kill is counted once.
            if (m_bIsHit)
            {
                StartCoroutine(makeDieEff());
                state = MONSTATE.DIE;

                GameObject obj = GameObject.FindGameObjectWithTag("UI_GAME");
                if (obj != null)
                {
                    obj.transform.GetComponent<csUIMgr>().countingKillMon(m_bIsGuardMon, transform);
                }

                Singleton<csCommonData>.Instance.playSound(3);
            }
			
			if(state == MONSTATE.IDLE)
			{
                // The countdown runs only while the game's floor count is at or past this
                // monster's floor; at 60 frames per second the 1.5 s wait ends after about 90
                // frames.
                if (m_bIsGuardMon && PlayingData.floorCount >= m_iFloorCount)
				{
					m_fWaitTime -= Time.deltaTime;
					if (m_fWaitTime < 0)
					{
						m_fWaitTime = 0;
						ani_mon.Play("defence");
                        ani_shield.gameObject.SetActiveRecursively(true);
                        ani_shield.Play();
					
						state = MONSTATE.DEFENCE;
						gameObject.tag = "MON_GUARD";


                        Singleton<csCommonData>.Instance.playSound(18);
					}
				}
			}
			else if(state == MONSTATE.DIE)
            {
                while (m_bloadDieEff == false)
                {
                    yield return new WaitForEndOfFrame();
                }

                ppung.setSpeed(48);
                ppung.startAni(false);

                while (ppung.getIsEndAni() == false)
                {
                    // At burst frame 10 the monster and its shield are hidden, so the rest of the
                    // burst plays over an empty spot until the object is destroyed.
                    if (ppung.frame == 10)
                    {
                        ani_mon.gameObject.SetActiveRecursively(false);
                        if (ani_shield != null)
                        {
                            ani_shield.gameObject.SetActiveRecursively(false);
                        }
                    }
                    yield return new WaitForEndOfFrame();
                }

				Destroy(gameObject);
				
                break;
            }
        }
    }

	/// <summary>
	/// Mons the pang.
	/// </summary>
	/// <param name='stairNum'>
	/// Stair number.
	/// </param>
    public void monPang(int stairNum)
    {
        // Hits when this monster's floor is within four of stairNum in either direction: floor 12
        // is hit for stairNum 8 (distance 4) but not for 7 (distance 5).
        int num = Mathf.Abs(m_iFloorCount - stairNum);

		if(num < 5) HitMon();
    }
}
