[System.Serializable]
public class MyData
{
	public int goldCount;
	public int coinCount;
	public int wingEggCount;
	public int heroNum;
	public int selectedHero;
	public int selectedRelay = -1;
	public int[] hero_lv;
	public bool[] hero_open;
	public bool[] hero_gain;
	public bool[] hero_commingSoon;
	public int bestScore;
	public int[] totalFloorCount;
	public bool[] menuOption;
	public MissionData missionData;
	public AchievementsState[] achievementsData;
	public PetData[] petData;
	public int selectedPet;
	public CostumeData[] hatSlot;
	public CostumeData[] bodySlot;
	public CostumeData[] mantoSlot;
	public CostumeData[] shoesSlot;
	public int equipIndexHat;
	public int equipIndexBody;
	public int equipIndexManto;
	public int equipIndexShoes;
	public int hatNum;
	public int bodyNum;
	public int mantoNum;
	public int legNum;
	public string userName;
	public long eggRemainTime;
}
