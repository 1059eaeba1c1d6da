/*
 * Inspector-wired version of the three-state mission button. State 0 shows the timer and the
 * "misson1_b2" board, state 1 shows only the button, and state 2 shows only the "misson1_b3"
 * board. Any other value changes nothing. Widgets are shown and hidden through the legacy active
 * property.
 */
using UnityEngine;

public class csMissionButton : MonoBehaviour
{
	public UIImageButton button;
	public UISprite sprite_board;
	public UILabel label_timer;
	
	public void setButton(int st)
	{
		if(st==0)
		{
			activeButton(button,false);
			
			label_timer.gameObject.active=true;
			
			sprite_board.gameObject.active = true;
			sprite_board.spriteName = "misson1_b2";
			sprite_board.MakePixelPerfect();
		}
		else if(st==1)
		{
			activeButton(button,true);
			label_timer.gameObject.active=false;
			
			sprite_board.gameObject.active = false;
		}
		else if(st==2)
		{
			activeButton(button,false);
			label_timer.gameObject.active=false;
			
			sprite_board.gameObject.active = true;
			sprite_board.spriteName = "misson1_b3";
			sprite_board.MakePixelPerfect();
		}
	}
	
	
	/// <summary>
	/// Legacy active changes only the object it is set on, so each direct child is set as well;
	/// grandchildren are left as they are.
	/// </summary>
	private void activeButton(UIImageButton button,bool isActive)
	{
		int count = button.transform.childCount;
		for(int i=0;i<count;i++)
		{
			button.transform.GetChild(i).gameObject.active = isActive;
		}
		button.gameObject.active = isActive;
	}
}
