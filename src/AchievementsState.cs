/// <summary>
/// The saved state of one achievement; its definition is csCommonData.AchievementsData at the same
/// index.
/// </summary>
[System.Serializable]
public class AchievementsState
{
	public bool isComplete;
}
