/// <summary>
/// One achievement as csCommonData.AchievementsData defines it; the player's progress is
/// MyData.achievementsData at the same index.
/// </summary>
public class AchievementsInfo
{
	public string title;
	public string contents;
	public int level;
	// 0 날개알, 1 골드바, 2 코인, 3 점수 %
	public int reward_kind;
	public int reward_count;

	public AchievementsInfo(string title, string contents, int level, int reward_kind, int reward_count)
	{
		this.title = title;
		this.contents = contents;
		this.level = level;
		this.reward_kind = reward_kind;
		this.reward_count = reward_count;
	}
}
