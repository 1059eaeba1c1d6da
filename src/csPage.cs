/*
 * Marks the current page by moving a marker over one of up to four slot sprites. initPage shows as
 * many slots as there are pages, spaced evenly around x 0. setPage moves the marker onto the slot
 * of the given page.
 */
using UnityEngine;

public class csPage : MonoBehaviour {
	public UISprite sprite_currentPage;
	public UISprite[] sprite_slot = new UISprite[4]; 
	
	private int m_iMaxPage;
	private int m_iCurrentPage;

	public void initPage(int maxPage, int currentPage) {
		m_iMaxPage = maxPage;

		// Slots are centred on x 0: two at ±28, three at -38, 0 and 38, and four at ±39 and ±13.
		// Any other count leaves the slots as they were.
		if ( m_iMaxPage == 2 ) {
			sprite_slot[0].gameObject.active = true;
			sprite_slot[0].transform.localPosition = new Vector3( -28.0f, 0.0f, 0.0f );
			sprite_slot[1].gameObject.active = true;
			sprite_slot[1].transform.localPosition = new Vector3( 28.0f, 0.0f, 0.0f );
			sprite_slot[2].gameObject.active = false;
			sprite_slot[3].gameObject.active = false;
		}else if ( m_iMaxPage == 3 ) {
			sprite_slot[0].gameObject.active = true;
			sprite_slot[0].transform.localPosition = new Vector3( -38.0f, 0.0f, 0.0f );
			sprite_slot[1].gameObject.active = true;
			sprite_slot[1].transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			sprite_slot[2].gameObject.active = true;
			sprite_slot[2].transform.localPosition = new Vector3( 38.0f, 0.0f, 0.0f );
			sprite_slot[3].gameObject.active = false;
		} else if ( m_iMaxPage == 4 ) {
			sprite_slot[0].gameObject.active = true;
			sprite_slot[0].transform.localPosition = new Vector3( -39.0f, 0.0f, 0.0f );
			sprite_slot[1].gameObject.active = true;
			sprite_slot[1].transform.localPosition = new Vector3( -13.0f, 0.0f, 0.0f );
			sprite_slot[2].gameObject.active = true;
			sprite_slot[2].transform.localPosition = new Vector3( 13.0f, 0.0f, 0.0f );
			sprite_slot[3].gameObject.active = true;
			sprite_slot[3].transform.localPosition = new Vector3( 39.0f, 0.0f, 0.0f );
		}

		setPage( currentPage );
	}

	public void setPage( int currentPage ) {
		m_iCurrentPage = currentPage;
		
		// currentPage indexes sprite_slot directly, so the first page is 0; for example, with
		// three pages, page 2 puts the marker at x 38.
		sprite_currentPage.transform.localPosition = sprite_slot[m_iCurrentPage].transform.localPosition;
	}
}
