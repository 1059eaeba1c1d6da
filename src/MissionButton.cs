/*
 * Switches a mission slot's widgets between three states. In state 0 the button is hidden, the
 * timer is shown and the board sprite is "misson1_b2". In state 1 only the button is shown. In
 * state 2 the button is hidden and the board sprite is "misson1_b3". The child widgets are looked
 * up by name in Awake, so setButton works only after Awake.
 */
using UnityEngine;

public class MissionButton : MonoBehaviour {
	
	private UIImageButton _button;
	private UISprite _spriteBoard;
	private UILabel _labelTimer;
	
	void Awake()
	{
		_button = transform.Find("button").GetComponent<UIImageButton>();
		_spriteBoard = transform.Find("Sprite (misson1_b2)").GetComponent<UISprite>();
		_labelTimer = transform.Find("Label_time").GetComponent<UILabel>();
	}

	/// <summary>
	/// Any st value other than 0, 1 or 2 leaves every widget as it is.
	/// </summary>
	public void setButton(int st)
	{
		if(st==0)
		{
			activeButton(_button,false);
			
            _labelTimer.gameObject.SetActive(true);
			
            _spriteBoard.gameObject.SetActive(true);
			_spriteBoard.spriteName = "misson1_b2";
			// The sprite name changes the image size, so it is resized to native pixels after the
			// switch.
			_spriteBoard.MakePixelPerfect();
		}
		else if(st==1)
		{
			activeButton(_button,true);
            _labelTimer.gameObject.SetActive(false);
			
            _spriteBoard.gameObject.SetActive(false);
		}
		else if(st==2)
		{
			activeButton(_button,false);

            _labelTimer.gameObject.SetActive(false);

            _spriteBoard.gameObject.SetActive(true);
			_spriteBoard.spriteName = "misson1_b3";
			_spriteBoard.MakePixelPerfect();
		}
	}
	
	
	private void activeButton(UIImageButton button,bool isActive)
	{
        button.gameObject.SetActive(isActive);
	}
}
