/// <summary>
/// One costume slot. basic, addOn1 and addOn2 each hold [id, effect kind, value]; an id below 0
/// means the slot is empty (basic) or the add-on is absent. Unsaved parts are 3 zeros and the level
/// 0, as csSaveUserData reads them.
/// </summary>
[System.Serializable]
public class CostumeData
{
	public int[] basic = new int[3];
	public int[] addOn1 = new int[3];
	public int[] addOn2 = new int[3];
	public int lv;
}
