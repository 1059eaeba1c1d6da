public class GiftItemData
{
	public string sendUser;
	public int itemIndex;
	public int itemCount;
}
