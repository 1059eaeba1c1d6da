public class PlayingData
{
	public static int floorCount;
	public static int getScore;
	public static int getCoinCount;
	public static int lastScore;
	public static int currentRanking;
	public static int before_ranking;
	public static bool IsNewRecord;
	public static bool IsLaserAvoid;
	public static int LaserAvoidCount;
}
