/*
 * Plays a scripted end-of-day sequence. Rows are read from an XML file chosen by the saved play
 * and day, and shown one at a time, with mDayEndIndex as the cursor and loadDayEndData as the
 * single dispatcher that hides the panels and renders the current row by its type. The script
 * advances in two ways: taps on next, choice, info and purchase buttons increment the index and
 * call loadDayEndData, and coroutines advance it themselves after a fade, crime animation,
 * illustration or typing effect, while isActionIllust and isActionDeth block taps. Branching uses
 * mTag: a row with a nonzero tag plays only when that tag matches the one set by the last choice
 * or purchase button. Special row types jump the cursor back to the choice or purchase row, or
 * past a tagged block. Clues shown in the info popup are saved the first time they appear, and the
 * end row advances the saved day and moves to the story scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DayEndManager : Scene {

    /// <summary>
    /// Gray tint, 103/255 per channel and fully opaque, given to a face or accessory layer that has
    /// no sprite on the current row.
    /// </summary>
    private Color charFalse = new Color(103.0f / 255.0f, 103.0f / 255.0f, 103.0f / 255.0f, 255.0f / 255.0f);
    /// <summary>
    /// Full-brightness tint for body, face and accessory layers that are shown.
    /// </summary>
    private Color charTrue = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
    /// <summary>
    /// Black at 176/255 opacity. characterFocus paints it over a copy of a character's sprite on
    /// its Shadow child to dim the character that is not in focus.
    /// </summary>
    private Color charShadow = new Color(0.0f, 0.0f, 0.0f, 176.0f / 255.0f);

    public UI2DSprite mSpriteTest;
    /// <summary>
    /// Holds a child named bg whose TweenAlpha is driven by FadeOut and FadeIn. It is looked up by
    /// name on every call, so the child must keep that name.
    /// </summary>
    public GameObject mFadeInOut;

    /// <summary>
    /// Backdrop for the dream illustration and typing sequences. It receives either a black
    /// background or a bundle sprite.
    /// </summary>
    public GameObject Illust_Object;
    public GameObject illust1;
    public GameObject illust2;
    /// <summary>
    /// Label that animationTypeing fills one character at a time.
    /// </summary>
    public GameObject Label_Typing;

    // Day End Obejct
    public UI2DSprite Background_DyEnd;
    /// <summary>
    /// Parent of the three character slots. loadDayEndData hides it before every row and shows it
    /// again only for talk-type rows.
    /// </summary>
    public GameObject Object_Chacter;
    public GameObject Character_L;
    public GameObject Character_C;
    public GameObject Character_R;

    // Message Object
    public GameObject Object_Talk;
    public UILabel Label_Talk;
    public GameObject Sprite_Name;

    /// <summary>
    /// Name of the background now on screen. dayEndLayout reloads the sprite only when a row names
    /// a different one.
    /// </summary>
    public string mBackground = string.Empty;
    /// <summary>
    /// BGM now playing. A row restarts music only when it names a different track.
    /// </summary>
    private string mBGM = string.Empty;
    /// <summary>
    /// Text of the last talk line. An empty message clears this field, but Label_Talk keeps showing
    /// its old text.
    /// </summary>
    private string mMessage = string.Empty;

    public GameObject Button_Next;

    // Choice Select
    public GameObject Popup_Msg_Select;
    public GameObject[] Button_Msg_Select;
    /// <summary>
    /// Indexed 0 to 2 for select_msg_1 to select_msg_3, so all three labels must be assigned.
    /// </summary>
    public UILabel[] Lable_Msg_Select;
    /// <summary>
    /// Row type that the XML_DAYEND_SELECT_END scan searches for. It is set to the last-talk type
    /// on fixed paths, to XML_TYPE_CHOICE when a choice is shown, and to XML_3_CHOICE_END_TALK once
    /// all three choices are used.
    /// </summary>
    public int mType = 0;
    /// <summary>
    /// Current branch tag. When it is 0, only untagged rows play. Choice and purchase buttons set
    /// it to 1, 2 or 3 before advancing.
    /// </summary>
    public int mTag = 0;
    /// <summary>
    /// Record which choices were picked during this scene. Once all three are set, the next
    /// XML_DAYEND_SELECT_END row leaves the choice loop.
    /// </summary>
    private bool isCheckButton1 = false;
    private bool isCheckButton2 = false;
    private bool isCheckButton3 = false;

    // Inapp Select
    public GameObject Popup_Inapp_Select;
    public GameObject[] Button_Inapp;
    /// <summary>
    /// Index 0 shows select_msg_1 and index 1 shows select_msg_2 of the purchase row.
    /// </summary>
    public UILabel[] Label_Inapp;

    /// <summary>
    /// Confirmation popup that the second purchase button opens when the player has at least 1500
    /// gold. onClickYesNo closes it.
    /// </summary>
    public GameObject Popup_Inapp_Select_2;

    // Popup Info
    public GameObject Popup_Info;
    public UILabel Popup_Info_Label;
    public UI2DSprite Popup_Info_Img;

    /// <summary>
    /// Photo panel that MurderPlaceOn fades in and MurderPlaceOff fades back out.
    /// </summary>
    public GameObject Murder_Place;
    /// <summary>
    /// Played by DethPlaceAnim for a row whose animation is CrimeAnimation.
    /// </summary>
    public GameObject CrimeAnimation;

    /// <summary>
    /// Item panel that ItemGetOn fades in and ItemGetOff fades out.
    /// </summary>
    public GameObject Info_Place;


    // Data
    private List<IngameData> mListDayEnd;

    /// <summary>
    /// Cursor into mListDayEnd. Each step forward is an increment followed by loadDayEndData.
    /// </summary>
    private int mDayEndIndex = 0;

    /// <summary>
    /// Play and day numbers read from the save in dayEndDataSetting. They select the XML file, the
    /// days that skip the hidden story, the illustration backdrop and the purchase flags.
    /// </summary>
    private int mPlay = 0;
    private int mDay = 0;

    void Start()
    {

        // Saves this scene as the last scene before the script starts rendering.
        UserInfoManager.instance().setSaveLastScene(Strings.SCENE_DAYEND);
        dayEndDataSetting();
    }

    void Update()
    {

    }


    /// <summary>
    /// Loads the day's script and picks the starting row, then renders it. Every path either starts
    /// at row 0 or jumps to the first XML_DAYEND_LAST_TALK row.
    /// </summary>
    void dayEndDataSetting()
    {
        mPlay = UserInfoManager.instance().getSavePlay();
        mDay = UserInfoManager.instance().getSaveDay();
        mListDayEnd = new List<IngameData>();
        // Example: play 1 and day 3 read "xml/DayEnd/Play_1/DayEnd_Day_3". The empty list created
        // above is replaced by the parser's result.
        mListDayEnd = XmlParser.Read<IngameData>("xml/DayEnd/Play_" + mPlay + "/DayEnd_Day_" + mDay, false, false);

        // Store item 0 marks the hidden story as bought. It is cleared by the XML_TYPE_END row
        // when the day advances, so it only lasts for the current day.
        bool isHidden = UserInfoManager.instance().getSaveStoreItem(0);

        // Day 4에 한번, Day 8에 한번, Day 9에 한번 무조건 결제여부에 상관없이 나오게 하기
        if (mDay == 4 || mDay == 8 || mDay == 9)
        {
            // Days 4, 8 and 9 jump to the first last-talk row whether or not the hidden story was
            // bought. The scan stops only at a matching row, so the script must contain one.
            mType = Integers.XML_DAYEND_LAST_TALK;
            while (mType != mListDayEnd[mDayEndIndex].type)
                mDayEndIndex += 1;

            loadDayEndData();
        }
        // 인앱을 구매했으면
        else if (isHidden)
        {
            // Only on other days, and only with store item 0 set, does the script play from row 0.
            loadDayEndData();
        }
        else
        {
            // Without the purchase, other days start at the same last-talk row as the fixed days.
            mType = Integers.XML_DAYEND_LAST_TALK;
            while (mType != mListDayEnd[mDayEndIndex].type)
                mDayEndIndex += 1;

            loadDayEndData();
        }

    }

    /// <summary>
    /// Renders the row at mDayEndIndex. It first skips rows whose tag does not match mTag, then
    /// hides the talk, character, info and choice panels, then dispatches on the row type. Several
    /// types move the cursor and call this method again.
    /// </summary>
    void loadDayEndData()
    {
        // Example: mTag 2 and rows tagged 1, 1, 2 cause two recursive skips, and the third row
        // renders. An untagged row always passes. There must be a later row that passes the
        // filter, or indexing runs past the list.
        if (mListDayEnd[mDayEndIndex].tag != 0)
        {
            if (mTag != mListDayEnd[mDayEndIndex].tag)
            {
                mDayEndIndex += 1;
                loadDayEndData();
                return;
            }
        }

        // The purchase popups are not in this hide list, so they stay open until their buttons
        // close them.
        Object_Talk.SetActive(false);
        Object_Chacter.SetActive(false);
        Popup_Info.SetActive(false);
        Popup_Msg_Select.SetActive(false);

        switch (mListDayEnd[mDayEndIndex].type)
        {
            // Type 1:  Talk Data
            case Integers.XML_TYPE_TALK:
                Object_Talk.SetActive(true);
                Object_Chacter.SetActive(true);
                dayEndLayout(mListDayEnd[mDayEndIndex]);
                break;

            // Type 50:  Popup Info Data
            case Integers.XML_POPUP_INFO:
                openPopupInfo(mListDayEnd[mDayEndIndex], Popup_Info_Label, Popup_Info_Img);
                break;

            // Type 2 : Choice Data
            case Integers.XML_TYPE_CHOICE:
                // Recorded so that a later XML_DAYEND_SELECT_END row can scan back to this choice
                // row.
                mType = Integers.XML_TYPE_CHOICE;
                Object_Talk.SetActive(false);
                Object_Chacter.SetActive(false);
                Popup_Msg_Select.SetActive(true);
                addChoiceLayout();
                break;

            // All Choice Input
            case Integers.XML_DAYEND_SELECT_END:
                // Jumps back to the first choice row, with the tag cleared, so the player can pick
                // again. Example: after picking choice 1, the rows tagged 1 play, this row returns
                // to the choice, and the choice shows again.
                mDayEndIndex = 0;
                mTag = 0;
                while (mType != mListDayEnd[mDayEndIndex].type)
                {
                    if (isCheckButton1 && isCheckButton2 && isCheckButton3)
                    {
                        // Once choices 1, 2 and 3 have all been picked, the cursor goes instead to
                        // the first XML_3_CHOICE_END_TALK row. mType stays on that value
                        // afterwards.
                        mType = Integers.XML_3_CHOICE_END_TALK;
                        mDayEndIndex = 0;
                        while (mType != mListDayEnd[mDayEndIndex].type)
                            mDayEndIndex += 1;
                        break;
                    }
                    mDayEndIndex += 1;
                }
                Debug.Log("뀨뀨" + mDayEndIndex + " mType : " + mType + "mListDayEnd[mDayEndIndex].type : " + mListDayEnd[mDayEndIndex].type);
                loadDayEndData();
                break;

            // Type 11:  Talk Data ( 선택한 Item Data를 보고 및 온 Data )
            case Integers.XML_3_CHOICE_END_TALK:
                Object_Talk.SetActive(true);
                Object_Chacter.SetActive(true);
                dayEndLayout(mListDayEnd[mDayEndIndex]);
                break;

            // Type 12:  Talk Data ( 상점에 구입하지 않았을 경우 )
            case Integers.XML_DAYEND_LAST_TALK:
                Object_Talk.SetActive(true);
                Object_Chacter.SetActive(true);
                dayEndLayout(mListDayEnd[mDayEndIndex]);
                break;

            // Type 13:  Talk Data ( 전체 )
            case Integers.XML_TYPE_ILLUST:
                // Illustration and typing rows keep the talk window and characters hidden. Their
                // animation field starts the coroutine that later advances the script.
                dayEndLayout(mListDayEnd[mDayEndIndex]);
                break;

            // Type 14:  Talk Data ( 전체 )
            case Integers.XML_TYPE_TYPING:
                dayEndLayout(mListDayEnd[mDayEndIndex]);
                break;

            // Type 3333: Inapp Select
            case Integers.XML_INAPP_SELECT:
                Object_Talk.SetActive(false);
                // The player must answer through onClickInapp, which sets mTag 1 or 2 and advances
                // into the matching tagged rows.
                openPopupInappSelect();
                break;

            // Type 4444: count Data
            case Integers.XML_INAPP_RETURN_SELECT:
                Debug.Log("결재 안했을때 어디냐> : " + mDayEndIndex);
                if (mListDayEnd[mDayEndIndex].type == Integers.XML_INAPP_RETURN_SELECT)
                {
                    // Sends the cursor back to the first purchase-select row with the tag cleared,
                    // so the purchase popup opens again.
                    mTag = 0;
                    mDayEndIndex = 0;
                    while (mListDayEnd[mDayEndIndex].type != Integers.XML_INAPP_SELECT)
                        mDayEndIndex += 1;
                    Debug.Log("결재 안했을때 : " + mDayEndIndex);
                    loadDayEndData();
                }
                break;

            // Type 5555: search Data
            case Integers.XML_INAPP_NEXT_SELECT:
                // Clears the tag and moves forward past the rest of the tagged block to the next
                // untagged row. The cursor moves only if this row itself is tagged; an untagged
                // row would be loaded again.
                mTag = 0;
                while (mListDayEnd[mDayEndIndex].tag != 0)
                    mDayEndIndex += 1;

                loadDayEndData();
                break;

            // Type 10: next day
            case Integers.XML_TYPE_END:

                // Reports the finished day, then resets per-day state: skip flags, the day's store
                // item, and the day's clue count.
                Base._instance.adbrixTiming_Day(mPlay, mDay);

                // 새로운 날로 진입하므로 미리 flag 초기화 하여 고려사항 최소화
                for (int i = 0; i < Strings.MAP_NAME_SKIP.Length; i++)
                    UserInfoManager.instance().setSaveSkip(Strings.MAP_NAME_SKIP[i], false);

                UserInfoManager.instance().setSaveStoreItem(0, false);
                // The day is incremented from the saved value, not from mDay.
                UserInfoManager.instance().setSaveDay(UserInfoManager.instance().getSaveDay() + 1);
                UserInfoManager.instance().setSaveDayClueCnt(0);
                UserInfoManager.instance().setSaveLastScene(Strings.SCENE_STORY);
                Base._instance.setStoryType(Strings.TYPE_STORY);

                // The stack depth decides between popping and pushing, as explained below.
                int sceneCnt = Singleton<SceneManager>.Instance.countScene();
                Debug.Log("씬카운트 : " + sceneCnt);

                // With more than four scenes on the stack (the boot scene at its bottom), the scene manager pops back to the
                // existing story scene. Otherwise the story scene is pushed. This keeps a second
                // story scene from being stacked on top.
                if (sceneCnt > 4)
                {
                    Debug.Log("1");
                    // 해당 스택에 선언된 해당 씬이있는지 체크후 있으면 그 화면으로 이동
                    Singleton<SceneManager>.Instance.popSceneForName(Strings.SCENE_STORY, null);

                }
                else
                {
                    Debug.Log("2");
                    Singleton<SceneManager>.Instance.pushScene(Strings.SCENE_STORY, null);
                }


                break;



        }
    }

    /// <summary>
    /// Applies one row to the screen: background, music, sound effect, nameplate, talk text, the
    /// three character slots, and an optional named animation. Fields that are empty leave the
    /// current background and music unchanged.
    /// </summary>
    void dayEndLayout(IngameData dayend)
    {
        // This block only writes to the log and changes no state.
        if (dayend.index != 0)
        {
            if (mListDayEnd.Count <= mDayEndIndex && dayend.type == Integers.XML_TYPE_TALK && mTag == 0)
            {
                Debug.Log("저장할 dayend.index : " + dayend.index);
            }
        }

        // background
        if (!dayend.background.Equals(string.Empty))
        {
            // A row that repeats the current background name does not trigger another resource
            // load.
            if (!dayend.background.Equals(mBackground))
            {

                mBackground = dayend.background;

                // The sprite comes from Resources under Image/background/ plus the row's
                // background name.
                Background_DyEnd.sprite2D = Resources.Load<Sprite>("Image/background/" + mBackground);
            }
        }
        // bgm
        if (!dayend.bgm.Equals(string.Empty))
        {
            // Music restarts only on a change of name. A sound effect, by contrast, plays on every
            // row that names one.
            if (!mBGM.Equals(dayend.bgm))
            {
                mBGM = dayend.bgm;
                Base._instance.setSoundPlayBgm(mBGM);
            }
        }
        // sound
        if (!dayend.sound.Equals(string.Empty))
        {
            Base._instance.setSoundPlaySE(dayend.sound);
        }


        // name
        if (dayend.name.Equals(string.Empty))
        {
            // A row without a speaker hides the nameplate. Otherwise the nameplate's Label_Name
            // child shows the name.
            Sprite_Name.SetActive(false);
        }
        else
        {
            Sprite_Name.SetActive(true);
            Sprite_Name.transform.FindChild("Label_Name").GetComponent<UILabel>().text = dayend.name;
        }
        // message
        if (dayend.message.Equals(string.Empty))
        {
            // The label is not cleared here, so the previous line stays visible if the talk window
            // is shown.
            mMessage = string.Empty;
        }
        else
        {
            // A message containing "comment" is logged and hides the talk window instead of being
            // shown. mMessage and the label keep their previous values.
            if (dayend.message.Contains("comment"))
            {
                Debug.Log(dayend.message);
                Object_Talk.SetActive(false);
            }
            else
            {
                mMessage = dayend.message.ToString();

                // Resetting and replaying the tween fades in each new line from the start, even
                // when the tween is already running.
                Label_Talk.text = mMessage;
                Label_Talk.GetComponent<TweenAlpha>().enabled = true;
                Label_Talk.GetComponent<TweenAlpha>().ResetToBeginning();
                Label_Talk.GetComponent<TweenAlpha>().PlayForward();
            }
        }

        // An empty body hides the slot. characterUIChanage then clears the slot's stored name and
        // sprites, so the next body placed here fades in.
        if (dayend.character_L_body.Equals(string.Empty))
        {
            Character_L.SetActive(false);
            // characterUIChanage reads the body from the row according to position, so the body
            // argument passed here is replaced.
            characterUIChanage(dayend, Character_L, "L", string.Empty, dayend.character_L_face, dayend.character_L_acc, string.Empty);
        }
        else
        {
            Character_L.SetActive(true);
            characterUIChanage(dayend, Character_L, "L", dayend.character_L_body, dayend.character_L_face, dayend.character_L_acc, "L_CharAlphaAnim");
            // characterFocus runs after each non-empty slot is set up, so the call after the last
            // shown slot decides visibility and shadows.
            characterFocus(dayend.character_focus);
        }

        if (dayend.character_C_body.Equals(string.Empty))
        {
            Character_C.SetActive(false);
            characterUIChanage(dayend, Character_C, "C", string.Empty, dayend.character_C_face, dayend.character_C_acc, string.Empty);
        }
        else
        {
            Character_C.SetActive(true);
            characterUIChanage(dayend, Character_C, "C", dayend.character_C_body, dayend.character_C_face, dayend.character_C_acc, "C_CharAlphaAnim");
            characterFocus(dayend.character_focus);
        }

        if (dayend.character_R_body.Equals(string.Empty))
        {
            Character_R.SetActive(false);
            characterUIChanage(dayend, Character_R, "R", string.Empty, dayend.character_R_face, dayend.character_R_acc, string.Empty);
        }
        else
        {
            Character_R.SetActive(true);
            characterUIChanage(dayend, Character_R, "R", dayend.character_R_body, dayend.character_R_face, dayend.character_R_acc, "R_CharAlphaAnim");
            characterFocus(dayend.character_focus);
        }


        // Keywords are matched exactly and are case-sensitive. The FadeIn, CrimeAnimation, Illust
        // and Typing keywords advance the script by themselves; the others wait for a tap.
        if (!dayend.animation.Equals(string.Empty))
        {
            // Fade In / Out
            if (dayend.animation.Equals("FadeIn"))
            {
                // The FadeIn keyword runs FadeInCoroutine, which calls FadeOut (overlay alpha 0 to
                // 1), then advances after 1.5 s.
                StartCoroutine(FadeInCoroutine());
            }

            if (dayend.animation.Equals("FadeOut"))
            {
                // The FadeOut keyword calls FadeIn (overlay alpha 1 to 0). It neither blocks taps
                // nor advances.
                FadeIn();
            }

            // 멸절 애니
            if (dayend.animation.Equals("CrimeAnimation"))
            {
                // Set before the coroutine starts, so a tap during the 3 s animation is ignored.
                isActionDeth = true;
                Object_Chacter.SetActive(false);
                Object_Talk.SetActive(false);
                Handheld.Vibrate();
                StartCoroutine(DethPlaceAnim());
            }

            // 범행장소에 사진이 나타나는 애니메이션
            if (dayend.animation.Equals("MurderPlaceOn"))
            {
                // The photo panel is activated and its tween restarted, so it fades in even if it
                // was reversed earlier.
                Murder_Place.SetActive(true);
                Murder_Place.GetComponent<TweenAlpha>().enabled = true;
                Murder_Place.GetComponent<TweenAlpha>().ResetToBeginning();
                Murder_Place.GetComponent<TweenAlpha>().PlayForward();

                if (!dayend.item_img.Equals(string.Empty))
                {
                    // The photo comes from Resources under Image/Murder/ and is placed on the
                    // panel's child named Sprite.
                    Murder_Place.transform.FindChild("Sprite").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Image/Murder/" + dayend.item_img.ToString());
                }
            }

            // 범행장소에 사진이 사라 지는 애니메이션
            if (dayend.animation.Equals("MurderPlaceOff"))
            {
                // Only the tween is reversed. The panel stays active at zero alpha.
                Murder_Place.GetComponent<TweenAlpha>().PlayReverse();
            }

            // 아이템 획득 애니메이션
            if (dayend.animation.Equals("ItemGetOn"))
            {
                // Same fade-in pattern as the photo panel. The item image comes from Image/Item/
                // and goes onto the sprite/item child.
                Info_Place.SetActive(true);
                Info_Place.GetComponent<TweenAlpha>().enabled = true;
                Info_Place.GetComponent<TweenAlpha>().ResetToBeginning();
                Info_Place.GetComponent<TweenAlpha>().PlayForward();

                if (!dayend.item_img.Equals(string.Empty))
                {
                    Info_Place.transform.FindChild("sprite").FindChild("item").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Image/Item/" + dayend.item_img.ToString());
                }
            }

            // 아이템 획득 애니메이션 종료
            if (dayend.animation.Equals("ItemGetOff"))
            {
                Info_Place.GetComponent<TweenAlpha>().PlayReverse();
            }

            // 꿈에 나온 그림 보여주기
            if (dayend.animation.Equals("Illust"))
            {
                // Shown after a 1.5 s delay through IllustCoroutine. The row's illust_before and
                // illust_after fields name the two images.
                StartCoroutine(IllustCoroutine(mPlay, mDay));
            }

            // 타이핑
            if (dayend.animation.Equals("Typing"))
            {
                // Types the raw message, while the talk label has already been set to the same
                // text unless it contained "comment".
                StartCoroutine(animationTypeing(dayend.message));
            }

        }


    }

    // 캐릭터 위치에 따른 커스테드
    void characterFocus(int focus)
    {
        // Focus 0 shows L and R without C. L's shadow is turned off, and R is dimmed by a dark
        // copy of its own sprite.
        if (focus == 0)
        {
            // L C R
            Character_L.SetActive(true);
            Character_C.SetActive(false);
            Character_R.SetActive(true);
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;

            // The shadow copies whatever sprite the slot holds at this call. A later call, after
            // that slot is set up, copies it again.
            Sprite R = Character_R.GetComponent<UI2DSprite>().sprite2D;
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = true;
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().sprite2D = R;
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().color = charShadow;
        }

        // Focus 1 is the mirror of 0: R stays at full brightness and L is dimmed.
        if (focus == 1)
        {

            Character_L.SetActive(true);
            Character_C.SetActive(false);
            Character_R.SetActive(true);
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;

            Sprite L = Character_L.GetComponent<UI2DSprite>().sprite2D;
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = true;
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().sprite2D = L;
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().color = charShadow;
        }

        // Focus 2 shows the center slot alone, without its shadow.
        if (focus == 2)
        {
            // center
            Character_L.SetActive(false);
            Character_C.SetActive(true);
            Character_R.SetActive(false);
            Character_C.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;
        }

        // Focus 3 shows L and R, both dimmed.
        if (focus == 3)
        {
            Character_L.SetActive(true);
            Character_C.SetActive(false);
            Character_R.SetActive(true);

            Sprite L = Character_L.GetComponent<UI2DSprite>().sprite2D;
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = true;
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().sprite2D = L;
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().color = charShadow;

            Sprite R = Character_R.GetComponent<UI2DSprite>().sprite2D;
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = true;
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().sprite2D = R;
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().color = charShadow;
        }

        // Focus 4 removes all three shadows and leaves each slot's visibility unchanged. Any other
        // value changes nothing.
        if (focus == 4)
        {
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;
            Character_C.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;
        }
    }


    /// <summary>
    /// Sets the flag before waiting, so taps during the 1.5 s delay are ignored. DreamIllust then
    /// runs the rest and advances.
    /// </summary>
    IEnumerator IllustCoroutine(int play, int day)
    {
        isActionIllust = true;
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(DreamIllust(play, day));
    }

    /// <summary>
    /// Darkens the overlay through FadeOut, holds taps for 1.5 s, then clears the flag and advances
    /// one row.
    /// </summary>
    IEnumerator FadeInCoroutine()
    {
        isActionIllust = true;
        FadeOut();
        yield return new WaitForSeconds(1.5f);
        isActionIllust = false;
        mDayEndIndex += 1;
        loadDayEndData();
    }

    /// <summary>
    /// Plays the crime animation, waits 3 s, then clears isActionDeth and advances one row.
    /// </summary>
    IEnumerator DethPlaceAnim()
    {
        CrimeAnimation.SetActive(true);
        CrimeAnimation.GetComponent<Animation>().Play();

        yield return new WaitForSeconds(3.0f);
        isActionDeth = false;
        mDayEndIndex += 1;
        loadDayEndData();
    }

    /// <summary>
    /// The single step forward shared by taps, choices, purchases and the info confirm button.
    /// </summary>
    public void onNextCallbak()
    {
        mDayEndIndex += 1;
        loadDayEndData();
    }

    /// <summary>
    /// True only while DethPlaceAnim runs. onClickNext checks it, but onBackPressed does not.
    /// </summary>
    private bool isActionDeth = false;

    public void onClickNext()
    {
        // Stops a tap from advancing the index while DethPlaceAnim, a fade, an illustration or
        // typing is also about to advance it.
        if (isActionDeth || isActionIllust)
            return;

        onNextCallbak();
    }

    /// <summary>
    /// Copies up to three choice texts into the labels. A text that is empty leaves that label
    /// showing whatever it held before.
    /// </summary>
    void addChoiceLayout()
    {
        if (!mListDayEnd[mDayEndIndex].select_msg_1.Equals(string.Empty))
        {
            Lable_Msg_Select[0].text = mListDayEnd[mDayEndIndex].select_msg_1;
        }
        if (!mListDayEnd[mDayEndIndex].select_msg_2.Equals(string.Empty))
        {
            Lable_Msg_Select[1].text = mListDayEnd[mDayEndIndex].select_msg_2;
        }
        if (!mListDayEnd[mDayEndIndex].select_msg_3.Equals(string.Empty))
        {
            Lable_Msg_Select[2].text = mListDayEnd[mDayEndIndex].select_msg_3;
        }
    }

    /// <summary>
    /// The button's GameObject name must be exactly Btn_Msg_1, Btn_Msg_2 or Btn_Msg_3. The matching
    /// number becomes mTag, so the next rows tagged with that number play.
    /// </summary>
    public void onClickChoice(GameObject button)
    {
        if (button.name.Equals("Btn_Msg_1"))
        {
            isCheckButton1 = true;
            mTag = 1;
            onNextCallbak();
        }
        if (button.name.Equals("Btn_Msg_2"))
        {
            isCheckButton2 = true;
            mTag = 2;
            onNextCallbak();
        }
        if (button.name.Equals("Btn_Msg_3"))
        {
            isCheckButton3 = true;
            mTag = 3;
            onNextCallbak();
        }
    }

    /// <summary>
    /// Last body sprite name per slot, indexed 0 for L, 1 for C and 2 for R. The static fields are
    /// initialized before this instance array, so it starts as three empty strings.
    /// </summary>
    string[] mCharacter = { mCharacterL, mCharacterC, mCharacterR };
    static string mCharacterL = string.Empty;
    static string mCharacterC = string.Empty;
    static string mCharacterR = string.Empty;

    /// <summary>
    /// Slot index chosen by characterUIChanage from its position argument.
    /// </summary>
    private int mPosionIndex = 0;

    /// <summary>
    /// Updates one character slot from the row. The slot object and body come from position, while
    /// face, acc and anim are used as passed. A new character fades in through the named Animation
    /// clip; the same character keeps its place and only swaps sprites.
    /// </summary>
    void characterUIChanage(IngameData mData, GameObject characterUI, string position, string body, string face, string acc, string anim)
    {
        switch (position)
        {
            case "L":
                characterUI = Character_L;
                body = mData.character_L_body;
                mPosionIndex = 0;
                break;
            case "C":
                characterUI = Character_C;
                body = mData.character_C_body;
                mPosionIndex = 1;
                break;
            case "R":
                characterUI = Character_R;
                body = mData.character_R_body;
                mPosionIndex = 2;
                break;
        }

        // Clearing the stored name here is what makes the next body placed in this slot play its
        // fade-in animation.
        if (body.Equals(string.Empty))
        {
            mCharacter[mPosionIndex] = string.Empty;
            characterUI.GetComponent<UI2DSprite>().sprite2D = null;
            characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().sprite2D = null;
            characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().sprite2D = null;
            characterUI.GetComponent<UI2DSprite>().enabled = false;
            characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().enabled = false;
            characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().enabled = false;
        }
        else
        {

            // getObject plus "as" gives null if the asset is missing or is not a Sprite. The
            // Substring below then throws.
            Sprite body_sprite = Singleton<AssetBundleManager>.Instance.getObject(body.ToString(), typeof(Sprite)) as Sprite;

            // Only the first character of the sprite name is compared with the start of the name
            // stored for this slot. Example: stored "a_01" and new "a_02" share "a", so the body is
            // swapped with no fade.
            string tmp = body_sprite.name.Substring(0, 1);
            // An empty stored name never contains a letter, so a character's first appearance in a
            // slot always takes the else branch. That branch adds the AnimatedAlpha that the
            // alpha line at the end relies on.
            if (mCharacter[mPosionIndex].StartsWith(tmp))
            {
                // 이전값이랑 같아
                characterUI.GetComponent<UI2DSprite>().color = charTrue;
                characterUI.GetComponent<UI2DSprite>().sprite2D = body_sprite;
            }
            else
            {
                // 이전값이랑 달라



                mCharacter[mPosionIndex] = body_sprite.name;

                characterUI.GetComponent<UI2DSprite>().sprite2D = body_sprite;
                if (characterUI.GetComponent<AnimatedAlpha>() == null)
                {
                    characterUI.AddComponent<AnimatedAlpha>();
                    characterUI.GetComponent<AnimatedAlpha>().enabled = true;
                }
                else
                {
                    characterUI.GetComponent<AnimatedAlpha>().enabled = true;
                }

                // The slot must carry an Animation component with a clip named by anim, such as
                // L_CharAlphaAnim.
                characterUI.GetComponent<Animation>().enabled = true;
                characterUI.GetComponent<Animation>().Play(anim);
            }





            // A face or accessory name is loaded from the asset bundle and drawn at full
            // brightness.
            if (!face.Equals(string.Empty))
            {
                Sprite face_sprite = Singleton<AssetBundleManager>.Instance.getObject(face.ToString(), typeof(Sprite)) as Sprite;
                characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().enabled = true;
                characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().sprite2D = face_sprite;
                characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().color = charTrue;
            }
            else
            {
                // With no face, the sprite is removed and the layer is tinted gray. The Face child
                // must carry an AnimatedColor component, as the Acc child must below.
                characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().sprite2D = null;
                characterUI.transform.FindChild("Face").GetComponent<AnimatedColor>().enabled = false;
                characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().color = charFalse;
            }

            if (!acc.Equals(string.Empty))
            {
                Sprite acc_sprite = Singleton<AssetBundleManager>.Instance.getObject(acc.ToString(), typeof(Sprite)) as Sprite;
                characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().sprite2D = acc_sprite;
                characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().enabled = true;
                characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().color = charTrue;
            }
            else
            {
                characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().sprite2D = null;
                characterUI.transform.FindChild("Acc").GetComponent<AnimatedColor>().enabled = false;
                characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().color = charFalse;
            }

            characterUI.GetComponent<UI2DSprite>().enabled = true;
            characterUI.GetComponent<AnimatedAlpha>().alpha = 1.0f;

        }
    }

    /// <summary>
    /// Fades the info popup in from alpha 0 to 1 over 0.7 s, adding a TweenAlpha if none exists,
    /// then records and displays the row's clue. The popup stays open until onClickInfoConfirm
    /// advances.
    /// </summary>
    void openPopupInfo(IngameData data, UILabel label, UI2DSprite sprite)
    {
        Popup_Info.SetActive(true);
        // Popup Info Achive 애니메이션

        if (Popup_Info.GetComponent<TweenAlpha>() == null)
        {
            Popup_Info.AddComponent<TweenAlpha>();
        }

        Popup_Info.GetComponent<TweenAlpha>().enabled = true;
        Popup_Info.GetComponent<TweenAlpha>().ResetToBeginning();
        Popup_Info.GetComponent<TweenAlpha>().from = 0f;
        Popup_Info.GetComponent<TweenAlpha>().to = 1f;
        Popup_Info.GetComponent<TweenAlpha>().duration = 0.7f;
        Popup_Info.GetComponent<TweenAlpha>().PlayForward();


        // The fields Popup_Info_Label and Popup_Info_Img are the targets here, not this method's
        // label and sprite parameters.
        saveItemNClue(data, Popup_Info_Label);
    }

    /// <summary>
    /// Saves a clue the first time it appears, then fills the popup with its text and image. A row
    /// whose item_type is empty or unknown only updates the display.
    /// </summary>
    void saveItemNClue(IngameData data, UILabel label)
    {
        // set Item
        //로컬에서 아이템 찾기 (UserInfoManager에 해당 날의 첫 발견 아이템 ID와 History전체 보유 아이템 ID를 관리한다.)
        if (!data.item_type.Equals(string.Empty))
        {
            if (data.item_type.Equals("item"))
            {
                int item_id = data.item_get;
                // 해당 날의 아이템 리스트에 존재 하지 않으면
                if (!UserInfoManager.instance().getSaveItem_Item(item_id))
                {
                    // Only a first discovery raises the day's clue count and sets the note and
                    // bookmark flags. A duplicate adds nothing.
                    UserInfoManager.instance().setSaveDayClueCnt(UserInfoManager.instance().getSaveDayClueCnt() + 1);
                    UserInfoManager.instance().setSaveItem_Item(item_id, true);
                    UserInfoManager.instance().setSaveNoteNew(true);
                    UserInfoManager.instance().setSaveBookMarkItem(true);               // 아이템을 획득 하여 북마크 on 

                    // 노트 new 아이템
                    UserInfoManager.instance().setSaveItem_Item_New(item_id, true);
                }
            }
            if (data.item_type.Equals("person"))
            {

                // Person clues are keyed by a character index taken from item_img, for example "c"
                // gives 2, together with the item_get id.
                int item_character = img_index_Change(data.item_img);
                int item_id = data.item_get;
                // 해당 날의 아이템 리스트에 존재 하지 않으면
                if (!UserInfoManager.instance().getSaveItem_Person(item_character, item_id))
                {
                    UserInfoManager.instance().setSaveDayClueCnt(UserInfoManager.instance().getSaveDayClueCnt() + 1);
                    UserInfoManager.instance().setSaveItem_Person(item_character, item_id, true);
                    UserInfoManager.instance().setSaveNoteNew(true);
                    UserInfoManager.instance().setSaveBookMarkPerson(true);             // 인물을 획득하여 북마크 on 

                    UserInfoManager.instance().setSaveItem_Person_New(item_character, true);
                }
            }
        }

        // Each "nnn" in the script text becomes a line break. The image comes from Resources under
        // Image/Item/.
        label.text = data.item_text.Replace("nnn", "\n");
        Popup_Info_Img.sprite2D = Resources.Load<Sprite>("Image/Item/" + data.item_img);
        Debug.Log("현재까지 얻은 아이템 갯수 : " + UserInfoManager.instance().getSaveDayClueCnt());
    }


    /// <summary>
    /// Maps a single letter from "a" to "i" onto 0 to 8. Any other string, including longer names,
    /// gives -1.
    /// </summary>
    int img_index_Change(string img)
    {

        int mCharacterIndex = -1;

        if (img.Equals("a"))
        {
            mCharacterIndex = 0;
        }
        else if (img.Equals("b"))
        {
            mCharacterIndex = 1;
        }
        else if (img.Equals("c"))
        {
            mCharacterIndex = 2;
        }
        else if (img.Equals("d"))
        {
            mCharacterIndex = 3;
        }
        else if (img.Equals("e"))
        {
            mCharacterIndex = 4;
        }
        else if (img.Equals("f"))
        {
            mCharacterIndex = 5;
        }
        else if (img.Equals("g"))
        {
            mCharacterIndex = 6;
        }
        else if (img.Equals("h"))
        {
            mCharacterIndex = 7;
        }
        else if (img.Equals("i"))
        {
            mCharacterIndex = 8;
        }

        return mCharacterIndex;
    }

    /// <summary>
    /// Closes the info popup and advances one row.
    /// </summary>
    public void onClickInfoConfirm()
    {
        Popup_Info.SetActive(false);
        mDayEndIndex += 1;
        loadDayEndData();
    }


    /// <summary>
    /// Runs the typing sequence on a fixed built-in text. Like a Typing row, it blocks taps and
    /// advances through TypingNext when it finishes.
    /// </summary>
    public void startIllust()
    {
        StartCoroutine(animationTypeing("잘가요 내 소중한 사람 고마워써여여여어어여어엉ㅇ어어 이것마는 아라줘여 지금 그 사람 보다 겨어어어러코 내사랑이이이잉이ㅣㅣㅣ이ㅣ 부조카다거나 야찌 아느믈으ㅡ으으으으ㅡ으ㅡ으으으으"));
    }


    /// <summary>
    /// True while a fade, illustration or typing coroutine is running. Each of those clears it just
    /// before it advances the script.
    /// </summary>
    private bool isActionIllust = false;

    // 자막 과 그림 나옴
    public IEnumerator DreamIllust(int play, int day)
    {
        // Timeline: after 1 s the first image appears, 2 s later the second, 5 s later the overlay
        // darkens, and 3 s later the script advances. That is 11 s in total, or 12.5 s counting
        // IllustCoroutine's delay.
        isActionIllust = true;
        Illust_Object.SetActive(true);

        yield return new WaitForSeconds(1.0f);
        onIllustDream1();

        yield return new WaitForSeconds(2.0f);
        onIllustDream2();

        // Effect
        yield return new WaitForSeconds(5.0f);
        FadeOut();

        yield return new WaitForSeconds(3.0f);


        isActionIllust = false;
        mDayEndIndex += 1;
        loadDayEndData();
    }

    /// <summary>
    /// On day 0, illust1 shows a black background for play 0; otherwise the backdrop takes a fixed
    /// bundle sprite. On later days the backdrop is chosen the same way by play, and illust1 shows
    /// the row's illust_before image.
    /// </summary>
    public void onIllustDream1()
    {
        if (mDay == 0)
        {
            illust1.SetActive(true);
            if (mPlay == 0)
            {
                illust1.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Image/background/bg_black");
            }
            else
            {
                Illust_Object.GetComponent<UI2DSprite>().sprite2D = Singleton<AssetBundleManager>.Instance.getObject("d1_8", typeof(Sprite)) as Sprite;
            }
        }
        else
        {
            if (mPlay == 0)
            {
                Illust_Object.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Image/background/bg_black");
            }
            else
            {
                Illust_Object.GetComponent<UI2DSprite>().sprite2D = Singleton<AssetBundleManager>.Instance.getObject("d1_8", typeof(Sprite)) as Sprite;
            }


            illust1.SetActive(true);
            Sprite illust_1 = Singleton<AssetBundleManager>.Instance.getObject(mListDayEnd[mDayEndIndex].illust_before, typeof(Sprite)) as Sprite;

            Debug.Log("mListDayEnd[mDayEndIndex].illust_before : " + mListDayEnd[mDayEndIndex].illust_before);

            illust1.GetComponent<UI2DSprite>().sprite2D = illust_1;
        }
    }

    /// <summary>
    /// Reads the same row as onIllustDream1, because DreamIllust moves the cursor only at its end.
    /// </summary>
    public void onIllustDream2()
    {
        Debug.Log("mListDayEnd[mDayEndIndex].illust_after : " + mListDayEnd[mDayEndIndex].illust_after);
        illust2.SetActive(true);
        Sprite illust_2 = Singleton<AssetBundleManager>.Instance.getObject(mListDayEnd[mDayEndIndex].illust_after, typeof(Sprite)) as Sprite;
        illust2.GetComponent<UI2DSprite>().sprite2D = illust_2;
    }


    /// <summary>
    /// Shows a black backdrop, waits 5 s, then reveals one more character every 0.2 s. Example: a
    /// 10-character text is complete at 6.8 s and advances 3 s later. With an empty string the loop
    /// never runs, TypingNext is not started, and isActionIllust stays set.
    /// </summary>
    IEnumerator animationTypeing(string typing)
    {
        isActionIllust = true;
        Illust_Object.SetActive(true);
        Illust_Object.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Image/background/bg_black");
        Label_Typing.SetActive(true);


        yield return new WaitForSeconds(5.0f);

        for (int i = 0; i < typing.Length; i++)
        {

            if (i > typing.Length)
            {
                break;
            }

            // Every lowercase n in the revealed prefix becomes a line break, not only the "nnn"
            // sequences used by the popups.
            Label_Typing.GetComponent<UILabel>().text = typing.Substring(0, i + 1).Replace("n", "\n");

            // After the last character, TypingNext takes over the advance and the loop ends.
            if (i + 1 >= typing.Length)
            {
                StartCoroutine(TypingNext());
                break;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }


    /// <summary>
    /// Holds the finished text for 3 s, then clears the flag and advances one row.
    /// </summary>
    IEnumerator TypingNext()
    {
        yield return new WaitForSeconds(3.0f);
        isActionIllust = false;
        mDayEndIndex += 1;
        loadDayEndData();
    }




    /// <summary>
    /// Fades in the purchase popup and fills its two option texts, the player's gold, and the row's
    /// price on the second button.
    /// </summary>
    void openPopupInappSelect()
    {
        Popup_Inapp_Select.SetActive(true);
        Popup_Inapp_Select.GetComponent<TweenAlpha>().enabled = true;
        Popup_Inapp_Select.GetComponent<TweenAlpha>().ResetToBeginning();
        Popup_Inapp_Select.GetComponent<TweenAlpha>().from = 0f;
        Popup_Inapp_Select.GetComponent<TweenAlpha>().to = 1f;
        Popup_Inapp_Select.GetComponent<TweenAlpha>().PlayForward();

        // Label
        Label_Inapp[0].text = mListDayEnd[mDayEndIndex].select_msg_1.Replace("nnn", "\n");
        Label_Inapp[1].text = mListDayEnd[mDayEndIndex].select_msg_2.Replace("nnn", "\n");

        // gold
        Popup_Inapp_Select.transform.FindChild("Sprite_Gold").FindChild("Label").GetComponent<UILabel>().text = string.Empty + UserInfoManager.instance().getGold();
        // button_inapp_2
        Popup_Inapp_Select.transform.FindChild("Btn_Inapp_2").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = string.Empty + mListDayEnd[mDayEndIndex].price;
    }

    /// <summary>
    /// Hands the gold purchase popup to Base.
    /// </summary>
    public void onClickPopupGold()
    {
        Base._instance.onPopupGoldBuy();
    }

    /// <summary>
    /// The first button takes tag 1 without any cost. The second button takes tag 2 if the day's
    /// hidden item is owned; otherwise it checks gold and opens the confirmation popup.
    /// </summary>
    public void onClickInapp(GameObject button)
    {
        if (button.name.Equals("Btn_Inapp_1"))
        {
            // 꿈이야기 넘기기.
            Popup_Inapp_Select.SetActive(false);
            // The popup is closed here because loadDayEndData does not hide it.
            mTag = 1;
            onNextCallbak();
        }
        if (button.name.Equals("Btn_Inapp_2"))
        {
            bool isPurchse = false;
            // Store item 6 belongs to day 4 and item 7 to day 8. On any other day, isPurchse stays
            // false and the gold check runs.
            if (mDay == 4)
            {
                isPurchse = UserInfoManager.instance().getSaveStoreItem(6);
            }
            else if (mDay == 8)
            {
                isPurchse = UserInfoManager.instance().getSaveStoreItem(7);
            }
            if (isPurchse)
            {
                // 꿈이야기 넘기기.
                Popup_Inapp_Select.SetActive(false);
                mTag = 2;
                onNextCallbak();
            }
            else
            {
                int mGold = UserInfoManager.instance().getGold();

                // The gate uses the fixed 1500 that onClickYesNo deducts, not the price read from the
                // script in openPopupInappSelect. Keep all three the same.
                if (mGold < 1500)
                {
                    Base._instance.onPopupGoldEmpty();
                }
                else
                {
                    Popup_Inapp_Select_2.SetActive(true);
                }
            }
        }
    }



    /// <summary>
    /// Fades the bg overlay from alpha 0 to 1 over 1 s, covering the scene.
    /// </summary>
    private void FadeOut()
    {
        mFadeInOut.transform.FindChild("bg").gameObject.SetActive(true);
        mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().enabled = true;
        mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().ResetToBeginning();
        mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().from = 0f;
        mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().to = 1f;
        mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().duration = 1f;
        mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// Fades the bg overlay from alpha 1 to 0 over 1 s, uncovering the scene.
    /// </summary>
    private void FadeIn()
    {
        mFadeInOut.transform.FindChild("bg").gameObject.SetActive(true);
        mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().enabled = true;
        mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().ResetToBeginning();
        mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().from = 1f;
        mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().to = 0f;
        mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().duration = 1f;
        mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// Asks Base to show a confirmation popup for returning to the main screen.
    /// </summary>
    public override void onBackPressed()
    {
        Debug.Log("뀨뀨뀨뀨뀨뀨뀨뀨뀨뀨뀨");
        // While a fade, illustration or typing sequence runs, back is ignored because those
        // coroutines advance the index themselves.
        if (isActionIllust)
            return;

        Base._instance.onPopupBack("메인으로\n돌아가시겠습니까?");
    }

    /// <summary>
    /// Yes pays 1500 gold and records the day's hidden item for day 4 or 8. It closes both popups
    /// and advances into the rows tagged 2. No closes only the confirmation, leaving the purchase
    /// popup open.
    /// </summary>
    public void onClickYesNo(GameObject button)
    {
        if (button.name.Equals("Button_Yes"))
        {
            // The amount deducted here matches the 1500 gold threshold in onClickInapp.
            UserInfoManager.instance().setMinusGold(1500);
            Base._instance.setSoundPlaySE("e_buy");
            if (mDay == 4)
            {
                UserInfoManager.instance().setSaveStoreItem(6, true);
                Base._instance.adbrixDayEndInapp();
            }
            else if (mDay == 8)
            {
                UserInfoManager.instance().setSaveStoreItem(7, true);
                Base._instance.adbrixDayEndInapp();
            }
            Popup_Inapp_Select.SetActive(false);
            Popup_Inapp_Select_2.SetActive(false);
            // The tag is set before advancing, so the tag filter in loadDayEndData selects the
            // purchased branch.
            mTag = 2;
            onNextCallbak();

            BecomeAdPlugin.Instance.showToast("히든아이템을 얻었습니다. 이 아이템은 데이터를\n삭제하지 않는이상 영구적으로 지속됩니다.");
        }
        if (button.name.Equals("Button_No"))
        {
            Popup_Inapp_Select_2.SetActive(false);
        }
    }
}
