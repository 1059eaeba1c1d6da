/*
 * Fills one row of the ranking list from csCommonData.RankList, taking its position from
 * menuMgr.makeNumber. It then loads the player's photo once it arrives. The rank badge and the
 * number's colour, size and place all depend on the rank. The row matching MyRanking gets a
 * different background. Tapping the hero button asks the menu to show that player's costume near
 * the row.
 */
using UnityEngine;
using System.Collections;

public class RankingItem : MonoBehaviour {
	private int index;

	public UIImageButton btn_hero;
	public UIImageButton btn_sendEgg;

	public UILabel	label_score;
	public UILabel	label_userID;
	public UILabel	label_ranking;

	public UISprite sprite_board_bg;
	public UISprite sprite_ranking_bg;

	public UITexture photo_texture;
	
	private csMainMenu menuMgr;

	public void addItemRaking( csMainMenu mgr ) {
		menuMgr = mgr;

		Vector3 pos = transform.localPosition;
		
		// makeNumber is read at call time, so the menu has to hold this row's zero-based rank when
		// it calls.
		index = menuMgr.makeNumber;
		
		transform.localPosition = pos;
		transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		
		label_userID.text = Singleton<csCommonData>.Instance.RankList[index].userName;
		label_score.text = string.Format("{0:N0}",Singleton<csCommonData>.Instance.RankList[index].score);

		// index 0 (rank 1) gets one badge, indexes 1 and 2 a second, and all others a third.
		if ( index == 0 ) {
			sprite_ranking_bg.spriteName = "ranking_bg0";
		} else if ( index < 3 ) {
			sprite_ranking_bg.spriteName = "ranking_bg1";
		} else {
			sprite_ranking_bg.spriteName = "ranking_bg2";
		}
		sprite_ranking_bg.MakePixelPerfect();
		
		if ( index == Singleton<csCommonData>.Instance.MyRanking ) {
			sprite_board_bg.spriteName = "rom4";
		}else{
			sprite_board_bg.spriteName = "rom2";
		}
		sprite_board_bg.MakePixelPerfect();

		// index counts from 0 and the shown rank is one more, so index 0 reads "1".
		int iRank = index+1;

		label_ranking.text = "" + iRank;
		if ( iRank < 4 ) {
			// Gold, 255 219 0 of 255: Color takes 0 to 1 channels.
			label_ranking.color = new Color( 1.0f, 219.0f/255.0f, 0.0f, 1.0f );
		}

		// More digits get a smaller label: rank 1 at 80, ranks 2 to 9 at 70, 10 to 99 at 56, 100
		// to 999 at 40, and any higher at 36. The three-digit and longer ranks also sit 8 lower.
		if ( iRank == 1 ){ 
			label_ranking.transform.localPosition = new Vector3( -286.0f, 0.0f , -1.0f );
			label_ranking.transform.localScale = new Vector3( 80.0f, 80.0f, 1.0f );
		} else if ( iRank < 10 ) {
			label_ranking.transform.localPosition = new Vector3( -286.0f, 0.0f , -1.0f );
			label_ranking.transform.localScale = new Vector3( 70.0f, 70.0f, 1.0f );	
		} else if ( iRank < 100 ) { 
			label_ranking.transform.localPosition = new Vector3( -286.0f, -2.0f , -1.0f );
			label_ranking.transform.localScale = new Vector3( 56.0f, 56.0f, 1.0f );
		} else if ( iRank < 1000 ) {
			label_ranking.transform.localPosition = new Vector3( -286.0f, -8.0f , -1.0f );
			label_ranking.transform.localScale = new Vector3( 40.0f, 40.0f, 1.0f );
		} else {
			label_ranking.transform.localPosition = new Vector3( -286.0f, -8.0f , -1.0f );
			label_ranking.transform.localScale = new Vector3( 36.0f, 36.0f, 1.0f );
		}
		StartCoroutine( setPhoto() );
	}

	public void onButtonClickChar() {
		// The row's own y plus the button's y within the row gives the button's height in the
		// list. This is passed on so the costume view can line up with it.
		float posY = transform.localPosition.y + btn_hero.transform.localPosition.y;
		menuMgr.viewHeroCos( index, posY );
	}

	
	IEnumerator setPhoto() {
		// The photo may still be loading, so the coroutine waits one frame at a time for as long
		// as the texture stays null.
		while( Singleton<csCommonData>.Instance.RankList [index].userPhotoTexture == null ) {
			yield return true;
		}
		
		photo_texture.mainTexture = Singleton<csCommonData>.Instance.RankList [index].userPhotoTexture; 
		photo_texture.MakePixelPerfect();
		// MakePixelPerfect sizes the texture to its pixels; the scale is then set to 80 by 80 so
		// every photo shows at one size.
		photo_texture.transform.localScale = new Vector3(80,80,1);
	}

}
