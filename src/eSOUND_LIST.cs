/// <summary>
/// Effect sound ids, indexes into Common.sndEffFileName (the same list as csCommonData.SOUND_ID).
/// </summary>
public enum eSOUND_LIST
{
	// The loading screen's doors (csLoading) play the same sound.
	SOUND_DOOR = 6,
	SOUND_RESULT = 24,
	SOUND_RECORD = 25,
}
