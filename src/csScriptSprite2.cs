/*
 * Draws one pooled animated part, the same way as csScriptSprite. setSprite also resets scale and
 * color, because a reused sprite may keep values from an earlier animation, and SetActive replaces
 * the active property.
 */
using UnityEngine;

public class csScriptSprite2 : MonoBehaviour
{
	public float[] clipPos = new float[4];
	public int[] anchorPos = new int[2];
	public float[] basePos = new float[2];

	public string nodeName;
	public string spriteName;
	public string collectionName;
	public int startIndex;
	public int duration;

	public float[,] timeLine;
	
	tk2dSprite sprite;
	
	int before_frame = 0;
	float before_alpha = 0;

	Vector3 position;

	public void setSprite()
	{	
		gameObject.name = spriteName;
		before_frame = -1;
		// before_alpha starts at 255 to match the opaque white color set below.
		before_alpha = 255;

		csCommonData cs = Singleton<csCommonData>.Instance;
		tk2dSpriteCollectionData temp_collection = cs.getCollection(collectionName);
		if(anchorPos[0] == 0 && anchorPos[1] == 0)
			spriteName = spriteName+"_lt";

		sprite = transform.GetComponent<tk2dSprite>();

		sprite.SetSprite(temp_collection, spriteName);
		sprite.MakePixelPerfect();
		sprite.scale = new Vector3(1.0f, 1.0f, 1.0f);
		sprite.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
	}

	public void changeTexture()
	{
		csCommonData cs = Singleton<csCommonData>.Instance;
		tk2dSpriteCollectionData temp_collection = cs.getCollection(collectionName);
		// Unlike setSprite, this does not call MakePixelPerfect.
		sprite.SetSprite(temp_collection, spriteName);
	}

	public void setAlpha(float alpha_value)
	{
		Color color_temp = sprite.color;
		color_temp.a = alpha_value;
		sprite.color = color_temp;
	}

	public void setColor(Color color)
	{
		sprite.color = color;
	}
	
	public void setEmptyTimeLine(float z)
	{
		int index_max = startIndex + duration;

		int before_index =0;
		// Each unkeyed row in the node's range copies the row before it, starting from row 0 when
		// the first row is unkeyed.
		for(int i=startIndex; i<index_max; i++)
		{
			if(timeLine[i,0] == 1)
			{
				before_index = i;
			}
			else
			{
				for(int j=0; j<7; j++)
				{
					timeLine[i,j] = timeLine[before_index,j];
				}
				before_index = i;
			}
		}

		position = new Vector3(basePos[0], basePos[1], z);
	}

	public void setFrame(int frame)
	{
		if(before_frame == frame)
		{
			return;
		}

		before_frame = frame;

		// The part is hidden outside its frame range; an unkeyed row keeps the previous pose.
		if(frame < startIndex ||
			frame >= startIndex + duration)
		{
			gameObject.SetActive(false);		
		}
		else
		{
			if(timeLine[frame,0] == 0) return;

			gameObject.SetActive(true);
			
			// E.g. base (10, 20), anchor (0, 0) and motion (5, -3) give x 15 and y -17.
			position.x = basePos[0] + anchorPos[0] + timeLine[frame,1];
			position.y = -(basePos[1] + anchorPos[1] + timeLine[frame,2]);
			gameObject.transform.localPosition = position;
			gameObject.transform.localRotation = Quaternion.Euler(0,0,timeLine[frame, 3]);
			
			if(timeLine[frame,4] != 1.0f || timeLine[frame,5] != 1.0f)
			{
				gameObject.transform.localScale = new Vector3(timeLine[frame,4], timeLine[frame,5], 1);
   			}
			else
				gameObject.transform.localScale = Vector3.one;
			// Alpha 0 to 255 is scaled to 0 to 1 and written only when it changes.
			if(timeLine[frame,6] != before_alpha)
			{
				setAlpha(timeLine[frame,6]/255);
				before_alpha = timeLine[frame,6];
   			}
		}
	}
}
