/*
 * Spawns a fixed formation of six pickups, either sausages or coins, from per-object pools and
 * returns them when the object is disabled. Awake builds a pool of ten of each prefab under this
 * transform. InitItemPattern picks one pool by type and lays the items out in two columns at x =
 * -20 and 20 and three rows at y = 200, 260 and 320. OnDisable hands back whatever the two arrays
 * hold.
 */
using UnityEngine;

public class ItemPattern : MonoBehaviour
{
	/// <summary>
	/// Each pattern draws six items from one pool, which is within these ten.
	/// </summary>
	private const int MAX_SAUSAGE_POOL = 10;
	private const int MAX_COIN_POOL = 10;

	public MemoryPool sausagePool;
	public GameObject[] sausages;
    public MemoryPool coinPool;
    public GameObject[] coins;
	
	public int type = 1;
	
	void Awake()
	{
		sausagePool = new MemoryPool();
        sausagePool.Create(Resources.Load("Prefabs/sausage/pfSausage"), MAX_SAUSAGE_POOL);
        sausagePool.SetParent(transform);
		
		coinPool = new MemoryPool();
        coinPool.Create(Resources.Load( "Prefabs/sausage/pfCoin"), MAX_COIN_POOL);
        coinPool.SetParent( transform );
	}

	/// <summary>
	/// Type 1 fills sausages and type 2 fills coins, each initialised with initSausage(true) or
	/// initCoin(true). Any other value stores the type but spawns nothing and leaves both arrays as
	/// they were. The chosen array is replaced on each call.
	/// </summary>
	public void InitItemPattern( int type )
	{
		this.type = type;
		if( type == 1 )
		{
			sausages = new GameObject[6];
			
			GameObject g = sausagePool.NewItem();
			// Reparenting after NewItem keeps the item under this pattern, so localPosition is
			// measured from the pattern's origin.
			g.transform.parent = this.transform;
			g.transform.localPosition = new Vector3( -20, 200, 0 );
			g.transform.GetComponent<csSausage>().initSausage( true );
			sausages[ 0 ] = g;
			
			g = sausagePool.NewItem();
			g.transform.parent = this.transform;
			g.transform.localPosition = new Vector3( 20, 200, 0 );
			g.transform.GetComponent<csSausage>().initSausage( true );
			sausages[ 1 ] = g;
			
			g = sausagePool.NewItem();
			g.transform.parent = this.transform;
			g.transform.localPosition = new Vector3( -20, 260, 0 );
			g.transform.GetComponent<csSausage>().initSausage( true );
			sausages[ 2 ] = g;
			
			g = sausagePool.NewItem();
			g.transform.parent = this.transform;
			g.transform.localPosition = new Vector3( 20, 260, 0 );
			g.transform.GetComponent<csSausage>().initSausage( true );
			sausages[ 3 ] = g;
			
			g = sausagePool.NewItem();
			g.transform.parent = this.transform;
			g.transform.localPosition = new Vector3( -20, 320, 0 );
			g.transform.GetComponent<csSausage>().initSausage( true );
			sausages[ 4 ] = g;
			
			g = sausagePool.NewItem();
			g.transform.parent = this.transform;
			g.transform.localPosition = new Vector3( 20, 320, 0 );
			g.transform.GetComponent<csSausage>().initSausage( true );
			sausages[ 5 ] = g;
		}
		else if( type == 2 )
		{
			coins = new GameObject[6];
			
			GameObject g = coinPool.NewItem();
			g.transform.parent = this.transform;
			g.transform.localPosition = new Vector3( -20, 200, 0 );
			g.transform.GetComponent<csCoin>().initCoin( true );
			coins[ 0 ] = g;
			
			g = coinPool.NewItem();
			g.transform.parent = this.transform;
			g.transform.localPosition = new Vector3( 20, 200, 0 );
			g.transform.GetComponent<csCoin>().initCoin( true );
			coins[ 1 ] = g;
			
			g = coinPool.NewItem();
			g.transform.parent = this.transform;
			g.transform.localPosition = new Vector3( -20, 260, 0 );
			g.transform.GetComponent<csCoin>().initCoin( true );
			coins[ 2 ] = g;
			
			g = coinPool.NewItem();
			g.transform.parent = this.transform;
			g.transform.localPosition = new Vector3( 20, 260, 0 );
			g.transform.GetComponent<csCoin>().initCoin( true );
			coins[ 3 ] = g;
			
			g = coinPool.NewItem();
			g.transform.parent = this.transform;
			g.transform.localPosition = new Vector3( -20, 320, 0 );
			g.transform.GetComponent<csCoin>().initCoin( true );
			coins[ 4 ] = g;
			
			g = coinPool.NewItem();
			g.transform.parent = this.transform;
			g.transform.localPosition = new Vector3( 20, 320, 0 );
			g.transform.GetComponent<csCoin>().initCoin( true );
			coins[ 5 ] = g;
		}
	}
	
	/// <summary>
	/// Items live only as long as this pattern stays enabled: on disable, each one in the arrays
	/// goes back to its pool. The null checks cover a pattern never initialised, or one initialised
	/// with only one type.
	/// </summary>
	void OnDisable()
	{
		if( sausages != null )
		{
			for( int i = 0; i < sausages.Length; ++i )
			{
				sausagePool.RemoveItem( sausages[ i ] );
			}
		}
		
		if( coins != null )
		{
			for( int i = 0; i < coins.Length; ++i )
			{
				coinPool.RemoveItem( coins[ i ] );
			}
		}
	}
}
