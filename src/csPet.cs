/*
 * Runs a companion pet that follows the hero between two anchor transforms and now and then plays
 * one of three skill effects. initPet records the kind, starts a transform tween toward leftPos
 * and launches startPet, a per-frame state machine. That loop waits until the sprite data for the
 * pet's type exists, then plays the pet animation and, every 15 seconds, swaps it for a random
 * skill effect until that effect ends. After loading, checkDir runs each frame to retarget the
 * tween and face the pet toward the hero.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// cs pet class
/// </summary>
public class csPet : MonoBehaviour {
	
    /// <summary>
    /// the pet ani.
    /// </summary>
    public csGsScriptExData petAni;

    /// <summary>
    /// The pet_eff.
    /// </summary>
    public csGsScriptExData pet_eff0, pet_eff1, pet_eff2;

	/// <summary>
	/// The m_i pet kind.
	/// </summary>
	private int m_iPetKind = 0;

    /// <summary>
    /// The left pos.
    /// </summary>
    public Transform leftPos, rightPos;

    /// <summary>
    /// The tt.
    /// </summary>
    private TweenTransform tt = null;

    /// <summary>
    /// The hero.
    /// </summary>
    public csHero hero;

    /// <summary>
    /// Pet dir.
    /// </summary>
    private csGameManager.MOVEDIR petDir = csGameManager.MOVEDIR.RIGHT;
    
    /// <summary>
    /// state.
    /// </summary>
    private int state = 0;

    /// <summary>
    /// The skill time.
    /// </summary>
    private float skillTime = 0;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // Seeds petDir from the hero, so checkDir flips the scale only when the facing changes.
        petDir = hero.heroDir;
    }

    /// <summary>
    /// Inits the pet.
    /// </summary>
	public void initPet(int kind)
	{
		m_iPetKind = kind;
        Singleton<csCommonData>.Instance.LoadPetKind = m_iPetKind;

        state = 0;

        // tt is assigned only here, so checkDir depends on initPet having run first.
        tt = transform.GetComponent<TweenTransform>();
        tt.from = gameObject.transform;
        tt.to = leftPos;
        tt.Play(true);
		
		StartCoroutine(startPet());
	}

    /// <summary>
    /// Starts the pet.
    /// </summary>
    /// <returns>
    /// The pet.
    /// </returns>
	private IEnumerator startPet()
	{
        // State 0 waits for loading. State 1 plays the pet animation and times the skill. States
        // 2, 3 and 4 each wait for pet_eff0, pet_eff1 or pet_eff2 to finish.
        while(gameObject != null)
		{
            yield return new WaitForEndOfFrame();
			
            if (state > 0)
            {
                checkDir();                
            }
			
			if(state == 0)
			{
				bool loadingOk = false;

                // getPetKind picks the sprite set: 1 uses Sd_pet_double, 2 uses Sd_pet_no and any
                // other value uses Sd_pet_sigle. While the chosen data is null, state stays 0 and
                // the load is retried next frame.
                int pKind = Singleton<csCommonData>.Instance.getPetKind(m_iPetKind);

                if (pKind == 1)
				{
                    if (Singleton<csCommonData>.Instance.Sd_pet_double != null)
					{
                        petAni.init(Singleton<csCommonData>.Instance.Sd_pet_double);
						loadingOk = true;
					}
                }
                else if (pKind == 2)
				{
                    if (Singleton<csCommonData>.Instance.Sd_pet_no != null)
					{
                        petAni.init(Singleton<csCommonData>.Instance.Sd_pet_no);
						loadingOk = true;
					}
				}
				else
                { 
                    if (Singleton<csCommonData>.Instance.Sd_pet_sigle != null)
					{
                        petAni.init(Singleton<csCommonData>.Instance.Sd_pet_sigle);
						loadingOk = true;
					}
				}

                if (loadingOk)
				{
                    pet_eff0.init(Singleton<csCommonData>.Instance.Sd_pet_eff0);
                    pet_eff1.init(Singleton<csCommonData>.Instance.Sd_pet_eff1);
                    pet_eff2.init(Singleton<csCommonData>.Instance.Sd_pet_eff2);

                    petAni.startAni(true);
					
					skillTime = 0f;
                    state = 1;

                    checkDir();
				}
			}
			else if(state == 1)
			{
				// At 60 frames per second, the 15 s threshold is crossed after about 900 frames in
				// state 1.
				skillTime += Time.deltaTime;
                if (skillTime > 15f)
				{
					// Random.Range with integer bounds excludes the upper one, so the pick is 2, 3
					// or 4, one for each effect.
					state = Random.Range(2, 5);

                    petAni.setShow(false);

                    if (state == 2)
                    {
                        pet_eff0.startAni(false);
                    }
                    else if (state == 3)
					{
						pet_eff1.startAni(false);
					}
                    else if (state == 4)
					{
						pet_eff2.startAni(false);
					}

                    Singleton<csCommonData>.Instance.playSound(19);
				}
			}
            else if (state == 2)
            {
                // Finishing an effect resets skillTime, so the next skill comes 15 seconds after
                // this one ends, not after it started.
                if (pet_eff0.getIsEndAni())
                {
                    pet_eff0.setShow(false);
                    petAni.startAni(true);
					state = 1;
					skillTime = 0;
                }
            }
            else if (state == 3)
            {
                if (pet_eff1.getIsEndAni())
                {
                    pet_eff1.setShow(false);
                    petAni.startAni(true);
					state = 1;
					skillTime = 0;
                }
            }
            else if (state == 4)
            {
                if (pet_eff2.getIsEndAni())
                {
                    pet_eff2.setShow(false);
                    petAni.startAni(true);
					state = 1;
					skillTime = 0;
                }
            }
		}
	}

    /// <summary>
    /// Checks the dir.
    /// </summary>
    public void checkDir()
    {
        if(hero.heroDir == csGameManager.MOVEDIR.LEFT)
        {
            if (tt.to != leftPos)
            {
                // The tween is reset only when its target changes, so a steady hero direction
                // leaves an ongoing move running.
                tt.Reset();

                tt.to = leftPos;
            }
        }
        else if (hero.heroDir == csGameManager.MOVEDIR.RIGHT)
        {
            if (tt.to != rightPos)
            {
                tt.Reset();

                tt.to = rightPos;
            }
        }

        csGameManager.MOVEDIR targetDir;

        // Facing follows the hero's x position relative to the pet, while the anchor choice above
        // follows heroDir.
        if (hero.transform.position.x > transform.position.x)
        {
            targetDir = csGameManager.MOVEDIR.RIGHT;
        }
        else
        {
            targetDir= csGameManager.MOVEDIR.LEFT;
        }

        if (targetDir != petDir)
        {
            petDir = targetDir;

            Vector3 scale = transform.localScale;

            // A scale.x of 1 faces left and -1 faces right. The anchors get the same scale, so
            // tweening toward either anchor keeps the mirroring.
            if (petDir == csGameManager.MOVEDIR.LEFT)
            {
                scale.x = 1;
            }
            else
            {
                scale.x = -1;
            }

            transform.localScale = scale;
            rightPos.localScale = scale;
            leftPos.localScale = scale;
        }
    }

	/// <summary>
	/// Changes the dir.
	/// </summary>
	/// <param name='dir'>
	/// Dir.
	/// </param>
	public void changeDir(csGameManager.MOVEDIR dir)
	{
        // Sets the mirroring directly without updating petDir, so checkDir flips again only when
        // its computed direction differs from the last stored one.
        if (dir == csGameManager.MOVEDIR.LEFT)
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            gameObject.transform.localScale = new Vector3(-1, 1, 1);
        }
    }
}
