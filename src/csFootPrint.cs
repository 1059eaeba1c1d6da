/*
 * Fades its sprite from alpha 0.8 to zero over 0.8 seconds, using the remaining time as alpha,
 * then destroys its game object.
 */
using UnityEngine;

public class csFootPrint : MonoBehaviour {

	tk2dSprite sprite;
	float timer = 0;

	// Use this for initialization
	void Start () {

		sprite = GetComponent<tk2dSprite>();
		timer = 0.8f;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(sprite != null)
		{
			timer -= Time.deltaTime;

			if(timer <= 0)
			{
				Object.Destroy(this.gameObject);
			}
			else
			{
				setAlpha(timer);
			}
		}
	}

	public void setAlpha(float alpha)
	{
		// Only values above 1 are clamped.
		if(alpha > 1)
		{
			alpha = 1;
		}

		Color color = sprite.color;
		color.a = alpha;

		sprite.color = color;
	}

}
