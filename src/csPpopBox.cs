/*
 * Represents one box in the draw panel. init hides its results and clears the opened flag. openBox
 * fades the box out and fades in a result. A press on an unopened box asks csPpopPanel to choose
 * it. m_strResult holds the text the panel puts into its final popup.
 */
using UnityEngine;

public class csPpopBox : MonoBehaviour {
	public int m_iIndex;
	public UISprite sprite_box;
	public UIPanel panel_resultCoin;
	public UIPanel panel_resultEgg;
	
	public UILabel label_result;
	public UILabel label_coin;
	public UILabel label_egg;
	
	private csPpopPanel ppopPanel;
	
	private bool m_bIsOpened;
	
	public string m_strResult;
	
	public void init(csPpopPanel pPanel){
		ppopPanel = pPanel;
		m_bIsOpened = false;
		panel_resultCoin.gameObject.SetActiveRecursively(false);
		panel_resultEgg.gameObject.SetActiveRecursively(false);
		label_result.gameObject.active = false;
	}
	
	/// <summary>
	/// Kind 0 shows the coin panel and kind 1 the egg panel, each with a "ppopkind" string plus the
	/// value. Kind 2 shows the "itemname" string for val. Any other kind shows label_result with
	/// its earlier text and leaves m_strResult unchanged.
	/// </summary>
	public void openBox(int k, int val){
		m_bIsOpened = true;
					TweenAlpha.Begin(sprite_box.gameObject, 0.5f, 0.0f).method = UITweener.Method.EaseInOut;
					if(k==0){
						panel_resultCoin.gameObject.SetActiveRecursively(true);
						m_strResult = Singleton<csCommonData>.Instance.StringValue["ppopkind0"]+" "+val;
						label_coin.text = ""+val;
						// Alpha starts at 0, so the result fades in over the same 0.5 seconds as
						// the box fades out.
						panel_resultCoin.alpha = 0;
						TweenAlpha.Begin(panel_resultCoin.gameObject, 0.5f, 1.0f).method = UITweener.Method.EaseInOut;
					}
					else if(k==1){
						panel_resultEgg.gameObject.SetActiveRecursively(true);
						m_strResult = Singleton<csCommonData>.Instance.StringValue["ppopkind1"]+" "+val;
						label_egg.text = ""+val;
						panel_resultEgg.alpha = 0;
						TweenAlpha.Begin(panel_resultEgg.gameObject, 0.5f, 1.0f).method = UITweener.Method.EaseInOut;
					}
					else{
						if(k==2){
							m_strResult = Singleton<csCommonData>.Instance.StringValue["itemname"+val];
							label_result.text = m_strResult;
						}
						label_result.gameObject.active = true;
						label_result.alpha = 0;
						TweenAlpha.Begin(label_result.gameObject, 0.5f, 1.0f).method = UITweener.Method.EaseInOut;
					}
	}
	
	void OnPress(bool isPressed){
		if(isPressed)
		{
			// Opened boxes ignore presses, and chooseBox also refuses once any box has been
			// chosen.
			if(!m_bIsOpened)
				ppopPanel.chooseBox(m_iIndex);
		}
		
	}
}
