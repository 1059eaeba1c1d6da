public class AchievementsInfo
{
	public string title;
	public string contents;
	public int level;
	public int reward_kind;
	public int reward_count;
}
