// Not named AchievementsData, to avoid clashing with the csCommonData.AchievementsData field.
[System.Serializable]
public class AchievementsState
{
	public bool isComplete;
}
