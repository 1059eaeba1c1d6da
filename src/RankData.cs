using UnityEngine;

/// <summary>
/// One row of csCommonData.RankList, as the game server sends it: the player, the best score, the
/// photo (null until it arrives) and the hero in costume that csMainMenu.viewHeroCos shows.
/// </summary>
public class RankData
{
	public string userName;
	public int score;
	public Texture userPhotoTexture;
	public int heroNum;
	public int hatNum;
	public int bodyNum;
	public int mantoNum;
	public int legNum;
}
