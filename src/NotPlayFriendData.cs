/// <summary>
/// One friend of csCommonData.NotPlayFriends who does not play yet; isInvite once invited.
/// </summary>
public class NotPlayFriendData
{
	public string userID;
	public bool isInvite;
}
