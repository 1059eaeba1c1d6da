/*
 * Drives one csGsScript hero animation for the menu. initHero sets the costume, loads the running
 * script at speed 60 and starts it. The change methods then swap one costume part at a time.
 */
using UnityEngine;

public class csMenuHero : MonoBehaviour {
	public csGsScript	hero_run;

	public void setNotBg(float size) {

	}

	public void initHero(int heroNum, int hatNum, int bodyNum, int mantoNum, int legNum) {
		hero_run.setHeroCos(heroNum, hatNum, bodyNum, mantoNum, legNum);
		hero_run.loadScript("gs/hero/coco_run");
		transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		hero_run.setSpeed(60);
		hero_run.startAni(true);
	}

	/// <summary>
	/// Each change method passes its number straight to the matching csGsScript call;
	/// changeHeroShoes sets the leg part.
	/// </summary>
	public void changeHeroNum(int num) {
		hero_run.changeHeroNum(num);
	}

	public void changeHeroHat(int num ) {
		hero_run.changeHatNum( num );
	}

	public void changeHeroBody(int num ) {
		hero_run.changeBodyNum( num );
	}

	public void changeHeroManto(int num ) {
		hero_run.changeMantoNum( num );
	}
	
	public void changeHeroShoes(int num ) {
		hero_run.changeLegNum( num );
	}

	public void changeHeroEquip() {
	}
}
