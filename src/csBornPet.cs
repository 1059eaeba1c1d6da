/*
 * Plays a pet-hatching popup as a chain of frame-script animations and picks a random pet for it.
 * Start hides every sprite and plays an intro script. Update then polls the integer state and the
 * running scripts, and the changeState coroutine does the work for each new state one frame later.
 * Six egg taps step through four crack animations and then the break animation, which rolls the
 * pet index. Partway through the break the background shrinks and fades while the result animation
 * repeats. A close tap after the result has repeated fades the mask, passes the pet index to the
 * parent csSelPetPanel and destroys the popup.
 */
using UnityEngine;
using System.Collections;

public class csBornPet : MonoBehaviour 
{
	public UISprite 		sprite_bg;				//	배경	=>	Popup.	--	0
	public UISprite			sprite_msg;				//	메시지	--	1
	public UISprite			sprite_egg;				//	알	--	2
	public UISprite			sprite_egg0, sprite_egg1;	//	알 succ	--	3, 4
	public UISprite			sprite_du0, sprite_du1;	//	알 두두	--	5, 6
	public UISprite 		sprite_qMark;			//	물음표	--	7
	public UISprite			sprite_touch0, sprite_touch1;//	opa 터치	--	8, 9
	public UISprite			sprite_pack0, sprite_pack1;	//	포장지 --	10 11
	public UISprite			sprite_line0, sprite_line1, sprite_line2;	//	알 라인 --	13,14,15
	
	public UISprite			sprite_resultBg;		//	결과 배경 --	16
	public UISprite			sprite_resultSpin;		//	결과 스핀 --	17
	public UISprite			sprite_ribbon, sprite_congs, sprite_jjan;	//	소품 --	18, 19, 20
	
	
	/// <summary>
	/// Each csGsScript2 comes from the same prefab and drives a set of the sprites above. Several
	/// scripts register the same sprite objects, so touchEgg hides the other egg scripts before one
	/// plays.
	/// </summary>
	csGsScript2				script_born0;
	csGsScript2				script_bg;
	csGsScript2				script_egg0, script_egg1, script_egg2, script_egg3;
	csGsScript2				script_eggBreak;
	
	csGsScript2				script_result;
	
	/// <summary>
	/// Phase of the popup, read by Update every frame: 0 is the intro, 1 waits for egg taps, 2 is
	/// the break before frame 18, 3 is the break finishing, and 4 is the result, where closing is
	/// possible.
	/// </summary>
	int						state;
	
	/// <summary>
	/// Egg taps handled so far; the sixth tap starts the break.
	/// </summary>
	int						m_iTocuhCount;
	
	/// <summary>
	/// Gates OnClickEgg so a tap is ignored until touchEgg has handled the previous one. It stays
	/// false during the intro and after the break starts.
	/// </summary>
	bool					m_bEnableTouch;
	
	public UIPanel			panel_bg;
	public UIPanel			panel_egg;
	public UIPanel			panel_result;
	
	public UISprite			sprite_mask;
	
	/// <summary>
	/// Set in state 3 while the background panel fades. Update destroys script_bg once the panel
	/// alpha reaches 0, then clears this flag.
	/// </summary>
	bool					m_bIsRemoveBg;
	
	/// <summary>
	/// Makes OnClickClose act only once.
	/// </summary>
	bool 					m_bIsClickClose;
	
	/// <summary>
	/// Pet rolled by detPet, from 1 to csCommonData.HERO_PETNUM. It is passed to
	/// csSelPetPanel.newPet on close.
	/// </summary>
	int						m_iBornPetIndex;
	
	// Use this for initialization
	void Start () 
	{
		// Every sprite starts hidden before the intro script is built and played.
		sprite_bg.gameObject.active = false;
		
		sprite_msg.gameObject.active = false;
		
		sprite_egg.gameObject.active = false;
		
		sprite_egg0.gameObject.active = false;
		
		sprite_egg1.gameObject.active = false;
		
		sprite_du0.gameObject.active = false;
		
		sprite_du1.gameObject.active = false;
		
		sprite_qMark.gameObject.active = false;
		
		sprite_touch0.gameObject.active = false;
		
		sprite_touch1.gameObject.active = false;
		
		sprite_pack0.gameObject.active = false;
		
		sprite_pack1.gameObject.active = false;
		
		sprite_line0.gameObject.active = false;
		
		sprite_line1.gameObject.active = false;
		
		sprite_line2.gameObject.active = false;
		
		sprite_resultBg.gameObject.active = false;
		
		sprite_resultSpin.gameObject.active = false;
		
		sprite_ribbon.gameObject.active = false;
		
		sprite_congs.gameObject.active = false;
		
		sprite_jjan.gameObject.active = false;
		
		m_bIsClickClose = false;
		
		m_bEnableTouch = false;
		
		// Only the intro script is built now; all the others are built in changeState once the
		// intro ends.
		makeBorn0Script();
		
		state = 0;
		
		script_born0.startAni(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// State 0 waits for the intro to end, then hands over to changeState for the egg phase.
		if(state == 0)	//지지지직
		{
			if(script_born0.getIsEndAni())
			{
				state = 1;
				
				StartCoroutine(changeState());
			}
		}
		else if(state == 1)
		{
		}
		else if(state == 2)
		{
			// The result starts at break frame 18, before the break has ended. The two overlap
			// until state 3 sees the break end.
			if(script_eggBreak.frame >= 18)
			{
				state = 3;
				
				StartCoroutine(changeState());
			}
			
		}
		else if(state == 3)
		{
			// Reaching state 4 is what lets OnClickClose act.
			if(script_eggBreak.getIsEndAni())
			{
				state = 4;
				
				StartCoroutine(destroyScript(script_eggBreak));
			}
			
		}
		else if(state == 5)
		{
			if(sprite_mask.alpha == 0f)
			{
				Destroy(this.gameObject);
			}
		}
		
		// This check runs in every state, separate from the state chain above.
		if(m_bIsRemoveBg)
		{
			if(panel_bg.alpha == 0f)
			{
				StartCoroutine(destroyScript(script_bg));
				m_bIsRemoveBg = false;
			}
		}
	}
	
	/// <summary>
	/// Destroys the script's object only after the current frame has finished.
	/// </summary>
	IEnumerator destroyScript(csGsScript2 script)
	{
		yield return new WaitForEndOfFrame();
		
		Destroy(script.gameObject);
	}
	
	/// <summary>
	/// Acts on state as it is one frame later, so the work for a new state runs after the Update
	/// that set it.
	/// </summary>
	IEnumerator changeState()
	{	
		yield return new WaitForEndOfFrame();
		
		if(state == 1)
		{
			// Every later-phase script is built here and hides itself after loading; script_egg0
			// is then shown at frame 0.
			makeBgScript();
			
			makeEgg0Script();
			makeEgg1Script();
			makeEgg2Script();
			makeEgg3Script();
			
			makeEggBreakScript();
			makeResultScript();
			
			script_born0.setShow(false);
			Destroy(script_born0.gameObject);
			
			script_bg.startAni(true);
			
			script_egg0.setShow(true);
			
			script_egg0.setFrame(0);
			
			// Egg taps are counted from here on.
			m_bEnableTouch = true;
		}
		else if(state == 3)
		{
			// Update watches the panel fade started below and removes script_bg when alpha reaches
			// 0.
			m_bIsRemoveBg = true;
			
			// The background shrinks to 0.3 scale and fades to alpha 0 over 0.8 s, both easing
			// out.
			TweenScale ts = TweenScale.Begin(panel_bg.gameObject,0.8f,new Vector3(0.3f,0.3f,1f));
			ts.method = UITweener.Method.EaseOut;
			
			TweenAlpha ta = TweenAlpha.Begin(panel_bg.gameObject,0.8f,0f);
			ta.method = UITweener.Method.EaseOut;
			
			
			
			// The result animation repeats; OnClickClose waits until isRepeated is true.
			script_result.StartRepeat(43);
			
		}
		else if(state == 4)
		{
			Destroy(script_eggBreak.gameObject);
		}
		
	}
	
	/// <summary>
	/// Polls every 0.05 s until the mask tween from OnClickClose reaches alpha 0. It then passes
	/// the pet to the parent, which must carry csSelPetPanel, and destroys the popup.
	/// </summary>
	IEnumerator startClose()
	{
		while(sprite_mask.alpha > 0f)
		{
			yield return new WaitForSeconds(0.05f);
		}
		
		yield return new WaitForEndOfFrame();
		
		transform.parent.GetComponent<csSelPetPanel>().newPet(m_iBornPetIndex);
		
		Destroy(this.gameObject);
	}
	
	
	/// <summary>
	/// Runs one frame after the tap; the updated count picks which script plays.
	/// </summary>
	IEnumerator touchEgg()
	{
		yield return new WaitForEndOfFrame();
		
		m_iTocuhCount++;
		
		// Taps 1 to 3 play egg0 to egg2, and taps 4 and 5 both play egg3. Before each, the other
		// three egg scripts are hidden, and touch is enabled again afterwards.
		if(m_iTocuhCount <6)
		{
			if(m_iTocuhCount == 1)
			{
				script_egg1.setShow(false);
				script_egg2.setShow(false);
				script_egg3.setShow(false);
				
				script_egg0.startAni(false);
				
			}
			else if(m_iTocuhCount == 2)
			{
				script_egg0.setShow(false);
				script_egg2.setShow(false);
				script_egg3.setShow(false);
				
				script_egg1.startAni(false);
			}
			else if(m_iTocuhCount == 3)
			{
				script_egg0.setShow(false);
				script_egg1.setShow(false);
				script_egg3.setShow(false);
				
				script_egg2.startAni(false);
				
			}
			else if(m_iTocuhCount >= 4)
			{
				script_egg0.setShow(false);
				script_egg1.setShow(false);
				script_egg2.setShow(false);
				
				script_egg3.startAni(false);
			}
			
			m_bEnableTouch = true;
		}
		else
		{
			// On the sixth tap every egg script is hidden, the break plays and the pet is rolled.
			// Update takes over in state 2, and touch is not enabled again.
			script_egg0.setShow(false);
			script_egg1.setShow(false);
			script_egg2.setShow(false);
			
			script_egg3.setShow(false);
			
			script_eggBreak.startAni(false);
			
			detPet();
			
			// Keeps the background in place until state 3 sets the flag.
			m_bIsRemoveBg = false;
			
			state = 2;
		}
	}
	
	void detPet()
	{
		// Random.Range with ints excludes the upper bound, so with HERO_PETNUM 5 the result is 1
		// to 5.
		m_iBornPetIndex = Random.Range(1, csCommonData.HERO_PETNUM+1);
	}
	
	/// <summary>
	/// Each make method instantiates the shared prefab, parents it under a panel and registers
	/// sprites with addObj. It then loads a named script.
	/// </summary>
	void makeBorn0Script()
	{
		GameObject scriptobj = (GameObject)Instantiate(	Resources.Load("Prefabs/pfGsScript2"));
		
		script_born0 = scriptobj.transform.GetComponent<csGsScript2>();
		
		script_born0.gameObject.transform.parent = panel_bg.transform;
		
		script_born0.addObj(sprite_msg.gameObject);	//0
		
		script_born0.addObj(sprite_du1.gameObject);	//1
		
		script_born0.addObj(sprite_du0.gameObject);	//2
		
		script_born0.addObj(sprite_qMark.gameObject);	//3
		
		script_born0.addObj(sprite_egg.gameObject);	//4
		
		script_born0.addObj(sprite_touch1.gameObject);	//5
		
		script_born0.addObj(sprite_touch0.gameObject);	//6
		
		script_born0.addObj(sprite_bg.gameObject);	//8

		script_born0.loadScript("gs_ui/born");
	}
	
	/// <summary>
	/// Registers the intro's sprites except the question mark and the egg, and stays hidden until
	/// changeState starts it.
	/// </summary>
	void makeBgScript()
	{
		GameObject scriptobj = (GameObject)Instantiate(	Resources.Load("Prefabs/pfGsScript2"));
		
		script_bg = scriptobj.transform.GetComponent<csGsScript2>();
		
		script_bg.gameObject.transform.parent = panel_bg.transform;
		
		script_bg.addObj(sprite_msg.gameObject);	//0
		
		script_bg.addObj(sprite_du1.gameObject);	//1
		
		script_bg.addObj(sprite_du0.gameObject);	//2
		
		script_bg.addObj(sprite_touch1.gameObject);	//5
		
		script_bg.addObj(sprite_touch0.gameObject);	//6
		
		script_bg.addObj(sprite_bg.gameObject);	//8
		
		script_bg.loadScript("gs_ui/born_bg");
		
		script_bg.setShow(false);
	}
	
	/// <summary>
	/// Egg scripts sit under panel_egg and the result under panel_result. The shrink and fade
	/// started on panel_bg in state 3 is therefore not applied to them.
	/// </summary>
	void makeEgg0Script()
	{
		GameObject scriptobj = (GameObject)Instantiate(	Resources.Load("Prefabs/pfGsScript2"));
		
		script_egg0 = scriptobj.transform.GetComponent<csGsScript2>();
		
		script_egg0.gameObject.transform.parent = panel_egg.transform;
		
		script_egg0.addObj(sprite_pack1.gameObject);	//0
		
		script_egg0.addObj(sprite_pack0.gameObject);	//1
		
		script_egg0.addObj(sprite_qMark.gameObject);	//2
		
		script_egg0.addObj(sprite_line0.gameObject);	//4
		
		script_egg0.addObj(sprite_egg.gameObject);	//3
			
		script_egg0.loadScript("gs_ui/born_egg0");
		
		script_egg0.setSpeed(60);
		
		script_egg0.setShow(false);
	}
	
	/// <summary>
	/// Adds line1 to egg0's set. egg2 adds line2 on top of that, and egg3 adds egg0 and egg1.
	/// </summary>
	void makeEgg1Script()
	{
		GameObject scriptobj = (GameObject)Instantiate(	Resources.Load("Prefabs/pfGsScript2"));
		
		script_egg1 = scriptobj.transform.GetComponent<csGsScript2>();
		
		script_egg1.gameObject.transform.parent = panel_egg.transform;
		
		script_egg1.addObj(sprite_pack1.gameObject);	//0
		
		script_egg1.addObj(sprite_pack0.gameObject);	//1
		
		script_egg1.addObj(sprite_qMark.gameObject);	//2

		script_egg1.addObj(sprite_line1.gameObject);	//4
		
		script_egg1.addObj(sprite_line0.gameObject);	//5
		
		script_egg1.addObj(sprite_egg.gameObject);	//3
		
		
		script_egg1.loadScript("gs_ui/born_egg1");
		
		
		script_egg1.setSpeed(60);
		
		script_egg1.setShow(false);
	}
	
	void makeEgg2Script()
	{
		GameObject scriptobj = (GameObject)Instantiate(	Resources.Load("Prefabs/pfGsScript2"));
		
		script_egg2 = scriptobj.transform.GetComponent<csGsScript2>();
		
		script_egg2.gameObject.transform.parent = panel_egg.transform;
		
		script_egg2.addObj(sprite_pack1.gameObject);	//0
		
		script_egg2.addObj(sprite_pack0.gameObject);	//1
		
		script_egg2.addObj(sprite_qMark.gameObject);	//2

		script_egg2.addObj(sprite_line2.gameObject);	//4
		
		script_egg2.addObj(sprite_line1.gameObject);	//5
		
		script_egg2.addObj(sprite_line0.gameObject);	//6
		
		script_egg2.addObj(sprite_egg.gameObject);	//3

		
		script_egg2.loadScript("gs_ui/born_egg2");
		
		
		script_egg2.setSpeed(60);
		
		script_egg2.setShow(false);
	}
	
	void makeEgg3Script()
	{
		GameObject scriptobj = (GameObject)Instantiate(	Resources.Load("Prefabs/pfGsScript2"));
		
		script_egg3 = scriptobj.transform.GetComponent<csGsScript2>();
		
		script_egg3.gameObject.transform.parent = panel_egg.transform;
		
		script_egg3.addObj(sprite_pack1.gameObject);	//0
		
		script_egg3.addObj(sprite_pack0.gameObject);	//1
		
		script_egg3.addObj(sprite_qMark.gameObject);	//2
		
		script_egg3.addObj(sprite_egg0.gameObject);	//3
		
		script_egg3.addObj(sprite_egg1.gameObject);	//4
		
		script_egg3.addObj(sprite_line2.gameObject);	//5
		
		script_egg3.addObj(sprite_line1.gameObject);	//6
		
		script_egg3.addObj(sprite_line0.gameObject);	//7
		
		
		script_egg3.addObj(sprite_egg.gameObject); //8
		
		
		script_egg3.loadScript("gs_ui/born_egg3");

		
		
		script_egg3.setSpeed(60);
		
		script_egg3.setShow(false);
	}
	
	void makeEggBreakScript()
	{
		GameObject scriptobj = (GameObject)Instantiate(	Resources.Load("Prefabs/pfGsScript2"));
		
		script_eggBreak = scriptobj.transform.GetComponent<csGsScript2>();
		
		script_eggBreak.gameObject.transform.parent = panel_egg.transform;
		
		script_eggBreak.addObj(sprite_qMark.gameObject);	//0
		
		script_eggBreak.addObj(sprite_egg1.gameObject);	//1
		
		script_eggBreak.addObj(sprite_egg0.gameObject);	//2
		
		script_eggBreak.addObj(sprite_line2.gameObject);	//3
		
		script_eggBreak.addObj(sprite_line1.gameObject);	//4
		
		script_eggBreak.addObj(sprite_line0.gameObject);	//5
		
		script_eggBreak.addObj(sprite_egg.gameObject);	//6
		
		script_eggBreak.loadScript("gs_ui/born_eggbreak");
		
		script_eggBreak.setSpeed(60);
		
		script_eggBreak.setShow(false);
	}
	
	/// <summary>
	/// Runs at speed 48, where the egg and break scripts use 60.
	/// </summary>
	void makeResultScript()
	{
		GameObject scriptobj = (GameObject)Instantiate(	Resources.Load("Prefabs/pfGsScript2"));
		
		script_result = scriptobj.transform.GetComponent<csGsScript2>();
		
		script_result.gameObject.transform.parent = panel_result.transform;
		
		script_result.addObj(sprite_congs.gameObject);	//0
		
		script_result.addObj(sprite_ribbon.gameObject);	//1
		
		script_result.addObj(sprite_jjan.gameObject);	//2
		
		script_result.addObj(sprite_resultSpin.gameObject);	//3
		
		script_result.addObj(sprite_resultBg.gameObject);	//4
		
		script_result.loadScript("gs_ui/born_result");
		
		script_result.setSpeed(48);		
		
		script_result.setShow(false);
	}
	
	/// <summary>
	/// Bound to the egg tap. It clears the gate at once, so further taps before touchEgg runs start
	/// no second coroutine.
	/// </summary>
	public void OnClickEgg()
	{
		if(m_bEnableTouch)
		{
			m_bEnableTouch = false;

			StartCoroutine(touchEgg());
			
			csCommonData.Instance.playSound((int)csCommonData.SOUND_ID.SOUND_TOUCHPET);
		}
	}
	
	/// <summary>
	/// Ignored until state 4 and until the result has repeated. The result panel then jumps to 1.1
	/// times its scale and shrinks to 0.2, while the mask fades over 0.5 s; startClose waits for
	/// that fade.
	/// </summary>
	public void OnClickClose()
	{
		if(!m_bIsClickClose)
		{
			if(state == 4)
			{
				if(script_result.isRepeated)
				{
					m_bIsClickClose = true;
					
					StartCoroutine(startClose());
					
					panel_result.transform.localScale = Vector3.Scale(panel_result.transform.localScale, new Vector3(1.1f,1.1f,1f));
					TweenScale ts = TweenScale.Begin(panel_result.gameObject,0.5f,new Vector3(0.2f,0.2f,1f));
					ts.method = UITweener.Method.EaseInOut;
					
					TweenAlpha ta = TweenAlpha.Begin(sprite_mask.gameObject,0.5f,0f);
					ta.method = UITweener.Method.EaseOut;
				}
			}
		}
	}
}
