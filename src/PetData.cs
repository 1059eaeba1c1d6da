/// <summary>
/// One pet. effKind and effValue hold three effect slots: slot 0 is the basic effect, slots 1 and
/// 2 the extras, and a kind of 0 is an empty slot. Unsaved effects are 3 zeros, as csSaveUserData
/// reads them.
/// </summary>
[System.Serializable]
public class PetData
{
	public bool isGain;
	public int[] effKind = new int[3];
	public int[] effValue = new int[3];
}
