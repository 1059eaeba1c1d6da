/// <summary>
/// Everything saved of one player, written whole by UserData.BinarySerialize. A new MyData is a
/// fresh player, with the same defaults csSaveUserData gives for keys never saved.
/// </summary>
[System.Serializable]
public class MyData
{
	public int goldCount = 0;
	public int coinCount = 0;
	// With nothing saved, the wing egg count starts at 5, not 0.
	public int wingEggCount = 5;
	public int heroNum = 0;
	public int selectedHero = 0;
	// -1 is no relay hero.
	public int selectedRelay = -1;
	public int[] hero_lv = new int[csCommonData.HERO_MAXNUM] { 1, 1, 1, 1 };
	public bool[] hero_open = new bool[csCommonData.HERO_MAXNUM] { true, false, false, false };
	public bool[] hero_gain = new bool[csCommonData.HERO_MAXNUM] { true, false, false, false };
	public bool[] hero_commingSoon = new bool[csCommonData.HERO_MAXNUM];
	public int bestScore = 0;
	/// <summary>
	/// Best floor reached, one entry per hero, indexed by heroNum.
	/// </summary>
	public int[] totalFloorCount = new int[csCommonData.HERO_MAXNUM];
	/// <summary>
	/// 0 music, 1 sound effects, 2 push; all on to start.
	/// </summary>
	public bool[] menuOption = new bool[3] { true, true, true };
	public MissionData missionData = new MissionData();
	/// <summary>
	/// One state for each of the 30 achievements that csCommonData.AchievementsData defines, at the
	/// same index.
	/// </summary>
	public AchievementsState[] achievementsData = new AchievementsState[30];
	/// <summary>
	/// Pets 0 to HERO_PETNUM; pet 0 is owned from the start.
	/// </summary>
	public PetData[] petData = new PetData[csCommonData.HERO_PETNUM + 1];
	public int selectedPet = 0;
	/// <summary>
	/// Two pages of 12 slots for each kind, as csSelectCostumePanel pages them.
	/// </summary>
	public CostumeData[] hatSlot = new CostumeData[24];
	public CostumeData[] bodySlot = new CostumeData[24];
	public CostumeData[] mantoSlot = new CostumeData[24];
	public CostumeData[] shoesSlot = new CostumeData[24];
	public int equipIndexHat = 0;
	public int equipIndexBody = 0;
	public int equipIndexManto = 0;
	public int equipIndexShoes = 0;
	public int hatNum = 0;
	public int bodyNum = 0;
	public int mantoNum = 0;
	public int legNum = 0;
	public string userName = string.Empty;
	public long eggRemainTime = 0;
	
	public MyData()
	{
		for(int i = 0;i < achievementsData.Length;++i)
		{
			achievementsData[i] = new AchievementsState();
		}
		
		for(int i = 0;i < petData.Length;++i)
		{
			petData[i] = new PetData();
		}
		petData[0].isGain = true;
		
		for(int i = 0;i < hatSlot.Length;++i)
		{
			hatSlot[i] = new CostumeData();
			bodySlot[i] = new CostumeData();
			mantoSlot[i] = new CostumeData();
			shoesSlot[i] = new CostumeData();
		}
	}
}
