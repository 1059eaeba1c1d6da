/*
 * A persistent singleton that, on Awake, loads one of two comma-separated map tables into a 525 by
 * 10 integer grid.
 */
using UnityEngine;

public class MapManager : Singleton<MapManager> 
{
	private string path = "txt/mapData";
	public int[,] data = new int[525, 10];
	
	void Awake()
	{
		Object.DontDestroyOnLoad( gameObject );
		LoadCSV();
	}

	public void LoadCSV()
	{
		// Range(1, 3) yields 1 or 2, which is formatted as 01 or 02.
		path = "txt/mapData_" + UnityEngine.Random.Range( 1, 3 ).ToString("D2");
		
		TextAsset textAsset = (TextAsset)Resources.Load(path);

		string text = textAsset.text.Trim ();

		string[] lines = text.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string[] words = lines[i].Split(',');
			for (int j = 0; j < words.Length; j++) 	
			{
				data[i, j] = System.Convert.ToInt32(words[j]);
			}
		}
	}
}
