/// <summary>
/// One gift of csCommonData.GiftData: who sent it, the item (0 wing egg, 1 gold, 2 coin) and how
/// many.
/// </summary>
public class GiftItemData
{
	public string sendUser;
	public int itemIndex;
	public int itemCount;
}
