/// <summary>
/// A serializable value describing one map pattern. It holds a top setting with its count and wheel
/// speed, two bottom entries with rates, obstacle movement and cooldown, and two enemy entries with
/// movement, plus a one-line debug ToString.
/// </summary>
[System.Serializable]
public struct MapPatternData
{
	public int index;
	
	public int top;
	public int top_count;
	public int wheel_speed;
	
	public int[] bottom;
	public int[] bottom_rate;
	
	public int obstacle_move;
	public int obstacle_cool;
	
	public int[] enemy;
	public int[] enemy_move;
	
	/// <summary>
	/// Allocates the four two-element arrays. ToString reads them, so a default-constructed value,
	/// whose arrays are null, cannot be printed.
	/// </summary>
	public MapPatternData( int index )
	{
		this.index = index;
		this.top = 0;
		this.top_count = 0;
		this.wheel_speed = 0;
		
		bottom = new int[2];
		bottom_rate = new int[ 2 ];
		enemy = new int[2];
		enemy_move = new int[2];
		
		obstacle_move = 0;
		obstacle_cool = 0;
	}
	
	public override string ToString()
	{
		string ret = string.Empty;
		ret += " top : " + this.top;
		ret += " top_count : " + this.top_count;
		ret += " wheel_speed : " + this.wheel_speed;
		
		for( int i=0; i<this.bottom.Length; ++i )
		{
			ret += " bottom" + i + " : " + this.bottom[i];
			ret += " bottom_rate" + i + " : " + this.bottom_rate[i];
		}
		
		ret += " obstacle_move : " + this.obstacle_move;
		ret += " obstacle_cool : " + this.obstacle_cool;
		
		for( int i=0; i<2; ++i )
		{
			ret += " enemy" + i + " : " + this.enemy[i];
			ret += " enemy_move" + i + " : " + this.enemy_move[i];
		}
		
		return ret;
	}
}
