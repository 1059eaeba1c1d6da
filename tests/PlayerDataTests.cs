/*
 * Tests player save data in two forms: MyData saved whole through UserData's BinarySerialize and
 * read back by csCommonData after Engine.Reset, and csSaveUserData's per-field PlayerPrefs keys,
 * which store arrays as comma lists. ChangedPlayer and AssertChangedPlayer work as a pair: one
 * moves a spread of fields away from their defaults, nested arrays included, and the other checks
 * each of them plus the neighbours that must stay untouched. The other tests check what an empty
 * store reads as, that setters rewrite whole lists, that costume and pet slots get separate keys,
 * and that the egg time survives a change of culture.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Player data: csSaveUserData's PlayerPrefs keys, and MyData saved whole by UserData.</summary>
public class PlayerDataTests : HostTest
{
	// A day's missions that have not run out, so the next start keeps them.
	static readonly DateTime missionEnd = DateTime.Today.AddDays(7);

	/// <summary>
	/// Changes one field in each part of the save: scalars, single array elements, the mission end
	/// time, and entries deep inside the achievement, pet and shoe slot arrays. A round trip that
	/// drops any nested level then fails the matching check.
	/// </summary>
	static MyData ChangedPlayer()
	{
		MyData data = new MyData();
		data.goldCount = 1234;
		data.selectedRelay = 2;
		data.hero_gain[3] = true;
		data.menuOption[0] = false;
		data.missionData.missionEndTime = missionEnd;
		data.missionData.missionCompletCount[1] = 42;
		data.achievementsData[29].isComplete = true;
		data.petData[23].isGain = true;
		data.petData[23].effKind[2] = 4;
		// A negative value checks that signs survive the round trip.
		data.shoesSlot[23].basic[0] = -1;
		data.shoesSlot[23].addOn2[2] = 7;
		data.shoesSlot[23].lv = 9;
		data.userName = "player";
		data.eggRemainTime = 3600;
		return data;
	}

	/// <summary>
	/// Expected arrays are the defaults with only the changed element different: hero_gain reads
	/// {true,false,false,true} because element 0 is true by default and index 3 was set, and
	/// menuOption reads {false,true,true} because only index 0 was cleared.
	/// </summary>
	static void AssertChangedPlayer(MyData read)
	{
		Assert.Equal(1234, read.goldCount);
		Assert.Equal(2, read.selectedRelay);
		Assert.Equal(new[] { true, false, false, true }, read.hero_gain);
		Assert.Equal(new[] { false, true, true }, read.menuOption);
		Assert.Equal(missionEnd, read.missionData.missionEndTime);
		Assert.Equal(new[] { 0, 42, 0 }, read.missionData.missionCompletCount);
		Assert.True(read.achievementsData[29].isComplete);
		// The neighbouring achievement must stay false, so a write to the wrong index fails.
		Assert.False(read.achievementsData[28].isComplete);
		Assert.True(read.petData[23].isGain);
		Assert.Equal(new[] { 0, 0, 4 }, read.petData[23].effKind);
		Assert.Equal(new[] { -1, 0, 0 }, read.shoesSlot[23].basic);
		Assert.Equal(new[] { 0, 0, 7 }, read.shoesSlot[23].addOn2);
		Assert.Equal(9, read.shoesSlot[23].lv);
		Assert.Equal("player", read.userName);
		Assert.Equal(3600, read.eggRemainTime);
	}

	// Needs csCommonData's Awake (UserData, then myData read from the save or a new MyData).
	[Fact]
	public void CommonDataReadsTheSaveAtTheNextStart()
	{
		// Each save replaces the last whole, a longer one included.
		MyData longer = new MyData();
		// The 500-character name makes this the longer of the two saves. Any of its bytes left
		// past the end of the second save would break the read checked below.
		longer.userName = new string('x', 500);
		Singleton<csCommonData>.Instance.UserData.BinarySerialize<MyData>(longer);
		Singleton<csCommonData>.Instance.UserData.BinarySerialize<MyData>(ChangedPlayer());
		// After the restart, csCommonData reads myData from the saved file rather than keeping the
		// object in memory.
		Engine.Reset();

		AssertChangedPlayer(Singleton<csCommonData>.Instance.myData);
	}

	[Fact]
	public void UnsavedKeysReadAsTheirDefaults()
	{
		csSaveUserData save = csSaveUserData.Instance();

		Assert.Equal(0, save.GetGoldCount());
		// Defaults differ per key: wing eggs start at 5, the selected relay at -1 and hero levels
		// at 1, while hero 0 and pet 0 start open or gained.
		Assert.Equal(5, save.GetWingEggCount());
		Assert.Equal(-1, save.GetSelectedRelay());
		Assert.Equal(new[] { true, false, false, false }, save.GetHeroOpen());
		Assert.Equal(new[] { true, false, false, false }, save.GetHeroGain());
		Assert.Equal(new[] { 1, 1, 1, 1 }, save.GetHeroLv());
		Assert.Equal(new[] { true, true, true }, save.GetMenuOption());
		Assert.True(save.GetPetData(0).isGain);
		Assert.False(save.GetPetData(1).isGain);
		// An unsaved slot array reads as three zeros, not null.
		Assert.Equal(new int[3], save.GetPetData(1).effKind);
		Assert.Equal(new int[3], save.GetHatSlot(5).addOn2);
		Assert.Equal(0, save.GetHatSlot(5).lv);
	}

	[Fact]
	public void ArraySettersRewriteTheWholeCommaList()
	{
		csSaveUserData save = csSaveUserData.Instance();

		// Each setter changes one element but rewrites the whole key, so the stored list also
		// carries the other elements' defaults. Setting level 5 at index 2 stores "1,1,5,1".
		save.SetHeroLv(2, 5);
		save.SetHeroGain(1, true);
		save.SetMenuOption(2, false);

		Assert.Equal("1,1,5,1", PlayerPrefs.GetString("MyData_hero_lv"));
		Assert.Equal(new[] { 1, 1, 5, 1 }, save.GetHeroLv());
		// Bools are written as True and False, and hero 0's default True is stored along with
		// index 1.
		Assert.Equal("True,True,False,False", PlayerPrefs.GetString("MyData_hero_gain"));
		Assert.True(save.GetHeroGain(1));
		Assert.Equal(new[] { true, true, false }, save.GetMenuOption());

		// The shared instance keeps only key names: a cleared store reads as defaults again.
		Engine.Reset();
		Assert.Equal(new[] { 1, 1, 1, 1 }, csSaveUserData.Instance().GetHeroLv());
	}

	[Fact]
	public void CostumeAndPetKeysKeepEachSlotApart()
	{
		csSaveUserData save = csSaveUserData.Instance();
		// The three arrays hold different values, so a read that mixed up basic, addOn1 and addOn2
		// fails.
		CostumeData hat = new CostumeData();
		hat.basic = new[] { 5, 1, 20 };
		hat.addOn1 = new[] { -1, 0, 0 };
		hat.addOn2 = new[] { 2, 2, 9 };
		hat.lv = 3;
		PetData pet = new PetData();
		pet.isGain = true;
		pet.effKind = new[] { 1, 2, 0 };
		pet.effValue = new[] { 10, 20, 0 };

		// Hat slot 3 and pet 4 are written so that the reads of body slot 3 and hat slot 4 below
		// show the key holds the kind, the slot name and the index.
		save.SetHatSlot(3, hat);
		save.SetPetData(4, pet);
		// The same PetData object is reused for pet 0 after isGain is cleared. Pet 4 was already
		// written, so its stored isGain stays true.
		pet.isGain = false;
		save.SetPetData(0, pet);

		Assert.Equal("5,1,20", PlayerPrefs.GetString("MyData_CostumeData_hatSlot_3_Basic"));
		CostumeData readHat = save.GetHatSlot(3);
		Assert.Equal(new[] { 5, 1, 20 }, readHat.basic);
		Assert.Equal(new[] { -1, 0, 0 }, readHat.addOn1);
		Assert.Equal(new[] { 2, 2, 9 }, readHat.addOn2);
		Assert.Equal(3, readHat.lv);
		Assert.Equal(new int[3], save.GetBodySlot(3).basic);
		Assert.Equal(new int[3], save.GetHatSlot(4).basic);

		Assert.Equal("1,2,0", PlayerPrefs.GetString("MyData_PetData_petData_4_effKind"));
		PetData readPet = save.GetPetData(4);
		Assert.True(readPet.isGain);
		Assert.Equal(new[] { 10, 20, 0 }, readPet.effValue);
		// Pet 0 reads as gained whatever is stored for it.
		Assert.True(save.GetPetData(0).isGain);
		Assert.False(save.GetPetData(3).isGain);
	}

	[Fact]
	public void EggTimeSavedUnderOneDateFormatReadsTheSameUnderAnother()
	{
		// Hour, minute and second are all non-zero, and en-US and de-DE write dates in different
		// orders, so a culture-bound format fails this round trip.
		var time = new DateTime(2026, 3, 4, 15, 6, 7);
		InCulture("en-US", () => csSaveUserData.Instance().SetGainEggTime(time));
		InCulture("de-DE", () => Assert.Equal(time, csSaveUserData.Instance().GetGainEggTime()));
	}
}
