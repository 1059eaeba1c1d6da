/*
 * Saves the player's data in Unity PlayerPrefs, with one key per value, behind a single lazily
 * created instance. Scalars go straight through GetInt/SetInt or GetFloat. Fixed-size lists such
 * as hero flags and levels, item counts, trophies, effects and menu options are packed into one
 * comma-separated string per key by the helpers in the Common region. Every array setter reads the
 * whole array through its getter, changes one entry and writes the whole string back, so a
 * getter's default becomes stored data on the first set. Pet and costume records are spread over
 * several keys, each built from a prefix, the index and a field suffix. None of the methods call
 * PlayerPrefs.Save.
 */
using System;
using UnityEngine;

public class csSaveUserData 
{
	
	/// <summary>
	/// Created on the first Instance call, after which all callers share the same object and key
	/// strings.
	/// </summary>
	private static csSaveUserData _instance = null;
		
	
	/// <summary>
	/// PlayerPrefs key names. Changing any of these strings strands data stored under the old key,
	/// because every getter falls back to its default when its key is missing.
	/// </summary>
	string _jewelCount = "MyData_JewelCount";
	string _coinCount = "MyData_CoinCount";	
	string _goldCount = "MyData_GoldCount";	
	string _wingEggCount = "MyData_wingEggCount";
	string _eggRemainTime = "MyData_eggRemainTime";
	string _heroNum = "MyData_heroNum";
	string _bodyNum = "MyData_bodyNum";
	string _mantoNum = "MyData_mantoNum";
	string _legNum = "MyData_legNum";
	string _selectedHero = "MyData_selectedHero";
	string _selectedRelay = "MyData_selectedRelay";
	string _hero_open = "MyData_hero_open";
	string _hero_gain = "MyData_hero_gain";
	string _hero_lv = "MyData_hero_lv";
	string _upgradeLv = "MyData_upgradeLv";
	string _itemCount = "MyData_itemCount";
	string _selectedPet = "MyData_selectedPet";
	string _petData = "MyData_PetData_petData";
	/// <summary>
	/// Suffixes joined after "MyData_PetData_petData_&lt;index&gt;_" to form the three keys of one
	/// pet record. For index 2, the gain flag lives at "MyData_PetData_petData_2_isGame".
	/// </summary>
	string _petDataIsGain = "isGame";
	string _petDataEffKind = "effKind";
	string _petDataEffValue = "effValue";
	string _totalFloorCount = "MyData_totalFloorCount";
	string _totalPlayCount = "MyData_totalPlayCount";
	string _bestScore = "MyData_bestScore";
	string _clearTrophy = "MyData_clearTrophy";
	string _play_isHit = "MyData_play_isHit";
	string _play_comboJumpCount = "MyData_play_comboJumpCount";
	string _userName = "MyData_userName";
	string _userUID = "MyData_userUID";
	string _userPhotoTexture = "MyData_userPhotoTexture";
	string _specialEff = "MyData_specialEff";
	string _specialEff_value = "MyData_special";
	string _equipIndexHat = "MyData_equipIndexHat";
	string _equipIndexBody = "MyData_equipIndexBody";
	string _equipIndexManto = "MyData_equipIndexManto";
	string _equipIndexShoes = "MyData_equipIndexShoes";
	string _slotHatCount = "MyData_slotHatCount";
	string _hatSlot = "MyData_CostumeData_hatSlot";
	string _slotBodyCount = "MyData_slotBodyCount";
	string _bodySlot = "MyData_CostumeData_bodySlot";
	string _slotMantolotCount = "MyData_slotMantolotCount";
	string _mantoSlot = "MyData_CostumeData_mantoSlot"; 	
	string _slotShoesCount = "MyData_slotShoesCount";
	string _shoesSlot = "MyData_CostumeData_shoesSlot";
	/// <summary>
	/// Field suffixes for costume slot records, appended after "&lt;slot key&gt;_&lt;index&gt;_" by
	/// GetCostumeData and SetCostumeData.
	/// </summary>
	string _basic = "Basic";
	string _addOn1 = "AddOn1";
	string _addOn2 = "AddOn2";
	string _lv = "lv";
	string _menuOption = "MyData_menuOption";
	string _gainEggTime = "MyData_gainEggTime";
	
	
	/// <summary>
	/// Protected, so other classes get the object through Instance rather than creating their own.
	/// </summary>
	protected csSaveUserData()
	{
		
	}
	
	/// <summary>
	/// Returns the shared instance and builds it on the first call. The object holds only key
	/// strings, so creating it touches no PlayerPrefs data.
	/// </summary>
	public static csSaveUserData Instance()
	{
		if(_instance == null)
		{
			_instance = new csSaveUserData();			
		}
		
		return _instance;
	}
	
	//-----------------------------------------------------------------------------
	//	#.1
	// - Category : common Method.
	//-----------------------------------------------------------------------------
	#region Common
	
	
	bool[] StringToBooleanArr(string tmpStr) 
	{
        // Splits on commas and maps each piece back from bool.ToString text. Only the exact text
        // "True" gives true, so "True,False,x" yields {true, false, false}.
        string[] arrStr = tmpStr.Split(',');
		bool[] arrBool = new bool[arrStr.Length];
		
		for(int i = 0;i < arrStr.Length;++i)
		{
			if(arrStr[i] == "True")
				arrBool[i] = true;
			else
				arrBool[i] = false;
		}
		
		return arrBool;
	}
			
	/// <summary>
	/// Joins values with commas and no trailing separator, using bool's "True"/"False" text. For
	/// example, {true,false,true} becomes "True,False,True", and an empty array becomes the empty
	/// string, which the getters treat as no saved data.
	/// </summary>
	string BooleanArrToString(bool[] boolArr)
	{
		string tmpString = string.Empty;
		
		for(int i = 0;i < boolArr.Length;++i)
		{
			tmpString = tmpString + boolArr[i];
			if(i < boolArr.Length - 1)
			{
				tmpString = tmpString + ",";				
			}
		}
		
		return tmpString;
	}
	
		
	/// <summary>
	/// Inverse of IntArrToString, so "3,0,12" gives {3,0,12}. Convert.ToInt32 throws
	/// FormatException on a non-numeric piece, so a stored value must hold only comma-separated
	/// integers.
	/// </summary>
	int[] StringToIntArr(string tmpStr) {
        string[] arrStr = tmpStr.Split(',');
        int[] arrInt = new int[arrStr.Length];
		
		for(int i = 0;i < arrStr.Length;++i)
		{
			arrInt[i] = Convert.ToInt32(arrStr[i]);
		}
		
		return arrInt;
	}
	
	/// <summary>
	/// Same layout as BooleanArrToString, so {1,5} becomes "1,5". A negative number keeps its minus
	/// sign, and StringToIntArr parses it back.
	/// </summary>
	string IntArrToString(int[] intArr)
	{
		string tmpString = string.Empty;
		
		for(int i = 0;i < intArr.Length;++i)
		{
			tmpString = tmpString + intArr[i];
			if(i < intArr.Length - 1)
			{
				tmpString = tmpString + ",";				
			}
		}
		
		return tmpString;
	}
	
	#endregion	
	//-----------------------------------------------------------------------------
	//	#.1
	// - Category : Set, Get JewelCount.
	//-----------------------------------------------------------------------------
	#region Set, Get JewelCount	

	public int GetJewelCount()
	{
		// A missing key returns 0. This class only reads this key.
		return PlayerPrefs.GetInt(_jewelCount, 0);
	}
	#endregion
	
	//-----------------------------------------------------------------------------
	//	#.3
	// - Category : Set, Get CoinCount.
	//-----------------------------------------------------------------------------
	#region Set, Get CoinCount

	public int GetCoinCount()
	{
		return PlayerPrefs.GetInt(_coinCount, 0);
	}
	
	public void SetCoinCount(int coin)
	{
		PlayerPrefs.SetInt(_coinCount, coin);	
	}	
	
	#endregion	
	//-----------------------------------------------------------------------------
	//	#.4
	// - Category : Set, Get GoldCount.
	//-----------------------------------------------------------------------------
	#region  Set, Get GoldCount
	
	public int GetGoldCount()
	{
		// Gold and coins are kept under separate keys, and both default to 0.
		return PlayerPrefs.GetInt(_goldCount, 0);
	}
	
	public void SetGoldCount(int gold)
	{
		PlayerPrefs.SetInt(_goldCount, gold);
	}
	#endregion
	//-----------------------------------------------------------------------------
	//	#.5
	// - Category : Set, Get wingEggCount.
	//-----------------------------------------------------------------------------
	#region Set, Get wingEggCount

	public int GetWingEggCount()
	{
		// A player with no stored value starts with 5 rather than 0. The setter below stores any
		// int, including negative ones.
		return PlayerPrefs.GetInt(_wingEggCount, 5);
	}
	
	public void SetWingEggCount(int eggCnt)
	{
		PlayerPrefs.SetInt(_wingEggCount, eggCnt);
	}
	#endregion	
	//-----------------------------------------------------------------------------
	//	#.6
	// - Category : Set, Get eggRemainTime.
	//-----------------------------------------------------------------------------
	#region Set, Get eggRemainTime

	public long GetEggRemainTime()
	{
		// The value is stored as a float and cast to long, which drops any fraction toward zero,
		// so 12.9 reads as 12.
		return (long)PlayerPrefs.GetFloat(_eggRemainTime, 0);
	}
	#endregion
		
	//-----------------------------------------------------------------------------
	//	#.7
	// - Category : Set, Get heroNum.
	//-----------------------------------------------------------------------------
	#region Set, Get heroNum
	
	public int GetHeroNum()
	{
		return PlayerPrefs.GetInt(_heroNum, 0);
	}
	#endregion
	
	//-----------------------------------------------------------------------------
	//	#.8
	// - Category : Set, Get bodyNum.
	//-----------------------------------------------------------------------------
	#region Set, Get bodyNum
	
	public int GetBodyNum()
	{
		return PlayerPrefs.GetInt(_bodyNum, 0);
	}
	#endregion
	
	//-----------------------------------------------------------------------------
	//	#.9
	// - Category : Set, Get mantoNum.
	//-----------------------------------------------------------------------------
	#region Set, Get mantoNum
	
	public int GetMantoNum()
	{
		return PlayerPrefs.GetInt(_mantoNum, 0);
	}	
	#endregion
	
	//-----------------------------------------------------------------------------	
	//	#.10
	// - Category : Set, Get legNum.
	//-----------------------------------------------------------------------------
	#region Set, Get legNum
	public int GetLegNum()
	{
		return PlayerPrefs.GetInt(_legNum, 0);
	}
	#endregion
	
	#region Set, Get selectedHero
	// 히어로 변경에 따른 추가
	public int GetSelectedHero()
	{
		return PlayerPrefs.GetInt(_selectedHero, 0);
	}
	#endregion
	
	#region Set, Get selectedRelay
	// selectedRelay GetMethod 하나로 변경
	public int GetSelectedRelay()
	{
		// The default is -1, unlike the other index getters, so a missing key can be told apart
		// from a stored index 0.
		return PlayerPrefs.GetInt(_selectedRelay, -1);
	}
	#endregion
	
	//-----------------------------------------------------------------------------	
	//	#.11
	// - Category : Set, Get hero_open.
	//-----------------------------------------------------------------------------
	#region Set, Get hero_open
	
	public bool[] GetHeroOpen()
	{
		// An empty or missing string means nothing is saved yet. The default then holds
		// csCommonData.HERO_MAXNUM entries, all false except hero 0, which starts open.
		string heroOpen = PlayerPrefs.GetString(_hero_open, string.Empty);
		bool[] boolArr;
		if(heroOpen.Equals(string.Empty))
		{
			boolArr = new bool[csCommonData.HERO_MAXNUM];
			boolArr[0] = true;
		}
		else
		{
			// A stored string keeps the length it had when it was saved. If HERO_MAXNUM changes
			// later, the returned array can differ from the new count.
			boolArr = StringToBooleanArr(heroOpen);
		}
				
		return boolArr;
	}
	
	/// <summary>
	/// Decodes the full array on every call. The index is not checked here, so it must lie within
	/// the returned array's length.
	/// </summary>
	public bool GetHeroOpen(int index)
	{
		bool[] boolArr = GetHeroOpen();
		
		return boolArr[index];
	}
	
	public void SetHeroOpen(int index, bool isOpen)
	{
		// An index at or above HERO_MAXNUM is logged as an error, and the method goes on without
		// returning early.
		if(index >= csCommonData.HERO_MAXNUM)
		{
			Debug.LogError("arr over!");
		}
		
		// This is a read-modify-write. On a fresh save, the first call stores the default array
		// (hero 0 open) with this one change applied.
		bool[] boolArr = GetHeroOpen();		
		boolArr[index] = isOpen;
				
		string arrString = BooleanArrToString(boolArr);
		
		PlayerPrefs.SetString(_hero_open, arrString);
	}
	#endregion
	
	#region Set, Get hero_gain
	public bool[] GetHeroGain()
	{
		// Same default as GetHeroOpen: HERO_MAXNUM entries with only hero 0 set, but kept under a
		// separate key.
		string heroGain = PlayerPrefs.GetString(_hero_gain, string.Empty);
		bool[] boolArr;
		if(heroGain.Equals(string.Empty))
		{
			boolArr = new bool[csCommonData.HERO_MAXNUM];
			boolArr[0] = true;
		}
		else
		{
			boolArr = StringToBooleanArr(heroGain);
		}		
				
		return boolArr;
	}
	
	public bool GetHeroGain(int index)
	{
		bool[] boolArr = GetHeroGain();
		
		return boolArr[index];
	}
	
	public void SetHeroGain(int index, bool isGain)
	{
		if(index >= csCommonData.HERO_MAXNUM)
		{
			Debug.LogError("arr over!");
		}
		
		// Rewrites the whole comma string, so the stored length stays whatever GetHeroGain
		// returned.
		bool[] boolArr = GetHeroGain();		
		boolArr[index] = isGain;
				
		string arrString = BooleanArrToString(boolArr);
		
		PlayerPrefs.SetString(_hero_gain, arrString);
	}
	#endregion
	//-----------------------------------------------------------------------------	
	//	#.12
	// - Category : Set, Get hero_lv.
	//-----------------------------------------------------------------------------
	#region Set, Get hero_lv
	
	// 기본값 초기화 변경(0 -> 1)
	public int[] GetHeroLv()
	{
		// Without saved data every hero starts at level 1, so for three heroes the default is
		// {1,1,1}.
		string heroLv = PlayerPrefs.GetString(_hero_lv, string.Empty);
		int[] intArr;
		if(heroLv.Equals(string.Empty))
		{
			intArr = new int[csCommonData.HERO_MAXNUM];
			for(int i = 0;i < intArr.Length;++i)
			{
				intArr[i] = 1;
			}
		}
		else
		{
			intArr = StringToIntArr(heroLv);
		}		
				
		return intArr;
	}
	
	public int GetHeroLv(int index)
	{
		int[] intLv = GetHeroLv();
		
		return intLv[index];
	}
	
	public void SetHeroLv(int index, int Lv)
	{
		if(index >= csCommonData.HERO_MAXNUM)
		{
			Debug.LogError("arr over!");
		}
		
		// For example, setting hero 1 to level 4 on a fresh three-hero save stores "1,4,1".
		int[] intArr = GetHeroLv();		
		intArr[index] = Lv;
				
		string arrString = IntArrToString(intArr);
		
		PlayerPrefs.SetString(_hero_lv, arrString);
	}
	#endregion
	//-----------------------------------------------------------------------------	
	//	#.13
	// - Category : Set, Get upgradeLv.
	//-----------------------------------------------------------------------------
	#region Set, Get upgradeLv
	
	public int[] GetUpgradeLv()
	{
		// Four upgrade levels, all 0 until something is saved. This 4 matches the bound checked in
		// SetUpgradeLv.
		string upgradeLv = PlayerPrefs.GetString(_upgradeLv, string.Empty);
		int[] intArr;
		if(upgradeLv.Equals(string.Empty))
		{
			intArr = new int[4];
		}
		else
		{
			intArr = StringToIntArr(upgradeLv);
		}		
				
		return intArr;
	}
	
	public int GetUpgradeLv(int index)
	{
		int[] intLv = GetUpgradeLv();
		
		return intLv[index];
	}
	
	public void SetUpgradeLv(int index, int Lv)
	{
		if(index >= 4)
		{
			Debug.LogError("arr over!");
		}
		
		int[] intArr = GetUpgradeLv();		
		intArr[index] = Lv;
				
		string arrString = IntArrToString(intArr);
		
		PlayerPrefs.SetString(_upgradeLv, arrString);
	}
	#endregion
	//-----------------------------------------------------------------------------	
	//	#.14
	// - Category : Set, Get itemCunt.
	//-----------------------------------------------------------------------------
	#region Set, Get itemCunt
	
	public int[] GetItemCount()
	{
		// Four item counts defaulting to 0, with the same packing and bound as the upgrade levels.
		string itemCount = PlayerPrefs.GetString(_itemCount, string.Empty);
		int[] intArr;
		if(itemCount.Equals(string.Empty))
		{
			intArr = new int[4];
		}
		else
		{
			intArr = StringToIntArr(itemCount);
		}		
				
		return intArr;
	}
	
	
	public int GetItemCount(int index)
	{
		int[] intCnt = GetItemCount();
		
		return intCnt[index];
	}
	
	public void SetItemCount(int index, int count)
	{
		if(index >= 4)
		{
			Debug.LogError("arr over!");
		}
		
		int[] intArr = GetItemCount();		
		// For example, SetItemCount(2, 7) on a fresh save stores "0,0,7,0".
		intArr[index] = count;
				
		string arrString = IntArrToString(intArr);
		
		PlayerPrefs.SetString(_itemCount, arrString);
	}
	#endregion
	//-----------------------------------------------------------------------------	
	//	#.15
	// - Category : Set, Get SelectedPet.
	//-----------------------------------------------------------------------------
	#region Set, Get SelectedPet
	
	public int GetSelectedPet()
	{
		// A missing key selects pet 0.
		return PlayerPrefs.GetInt(_selectedPet, 0);
	}
	
	public void SetSelectedPet(int index)
	{
		PlayerPrefs.SetInt(_selectedPet, index);
	}
	#endregion
	//-----------------------------------------------------------------------------	
	//	#.16
	// - Category : Set, Get PetData.
	//-----------------------------------------------------------------------------
	#region Set, Get PetData
	
	public PetData GetPetData(int index)
	{
		PetData pData = null;
		
		pData = new PetData();		
		// Each pet record uses three keys of the form "MyData_PetData_petData_<index>_<suffix>"
		// rather than one combined string.
		string baseDataStr = _petData + "_" + index + "_";
			
		string isGainStr = baseDataStr + _petDataIsGain;
		string effKindStr = baseDataStr + _petDataEffKind;
		string effValueStr = baseDataStr + _petDataEffValue;
				
		
		// GetInt with no default returns 0 for a missing key, so an unsaved pet counts as not
		// gained.
		int igIsGain = PlayerPrefs.GetInt(isGainStr);
		
		// Pet 0 is reported as gained whatever value is stored.
		if(index == 0)
			igIsGain = 1;
		
		string getEffKindString = PlayerPrefs.GetString(effKindStr, string.Empty);
		int[] effKindArr;
		if(getEffKindString.Equals(string.Empty))
		{
			// The effect kind and value lists each default to three zeros when nothing is stored.
			effKindArr = new int[3];
		}
		else
		{
			effKindArr = StringToIntArr(getEffKindString);
		}
			
		string getEffValueString = PlayerPrefs.GetString(effValueStr, string.Empty);
		int[] effValueArr;
		if(getEffValueString.Equals(string.Empty))
		{
			effValueArr = new int[3];
		}
		else
		{
			effValueArr = StringToIntArr(getEffValueString);
		}	
		
		// Only a stored 1 means gained, and any other int reads as false.
		pData.isGain = igIsGain == 1? true : false;
		pData.effKind = effKindArr;
		pData.effValue = effValueArr;
			
		return pData;										
	}
	
	public void SetPetData(int index, PetData pData)
	{
		
				
		string baseDataStr = _petData + "_" + index + "_";
			
		string isGainStr = baseDataStr + _petDataIsGain;
		string effKindStr = baseDataStr + _petDataEffKind;
		string effValueStr = baseDataStr + _petDataEffValue;	
					
		
		// The flag is stored as 1 or 0 to match the check in GetPetData.
		PlayerPrefs.SetInt(isGainStr, pData.isGain? 1 : 0);
		
		
		// The arrays are written at whatever length pData holds, and GetPetData later returns that
		// same length.
		string setEffKindString = IntArrToString(pData.effKind);
		PlayerPrefs.SetString(effKindStr, setEffKindString);
			
		string setEffValueString = IntArrToString(pData.effValue);
		PlayerPrefs.SetString(effValueStr, setEffValueString);			
	}	
	
	#endregion
	
	//-----------------------------------------------------------------------------	
	//	#.17
	// - Category : Set, Get totalFloor.
	//-----------------------------------------------------------------------------
	#region Set, Get totalFloor
	
	public int GetTotalFloorCount()
	{
		// Logs every read to the Unity console before returning the count, which defaults to 0.
		Debug.Log("GetTotalFloorCount");
		return PlayerPrefs.GetInt(_totalFloorCount, 0);
	}	
	#endregion
	//-----------------------------------------------------------------------------	
	//	#.18
	// - Category : Set, Get totalPlayCount.
	//-----------------------------------------------------------------------------
	#region Set, Get totalPlayCount
	
	public int GetTotalPlayCount()
	{				
		Debug.Log("GetTotalPlayCount");
		return PlayerPrefs.GetInt(_totalPlayCount, 0);
	}	
	#endregion
	//-----------------------------------------------------------------------------	
	//	#.18
	// - Category : Set, Get bestScore.
	//-----------------------------------------------------------------------------
	#region Set, Get bestScore
	
	public int GetBestScore()
	{				
		// Plain read. The setter below overwrites without comparing against the stored score.
		return PlayerPrefs.GetInt(_bestScore, 0);
	}
	
	public void SetBestScore(int score)
	{
		PlayerPrefs.SetInt(_bestScore, score);
	}
	
	#endregion
	//-----------------------------------------------------------------------------	
	//	#.19
	// - Category : Set, Get ClearTrophy.
	//-----------------------------------------------------------------------------
	#region Set, Get ClearTrophy
	
	public bool[] GetClearTrophy()
	{
		string clearTrophy = PlayerPrefs.GetString(_clearTrophy, string.Empty);
		bool[] boolArr;
		if(clearTrophy.Equals(string.Empty))
		{
			// One hundred trophy flags, all false by default. The same 100 is the bound
			// SetClearTrophy logs against.
			boolArr = new bool[100];
		}
		else
		{
			boolArr = StringToBooleanArr(clearTrophy);
		}		
				
		return boolArr;
	}
	
	public bool GetClearTrophy(int index)
	{		
		bool[] boolArr = GetClearTrophy();
		
		return boolArr[index];
	}
	
	public void SetClearTrophy(int index, bool clear)
	{
		if(index >= 100)
		{
			Debug.LogError("arr over!");
		}
		
		bool[] boolArr = GetClearTrophy();		
		boolArr[index] = clear;
				
		string arrString = BooleanArrToString(boolArr);
		
		// Each call writes the full string. When all 100 entries are false it is 599 characters:
		// 100 "False" plus 99 commas.
		PlayerPrefs.SetString(_clearTrophy, arrString);
	}
	#endregion
	//-----------------------------------------------------------------------------	
	//	#.20
	// - Category : Set, Get Play_ComboJumpCount.
	//-----------------------------------------------------------------------------
	#region Set, Get Play_ComboJumpCount 
	
	public bool GetPlayIsHit()
	{
		Debug.Log("GetPlayIsHit");
		// Only a stored 1 counts as hit. This class has no setter for this key.
		int intIsHit = PlayerPrefs.GetInt(_play_isHit, 0);				
		return intIsHit == 1? true : false;
	}

	public int[] GetPlayComboJumpCount()
	{
		string jumpCount = PlayerPrefs.GetString(_play_comboJumpCount, string.Empty);
		int[] intArr;
		if(jumpCount.Equals(string.Empty))
		{
			// Three combo jump counters, each defaulting to 0.
			intArr = new int[3];
		}
		else
		{
			intArr = StringToIntArr(jumpCount);
		}		
				
		return intArr;
	}
	
	public int GetPlayComboJumpCount(int index)
	{
		int[] intCnt = GetPlayComboJumpCount();
		
		return intCnt[index];
	}
	
	public void SetPlayComboJumpCount(int index, int count)
	{
		if(index >= 3)
		{
			Debug.LogError("arr over!");
		}
		
		int[] intArr = GetPlayComboJumpCount();		
		// For example, SetPlayComboJumpCount(0, 5) on a fresh save stores "5,0,0".
		intArr[index] = count;
				
		string arrString = IntArrToString(intArr);
		
		PlayerPrefs.SetString(_play_comboJumpCount, arrString);
	}
	
	#endregion
	
	//-----------------------------------------------------------------------------	
	//	#.21
	// - Category : Set, Get userName.
	//-----------------------------------------------------------------------------
	#region Set, Get userName
	public string GetUserName()
	{	
		Debug.Log("GetUserName");
		// A missing name returns the empty string.
		return PlayerPrefs.GetString(_userName, string.Empty);
	}
	#endregion
	//-----------------------------------------------------------------------------	
	//	#.22
	// - Category : Set, Get userUID.
	//-----------------------------------------------------------------------------
	#region Set, Get userUID
	public long GetUserUID()
	{
		Debug.Log("GetUserUID");
		// Like the egg timer, the value is read as a float and truncated to long.
		return (long)PlayerPrefs.GetFloat(_userUID, 0);		
	}
	#endregion
	//-----------------------------------------------------------------------------	
	//	#.24
	// - Category : Set, Get Special.
	//-----------------------------------------------------------------------------
	#region Set, Get Special 
	
	public int[] GetSpecialEff()
	{
		string specialEff = PlayerPrefs.GetString(_specialEff, string.Empty);
		int[] intArr;
		if(specialEff.Equals(string.Empty))
		{
			// Twenty-four effect slots. Kind and value live in two separate arrays, and one index
			// refers to the same slot in both.
			intArr = new int[24];
		}
		else
		{
			intArr = StringToIntArr(specialEff);
		}		
				
		return intArr;
	}
	
	public int GetSpecialEff(int index)
	{
		int[] intArr = GetSpecialEff();
				
		return intArr[index];
	}
	
	public void SetSpecialEff(int index, int eff)
	{
		if(index >= 24)
		{
			Debug.LogError("arr over!");
		}
		
		int[] intArr = GetSpecialEff();		
		// Writing one slot on a fresh save stores all 24 entries, with the untouched ones as 0.
		intArr[index] = eff;
				
		string arrString = IntArrToString(intArr);
		
		PlayerPrefs.SetString(_specialEff, arrString);
	}

	public int[] GetSpecialEffValue()
	{
		// This key is "MyData_special", which is separate from "MyData_specialEff", so the two
		// lists never share a PlayerPrefs entry.
		string specialEffValue = PlayerPrefs.GetString(_specialEff_value, string.Empty);
		int[] intArr;
		if(specialEffValue.Equals(string.Empty))
		{
			intArr = new int[24];
		}
		else
		{
			intArr = StringToIntArr(specialEffValue);
		}		
				
		return intArr;
	}
	
	public int GetSpecialEffValue(int index)
	{
		int[] intArr = GetSpecialEffValue();
				
		return intArr[index];
	}
	
	public void SetSpecialEffValue(int index, int eff)
	{
		if(index >= 24)
		{
			Debug.LogError("arr over!");
		}
		
		int[] intArr = GetSpecialEffValue();		
		// Changing a value here leaves the matching kind array under the other key untouched.
		intArr[index] = eff;
				
		string arrString = IntArrToString(intArr);
		
		PlayerPrefs.SetString(_specialEff_value, arrString);
	}
	#endregion
	//-----------------------------------------------------------------------------	
	//	#.24
	// - Category : Set, Get Equip Index.
	//-----------------------------------------------------------------------------
	#region Set, Get Equip Index
	// hat
	public int GetEquipIndexHat()
	{
		Debug.Log("GetEquipIndexHat");
		// Each of the four equip indexes defaults to 0 and logs its read.
		return PlayerPrefs.GetInt(_equipIndexHat, 0);
	}
	//body
	public int GetEquipIndexBody()
	{
		Debug.Log("GetEquipIndexBody");
		return PlayerPrefs.GetInt(_equipIndexBody, 0);
	}
	//manto
	public int GetEquipIndexManto()
	{
		Debug.Log("GetEquipIndexManto");
		return PlayerPrefs.GetInt(_equipIndexManto, 0);
	}
	//shoes
	public int GetEquipIndexShoes()
	{
		Debug.Log("GetEquipIndexShoes");
		return PlayerPrefs.GetInt(_equipIndexShoes, 0);
	}
	#endregion
	
	#region Set, Get Slot
	
	private CostumeData GetCostumeData(int index, string slotString)
	{
		CostumeData cData = null;
		
		cData = new CostumeData();		
		// Keys look like "MyData_CostumeData_hatSlot_1_Basic". The slot prefix passed in decides
		// which costume part the record belongs to.
		string baseDataStr = slotString + "_" + index + "_";
			
		string basicStr = baseDataStr + _basic;
		string addOn1Str = baseDataStr + _addOn1;
		string addOn2Str = baseDataStr + _addOn2;
		string lvStr = baseDataStr + _lv;		
		
		string getbasicString = PlayerPrefs.GetString(basicStr, string.Empty);
		int[] basicArr;
		if(getbasicString.Equals(string.Empty))
		{
			// Each of the three stat lists defaults to three zeros when its key is empty.
			basicArr = new int[3];
		}
		else
		{
			basicArr = StringToIntArr(getbasicString);
		}
		
		string getAddOn1String = PlayerPrefs.GetString(addOn1Str, string.Empty);
		int[] addOn1Arr;
		if(getAddOn1String.Equals(string.Empty))
		{
			addOn1Arr = new int[3];
		}
		else
		{
			addOn1Arr = StringToIntArr(getAddOn1String);
		}
		
		string getAddOn2String = PlayerPrefs.GetString(addOn2Str, string.Empty);
		int[] addOn2Arr;
		if(getAddOn2String.Equals(string.Empty))
		{
			addOn2Arr = new int[3];
		}
		else
		{
			addOn2Arr = StringToIntArr(getAddOn2String);
		}
		
		// The level has no explicit default, and GetInt returns 0 for a missing key.
		int getLv = PlayerPrefs.GetInt(lvStr);
		cData.basic = basicArr;
		cData.addOn1 = addOn1Arr;
		cData.addOn2 = addOn2Arr;
		cData.lv = getLv;
			
		return cData;										
	}
	
	private void SetCostumeData(int index, string slotString, CostumeData cData)
	{
		
				
		// These keys must be built exactly as GetCostumeData builds them, or a saved record will
		// not be found when read.
		string baseDataStr = slotString + "_" + index + "_";
			
		string basicStr = baseDataStr + _basic;
		string addOn1Str = baseDataStr + _addOn1;
		string addOn2Str = baseDataStr + _addOn2;
		string lvStr = baseDataStr + _lv;				
		
		// Arrays are saved at their current length. An empty array is saved as the empty string
		// and reads back as three zeros.
		string setbasicString = IntArrToString(cData.basic);
		PlayerPrefs.SetString(basicStr, setbasicString);
		
			
		string setAddOn1String = IntArrToString(cData.addOn1);
		PlayerPrefs.SetString(addOn1Str, setAddOn1String);
				
		string setAddOn2String = IntArrToString(cData.addOn2);
		PlayerPrefs.SetString(addOn2Str, setAddOn2String);
				
		PlayerPrefs.SetInt(lvStr, cData.lv);
				
	}
	
	// hatSlot
	public int GetSlotHatCount()
	{
		Debug.Log("GetSlotHatCount");
		// The count key is separate from the per-index records. GetHatSlot accepts any index and
		// returns zeros for an unsaved one without checking it against this count.
		return PlayerPrefs.GetInt(_slotHatCount, 0);
	}	
	
	public CostumeData GetHatSlot(int index)
	{
		return GetCostumeData(index, _hatSlot);
	}
	
	public void SetHatSlot(int index, CostumeData cData)
	{		
		SetCostumeData(index, _hatSlot, cData);
	}		
	
	//bodySlot
	public int GetSlotBodyCount()
	{
		Debug.Log("GetSlotBodyCount");
		return PlayerPrefs.GetInt(_slotBodyCount, 0);
	}	
	
	public CostumeData GetBodySlot(int index)
	{
		return GetCostumeData(index, _bodySlot);
	}
	
	public void SetBodySlot(int index, CostumeData cData)
	{		
		SetCostumeData(index, _bodySlot, cData);
	}	
	
	//mantoSlot
	public int GetSlotMantoCount()
	{
		Debug.Log("GetSlotMantoCount");
		// Reads the key held in _slotMantolotCount, while the manto records themselves sit under
		// _mantoSlot.
		return PlayerPrefs.GetInt(_slotMantolotCount, 0);
	}	
	
	public CostumeData GetMantoSlot(int index)
	{
		return GetCostumeData(index, _mantoSlot);
	}
	
	public void SetMantoSlot(int index, CostumeData cData)
	{		
		SetCostumeData(index, _mantoSlot, cData);	
	}
	
	//shoesSlot
	public int GetSlotShoesCount()
	{
		Debug.Log("GetSlotShoesCount");
		return PlayerPrefs.GetInt(_slotShoesCount, 0);
	}	
	
	public CostumeData GetShoesSlot(int index)
	{
		return GetCostumeData(index, _shoesSlot);
	}
	
	public void SetShoesSlot(int index, CostumeData cData)
	{		
		SetCostumeData(index, _shoesSlot, cData);		
	}
	#endregion
	//-----------------------------------------------------------------------------	
	//	#.24
	// - Category : Set, Get Menu_Option.
	//-----------------------------------------------------------------------------
	#region Set, Get Menu_Option 

	public bool[] GetMenuOption()
	{
		string menuOption = PlayerPrefs.GetString(_menuOption, string.Empty);
		bool[] boolArr;
		if(menuOption.Equals(string.Empty))
		{
			// Three options, all on by default, unlike the other boolean lists here, which default
			// to false.
			boolArr = new bool[3];
			for(int i = 0;i < boolArr.Length;++i)
			{
				boolArr[i] = true;
			}
		}
		else
		{
			boolArr = StringToBooleanArr(menuOption);
		}		
				
		return boolArr;
	}
			
	public void SetMenuOption(int index, bool onoff)
	{
		// There is no single-index getter for options, so readers take the whole array from
		// GetMenuOption.
		if(index >= 3)
		{
			Debug.LogError("arr over!");
		}
		
		bool[] boolArr = GetMenuOption();		
		boolArr[index] = onoff;
				
		string arrString = BooleanArrToString(boolArr);
		
		PlayerPrefs.SetString(_menuOption, arrString);	
	}
	#endregion
	//-----------------------------------------------------------------------------	
	//	#.25
	// - Category : Set, Get GainEggTime.
	//-----------------------------------------------------------------------------
	#region Set, Get GainEggTime
	// 마지막 날짜를 보관한다.
	public System.DateTime GetGainEggTime()
	{
		string DateTimeString;
		
		// The fallback is built on every call, even when a time is stored. It is the current local
		// time plus the remaining egg seconds from csCommonData's data, so 600 seconds left gives
		// ten minutes from now.
		DateTimeString = System.DateTime.Now.AddSeconds(Singleton<csCommonData>.Instance.myData.eggRemainTime).ToString(System.Globalization.CultureInfo.InvariantCulture);
		// Written with ToString and read with Convert.ToDateTime in the invariant culture, so a
		// change of the device's date format reads the same time. ToString drops fractions of a second.
		return System.Convert.ToDateTime(PlayerPrefs.GetString(_gainEggTime, DateTimeString), System.Globalization.CultureInfo.InvariantCulture);	
	}
	
	/// <summary>
	/// The stored text goes through the same invariant-culture round trip as GetGainEggTime.
	/// </summary>
	public void SetGainEggTime(System.DateTime time)
	{		
		// The invariant text has no time zone marker, so GetGainEggTime returns the same clock
		// time the caller passed in.
		PlayerPrefs.SetString(_gainEggTime, time.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}
	#endregion
	
}
