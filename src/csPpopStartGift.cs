/*
 * Fills the draw panel's start screen: two explanation labels come from the shared string table,
 * and the three count labels get fixed text.
 */
using UnityEngine;

public class csPpopStartGift : MonoBehaviour {

	public UILabel label_cPoint;
	public UILabel label_todayPoint;
	public UILabel label_exp1;
	public UILabel label_exp2;
	public UILabel label_count;
	
	
	public void init(){
		label_exp1.text = Singleton<csCommonData>.Instance.StringValue["ppopexp1"];
		label_exp2.text = Singleton<csCommonData>.Instance.StringValue["ppopexp2"];
		
		label_cPoint.text = "99";
		label_todayPoint.text = "1150";
		label_count.text = "2";
	}
}
