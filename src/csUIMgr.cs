using UnityEngine;

/// <summary>
/// In-game UI, on the object tagged UI_GAME: counts what the run picks up into PlayingData, shows
/// the coin count and the fever letters, and pauses and resumes the game.
/// </summary>
public class csUIMgr : MonoBehaviour
{
	public UILabel label_coin;

	// One letter per fever item kind, lit when that item arrives (csMoveFever, csMoveFever2).
	public UISprite[] sprite_feverAlphabet;

	// The pause popup (csPausePopup), shown while the game is paused.
	public GameObject pausePopup;

	// The time scale the game ran at before the pause, given back on resume.
	float m_fTimeScale = 1.0f;

	public void activeFeverAlphabet(int kind)
	{
		sprite_feverAlphabet[kind].gameObject.active = true;
	}

	/// <summary>
	/// A coin reached the counter (csUiMoveCoin): 1 or 5 coins.
	/// </summary>
	public void countingCoin(int count)
	{
		PlayingData.getCoinCount += count;
		label_coin.text = "" + PlayingData.getCoinCount;
	}

	/// <summary>
	/// A monster burst (csMon): every kill is counted.
	/// </summary>
	public void countingKillMon(bool isGuard, Transform mon)
	{
		PlayingData.killMonCount++;
	}

	/// <summary>
	/// The pause button, and the pause popup's continue: pauses a running game, resumes a paused
	/// one. Once the game is over or a scene is loading it does nothing.
	/// </summary>
	public void OnClickPause()
	{
		if (csGameManager.gState == csGameManager.GAMESTATE.PLAY)
		{
			csGameManager.gState = csGameManager.GAMESTATE.PAUSE;

			m_fTimeScale = Time.timeScale;
			Time.timeScale = 0.0f;

			pausePopup.SetActiveRecursively(true);
			// The popup's continue and quit hide it again.
			Singleton<GoogleAdmob>.Instance.ShowHalfBanner();
		}
		else if (csGameManager.gState == csGameManager.GAMESTATE.PAUSE)
		{
			csGameManager.gState = csGameManager.GAMESTATE.PLAY;

			Time.timeScale = m_fTimeScale;

			pausePopup.SetActiveRecursively(false);
		}
	}
}
