/*
 * Runs the in-game map scene. Start plays the map music, caches the play and day from
 * UserInfoManager, and then shows the prologue object, opens the floor map, or pushes the tutorial
 * scene. Floor buttons swap the visible floor behind a fade. Room buttons fade into Object_InGame
 * and call Ingame.IngameStart, and the store and day-end buttons either add the store scene or
 * push the day-end scene once the day's clue count is reached. The flags isActionF and
 * isActionMoveMap act as click locks so transitions cannot overlap. They are cleared when a
 * transition ends, when the talk box is dismissed, or in OnEnable.
 */
using UnityEngine;
using System.Collections;
/*--------------------------------------------------------------
 * name  : IngameScene.cs
 * desc  : 인게임 씬
---------------------------------------------------------------*/
public class IngameScene : Scene
{
    /// <summary>
    /// Length in seconds of each fade. The coroutines wait at least this long, so content is
    /// swapped only while the fader is fully opaque.
    /// </summary>
    private const float ALPHA_DURATION = 0.8f;

    /// <summary>
    /// Backing delegate for the EventUpdateGold accessors at the bottom of the class.
    /// </summary>
    private static System.Action updateGoldHandlers = null;
    
    public GameObject Defalut_Talk;
    public UILabel Defalut_Text;

    /// <summary>
    /// Assigned in Start and never cleared here. onClickMapBack reaches mBtnNote through it.
    /// </summary>
    public static IngameScene _instance = null;

    public GameObject mFadeInOut;
    /// <summary>
    /// Static, so it survives scene changes. A room button named "Btn_Library" gives "Library",
    /// because the first four characters are dropped. onClickStore sets it to "Domitory".
    /// </summary>
    public static string MAP_NAME = string.Empty;
    public GameObject mTop;
    public GameObject mBtnBack;
    public GameObject mBtnNote;
    public GameObject Button_Store;
    public GameObject Button_DayEnd;

    /// <summary>
    /// Both stay at -1 until Start or OnEnable reads the save. They index Integers.DAY_GET_CLIE_CNT
    /// in onClickInStore.
    /// </summary>
    private int mPlay = -1;
    private int mDay = -1;

    public GameObject Object_Prologue;
    public GameObject Object_Prologue_;

    // 맵
    public GameObject Object_Map;
    public GameObject[] Object_Map_F;
    public GameObject[] Button_Map;
    /// <summary>
    /// Index of the visible floor, 0 by default. mapUISetting colours four buttons, so the valid
    /// range is 0 to 3.
    /// </summary>
    private int mSchoolF;
    /// <summary>
    /// Floor that mapUISetting hides before it shows the new one.
    /// </summary>
    private int mBeforeSchoolF;
    
    // 스토어, 데이 엔드, 맵속
    public GameObject Object_InGame;
    public UI2DSprite InGame_Background;

    public GameObject ParticleCamera;
    public GameObject[] Button_Clue;
    
    /// <summary>
    /// Grey of about 0.404 per channel (103/255) marks the current floor's button. charTrue marks
    /// the rest.
    /// </summary>
    Color charFalse = new Color(103.0f / 255.0f, 103.0f / 255.0f, 103.0f / 255.0f);
    readonly Color charTrue = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    /// <summary>
    /// Lock for room, store and day-end transitions.
    /// </summary>
    private bool isActionMoveMap = false;
    /// <summary>
    /// Lock for floor changes, held until FloorFadeInOut starts its fade-out.
    /// </summary>
    private bool isActionF = false;

    // 일러스트
    public GameObject Illust_Object, illust1, illust2;
    
    public UILabel Label_DayNCnt;
    public UILabel Label_All_Item;
    bool mIsActionAllItem = false;
    /// <summary>
    /// One-shot guard for the near-complete popup in dayNcnt. Nothing here resets it, so the popup
    /// fires at most once while this object lives.
    /// </summary>
    bool mIsActionDayNcnt = false;
    /// <summary>
    /// The first blocked day-end click shows the coffee popup and sets this. The next click goes on
    /// to the day end.
    /// </summary>
    private bool isActionCoffe = false;

    private void OnEnable()
    {
        Base.refresh();
        // 데이엔드/스토리에서 돌아오면 다음 날이므로 날짜와 이동 잠금을 다시 잡는다
        mDay = UserInfoManager.instance().getSaveDay();
        isActionMoveMap = false;
    }

    private void OnDisable()
    {

    }

    // Use this for initialization
    void Start()
    {
        Base._instance.setSoundPlayBgm("b_map");
        mPlay = UserInfoManager.instance().getSavePlay();
        mDay = UserInfoManager.instance().getSaveDay();
        _instance = this;
        checkProlrogue(UserInfoManager.instance().getSavePologue());
    }

    void Update()
    {
        // The labels are refreshed every frame, but only while the floor map is visible.
        if (Object_Map.activeSelf == true)
        {
            dayNcnt();
        }
    }

    /// <summary>
    /// Re-reads play, day and clue count from the save on each call, so the labels follow progress
    /// without any event. The day shown is one-based: with day 2, 3 clues and a target of 5, the
    /// label reads "3 일째 날" and "3 / 5".
    /// </summary>
    private void dayNcnt()
    {
        int play = UserInfoManager.instance().getSavePlay();
        int day = UserInfoManager.instance().getSaveDay();
        int cnt = UserInfoManager.instance().getSaveDayClueCnt();
        int count = 0;

        if (play == 0)
        {
            // The all-items notice appears once the clue count reaches the target for this play
            // and day.
            if (cnt >= Integers.DAY_GET_CLIE_CNT[play, day])
            {
                Label_All_Item.gameObject.SetActive(true);
                Label_All_Item.text = "*모든아이템을 입수하였습니다. 기숙사로 돌아가십시오.";
            }
            else
            {
                Label_All_Item.gameObject.SetActive(false);
            }

            string ment = string.Format("{0} 일째 날 \n획득 아이템 : {1} / {2}", (day + 1), cnt, Integers.DAY_GET_CLIE_CNT[play, day]);
            Label_DayNCnt.text = ment;


        }
        else
        {
            // Counts hidden-item slots 1 to 5, so count ranges from 0 to 5.
            for (int i = 0; i < 5; i++)
            {
                if (UserInfoManager.instance().getSaveHiddenItem(i + 1) == true)
                {
                    count++;
                }

            }

            if (cnt >= Integers.DAY_GET_CLIE_CNT[play, day])
            {
                Label_All_Item.gameObject.SetActive(true);
                Label_All_Item.text = "*모든아이템을 입수하였습니다. 기숙사로 돌아가십시오.";
            }
            else
            {
                Label_All_Item.gameObject.SetActive(false);
            }

            // The NGUI colour tags tint only the hidden-item line.
            string ment2 = string.Format("{0} 일째 날 \n획득 아이템 : {1} / {2}\n[B22222]히든 아이템 : {3} / 5[-]", day + 1, cnt, Integers.DAY_GET_CLIE_CNT[play, day], count);

            Label_DayNCnt.text = ment2;
        }

        // Matches only when exactly one clue is missing. With a target of 5, the popup opens when
        // cnt is 4.
        if (!mIsActionDayNcnt && cnt == Integers.DAY_GET_CLIE_CNT[play, day] - 1)
        {
            Debug.Log("뀨뀨뀨뀨뀨뀨뀨");
            mIsActionDayNcnt = true;
            Base._instance.onPopupDetectedBuy();
        }
    }
    // 프롤로그 체크해서 없으면 탯투토리얼 있으면 맵으로 
    private void checkProlrogue(bool prologue)
    {
        // No prologue leads to the prologue object. A prologue with a finished tutorial opens the
        // map and records this scene as the last one. Otherwise the tutorial scene is pushed.
        if (prologue == false)
        {
            Object_Prologue_.SetActive(true);
        }
        else
        {
            if (UserInfoManager.instance().getSaveTutorial() == true)
            {
                Object_Map.SetActive(true);
                // mSchoolF and mBeforeSchoolF are still 0 here, so the first floor is shown.
                mapUISetting(mSchoolF);
                UserInfoManager.instance().setSaveLastScene(Strings.SCENE_INGAME);
                
            }
            else
            {
                Singleton<SceneManager>.Instance.pushScene(Strings.SCENE_TUTORIAL, null);

            }
        }
    }

    // 층 이동
    public void onClickMoveSchoolF(GameObject button)
    {
        if (isActionF == true)
        {
            return;
        }
        
        // Drops the first 11 characters and parses the rest, so "Button_Map_2" gives 2. A name
        // without a number after that prefix makes int.Parse throw.
        int mapIndex = int.Parse(button.name.Substring(11));
        Debug.Log("mapIndex : " + mapIndex);

        // Clicking the floor already shown only re-greys its button and returns without taking the
        // lock.
        if (mSchoolF == mapIndex)
        {
            Button_Map[mapIndex].GetComponent<UIButton>().defaultColor = charFalse;
            return;
        }
        else
        {
            isActionF = true;
        }

        // Saves the old floor so mapUISetting can hide it after the screen goes dark.
        mBeforeSchoolF = mSchoolF;
        mSchoolF = mapIndex;
        StartCoroutine(FloorFadeInOut(mSchoolF));
        
        Base._instance.setSoundPlaySE("e_stair");
    }

    // 맵 설정
    private void mapUISetting(int Foorindex)
    {
        // The floor title comes from Strings.MAP_NAME at the same index.
        Object_Map.transform.FindChild("Map_Info").FindChild("Name").FindChild("Label_Map_Name").GetComponent<UILabel>().text = Strings.MAP_NAME[Foorindex];

        // Clamps a negative previous floor to 0 before it is used as an index below.
        if (mBeforeSchoolF < 0)
        {
            mBeforeSchoolF = 0;
        }

        for (int i = 0; i < 4; i++)
        {
            if (i == Foorindex)
            {
                Button_Map[i].GetComponent<UIButton>().defaultColor = charFalse;
            }
            else
            {
                Button_Map[i].GetComponent<UIButton>().defaultColor = charTrue;
            }
        }

        // Hiding comes before showing, so when both indices are equal, as on the first call with 0
        // and 0, the floor ends up active.
        Object_Map_F[mBeforeSchoolF].SetActive(false);
        Object_Map_F[Foorindex].SetActive(true);
    }
    /*--------------------------------------------------------------
	* name  : FloorFadeInOut ()
	* desc  : Floor 이동 시 FadeInOut을 해주는 함수
	* param : 
	* return: 
	---------------------------------------------------------------*/
    private IEnumerator FloorFadeInOut(int index)
    {

        // Fades to opaque and waits 0.1 s past the fade length before swapping floors, so the swap
        // happens under full cover. The lock is released as soon as the fade-out starts.
        fadeInOut(mFadeInOut, ALPHA_DURATION, 0.0f, 1.0f);

        yield return new WaitForSeconds((ALPHA_DURATION) + 0.1f);
        mapUISetting(index);
        fadeInOut(mFadeInOut, ALPHA_DURATION, 1.0f, 0.0f);
        isActionF = false;
    }


    /*--------------------------------------------------------------
	* name  : onClickMoveInMap ()	
	* desc  : 맵 이동 (일러스트 출력)
	* param : 맵 버튼
	* return: 
	---------------------------------------------------------------*/
    public void onClickMoveInMap(GameObject button)
    {
        if (isActionMoveMap == true)
        {
            return;
        }

        // Taken before anything else. It is released at the end of MapInFadeInOut, or by
        // onClickDefalutNext when the locked-room message is shown instead.
        isActionMoveMap = true;

        MAP_NAME = button.name.Substring(4);

        Debug.Log(MAP_NAME);
        // Day-end and store buttons stay hidden while a room is entered. onClickDefalutNext shows
        // them again.
        Button_DayEnd.SetActive(false);
        Button_Store.SetActive(false);

        // On play 0 the computer room cannot be entered. A talk line is shown instead of the fade.
        if (UserInfoManager.instance().getSavePlay() == 0 && MAP_NAME.Equals("ComRoom"))
        {
            DefalutTTtext("아.... 컴퓨터실은 평소에 잠겨있지......");
        }
        else
        {
            StartCoroutine(MapInFadeInOut());
        }
    }

    /*------------------------------------------------
    * name  : onClickStore ()	
    * desc  : 스토어 이동
    * param : 
    * return: 
    ------------------------------------------------*/
    public void onClickStore()
    {
        if (isActionMoveMap == true)
        {
            return;
        }
        isActionMoveMap = true;

        // The store and day-end buttons are shown before the fade starts.
        Button_Store.SetActive(true);
        Button_DayEnd.SetActive(true);
        MAP_NAME = "Domitory";
        StartCoroutine(StoreFadeInOut());
    }

    /*--------------------------------------------------------------
    * name  : OnClickInStore ()	
    * desc  : 인게임에서 스토어로 갈 때 함수
    * param : 버튼
    * return: 
    ---------------------------------------------------------------*/
    public void onClickInStore(GameObject button)
    {
        if (isActionMoveMap == true)
        {
            return;
        }
        isActionMoveMap = true;

        // Two separate name checks. Only "Button_Store" and "Button_DayEnd" start anything.
        if (button.name.Equals("Button_Store"))
        {
            StartCoroutine(StoreInFadeInOut());
        }

        if (button.name.Equals("Button_DayEnd"))
        {
            int clueCount = UserInfoManager.instance().getSaveDayClueCnt();

            // Ending the day needs every clue for the current play and day, using the mPlay read in
            // Start and the mDay read when the scene is shown.
            if (clueCount < Integers.DAY_GET_CLIE_CNT[mPlay, mDay])
            {
                // mTop is hidden while the talk box is up. onClickDefalutNext restores it.
                mTop.SetActive(false);
                DefalutTTtext("아직 찾아야 할 단서가 남았을 거야, 지금은 갈 수 없어");
            }
            else
            {
                // The day is read again from the save, not taken from mDay.
                int day = UserInfoManager.instance().getSaveDay();

                // Day-end rules on play 0: day 0 grants store item 0 and ends the day; days 4, 8
                // and 9 end at once; any other day ends only if store item 0 is true, and
                // otherwise the coffee popup must be seen first.
                if (mPlay == 0)
                {
                    if (day == 0)
                    {
                        // 첫번째 조각을 얻었으니 뽀따줌
                        UserInfoManager.instance().setSaveStoreItem(0, true);
                        Singleton<SceneManager>.Instance.pushScene(Strings.SCENE_DAYEND, null);
                    }

                    else if (day == 4 || day == 8 || day == 9)
                    {
                        Singleton<SceneManager>.Instance.pushScene(Strings.SCENE_DAYEND, null);
                    }

                    else
                    {
                        // 나머지 날 엔드를 넘어갈 때 아이템이 팔렸는지 안 팔렸는지 체크
                        if (UserInfoManager.instance().getSaveStoreItem(0) == true)
                        {
                            Singleton<SceneManager>.Instance.pushScene(Strings.SCENE_DAYEND, null);
                        }
                        else
                        {
                            // 코인 팝업 띄우기
                            if (isActionCoffe == false)
                            {
                                Base._instance.onPopupCoffe();
                            }
                            else
                            {
                                Singleton<SceneManager>.Instance.pushScene(Strings.SCENE_DAYEND, null);
                            }
                            // Example on day 2 with item 0 false: the first click opens the coffee
                            // popup and releases the lock, and the second click pushes the day-end
                            // scene.
                            isActionCoffe = true;
                            isActionMoveMap = false;
                        }
                    }
                }
                else
                {
                    // Plays other than 0 end the day with no store-item check.
                    Singleton<SceneManager>.Instance.pushScene(Strings.SCENE_DAYEND, null);

                }
            }
        }


    }

    /*--------------------------------------------------------------
    * name  : StoreFadeInOut ()	
    * desc  : 스토어 FadeInOut
    * param : 
    * return: 
    ---------------------------------------------------------------*/
    private IEnumerator StoreFadeInOut()
    {
        // Sequence: fade to opaque, show Object_InGame, load the background sprite from Resources,
        // wait 0.3 s, fade out, then release the lock and show the top bar.
        fadeInOut(mFadeInOut, ALPHA_DURATION, 0.0f, 1.0f);

        yield return new WaitForSeconds(ALPHA_DURATION);
        Object_InGame.SetActive(true);

		InGame_Background.sprite2D = Resources.Load<Sprite> ("Image/background/bg_16");

        yield return new WaitForSeconds(0.3f);
        fadeInOut(mFadeInOut, ALPHA_DURATION, 1.0f, 0.0f);
        isActionMoveMap = false;
        mTop.SetActive(true);
    }


    /// <summary>
    /// Releases the lock and starts the fade-out before adding the store scene with
    /// pushSceneForAdd. The day end uses pushScene instead.
    /// </summary>
    private IEnumerator StoreInFadeInOut()
    {
        fadeInOut(mFadeInOut, ALPHA_DURATION, 0.0f, 1.0f);

        yield return new WaitForSeconds(ALPHA_DURATION);
        isActionMoveMap = false;
        fadeInOut(mFadeInOut, ALPHA_DURATION, 1.0f, 0.0f);
        Singleton<SceneManager>.Instance.pushSceneForAdd(Strings.SCENE_STORE, null);
    }

    /*--------------------------------------------------------------
    * name  : MapInFadeInOut ()	
    * desc  : 맵 FadeInOut
    * param : 
    * return: 
    ---------------------------------------------------------------*/
    private IEnumerator MapInFadeInOut()
    {
        // Object_InGame is turned on under full cover. IngameStart runs only once the fade-out has
        // begun.
        fadeInOut(mFadeInOut, ALPHA_DURATION, 0.0f, 1.0f);
        yield return new WaitForSeconds(ALPHA_DURATION);

        Object_InGame.SetActive(true);

        yield return new WaitForSeconds(0.3f);
        fadeInOut(mFadeInOut, ALPHA_DURATION, 1.0f, 0.0f);
        MonoSingleton<Ingame>.Instance.IngameStart();
        isActionMoveMap = false;
        mTop.SetActive(true);
    }

    /*--------------------------------------------------------------
    * name  : onClickMapBack ()	
    * desc  : 맵에서 빠져나가는 함수
    * param : 
    * return: 
    ---------------------------------------------------------------*/
    public void onClickMapBack()
    {
        // For the "Btn_Room_Inquiry" type, the player stays in the room: Ingame reloads its data
        // and the top bar and note button come back. Any other type clears INGAME_TYPE and fades
        // back to the map.
        Base.refresh();
        if (MonoSingleton<Ingame>.Instance.INGAME_TYPE.Equals("Btn_Room_Inquiry"))
        {
            MonoSingleton<Ingame>.Instance.initLoadData();

            mTop.SetActive(true);
            _instance.mBtnNote.SetActive(true);
        }
        else
        {
            MonoSingleton<Ingame>.Instance.INGAME_TYPE = string.Empty;
            StartCoroutine(InMapFadeInOut());
        }
    }

    /*--------------------------------------------------------------
    * name  : InMapFadeInOut ()	
    * desc  : 맵에서 빠져나가는 FadeInOut 함수
    * param : 
    * return: 
    ---------------------------------------------------------------*/
    private IEnumerator InMapFadeInOut()
    {
        // The top bar is hidden before the fade, so it cannot be used during the exit.
        mTop.SetActive(false);
        fadeInOut(mFadeInOut, ALPHA_DURATION, 0.0f, 1.0f);
        yield return new WaitForSeconds(ALPHA_DURATION);

        InGame_Background.sprite2D = Resources.Load<Sprite>(string.Empty);
        // Ingame's selection popup is closed before Object_InGame is hidden.
        MonoSingleton<Ingame>.Instance.closePopup(MonoSingleton<Ingame>.Instance.Popup_Select);
        Object_InGame.SetActive(false);
        fadeInOut(mFadeInOut, ALPHA_DURATION, 1.0f, 0.0f);
        yield return new WaitForSeconds(0.3f);
        mFadeInOut.SetActive(false);
    }

    // 사건 보드로 간다
    public void onClickDetected()
    {
        Base._instance.onPopupNote();
    }

    /*--------------------------------------------------------------
	* name  : FadeInOut ()	
	* desc  : 페이드 인 아웃을 해준다.
	* param : 페이드인 하는 오브젝트, 지속시간, 시작값, 끝값
	* return: 
	---------------------------------------------------------------*/
    private void fadeInOut(GameObject fadein, float duration, float from, float to)
    {
        // Activates the fader, then rewinds and re-targets its TweenAlpha on every call. This lets
        // one fader object play both 0→1 and 1→0.
        fadein.SetActive(true);
        fadein.GetComponent<TweenAlpha>().enabled = true;
        fadein.GetComponent<TweenAlpha>().ResetToBeginning();
        fadein.GetComponent<TweenAlpha>().duration = duration;
        fadein.GetComponent<TweenAlpha>().from = from;
        fadein.GetComponent<TweenAlpha>().to = to;
        fadein.GetComponent<TweenAlpha>().PlayForward();
    }

    /*--------------------------------------------------------------
    * name  : openPopup ()	
    * desc  : 팝업 여는 함수
    * param : 팝업
    * return: 
    ---------------------------------------------------------------*/
    public void openPopup(GameObject popup)
    {
        popup.SetActive(true);
    }

    /*--------------------------------------------------------------
    * name  : closePopup ()	
    * desc  : 팝업 닫는 함수
    * param : 팝업
    * return: 
    ---------------------------------------------------------------*/
    public void closePopup(GameObject popup)
    {
        popup.SetActive(false);
    }

    /// <summary>
    /// Sets the line first, then opens the talk box with that text.
    /// </summary>
    private void DefalutTTtext(string ment)
    {
        Defalut_Text.text = ment;
        TTDefalutTalk();
    }

    /// <summary>
    /// Hides the store and day-end buttons and fades the talk box in from the start of its tween.
    /// The character image is set to the sprite that AssetBundleManager returns for key "a1".
    /// </summary>
    private void TTDefalutTalk()
    {
        Button_DayEnd.SetActive(false);
        Button_Store.SetActive(false);
        Defalut_Talk.SetActive(true);
        Defalut_Talk.GetComponent<TweenAlpha>().enabled = true;
        Defalut_Talk.GetComponent<TweenAlpha>().ResetToBeginning();
        Defalut_Talk.GetComponent<TweenAlpha>().PlayForward();
        Sprite CharImg = (Singleton<AssetBundleManager>.Instance.getObject("a1", typeof(Sprite)) as Sprite);
        Defalut_Talk.transform.FindChild("GameObject").FindChild("Charcacter").GetComponent<UI2DSprite>().sprite2D = CharImg;
    }

    /// <summary>
    /// Dismissing the talk restores the top bar and the buttons, and it clears isActionMoveMap.
    /// This is the only place that releases the lock after the locked-room or missing-clue message.
    /// </summary>
    public void onClickDefalutNext()
    {

        mTop.SetActive(true);
        Button_DayEnd.SetActive(true);
        Button_Store.SetActive(true);
        Defalut_Talk.SetActive(false);
        isActionMoveMap = false;
        // After the locked computer-room message on play 0, the top bar is hidden again.
        if (UserInfoManager.instance().getSavePlay() == 0 && MAP_NAME.Equals("ComRoom"))
        {
            mTop.SetActive(false);
        }
    }

    /*--------------------------------------------------------------
	* name  : onBackPressed	()	
	* desc  : 뒤로 가기 처리
	* param : 
	* return: 
	---------------------------------------------------------------*/
    public override void onBackPressed()
    {
        // Inside a room or the store, back only logs. On the map, it asks whether to return to the
        // main screen.
        if (Object_InGame.activeSelf == true)
        {
            Debug.Log("Object_InGame : " + Object_InGame.activeSelf);
        }
        else
        {
            Base._instance.onPopupBack("메인으로\n돌아가시겠습니까?");
        }
    }

    /// <summary>
    /// Handlers go into the static delegate updateGoldHandlers, so they are shared by all instances and
    /// stay after the scene is destroyed unless they are removed.
    /// </summary>
    public static event System.Action EventUpdateGold
    {
        add
        {
            updateGoldHandlers += value;
        }
        remove
        {
            updateGoldHandlers -= value;
        }
    }


}
