public class NotPlayFriendData
{
	public string userID;
	public bool isInvite;
}
