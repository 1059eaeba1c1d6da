using UnityEngine;

public class RankData
{
	public string userName;
	public int score;
	public Texture userPhotoTexture;
}
