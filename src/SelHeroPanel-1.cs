/*
 * Drives the hero selection cards and the hero detail panel from the player data held by the
 * csCommonData singleton. HeroCard takes its index from its GameObject name, shows a close,
 * comming or open card face plus a selected marker, and passes presses to the SelHeroPanel three
 * levels above it. HeroInfoPanel.setInfo reads level, prices, HP and skill text for one hero
 * index, then sets buttons, board sprite, lock, level slider and relay icon by whether that hero
 * is open, gained and selected. Each time HeroInfoPanel is enabled it opens every hero whose
 * achievement requirement is met by the count of completed achievements.
 */
using UnityEngine;

public class HeroCard : MonoBehaviour
{
    #region properties

    /// <summary>
    /// Set once in Awake from the object name and then used to index hero_open and
    /// hero_commingSoon, so it must lie within the range of both arrays.
    /// </summary>
    public int CardIndex
    {
        get;
        private set;
    }

    #endregion
    
    #region private variables

    private SelHeroPanel _selHeroPanel;
    private UISprite _spSelected;
    private UISprite _sprite_card;
    #endregion

	#region MonoBehaviour

	private void Awake()
    {
	    // The card must sit exactly three levels below the SelHeroPanel; with any other nesting,
	    // GetComponent finds no panel and OnPress has nothing to call.
	    _selHeroPanel = transform.parent.parent.parent.GetComponent<SelHeroPanel>();
        // The card needs a child named selected_icon that carries a UISprite, because selectedHero
        // toggles that child.
        _spSelected = transform.Find("selected_icon").GetComponent<UISprite>();
        // The first child is taken as the card face, so the order of the children matters.
        _sprite_card = transform.GetChild(0).GetComponent<UISprite>();
        // Drops the first five characters of the name and parses the rest: five prefix characters
        // followed by 2 give CardIndex 2, and a remainder that is not numeric makes
        // Convert.ToInt32 throw.
        CardIndex = System.Convert.ToInt32(gameObject.name.Substring(5));
    }

    #endregion

    #region public methods

    /// <summary>
    /// Refreshes the card face only: CardIndex 4 while locked gives card_04_comming, CardIndex 1
    /// while locked gives card_01_close, and an open CardIndex 7 gives card_07_open.
    /// </summary>
    public void setCard()
    {
	    // The locked branch leaves the selected marker untouched, so the marker keeps whatever
	    // state it had before.
	    if (!Singleton<csCommonData>.Instance.myData.hero_open[CardIndex])
        {
            if (CardIndex == 1)
            {
                _sprite_card.spriteName = "card_" + CardIndex.ToString("D2") + "_close";
            }
            else
            {
                _sprite_card.spriteName = "card_" + CardIndex.ToString("D2") + "_comming";
            }
        }
        else
        {
            if (CardIndex == Singleton<csCommonData>.Instance.myData.selectedHero)
            {
                selectedHero(true);
            }
            else
            {
                selectedHero(false);
            }
            // Open cards always use the _open face whether or not they are selected; selection
            // shows only through the selected_icon child.
            _sprite_card.spriteName = "card_" + CardIndex.ToString("D2") + "_open";
        }
    }

    #endregion


    #region private methods

    private void selectedHero(bool isSelected)
    {
        if (isSelected)
        {
            _spSelected.gameObject.SetActive (true);
        }
        else
        {
            _spSelected.gameObject.SetActive (false);
        }
    }

    #endregion

    #region UI Event

    /// <summary>
    /// NGUI sends OnPress(true) on press down and OnPress(false) on release, and only the press
    /// down reaches the panel.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        // This check runs before isPressed is tested, so cards flagged as comming soon ignore both
        // the press and the release.
        if (Singleton<csCommonData>.Instance.myData.hero_commingSoon[CardIndex])
        {
            Debug.Log("Comming Card");
            return;
        }

        if (isPressed)
        {
            // Passes the card's GameObject, not CardIndex.
            _selHeroPanel.clickHeroIcon(gameObject);
        }
    }

    #endregion

}
//-----------------------------------------------------
public class HeroInfoPanel : MonoBehaviour
{
    #region variables

    /// <summary>
    /// Number of frames built for the animated heroes 0 and 1, giving clip suffixes 00 to 03.
    /// </summary>
    public const int ANI_CLIP_COUNT = 4;

    public UIImageButton button_buy;
    public UIImageButton button_buy_direct;

    public UILabel label_name;
    public UILabel label_hp;
    public UILabel label_sp;
    public UISprite sprite_board;
    public UISprite sprite_grade;
    public UISprite sprite_lock;
    public UILabel label_openCondition;
    public UILabel label_priceCoin;
    public UILabel label_priceGold;
    public UISlider slider_lv;
    public UIImageButton button_lvup;
    public UIImageButton button_choice;

    public UISprite sprite_selected;
    public UISprite sprite_relayOn;

    /// <summary>
    /// The index of the last hero shown; activeLvSlider reads it, which is why setInfo assigns it
    /// before calling that method.
    /// </summary>
    public int hero_index;
    public NguiAnimtion heroAni;

    public UISprite sprite_effect;
    #endregion

    #region public methods

    /// <summary>
    /// Picks one of four states: locked (buy_direct only, board2), selected (no buttons, board0,
    /// selected sprite), gained (choice, board1) or not gained (buy, board1). hero_lv must be 1 to
    /// 9, because lv-1 indexes both HeroHpValue and the slider table.
    /// </summary>
    public void setInfo(int index){
        // Hidden up front and shown again only on the selected-hero branch.
        sprite_selected.gameObject.SetActive(false);
        hero_index = index;
        int lv = Singleton<csCommonData>.Instance.myData.hero_lv[hero_index];
        label_priceGold.text = "" + Singleton<csCommonData>.Instance.HeroPriceGold[hero_index];
        label_priceCoin.text = "" + Singleton<csCommonData>.Instance.HeroPriceCoin[hero_index];
        // Levels are 1-based, so a hero at level 3 reads column 2 of HeroHpValue.
        label_hp.text = "" + Singleton<csCommonData>.Instance.HeroHpValue[hero_index,lv-1];
        label_sp.text = Singleton<csCommonData>.Instance.getHeroSkillStr(hero_index,lv-1);

        //잠김
        if(!Singleton<csCommonData>.Instance.myData.hero_open[hero_index]){
            // A locked hero shows a static close sprite, and CleanAnimation stops any frame
            // animation left over from a hero shown earlier.
            heroAni._sprite.spriteName = "hero"+index+"_close";
            heroAni._sprite.MakePixelPerfect();
            Vector3 tmpPos = heroAni._sprite.transform.localPosition;
            // The z shift is applied to the current position, so it adds up each time setInfo is
            // called.
            tmpPos.z-=0.1f;
            heroAni._sprite.transform.localPosition = tmpPos;
            heroAni.CleanAnimation();

            activeButton(button_buy, false);
            activeButton(button_buy_direct, true);
            activeButton(button_lvup, false);
            activeButton(button_choice, false);
            sprite_board.spriteName = "board2";
            activeLvSlider(false);
            sprite_lock.gameObject.SetActive(true);
            label_openCondition.gameObject.SetActive(true);
            
            // Replaces the ??? placeholder in the requireAchievment text with the number of
            // achievements this hero needs.
            label_openCondition.text = Singleton<csCommonData>.Instance.StringValue["requireAchievment"].Replace("???", "" + Singleton<csCommonData>.Instance.HeroRequireAchievment[hero_index]);

            Debug.Log("hero not open!!");

            sprite_effect.gameObject.SetActive(false);
        }
        //잠겨있지 않음
        else{
            // Only heroes 0 and 1 get a frame animation; any other open hero shows one static
            // sprite.
            if(index==0 || index==1)
            {
                
                string tmpName = "hero"+index+"_";
            	NguiAnimtion.AnimtionInfo[] tmpInfo = new NguiAnimtion.AnimtionInfo[ANI_CLIP_COUNT] ;
            	for(int i=0;i<ANI_CLIP_COUNT;i++)
            	{
            		// Builds clip names hero0_00 to hero0_03 for hero 0, each shown for 0.1
            		// seconds.
            		tmpInfo[i].clipName = tmpName+i.ToString("D2");
            		tmpInfo[i].clipTime = 0.1f;
            	}
                heroAni.SetAniInfo(tmpInfo);

                // This branch shifts the whole heroAni transform, whereas the other branches shift
                // only the sprite's transform.
                Vector3 tmpPos = heroAni.transform.localPosition;
                tmpPos.z-=0.1f;
                heroAni.transform.localPosition = tmpPos;
            }
            else
            {
                heroAni._sprite.spriteName = "hero"+index;
                heroAni._sprite.MakePixelPerfect();
                Vector3 tmpPos = heroAni._sprite.transform.localPosition;
                tmpPos.z-=0.1f;
                heroAni._sprite.transform.localPosition = tmpPos;
            }
            sprite_lock.gameObject.SetActive(false);
            label_openCondition.gameObject.SetActive(false);
            activeLvSlider(true);

            // Slider stops for levels 1 to 9, divided by the last stop: level 1 gives 26/176 ≈
            // 0.15, level 5 gives 96/176 ≈ 0.55 and level 9 gives 1.
            float[] target = {26f,44f,61f,79f,96f,114f,131f,149f,176f};
            slider_lv.sliderValue = target[lv-1] / 176f;


            // Level 9 is the cap, so the level up button appears only for gained heroes below it.
            if(Singleton<csCommonData>.Instance.myData.hero_gain[hero_index] && 
                Singleton<csCommonData>.Instance.myData.hero_lv[hero_index] < 9){
                activeButton(button_lvup, true);
            }
            else{
                activeButton(button_lvup, false);
            }
            
            // The selected-hero check is made before the gained check, so the selected hero gets
            // no buy or choice button even if it is gained.
            if(hero_index == Singleton<csCommonData>.Instance.myData.selectedHero){
                activeButton(button_buy, false);
                activeButton(button_buy_direct,false);
                activeButton(button_choice, false);
                sprite_board.spriteName = "board0";
                sprite_selected.gameObject.SetActive(true);
            }
            else{
                if(Singleton<csCommonData>.Instance.myData.hero_gain[hero_index]){
                    activeButton(button_buy, false);
                    activeButton(button_buy_direct,false);
                    activeButton(button_choice, true);
                    sprite_board.spriteName = "board1";
                }
                else{
                    activeButton(button_buy, true);
                    activeButton(button_buy_direct,false);
                    activeButton(button_choice, false);
                    sprite_board.spriteName = "board1";
                }
            }
            // The effect sprite is shown only for open heroes.
            sprite_effect.gameObject.SetActive(true);
        }
        
        // Runs after every branch so the board is resized to whichever board sprite was chosen.
        sprite_board.MakePixelPerfect();
        
        // 릴레이 아이콘

        if(Singleton<csCommonData>.Instance.myData.selectedRelay == hero_index){
            sprite_relayOn.gameObject.SetActive(true);
        }else{
            sprite_relayOn.gameObject.SetActive(false);
        }

        sprite_grade.spriteName = "grade"+ Singleton<csCommonData>.Instance.HeroClass[hero_index];
        sprite_grade.MakePixelPerfect();

        label_name.text = Singleton<csCommonData>.Instance.StringValue["hName"+hero_index];
    }

    #endregion

	#region callbackmethod

    /// <summary>
    /// Any setInfo call made after enabling sees hero_open already updated by this check.
    /// </summary>
    private void OnEnable()
    {
        CheckAchievmentOpenHero();
    }

    /// <summary>
    /// With 5 completed achievements, every hero needing 0 to 5 that is not flagged as comming soon
    /// becomes open. This method only sets flags to true and writes nothing to storage.
    /// </summary>
    private void CheckAchievmentOpenHero()
    {
        int completeCount = 0;

        foreach (  var item in Singleton<csCommonData>.Instance.myData.achievementsData)
        {
            if (item.isComplete)
            {
                completeCount++;
            }
        }

        // Loops over the length of HeroRequireAchievment, so hero_open and hero_commingSoon must
        // be at least that long.
        for (int i = 0; i < Singleton<csCommonData>.Instance.HeroRequireAchievment.Length; i++)
        {
            if (completeCount >= Singleton<csCommonData>.Instance.HeroRequireAchievment[i]
                && !Singleton<csCommonData>.Instance.myData.hero_commingSoon[i])
            {
                Singleton<csCommonData>.Instance.myData.hero_open[i] = true;
            }
        }
    }

    public void activeButton(UIImageButton button, bool isActive){
       button.gameObject.SetActive(isActive);
    }

    public void activeLvSlider(bool isActive){
        slider_lv.gameObject.SetActive(isActive);
        if(isActive){
            // Writes the level into the first UILabel found under the slider, which relies on
            // hero_index having been set already.
            slider_lv.transform.GetComponentInChildren<UILabel>().text = "" + Singleton<csCommonData>.Instance.myData.hero_lv[hero_index];
        }
    }

    /// <summary>
    /// Pops the icon in: a scale of (1,1,1) jumps to (1.5,1.5,1) and eases back to (1,1,1) over
    /// 0.25 seconds.
    /// </summary>
    public void setRelayOn(){
        sprite_relayOn.gameObject.SetActive(true);
        Vector3 endScale = sprite_relayOn.transform.localScale;
        sprite_relayOn.transform.localScale = Vector3.Scale(endScale, new Vector3(1.5f,1.5f,1));
        TweenScale.Begin(sprite_relayOn.gameObject, 0.25f, endScale).method = UITweener.Method.EaseInOut;
    }
    

    #endregion
}
