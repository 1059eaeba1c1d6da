/*
 * Holds mission grade thresholds and rewards, plus per-player progress for three missions.
 */
using System;

[System.Serializable]
public class MissionData {

	/// <summary>
	/// Rows follow KIND order and columns follow GRADE order. For example, [(int)KIND.EGG_COUNT,
	/// (int)GRADE.SILVER] is 1000.
	/// </summary>
	public static readonly int[,] ScoreGradeTable =new int[,]
		{
			//GOLD	SILVER	BRONZE
	        {  300,   100,   50	,}, // FLOOR_COUNT
	        {  1500,  1000,   500	,}, // EGG_COUNT
	        {  200,   120,   60	,}, // NOT_HIT_COUNT ,
			{  50,   30,   10	,}, // COMBO_COUNT
			{  3,   3,   3	,}, // PLAY	,
			{  300,   100,   50	,}, // COMBO_FLOOR_COUNT
			{  100,   50,   20	,}, // KILL_MONSTER_COUNT ,
			{  600,   400,   200	,}, // CHANGE_DIR_COUNT ,
			{  500,   300,   100	,}, // GET_COIN_COUNT ,
			{  100,   50,   30	,}, // MAX_COMBO_COUNT ,
			{  1,   1,   1	,},  // BSET_SCORE ,
			{   5,   5,   5	,},  // LASER_AVOID ,
		};
	
	/// <summary>
	/// Uses the same row and column layout as ScoreGradeTable, and every cell holds 200.
	/// </summary>
	public static readonly int[,] ScoreGradeReward = new int[,]
	{
		{	200	,	200	,	200	},
		{	200	,	200	,	200	},
		{	200	,	200	,	200	},		
		{	200	,	200	,	200	},
		{	200	,	200	,	200	},
		{	200	,	200	,	200	},
		{	200	,	200	,	200	},
		{	200	,	200	,	200	},
		{	200	,	200	,	200	},
		{	200	,	200	,	200	},
		{	200	,	200	,	200	},
		{	200	,	200	,	200	},
	};
	
	/// <summary>
	/// The values 0 to 11 index the table rows, so reordering entries changes which thresholds
	/// apply.
	/// </summary>
	public enum KIND
	{
		FLOOR_COUNT 		= 0,
		EGG_COUNT,
		NOT_HIT_COUNT,
		COMBO_COUNT,
		PLAY_COUNT,
		COMBO_FLOOR_COUNT,
		KILL_MONSTER_COUNT,
		CHANGE_DIR_COUNT,
		GET_COIN_COUNT,
		MAX_COMBO_COUNT,
		BSET_SCORE,
		LASER_AVOID,
	}
	
	public enum GRADE
	{
		GOLD 		= 0,
		SILVER		,
		BRONZE		,
	}
	
	public System.DateTime missionEndTime;
	public int[] dailyTotalCount = new int[3];
	public int[] dailyCompleteCount = new int[3];
	
	/// <summary>
	/// These four arrays run in parallel with three entries each, so index i across them describes
	/// one mission.
	/// </summary>
	public int[] missionKind  = new int[3];
	public int[] missionCount = new int[3];
	public int[] missionCompletCount = new int[3];
	public bool[] isReward = new bool[3];
	
}
