/*
 * Shows the end-of-run result panel, counts the total score up on screen and steps through
 * follow-up popups before the buttons respond. initPanel works out the final score and rank,
 * records a new best, fills the labels, saves the player data and starts the opening scale. Once
 * endScale is called, Update adds a hundredth of the score each frame and, on reaching it, calls
 * nextFlow. nextFlow may open the new-record and rank-up popups, each of which calls nextFlow
 * again when it closes. At step 4 the game-over object slides the panels, and onClickMain or
 * onClickReady may leave for the menu scene.
 */
using UnityEngine;
using System.Collections;

public class csGameResult : MonoBehaviour
{
	TweenScale ts;
	
	
	public UILabel label_best_txt;
	public UILabel label_best_value;
	public UILabel label_floor_txt;
	public UILabel label_floor_value;
	public UILabel label_score_txt;
	public UILabel label_score_value;
	public UILabel label_coin_txt;
	public UILabel label_coin_value;
	
	
	public UILabel label_bonus;
	public UILabel label_total_score;
	
	
	public UISprite	sprite_newRecord;

	
	int m_iToolBonus;
	int m_iTrophyBonus;
	
    /// <summary>
    /// Shown count, kept as a float so fractional per-frame steps add up; it is capped at
    /// m_iLastScore when reached.
    /// </summary>
    float m_iDrawScore;
    int m_iLastScore;
	float m_fScorePerFrame;
	/// <summary>
	/// Added to the shown value only while counting; setScore sets it to the remainder of the score
	/// over 100 or to zero.
	/// </summary>
	float m_fScroePerFrameRest;
	
	bool m_bUpdateScore;
	bool m_bIsNewRecord = false;
	bool m_bIsRankUp = false;

	
	/// <summary>
	/// Step of the state machine in nextFlow; the buttons respond only at 4.
	/// </summary>
	int m_iFlow = 0;

    /// <summary>
    /// The game-over object that created this panel; only showMissionPanel is started on it, by
    /// name.
    /// </summary>
    MonoBehaviour goDoor;
	
	public AudioSource audioSource;
	
	void Start()
	{
		audioSource = GetComponent<AudioSource>();
        ts = GetComponent<TweenScale>();
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (m_bUpdateScore == true)
        {
            // Example: a final score of 1,100 gives 11 per frame, so the count reaches 1,100 after
            // 100 frames. A score of 0 gives a step of 0 and finishes on the first frame, since 0
            // >= 0.
            float DrawScore = m_iDrawScore + m_fScorePerFrame;
            m_iDrawScore = DrawScore;
            if (m_iDrawScore >= m_iLastScore)
            {
                m_iDrawScore = m_iLastScore;
                // Cleared first so this branch, and so nextFlow, runs once per count.
                m_bUpdateScore = false;

                nextFlow();
                audioSource.Stop();

                label_total_score.text = string.Format("{0:N0}", m_iDrawScore);
            }
            else
            {
                label_total_score.text = string.Format("{0:N0}", m_iDrawScore + m_fScroePerFrameRest);
            }
        }
	}
	
	/// <summary>
	/// Flow steps: 0 is counting, 1 waits for the new-record popup, 2 is the trophy step (nothing in
	/// the run says an achievement was completed, so it passes), 3 waits for the rank-up popup after
	/// a climb, and 4 moves the mission panel out beside the result and allows the buttons.
	/// Without a new record or a climb the steps run straight through to 4.
	/// </summary>
	public void nextFlow()
	{
		if ( m_iFlow == 0 )
		{
			m_iFlow = 1;

			if ( m_bIsNewRecord )
			{
				makeNewRecord();
				// Returns at step 1; csNewRecord calls nextFlow again when done, which carries the
				// flow on from 1.
				return;
			}
		}
		
		if ( m_iFlow == 1 )
		{
			m_iFlow = 2;
		}
		
		if ( m_iFlow == 2 )
		{
			m_iFlow = 3;

			if ( m_bIsRankUp )
			{
				// csRankUpPopup calls nextFlow again when it closes.
				rankUpFlow();
				return;
			}
		}
		
		if ( m_iFlow == 3 )
		{
			goDoor.StartCoroutine("showMissionPanel");
			m_iFlow = 4;
		}
	}
	
	public void setLastRank()
	{
		// Lower index is a better place. The loop walks upward from the entry above the current
		// one and takes each place whose score the new score equals or beats, stopping at the
		// first higher score. Example: current 5, entries 4, 3 and 2 at 900, 1,000 and 1,500, new
		// score 1,100: places 4 then 3 are taken, 1,500 stops it, leaving 3.
		for ( int i = PlayingData.currentRanking - 1; i >= 0; i-- )
		{
			if ( Singleton<csCommonData>.Instance.RankList[i].score <= PlayingData.lastScore )
			{
				PlayingData.currentRanking = i;
			}
			else
			{
				break;
			}
		}
	}
	
	private void setScore()
	{
		float resultScore = 0.0f;
		
		m_iToolBonus = 0;

		// The trophy percentage comes from csCommonData; the tool bonus is fixed at zero here but
		// still appears in the bonus label.
		m_iTrophyBonus = Singleton<csCommonData>.Instance.Achivement_scoreRate;
		
		// Bonuses are percentages: a score of 1,000 with a 10 percent trophy bonus gives 1,000 *
		// 110 / 100 = 1,100, worked in whole numbers so a whole result stays whole.
		resultScore = ( PlayingData.getScore ) * ( 100 + m_iToolBonus + m_iTrophyBonus ) / 100;

		m_iLastScore = (int)resultScore;	
		m_iDrawScore = 0;											
		m_fScorePerFrame = resultScore / 100;
		if ( m_fScroePerFrameRest > 100 )
		{
			m_fScroePerFrameRest = resultScore % 100;
		}
		else
		{
			m_fScroePerFrameRest = 0;
		}
		
		// Stored before setLastRank, which compares the ranking against PlayingData.lastScore.
		PlayingData.lastScore = m_iLastScore;
		 
		setLastRank();
		// A smaller index than before the run counts as a climb and makes nextFlow open the
		// rank-up popup.
		m_bIsRankUp = PlayingData.currentRanking < PlayingData.before_ranking;
	}
	
	public void initPanel(MonoBehaviour door)
	{
		
		GameObject gMgr = GameObject.FindGameObjectWithTag("GAME_MGR");
		// Expects an object tagged GAME_MGR in the scene; FindGameObjectWithTag returns null when
		// there is none.
		gMgr.SendMessage("releaseAllGameLayer", SendMessageOptions.DontRequireReceiver);
		
        goDoor = door;
		// setScore must run first because the best-score test below reads m_iLastScore.
		setScore();
		
		m_iFlow = 0;
        if (m_iLastScore > Singleton<csCommonData>.Instance.myData.bestScore)
		{
			sprite_newRecord.gameObject.active = true;
            Singleton<csCommonData>.Instance.myData.bestScore = m_iLastScore;
            // The new best is also written into the ranking entry at before_ranking and saved
            // here; a second save follows at the end with coins and floors.
            Singleton<csCommonData>.Instance.RankList[PlayingData.before_ranking].score = Singleton<csCommonData>.Instance.myData.bestScore;
			m_bIsNewRecord = true;
			PlayingData.IsNewRecord = true;
            Singleton<csCommonData>.Instance.UserData.BinarySerialize<MyData>(Singleton<csCommonData>.Instance.myData);
		}
		else
		{
			sprite_newRecord.gameObject.active = false;
			m_bIsNewRecord = false;
		}

        label_best_txt.text = Singleton<csCommonData>.Instance.StringValue["best_txt"];
        label_floor_txt.text = Singleton<csCommonData>.Instance.StringValue["floor_txt"];
        label_score_txt.text = Singleton<csCommonData>.Instance.StringValue["score_txt"];
        label_coin_txt.text = Singleton<csCommonData>.Instance.StringValue["coin_txt"];

        // Each value template holds "???" where the number goes; the bonus template also holds
        // "###" for the trophy bonus.
        label_best_value.text = Singleton<csCommonData>.Instance.StringValue["best_value"].Replace("???", string.Format("{0:N0}", Singleton<csCommonData>.Instance.myData.bestScore));
		label_floor_value.text = Singleton<csCommonData>.Instance.StringValue["floor_value"].Replace("???", "" + (PlayingData.floorCount));
		label_score_value.text = Singleton<csCommonData>.Instance.StringValue["score_value"].Replace("???", string.Format("{0:N0}", PlayingData.getScore));
		label_coin_value.text = Singleton<csCommonData>.Instance.StringValue["coin_value"].Replace("???", "" + (PlayingData.getCoinCount));
		
		string tmpBonus = Singleton<csCommonData>.Instance.StringValue["bonus_txt"].Replace("???", "" + (m_iToolBonus));
		label_bonus.text = tmpBonus.Replace("###", "" + (m_iTrophyBonus));
		// m_iDrawScore is 0 here, so the total shows zero until counting begins.
		label_total_score.text = string.Format("{0:N0}", m_iDrawScore);
		
		StartCoroutine(startOpen());
		
	  	
        Singleton<csCommonData>.Instance.myData.coinCount += PlayingData.getCoinCount;

        // Keeps, per hero, the highest floor reached in any run; a lower floor leaves it
        // unchanged.
        if (Singleton<csCommonData>.Instance.myData.totalFloorCount[Singleton<csCommonData>.Instance.myData.heroNum] < PlayingData.floorCount)
        {
            Singleton<csCommonData>.Instance.myData.totalFloorCount[Singleton<csCommonData>.Instance.myData.heroNum] = PlayingData.floorCount;
        }
        Singleton<csCommonData>.Instance.UserData.BinarySerialize<MyData>(Singleton<csCommonData>.Instance.myData);
		
	}

    IEnumerator startOpen()
    {
		yield return new WaitForEndOfFrame();
        
        // The panel starts at a tenth of its size and its TweenScale plays forward; counting stays
        // off until endScale.
        transform.localScale = new Vector3(0.1f, 0.1f, 1);
        m_bUpdateScore = false;
        ts.Play(true);
		
        Singleton<csCommonData>.Instance.playSound((int)eSOUND_LIST.SOUND_RESULT);
    }
	
	public void endScale()
	{
		m_bUpdateScore = true;
		audioSource.Play();
	}
	
	public void onClickMain()
	{
		// The flow must be at step 4, so clicks are ignored while counting or while a popup is
		// open; setting LOADING stops a second click from starting another load.
		if ( m_iFlow == 4 && csGameManager.gState != csGameManager.GAMESTATE.LOADING )
		{
            Debug.Log("onClickMain");
			csMainMenu.gState = csMainMenu.GAMESTATE.MAIN;
			
            csLoadingMgr.startLoading("menuScene");

			csGameManager.gState = csGameManager.GAMESTATE.LOADING;
            Singleton<GoogleAdmob>.Instance.InterstitialLoad();
			Singleton<GoogleAdmob>.Instance.HideHalfBanner();
		}
	}
	
	public void onClickReady()
	{
		if ( m_iFlow == 4 && csGameManager.gState != csGameManager.GAMESTATE.LOADING )
		{
            Debug.Log("OnClickReady");
			// Differs from onClickMain only in the menu state handed to the menu scene.
			csMainMenu.gState = csMainMenu.GAMESTATE.READY;
			
            csLoadingMgr.startLoading("menuScene");

			csGameManager.gState = csGameManager.GAMESTATE.LOADING;
			Singleton<GoogleAdmob>.Instance.InterstitialLoad();
			Singleton<GoogleAdmob>.Instance.HideHalfBanner();
		}
	}
	
	public void makeNewRecord()
	{
		GameObject flow_object = (GameObject)Instantiate(Resources.Load("Prefabs/gameOver/pfNewRecord"));
		flow_object.transform.parent = this.transform;
		flow_object.transform.localPosition = new Vector3(0, 0, -2);
		flow_object.transform.localScale = new Vector3(1, 1, 1);
		
        // This result is passed in so the popup can call nextFlow when it finishes.
        StartCoroutine(flow_object.transform.GetComponent<csNewRecord>().startNewRecord(this.transform.GetComponent<csGameResult>()));
	}
    
    public void checkTrophy()
    {
        StartCoroutine(makeTrophy());
    }

    IEnumerator makeTrophy()
    {
        yield return new WaitForEndOfFrame();

        GameObject trophy = (GameObject)Instantiate(Resources.Load("Prefabs/gameOver/pfCompletTrophy"));
        trophy.transform.parent = this.transform;
        trophy.transform.localPosition = new Vector3(0, 0, -3);
        trophy.transform.localScale = new Vector3(1, 1, 1);

        // Created and started like the rank-up popup, but nextFlow never waits on it.
        StartCoroutine(trophy.transform.GetComponent<csTrophyPopup>().startOpen());
    }
	
	public void rankUpFlow()
	{
        StartCoroutine(makeRankUp());
	}

    IEnumerator makeRankUp()
    {
        yield return new WaitForEndOfFrame();

        GameObject rankup = (GameObject)Instantiate(Resources.Load("Prefabs/gameOver/pfRankUp"));
        rankup.transform.parent = this.transform;
        rankup.transform.localPosition = new Vector3(0, 0, -2);
        rankup.transform.localScale = new Vector3(1, 1, 1);

        StartCoroutine(rankup.transform.GetComponent<csRankUpPopup>().startOpen());
    }
}
