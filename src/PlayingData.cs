/// <summary>
/// The current run's results, shared by the game scene and the result screen. csGameManager sets
/// them afresh when a game scene starts.
/// </summary>
public class PlayingData
{
	// Floors climbed this run: a guard monster (csMon) raises its shield once the player reaches
	// its floor; csGameResult keeps the best per hero.
	public static int floorCount;
	// Score before bonuses; csGameResult adds the trophy bonus.
	public static int getScore;
	// Coins picked up, counted by csUIMgr.countingCoin; csGameResult adds them to the saved coins.
	public static int getCoinCount;
	// Score with bonuses, set by csGameResult.
	public static int lastScore;
	// Zero-based place in csCommonData.RankList: the player's place at the start, then the place
	// reached after csGameResult.setLastRank.
	public static int currentRanking;
	// Zero-based place in csCommonData.RankList before this game.
	public static int before_ranking;
	// Set by csGameResult when the score beats the best score.
	public static bool IsNewRecord;
	// True while no laser has hit the hero; csBeam counts a laser avoided only then.
	public static bool IsLaserAvoid;
	public static int LaserAvoidCount;
	// Monsters killed, counted by csUIMgr.countingKillMon.
	public static int killMonCount;
	// The other daily mission counts of the run (csCommonData.missionCheck). The hero's climb,
	// which is not among these scripts, counts them.
	public static int eggCount;
	public static int notHitCount;
	public static int comboCount;
	public static int comboFloorCount;
	public static int changeDirCount;
	public static int maxComboCount;
}
