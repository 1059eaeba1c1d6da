/// <summary>
/// The effect sounds, loaded by csSoundMgr from Resources/snd/eff/&lt;name&gt;. A sound id
/// (csCommonData.SOUND_ID, eSOUND_LIST, or the number a caller passes to playSound) is an index
/// into this list.
/// </summary>
public class Common
{
	public static string[] sndEffFileName =
	{
		"click",			// 0  equip, choose, buy, page turn, upgrade
		"smash_button",		// 1  SOUND_CLICKSMASHBUTTON: close and open buttons
		"open_popup",		// 2  SOUND_OPENPOPUP
		"touch_pet",		// 3  SOUND_TOUCHPET: egg touch, monster burst, info panel
		"select",			// 4  tab, hero, pet and costume icons
		"eff_05",			// 5
		"door",				// 6  SOUND_DOOR: loading and game-over doors close
		"eff_07",			// 7
		"eff_08",			// 8
		"eff_09",			// 9
		"eff_10",			// 10
		"eff_11",			// 11
		"eff_12",			// 12
		"eff_13",			// 13
		"eff_14",			// 14
		"eff_15",			// 15
		"laser",			// 16 beam fires
		"eff_17",			// 17
		"shield",			// 18 guard monster raises its shield
		"pet_skill",		// 19 game pet's skill effect
		"eff_20",			// 20
		"gift_open",		// 21 gift draw box opens
		"trophy_popup",		// 22 rank-up and trophy popups open
		"eff_23",			// 23
		"result",			// 24 SOUND_RESULT: result panel opens
		"new_record",		// 25 SOUND_RECORD
		"level_up",			// 26 hero level up
	};
}
