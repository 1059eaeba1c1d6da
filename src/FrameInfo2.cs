/*
 * Drives one UI widget through a keyframed animation track. setObject binds the GameObject and
 * records its starting scale and position, setEmptyTimeLine fills gaps in the track, and setFrame
 * applies one row per frame. Each timeLine row is indexed by absolute frame and holds a flag in
 * column 0, x and y offsets, z rotation, x and y scale and a 0–255 alpha.
 */
using UnityEngine;

/// <summary>
/// Frame info2.
/// </summary>
public class FrameInfo2
{
	private GameObject widget;
	public int startIndex;
	public int duration;
	public float[,] timeLine;
	public string name;
	public string str_img;
	private int	before_frame;
	private Vector3 initScale;
	private Vector3 initPos;
	
	private float before_alpha = -1;
	
	public float[] clipPos = new float[4];
	public int[] anchorPos = new int[2];
	public float[] basePos = new float[2];
	
	public FrameInfo2()
	{
	}

	public void setObject( GameObject obj )
	{
		before_frame = -1;
		widget = obj;
		initScale = widget.transform.localScale;
		initPos = widget.transform.localPosition;
	}
	
	private void showWidget( bool isShow )
	{
		for( int i = 0 ; i < widget.gameObject.transform.childCount; ++i )
		{
			widget.gameObject.transform.GetChild(i).gameObject.active = isShow;
		}
		
		widget.gameObject.active = isShow;
	}
	
	/// <summary>
	/// Asking for the same frame twice does nothing. Frames outside startIndex to
	/// startIndex+duration-1 hide the widget and its children, and a row whose column 0 is 0 leaves
	/// the widget as it was. Example: basePos (100,50), anchorPos (0,0) and offsets (10,20) give
	/// local position (110,-70).
	/// </summary>
	public void setFrame( int frame )
	{
		if( before_frame == frame ) return ;
		before_frame = frame;
		
		if( frame < startIndex || frame >= startIndex + duration )
		{
			showWidget( false );
			return ;
		}

		if( timeLine[frame,0] == 0.0f ) return ;
		showWidget( true );
		
		float x = basePos[0] + anchorPos[0] + timeLine[frame,1];
		float y = - basePos[1] - anchorPos[1] - timeLine[frame,2];
		widget.gameObject.transform.localPosition = new Vector3( x , y , initPos.z );
		widget.gameObject.transform.rotation = Quaternion.Euler( 0.0f , 0.0f , timeLine[frame,3] );
		Vector3 scale = Vector3.Scale ( initScale, new Vector3( timeLine[frame,4], timeLine[frame,5], 1.0f ) );
		widget.gameObject.transform.localScale = scale;

		// Alpha is written only when it differs from the last value applied. before_alpha starts
		// at -1, so the first visible frame writes it.
		if( timeLine[frame,6] != before_alpha )
		{
			UIWidget ui = widget.transform.GetComponent<UIWidget>() as UIWidget;
			if( ui != null )
			{
				ui.alpha = timeLine[frame,6] / 255.0f;
				before_alpha = timeLine[frame,6];
			}
		}		
	}
	
	/// <summary>
	/// Each row whose column 0 is not 1 takes a copy of the row before it, flag included, so a gap
	/// repeats the last keyed row.
	/// </summary>
	public void setEmptyTimeLine()
	{
		int end = startIndex+duration;
		
		int before_index = 0;
		for( int i = startIndex ; i < end; ++i )
		{
			if( timeLine[i,0] == 1.0f )
			{
				before_index = i;
			}
			else
			{
				//copy index
				for( int j = 0 ; j < 7; ++j )
				{
					timeLine[i,j] = timeLine[before_index,j];
				}
				before_index = i;
			}
		}
	}
	
	public void stopAniNode()
	{
		// Clearing before_frame lets the next setFrame call run even for the frame last shown.
		before_frame = -1;
		showWidget( false );
	}
	public void setNodePivot(){
		UIWidget ui = widget.transform.GetComponent<UIWidget>() as UIWidget;
		if( ui != null )
		{
			if(anchorPos[0] == 0 && anchorPos[1] == 0){
				ui.pivot = UIWidget.Pivot.TopLeft;
			}else{
				ui.pivot = UIWidget.Pivot.Center;
			}
		}
	}
}
