/*
 * Runs a scripted room scene: it reads XML script rows for the current map, play and day, and
 * turns one row at a time into UI state, covering background, music, speaker name, message, three
 * character slots, popups and clue buttons. mIngameIndex is the cursor into the loaded list.
 * onNextCallback advances it and loadIngameData renders the row; rows whose nonzero tag differs
 * from mTag are skipped, so mTag picks the branch that plays. Talk and Clue scripts are swapped in
 * by reDataSetting, suggestion scripts run on their own cursor mSuggestIndex, and hidden-item
 * scripts run from mListHidden while isActionHidden is set. Item and person rows shown in the info
 * popup are written to the save through UserInfoManager and counted against the day's clue target.
 * IngameStart has to run first, so that play, day and map name are set before any script path is
 * built.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

/// <summary>
/// A single scene-wide instance, reached through MonoSingleton, which other scripts use to drive
/// this room view.
/// </summary>
public class Ingame : MonoSingleton<Ingame>
{
    /// <summary>
    /// Panel faded in by a row whose animation is "ItemGetOn" and faded out by "ItemGetOff"; its
    /// child sprite/item shows the row's item image.
    /// </summary>
    public GameObject Murder_Place;
    public GameObject Muder_Img;
    
    /// <summary>
    /// Cursor into mIngameData, and into mListHidden while isActionHidden is true; it is set back
    /// to 0 whenever a script is reloaded or a talk-end row is reached.
    /// </summary>
    public int mIngameIndex;
    private int mCrrIndex;

    public GameObject mTop;
    public GameObject mBtnGameMenu;                                                                                                                               
    public GameObject mBtnGold;
    public GameObject mBtnSotre;
    public GameObject mBtnDayEnd;

    public GameObject Popup;
    public GameObject Popup_Select;
    public GameObject[] Button_Select;
    public GameObject Button_Rens;
    public GameObject Object_Clue;
    public GameObject[] Button_Clue;
    public GameObject Popup_Note_Bg;
    public GameObject Popup_Info;
    public UI2DSprite Sprite_Info;
    public UILabel Label_Info;
    public GameObject Popup_Char_Select;
    public GameObject Popup_Msg_Select;
    public GameObject[] Button_Msg_Select;
    public UILabel[] Lable_Msg_Select;
    public GameObject Object_InGame;
    public UI2DSprite InGame_Background;

    /// <summary>
    /// Name of the last select button used ("Btn_Room_Inquiry" or "Btn_Room_Talk"); cleared by the
    /// out button and by initLoadData.
    /// </summary>
    public String INGAME_TYPE = string.Empty;
    /// <summary>
    /// The room's current script, either the Clue or the Talk file, depending on the last load.
    /// </summary>
    private List<IngameData> mIngameData;
    /// <summary>
    /// Suggestion script for the chosen side, loaded by SuggestDataSetting and walked with
    /// mSuggestIndex.
    /// </summary>
    private List<IngameData> mSuggestData;
    /// <summary>
    /// Hidden-item script, loaded by loadHiddenItem and walked with mIngameIndex while
    /// isActionHidden is true.
    /// </summary>
    private List<IngameData> mListHidden;
    /// <summary>
    /// Both stay -1 until Start reads the saved play and day; every XML path and the day clue
    /// target lookup use them.
    /// </summary>
    private int mPlay = -1;
    private int mDay = -1;
    /// <summary>
    /// Cursor into mSuggestData; a talk-end row of the suggestion script sets it back to 0.
    /// </summary>
    private int mSuggestIndex;
    private int mClueCnt = -1;
    private bool isActionMoveMap;

    public GameObject Object_Chacter;
    public GameObject Character_L;
    public GameObject Character_C;
    public GameObject Character_R;
    private bool isActionAnimation;

    public GameObject Object_Talk;
    public UILabel Label_Talk;
    public GameObject Sprite_Name;

    public GameObject Button_Next;
    public GameObject Button_Skip;
    /// <summary>
    /// "Suggest" routes the Next button and the info OK button into the suggestion script; any
    /// other value routes them to the main or hidden script.
    /// </summary>
    public String NEXT_TYPE = string.Empty;

    public String MAP_NAME_ = string.Empty;
    /// <summary>
    /// Equals "Talk" only while the Talk script is loaded; both the Skip button check and
    /// onClickSkip require it.
    /// </summary>
    public String mSkipType = string.Empty;

	/// <summary>
	/// Grey tint for a face or accessory left empty, white for normal drawing, and translucent
	/// black (alpha 176/255, about 0.69) for the shadow copy that dims an unfocused character.
	/// </summary>
	private Color charFalse = new Color(103/255f, 103/255f, 103/255f, 1);
	private Color charTrue = new Color(255/255f, 255/255f, 255/255f, 1);
	private Color charShadow = new Color(0, 0, 0, 176/255f);
    /// <summary>
    /// Target row type for jumps: the left or right character-talk type picked in character select,
    /// or the character-select type when going back out.
    /// </summary>
    public int mType;
    /// <summary>
    /// Branch selector. At 0 only untagged rows play; clue buttons set it to the clue number,
    /// message choices to 71-76 and the hidden-item button to 5.
    /// </summary>
    public int mTag;
    public String mBackground = string.Empty;
    private String mBGM = string.Empty;
    private String mMessage = string.Empty;
	/// <summary>
	/// Name of the body sprite shown in each slot (0 left, 1 center, 2 right). It starts as three
	/// empty strings, because the static fields are initialised before the instance array copies
	/// them.
	/// </summary>
	private string[] mCharacter = { mCharacterL, mCharacterC, mCharacterR };
	private static String mCharacterL = string.Empty;
	private static String mCharacterC = string.Empty;
	private static String mCharacterR = string.Empty;
    /// <summary>
    /// Body names kept from the character-select row; mSaveChar_R is used to redraw the right
    /// character when a suggestion ends.
    /// </summary>
    private String mSaveChar_L = string.Empty;
    private String mSaveChar_R = string.Empty;

    /// <summary>
    /// Slot index (0, 1 or 2) worked out from the position letter inside characterUIChanage.
    /// </summary>
    private int mPosionIndex = 0;
    /// <summary>
    /// Read from the first suggestion row when the suggestion script loads.
    /// </summary>
    public int mPersonIndex = 0;
    public int mClueIndex = 0;
    /// <summary>
    /// Hidden item number from the current row; it names the hidden script file and indexes the
    /// store popup tables, where 1 to 5 are filled and 0 is empty.
    /// </summary>
    private int mHiddenItem = -1;

    private bool mInstaceClue = false;

    /// <summary>
    /// Set true by the Escape key in Update and cleared on every IngameStart.
    /// </summary>
    public bool isActionBack;
    public GameObject[] Button_Hidden;
    /// <summary>
    /// True while the hidden-item script plays; onNextCallback then steps mListHidden instead of
    /// the main script.
    /// </summary>
    private bool isActionHidden;
    public GameObject Popup_MoveStore;
    public GameObject Popup_MoveStore_Img;
    public GameObject Popup_MoveStore_Label;
    public GameObject Button_Detected_Hint;
    public GameObject Object_KeepOut;
    /// <summary>
    /// True while a hidden item's info popup is up, so saveItemNClue records that item without
    /// raising the day clue count.
    /// </summary>
    private bool hiddenCheck;
    /// <summary>
    /// Set once a character has been tapped in the select popup; when false, onClickCharTalk falls
    /// back to the left side.
    /// </summary>
    private bool isCharCheck;
    /// <summary>
    /// Makes sure the "one clue short" popup opens only once for this instance.
    /// </summary>
    public bool mIsActionDayNcnt;

    /// <summary>
    /// Raised whenever this component is enabled or disabled, so listeners can refresh the gold
    /// display.
    /// </summary>
    public static event Action EventUpdateGold;

    void OnEnable()
    {
        // The null check is needed because invoking an event with no subscribers throws a
        // NullReferenceException.
        if (EventUpdateGold != null)
        {
            EventUpdateGold();
        }
    }

    void OnDisable()
    {
        if (EventUpdateGold != null)
        {
            EventUpdateGold();
        }
    }

    void Start()
    {
        // Play and day are read here and again each time a room starts (the scene is kept over a day end);
        // every script path uses them.
        mPlay = UserInfoManager.instance().getSavePlay();
        mDay = UserInfoManager.instance().getSaveDay();
    }

    public void IngameStart()
    {
        // Start is called again here because the play and day can change between rooms while this
        // object stays alive.
        Start();
        isActionBack = false;
        MAP_NAME_ = IngameScene.MAP_NAME;
        // Any map whose name contains "Domitory" loads no script; it only shows the top bar with
        // the store and day-end buttons.
        if (MAP_NAME_.Contains("Domitory"))
        {
            mTop.SetActive(true);
            mBtnSotre.SetActive(true);
            mBtnDayEnd.SetActive(true);
        }
        else
        {
            mBtnSotre.SetActive(false);
            mBtnDayEnd.SetActive(false);
            mTop.SetActive(true);
            // Every other room loads its Clue script, whose first row is normally the select
            // popup.
            StartCoroutine(dataSetting(MAP_NAME_, mPlay, mDay));
        }

    }

    void Update() 
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            isActionBack = true;
        }
    }

    /// <summary>
    /// Builds the Clue script path from map, play and day: map "TRoom", play 1, day 2 gives
    /// "xml/InMap/TRoom/Play_1/Day_2/Clue_TRoom_2". mIngameIndex is not reset here. Only
    /// UnityException is caught, so other exceptions stop the coroutine. After 0.3 seconds
    /// isActionMoveMap is cleared.
    /// </summary>
    public IEnumerator dataSetting(String mapName, int play, int day)
    {
        try
        {                            
            mIngameData = new List<IngameData>();
            mIngameData = XmlParser.Read<IngameData>("xml/InMap/" + mapName + "/Play_" + play + "/Day_" + day + "/Clue_" + mapName + "_" + day, false, false);        
            loadIngameData();
        }
        catch (UnityException e)
        {
            Debug.LogError("dataSetting Error : " + e);
        }
        yield return new WaitForSeconds(0.3f);
        isActionMoveMap = false;

    }

    /// <summary>
    /// Replaces the current script with the file of the given type ("Talk" or "Clue") for the same
    /// map, play and day, for example ".../Day_2/Talk_TRoom_2", and renders its first row.
    /// </summary>
    private void reDataSetting(String mapName, int play, int day, String type)
    {
        try
        {
            if (type.Equals("Talk"))
            {
                mSkipType = type;
            }
            else
            {
                mSkipType = string.Empty;
            }
            mIngameData.Clear();
            mIngameData = null;
            mIngameData = new List<IngameData>();
            mIngameData = XmlParser.Read<IngameData>("xml/InMap/" + mapName + "/Play_" + play + "/Day_" + day + "/" + type + "_" + mapName + "_" + day, false, false);
            // The cursor has to go back to 0 here, because the old index means nothing in the new
            // file.
            mIngameIndex = 0;
            loadIngameData();
        }
        catch (UnityException e)
        {
            Debug.LogError("reDataSetting error : " + e);
        }
    }

    /// <summary>
    /// Renders the row at mIngameIndex. A row with a nonzero tag that differs from mTag is skipped
    /// through recursion. For example, with mTag 3 and row tags 0, 5, 3, the 0 row shows, the 5 row
    /// is skipped and the 3 row shows. The script must reach a playable row before its end, because
    /// the index is not bounds-checked.
    /// </summary>
    public void loadIngameData()
    {
        if (mIngameData [mIngameIndex].tag != 0 && mTag != mIngameData [mIngameIndex].tag) {
			mIngameIndex++;
			loadIngameData();
			return;
		}
        // All shared UI is turned off first, so each row type below only turns on what it needs.
        mTop.SetActive(false);
        Object_Talk.SetActive(false);
        Object_Chacter.SetActive(false);
        Object_Clue.SetActive(false);
        closePopup(Popup_Select);
        closePopup(Popup_Msg_Select);
        closePopup(Popup_Char_Select);

        // Colliders and animations stay off except in the character-select row, so characters can
        // only be tapped there.
        Character_L.GetComponent<BoxCollider2D>().enabled = false;
        Character_R.GetComponent<BoxCollider2D>().enabled = false;
        Character_L.GetComponent<Animation>().enabled = false;
        Character_R.GetComponent<Animation>().enabled = false;

        // The Skip button shows only when the room's skip flag is saved, the Talk script is
        // loaded, and the row is a plain talk line.
        if(UserInfoManager.instance().getSaveSkip(MAP_NAME_)&&mSkipType.Equals("Talk")&&mIngameData[mIngameIndex].type == Integers.XML_TYPE_TALK)
        {
            Button_Skip.SetActive(true);
        }
        else
        {
            Button_Skip.SetActive(false);
        }

        switch (mIngameData[mIngameIndex].type)
        {
		// Character-select row. Reaching it saves the room's skip flag, so later Talk scripts in
		// this room offer Skip. Colliders are turned on so onClickTriggerAnimation gets taps.
		// Menu, gold and back buttons are hidden, so the popup is the only way out.
		case Integers.XML_POPUP_CHARACTER_TALK:
            onSaveSkip(MAP_NAME_);
            Object_Chacter.SetActive(true);
			Character_L.GetComponent<BoxCollider2D>().enabled = true;
			Character_R.GetComponent<BoxCollider2D>().enabled = true;
			openPopup (Popup_Char_Select, 0.5f, 0f, 1f);
                IngameLayout(mIngameData[mIngameIndex]);
			Character_L.GetComponent<Animation>().enabled = true;
            Character_R.GetComponent<Animation>().enabled = true;
                if (mIngameData[mIngameIndex].character_L_body.Equals(string.Empty)==false)
                {
                    Sprite body = Singleton<AssetBundleManager>.Instance.getObject(mIngameData[mIngameIndex].character_L_body.ToString(), typeof(Sprite)) as Sprite;
                    Character_L.GetComponent<UI2DSprite>().sprite2D = body;
                    Character_L.GetComponent<BoxCollider2D>().enabled = true;
                    Character_L.transform.FindChild("Face").GetComponent<UI2DSprite>().color = charTrue;
			        Character_L.transform.FindChild("Acc").GetComponent<UI2DSprite>().color = charTrue;
                    // The body name is kept so that the end of a suggestion can redraw this
                    // character.
                    mSaveChar_L = mIngameData[mIngameIndex].character_L_body.ToString();

                    Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;
                }
                if (mIngameData[mIngameIndex].character_R_body.Equals(string.Empty) == false)
                {
                    Sprite body = Singleton<AssetBundleManager>.Instance.getObject(mIngameData[mIngameIndex].character_R_body.ToString(), typeof(Sprite)) as Sprite;
                    Character_R.GetComponent<UI2DSprite>().sprite2D = body;
                    Character_R.GetComponent<BoxCollider2D>().enabled = true;
                    Character_R.transform.FindChild("Face").GetComponent<UI2DSprite>().color = charTrue;
			        Character_R.transform.FindChild("Acc").GetComponent<UI2DSprite>().color = charTrue;
                    mSaveChar_R = mIngameData[mIngameIndex].character_R_body.ToString();
                    
                    Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;
                }
                Object_Talk.SetActive(false);
                mTop.SetActive(true);
                mBtnGameMenu.SetActive(false);
                mBtnGold.SetActive(false);
                IngameScene._instance.mBtnBack.SetActive(false);


                break;
		// With mTag 0 this row acts as the left character's choice menu; with a tag it is a line
		// inside the chosen branch.
		case Integers.XML_CHARACTER_TALK_LEFT:
                if (mTag == 0)
                {
                    Object_Chacter.SetActive(true);
                    Object_Talk.SetActive(false);
                    // Fills the choice buttons and then redraws both side characters through
                    // initCharacter.
                    addChoicetMsg();
                    // The hint button stays visible until the note-detected flag is saved.
                    if (!UserInfoManager.instance().getSaveNoteDetected())
                    {
                        Button_Detected_Hint.SetActive(true);
                    }
                    else
                    {
                        Button_Detected_Hint.SetActive(false);
                    }
                    openPopup(Popup_Msg_Select, 1f, 0f, 1f);
                    IngameLayout(mIngameData[mIngameIndex]);
                    if (mIngameData[mIngameIndex].character_L_body.Equals(string.Empty) == false)
                    {
                        Sprite body = Singleton<AssetBundleManager>.Instance.getObject(mIngameData[mIngameIndex].character_L_body.ToString(), typeof(Sprite)) as Sprite;
                        Character_L.GetComponent<UI2DSprite>().sprite2D = body;
                        Character_L.transform.FindChild("Face").GetComponent<UI2DSprite>().color = charTrue;
                        Character_L.transform.FindChild("Acc").GetComponent<UI2DSprite>().color = charTrue;
                    }
                    IngameScene._instance.mBtnBack.SetActive(false);
                }
                else
                {
                    Object_Chacter.SetActive(true);
                    Object_Talk.SetActive(true);
                    IngameLayout(mIngameData[mIngameIndex]);
                }
                break;
		// Right-hand mirror of the left case, with the same split between menu (mTag 0) and branch
		// line.
		case Integers.XML_CHARACTER_TALK_RIGHT:
                if (mTag == 0)
                {
                    Object_Chacter.SetActive(true);
                    Object_Talk.SetActive(false);
                    addChoicetMsg();
                    openPopup(Popup_Msg_Select, 1f, 0f, 1f);
                    if (!UserInfoManager.instance().getSaveNoteDetected())
                    {
                        Button_Detected_Hint.SetActive(true);
                    }
                    else
                    {
                        Button_Detected_Hint.SetActive(false);
                    }
                    IngameLayout(mIngameData[mIngameIndex]);
                    if (mIngameData[mIngameIndex].character_R_body.Equals(string.Empty) == false)
                    {
                        Sprite body = Singleton<AssetBundleManager>.Instance.getObject(mIngameData[mIngameIndex].character_R_body.ToString(), typeof(Sprite)) as Sprite;
                        Character_R.GetComponent<UI2DSprite>().sprite2D = body;
                        Character_R.transform.FindChild("Face").GetComponent<UI2DSprite>().color = charTrue;
                        Character_R.transform.FindChild("Acc").GetComponent<UI2DSprite>().color = charTrue;
                    }
                    IngameScene._instance.mBtnBack.SetActive(false);
                }
                else
                {
                    IngameLayout(mIngameData[mIngameIndex]);
                    Object_Chacter.SetActive(true);
                    Object_Talk.SetActive(true);
                }
                break;
		// A plain talk line: the talk box and the characters are shown and filled through
		// IngameLayout.
		case Integers.XML_TYPE_TALK:
                Object_Talk.SetActive(true);
                Object_Chacter.SetActive(true);
                IngameLayout(mIngameData[mIngameIndex]);
                break;

		// Select popup without the talk button (Button_Select[1] is hidden). The layout is applied
		// only when this is the first row, so the room's background and music are set on opening.
		case Integers.XML_POPUP_KINDSELECT_NOTALK:
			if (mIngameIndex == 0) {
				IngameLayout (mIngameData[mIngameIndex]);
			}
                mHiddenItem = mIngameData[mIngameIndex].hidden_item;
                Debug.Log("받아온 히든 아이템 : " + mHiddenItem);
                openPopup (Popup_Select, 0.5f, 0f, 1f);
                mTop.SetActive(true);
                mBtnGameMenu.SetActive(true);
                mBtnGold.SetActive(true);
                mCrrIndex = mIngameIndex;
                if (UserInfoManager.instance().getSaveNoteRens())
                {
                    Button_Rens.SetActive(false);
                }
                else
                {
                    Button_Rens.SetActive(true);
                }
                Button_Select[0].SetActive(true);
                Button_Select[1].SetActive(false);
                Button_Select[2].SetActive(true);
                
                Object_Talk.SetActive(false);
                Object_Chacter.SetActive(false);
                break;
        // Hidden-item row. If the matching store item is already saved, the hidden script plays;
        // otherwise a popup offers to move to the store.
        case Integers.XML_HIDDEN_ITEM:
                mHiddenItem = mIngameData[mIngameIndex].hidden_item;
                Debug.Log("히든 아이템 타입 : " + mHiddenItem);
                if (UserInfoManager.instance().getSaveStoreItem(mHiddenItem))
                {
                    isActionHidden = true;
                    loadHiddenItem();
                }
                else
                {
                    isActionHidden = false;
                    openPopupStore(Popup_MoveStore, 0.7f, 0f, 1f);
                    
                }
            break;
		// Select popup with all three buttons; the clue buttons are placed from this row's
		// positions.
		case Integers.XML_POPUP_KINDSELECT_TALK:
			if (mIngameIndex == 0) {
				IngameLayout (mIngameData[mIngameIndex]);
			}
            
                mCrrIndex = mIngameIndex;
            openPopup(Popup_Select, 0.5f, 0f, 1f);
                mTop.SetActive(true);
                mBtnGameMenu.SetActive(true);
                mBtnGold.SetActive(true);
                int clue_cnt = mIngameData[mIngameIndex].clue_cnt;
                if (clue_cnt != -1 || clue_cnt != 0)
                {
                    clueSetting(clue_cnt);
                }
                Button_Select[0].SetActive(true);
                Button_Select[1].SetActive(true);
                Button_Select[2].SetActive(true);
                if (UserInfoManager.instance().getSaveNoteRens())
                {
                    Button_Rens.SetActive(false);
                }
                else
                {
                    Button_Rens.SetActive(true);
                }
                Object_Talk.SetActive(false);
                Object_Chacter.SetActive(false);
                break;
		// Info popup; saveItemNClue records the row's item or person before it is shown.
		case Integers.XML_POPUP_INFO:
                openPopupInfo(mIngameData[mIngameIndex], Popup_Info, 0.5f, 0f, 1f);
                break;

		// End of a character branch, which goes back to the same character's choice menu. The tag
		// and cursor are reset, the cursor is moved forward to the first row whose type equals
		// mType, and that row is rendered. With mType set to the left type, the first left row
		// shows again as the menu. Such a row has to exist in the script.
		case Integers.XML_CHARACTER_TALK_END:
                mTag = 0;
                mIngameIndex = 0;
                mTop.SetActive(true);
                mBtnGameMenu.SetActive(false);
                mBtnGold.SetActive(false);
                
                openPopup(Popup_Msg_Select, 1f, 0f, 1f);

                if (!UserInfoManager.instance().getSaveNoteDetected())
                {
                    Button_Detected_Hint.SetActive(true);
                }
                else
                {
                    Button_Detected_Hint.SetActive(false);
                }

                Object_Talk.SetActive(false);
                Object_Clue.SetActive(false);
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;
            while (mType != mIngameData[mIngameIndex].type)
                {
                    mIngameIndex++;

                }
                loadIngameData();

                break;
            
		// End of clue talk: back to the clue view, with the hidden-item buttons rebuilt and the
		// menu and gold buttons restored.
		case Integers.XML_TYPE_END_CLUETALK:                                  
                mTag = 0;
                mIngameIndex = 0;
                Object_Talk.SetActive(false);
                Object_Chacter.SetActive(false);
                Object_Clue.SetActive(true);
                settingHiddenItem();
                mTop.SetActive(true);                               
                mBtnGameMenu.SetActive(true);
                mBtnGold.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Loads the suggestion script for the side picked in mType; any type other than right counts
    /// as left. Map "TRoom", play 1, day 2, right side gives ".../Day_2/Sug_TRoom_R_2". The first
    /// row supplies the person and clue indexes. mSuggestIndex is not reset here.
    /// </summary>
    public void SuggestDataSetting()
    {
        if (mSuggestData != null)
        {
            mSuggestData.Clear();
            mSuggestData = null;
        }
        mSuggestData = new List<IngameData>();

        String side = String.Empty;
        switch (mType)
        {
            case Integers.XML_CHARACTER_TALK_LEFT: side = "L"; break;
            case Integers.XML_CHARACTER_TALK_RIGHT: side = "R"; break;
            default: side = "L"; break;
        }

        try
        {
            mSuggestData = XmlParser.Read<IngameData>("xml/InMap/" + MAP_NAME_ + "/Play_" + mPlay + "/Day_" + mDay + "/Sug_" + MAP_NAME_ + "_" + side + "_" + mDay, false, false);
            mPersonIndex = mSuggestData[0].item_index;
            mClueIndex = mSuggestData[0].item_clue;
        }
        catch (UnityException e)
        {
            Debug.LogError("SuggestLoad Error : " + e);
        }
    }

    /// <summary>
    /// Same tag-skip rule as loadIngameData, applied to the suggestion script with mSuggestIndex as
    /// the cursor.
    /// </summary>
    public void loadSuggesetData()
    {
        if (mSuggestData[mSuggestIndex].tag != 0 && mTag != mSuggestData[mSuggestIndex].tag)
        {
            mSuggestIndex++;
            loadSuggesetData();
            return;
        }
        Object_Talk.SetActive(false);
        Object_Chacter.SetActive(false);
        Object_Clue.SetActive(false);
        closePopup(Popup_Select);
        closePopup(Popup_Msg_Select);
        closePopup(Popup_Char_Select);
        
        switch (mSuggestData[mSuggestIndex].type)
        {
            case Integers.XML_SUGGEST:
                Object_Talk.SetActive(true);
                Object_Chacter.SetActive(true);
                IngameLayout(mSuggestData[mSuggestIndex]);
                break;

            case Integers.XML_POPUP_INFO:
                openPopupInfo(mSuggestData[mSuggestIndex], Popup_Info, 0.5f, 0f, 1f);
                break;

            // End of a suggestion. NEXT_TYPE is cleared so Next goes back to the main script. The
            // main cursor moves forward from where it stands to the row of mType, that character
            // is redrawn and the message menu reopens. If the row has both bodies, the right block
            // runs last and leaves only the right character active.
            case Integers.XML_CHARACTER_TALK_END:
                NEXT_TYPE = string.Empty;
                mTag = 0;
                mSuggestIndex = 0;              
                Object_Chacter.SetActive(true);
                Object_Talk.SetActive(false);
                Object_Clue.SetActive(false);

                while (mType != mIngameData[mIngameIndex].type)
                {
                    mIngameIndex++;
                }

                if (mIngameData[mIngameIndex].character_L_body.Equals(string.Empty) == false)
                {
                    Character_L.SetActive(true);
                    Character_C.SetActive(false);
                    Character_R.SetActive(false);
                    Debug.Log("꺄꺄 1 : " + mIngameData[mIngameIndex].character_L_body+"  mSaveChar_L : "+mSaveChar_L);
                    Sprite body = Singleton<AssetBundleManager>.Instance.getObject(mIngameData[mIngameIndex].character_L_body, typeof(Sprite)) as Sprite;
                    Character_L.GetComponent<UI2DSprite>().sprite2D = body;
                    Character_L.GetComponent<UI2DSprite>().enabled = true;
                }
                if (mIngameData[mIngameIndex].character_R_body.Equals(string.Empty) == false)
                {
                    Character_L.SetActive(false);
                    Character_C.SetActive(false);
                    Character_R.SetActive(true);
                    Debug.Log("뺘뺘 1 : " + mIngameData[mIngameIndex].character_R_body+"  mSaveChar_R : "+mSaveChar_R);
                    // The right sprite comes from mSaveChar_R, the name kept at character select,
                    // and not from the row's own field.
                    Sprite body = Singleton<AssetBundleManager>.Instance.getObject(mSaveChar_R, typeof(Sprite)) as Sprite;
                    Character_R.GetComponent<UI2DSprite>().sprite2D = body;
                    Character_R.GetComponent<UI2DSprite>().enabled = true;
                }

                openPopup(Popup_Msg_Select, 1f, 0f, 1f);

                if (!UserInfoManager.instance().getSaveNoteDetected())
                {
                    Button_Detected_Hint.SetActive(true);
                }
                else
                {
                    Button_Detected_Hint.SetActive(false);
                }

                break;
        }
    }

    /// <summary>
    /// 히든아이템 대화 데이터 설정
    /// </summary>
    void loadHiddenData()
    {
        // Renders the hidden script row at mIngameIndex. It is reached through onNextCallback
        // while isActionHidden is true. No tag filter is applied, so every row plays in order.
        Object_Talk.SetActive(true);
        Object_Chacter.SetActive(false);
        switch (mListHidden[mIngameIndex].type) 
        {
            // 히든아이템획득 타입 시작
            case Integers.XML_HIDDEN_TALK:
                Debug.Log("아이템 얻고 히든아이템 인덱스 : " + mIngameIndex);
                Object_Talk.SetActive(true);
                Object_Chacter.SetActive(true);
                IngameLayout(mListHidden[mIngameIndex]);
                break;
            // 아이템획득 타입
            case Integers.XML_POPUP_INFO:
                // hiddenCheck is set before the popup so the item is not counted toward the day
                // total. The saved hidden flag is what makes settingHiddenItem hide this room's
                // hidden button.
                hiddenCheck = true;
                UserInfoManager.instance().setSaveHiddenItem(mHiddenItem, true);
                openPopupInfo(mListHidden[mIngameIndex], Popup_Info, 0.5f, 0f, 1f);                
                break;
            // 단서 타입
            case Integers.XML_HIEEND_ITEM_END:
                // Leaves hidden mode. Clearing isActionHidden sends Next back to the main script,
                // and the cursor goes back to 0 for it.
                hiddenCheck = false;
                isActionHidden = false;
                mTag = 0;
                mIngameIndex = 0;
                Object_Talk.SetActive(false);
                Object_Chacter.SetActive(false);
                Object_Clue.SetActive(true);
                settingHiddenItem();
                mTop.SetActive(true);
                mBtnGold.SetActive(true);
                mBtnGameMenu.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Applies the fields a row shares across types. An empty background or bgm keeps what is
    /// already playing or shown. An empty name, message or character body hides or clears that
    /// part.
    /// </summary>
    private void IngameLayout(IngameData data)
    {
        // 백그라운드
        if (!data.background.Equals(string.Empty))
        {
            if (!mBackground.Equals(data.background))
            {
                mBackground = data.background;
                InGame_Background.sprite2D = Resources.Load<Sprite>("Image/background/" + mBackground);
            }
            else
            {
                InGame_Background.sprite2D = Resources.Load<Sprite>("Image/background/" + data.background);
            }
            
        }

        if (!data.bgm.Equals(string.Empty))
        {
            // Music restarts only when the name differs, so the same track carries on across rows.
            if (!mBGM.Equals(data.bgm))
            {
                mBGM = data.bgm;
                Base._instance.setSoundPlayBgm(mBGM);
            }
        }

        // A sound effect plays on every row that names one.
        if (!data.sound.Equals(string.Empty))
        {
            Base._instance.setSoundPlaySE(data.sound);
        }

		if (data.name.Equals (string.Empty)) {
			Sprite_Name.SetActive (false);
		} else {
			Sprite_Name.SetActive (true);
			Sprite_Name.transform.FindChild("Label_Name").GetComponent<UILabel>().text = data.name;
		}

		if (!data.message.Equals(string.Empty))
        {
			// A message containing "comment" is only logged and hides the talk box; mMessage keeps
			// its earlier text.
			if (data.message.Contains("comment")) {
				Debug.Log (data.message);
				Object_Talk.SetActive (false);
			} else {
				Object_Talk.SetActive (true);
				mMessage = data.message.ToString ();
				Label_Talk.text = mMessage;

				// The tween is reset before playing, so each new line fades in from the start.
				Label_Talk.GetComponent<TweenAlpha> ().enabled = true;
				Label_Talk.GetComponent<TweenAlpha> ().ResetToBeginning ();
				Label_Talk.GetComponent<TweenAlpha> ().PlayForward ();
			}
		}
        else
        {
            mMessage = string.Empty;
        }

		// An empty body still goes through characterUIChanage, with no animation, so the slot's
		// sprites and its remembered name are cleared.
		if (data.character_L_body.Equals(string.Empty))
        {
			Character_L.SetActive(false);
            characterUIChanage(data, Character_L, "L", data.character_L_body, data.character_L_face, data.character_L_acc, string.Empty);
        }
        else
        {
			Character_L.SetActive(true);
            characterUIChanage(data, Character_L, "L", data.character_L_body, data.character_L_face, data.character_L_acc, "L_CharAlphaAnim");
            characterFocus(data.character_focus);
        }

		if (data.character_C_body.Equals(string.Empty))
        {
            Character_C.SetActive(false);
            characterUIChanage(data, Character_C, "C", data.character_C_body, data.character_C_face, data.character_C_acc, string.Empty);
        }
        else
        {
            Character_C.SetActive(true);
            characterFocus(data.character_focus);
            characterUIChanage(data, Character_C, "C", data.character_C_body, data.character_C_face, data.character_C_acc, "C_CharAlphaAnim");
        }

		if (data.character_R_body.Equals(string.Empty))
        {
			Character_R.SetActive(false);	
            characterUIChanage(data, Character_R, "R", data.character_R_body, data.character_R_face, data.character_R_acc, string.Empty);
        }
        else
        {
			Character_R.SetActive(true);
            characterUIChanage(data, Character_R, "R", data.character_R_body, data.character_R_face, data.character_R_acc, "R_CharAlphaAnim");
            characterFocus(data.character_focus);
        }

        if (!data.animation.Equals(string.Empty))
        {

            // "ItemGetOn" fades the item panel in and sets its image; "ItemGetOff" plays the same
            // tween backwards.
            if (data.animation.Equals("ItemGetOn"))
            {
                Murder_Place.SetActive(true);

                Murder_Place.GetComponent<TweenAlpha>().enabled = true;
                Murder_Place.GetComponent<TweenAlpha>().ResetToBeginning();
                Murder_Place.GetComponent<TweenAlpha>().PlayForward();

                if (!data.item_img.Equals(string.Empty))
                {
                    Murder_Place.transform.FindChild("sprite").FindChild("item").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Image/Item/" + data.item_img.ToString());
                }
            }
            if (data.animation.Equals("ItemGetOff"))
            {
                Murder_Place.GetComponent<TweenAlpha>().PlayReverse();
            }
            
            
        }
    }

    /// <summary>
    /// Sets the slots and shadows from a focus code. 0 dims right and keeps left lit; 1 dims left;
    /// 2 shows only the center; 3 dims both sides; 4 removes all shadows without changing which
    /// slots are active. Any other value changes nothing. A shadow is a copy of the body sprite
    /// tinted with charShadow and laid over it.
    /// </summary>
    private void characterFocus(int focus)
    {        
        if (focus == 0)
        {
            Character_L.SetActive(true);
            Character_C.SetActive(false);
            Character_R.SetActive(true);
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;
            Sprite charSprite = Character_R.GetComponent<UI2DSprite>().sprite2D;
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = true;
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().sprite2D = charSprite;
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().color = charShadow;
            
        }
        if (focus == 1)
        {
            Character_L.SetActive(true);
            Character_C.SetActive(false);
            Character_R.SetActive(true);
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;
            Sprite charSprite = Character_L.GetComponent<UI2DSprite>().sprite2D;
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = true;
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().sprite2D = charSprite;
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().color = charShadow;
        }
        if (focus == 2)
        {
            Character_L.SetActive(false);
            Character_C.SetActive(true);
            Character_R.SetActive(false);
            Character_C.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;
        }
        if (focus == 3)
        {
            Character_L.SetActive(true);
            Character_C.SetActive(false);
            Character_R.SetActive(true);
            Sprite charSprite = Character_L.GetComponent<UI2DSprite>().sprite2D;
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = true;
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().sprite2D = charSprite;
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().color = charShadow;
            Sprite charSprite2 = Character_R.GetComponent<UI2DSprite>().sprite2D;
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = true;
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().sprite2D = charSprite2;
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().color = charShadow;
        }
        if (focus == 4)
        {
            Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;
            Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;
            Character_C.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;
        }
    }

    /// <summary>
    /// Sets the body, face and accessory tints of all three slots back to white, then redraws the
    /// left and right characters from the current row with their fade animations.
    /// </summary>
    private void initCharacter()
    {
		Character_L.GetComponent<UI2DSprite>().color = charTrue;
		Character_L.transform.FindChild("Face").GetComponent<UI2DSprite>().color = charTrue;
		Character_L.transform.FindChild("Acc").GetComponent<UI2DSprite>().color = charTrue;

		Character_C.GetComponent<UI2DSprite>().color = charTrue;
		Character_C.transform.FindChild("Face").GetComponent<UI2DSprite>().color = charTrue;
		Character_C.transform.FindChild("Acc").GetComponent<UI2DSprite>().color = charTrue;

		Character_R.GetComponent<UI2DSprite>().color = charTrue;
		Character_R.transform.FindChild("Face").GetComponent<UI2DSprite>().color = charTrue;
		Character_R.transform.FindChild("Acc").GetComponent<UI2DSprite>().color = charTrue;

        if (!mIngameData[mIngameIndex].character_L_body.Equals(string.Empty))
        {
            characterUIChanage(mIngameData[mIngameIndex], Character_L, "L", mIngameData[mIngameIndex].character_L_body, mIngameData[mIngameIndex].character_L_face, mIngameData[mIngameIndex].character_L_acc, "L_CharAlphaAnim");
        }
        if (!mIngameData[mIngameIndex].character_R_body.Equals(string.Empty))
        {
            characterUIChanage(mIngameData[mIngameIndex], Character_R, "R", mIngameData[mIngameIndex].character_R_body, mIngameData[mIngameIndex].character_R_face, mIngameData[mIngameIndex].character_R_acc, "R_CharAlphaAnim");
        }
    }

    /// <summary>
    /// Each of the three choice buttons shows only when its text is non-empty, and gets that text
    /// as its label.
    /// </summary>
    private void addChoicetMsg()
    {
        if (!mIngameData[mIngameIndex].select_msg_1.Equals(string.Empty))
        {
            Button_Msg_Select[0].SetActive(true);
            Lable_Msg_Select[0].text = mIngameData[mIngameIndex].select_msg_1;
        }
        else
        {
            Button_Msg_Select[0].SetActive(false);
        }

        if (!mIngameData[mIngameIndex].select_msg_2.Equals(string.Empty))
        {
            Button_Msg_Select[1].SetActive(true);
            Lable_Msg_Select[1].text = mIngameData[mIngameIndex].select_msg_2;
        }
        else
        {
            Button_Msg_Select[1].SetActive(false);
        }
        if (!mIngameData[mIngameIndex].select_msg_3.Equals(string.Empty))
        {
            Button_Msg_Select[2].SetActive(true);
            Lable_Msg_Select[2].text = mIngameData[mIngameIndex].select_msg_3;
        }
        else
        {
            Button_Msg_Select[2].SetActive(false);
        }

        initCharacter();
    }

    /// <summary>
    /// Debounce for the Next button. It is cleared 0.02 seconds later through Invoke, which finds
    /// the method by its name string, so renaming _isActionNext breaks the reset.
    /// </summary>
    private bool isActionNext;
    public void onClickNext()
    {
        if (isActionNext)
        {
            return;
        }
        isActionNext = true;
        // A suggestion in progress takes the Next press. Otherwise NEXT_TYPE is cleared and the
        // main or hidden script advances.
        if (NEXT_TYPE.Equals("Suggest"))
        {
            onSuggestCallback();
        }
        else
        {
            NEXT_TYPE = string.Empty;
            onNextCallback();
        }
        Invoke("_isActionNext", 0.02f);
    }

    /// <summary>
    /// 스킵 버튼 구문
    /// </summary>
    public void onClickSkip()
    {
        // Skip does nothing until the room's skip flag is saved. It then moves the cursor past
        // consecutive plain talk rows and renders the first row that is not one; for example, talk
        // rows 2 to 4 followed by a talk-end row at 5 leave the cursor at 5. A non-talk row must
        // follow.
        Debug.Log("맵이름 : " + MAP_NAME_ + " 스킵세이브 : " + UserInfoManager.instance().getSaveSkip(MAP_NAME_));
        if (!UserInfoManager.instance().getSaveSkip(MAP_NAME_)) {
            return;
        }
        while (UserInfoManager.instance().getSaveSkip(MAP_NAME_)&&mSkipType.Equals("Talk") && mIngameData[mIngameIndex].type == Integers.XML_TYPE_TALK)
        {
            if(mIngameData[mIngameIndex].type != 1)
            {
                break;
            }
            mIngameIndex++;
            Debug.Log("스킵버튼 인덱스 : " + mIngameIndex);
        }
        loadIngameData();
    }

    /// <summary>
    /// Saves the room's skip flag the first time the character-select row is reached.
    /// </summary>
    private void onSaveSkip(String room)
    {
        if (!UserInfoManager.instance().getSaveSkip(room))
        {
            UserInfoManager.instance().setSaveSkip(room, true);
        }
    }

    void _isActionNext()
    {
        isActionNext = false;
    }

    /// <summary>
    /// Advances the shared cursor and renders the next row, from the hidden script while
    /// isActionHidden is true and from the main script otherwise.
    /// </summary>
    public void onNextCallback()
    {
        if (isActionHidden)
        {
            mIngameIndex++;
            loadHiddenData();
        }
        else
        {
            mIngameIndex++;
            loadIngameData();
        }
        
    }

    public void onSuggestCallback()
    {
        mSuggestIndex++;
        loadSuggesetData();
    }

    /// <summary>
    /// Draws one slot. The position letter replaces the passed characterUI and body with that
    /// slot's object and the row's body for it. A new body whose first letter matches the start of
    /// the remembered name counts as the same character and is swapped with no fade: "a_01" to
    /// "a_02" swaps, "a_01" to "b_01" fades. An empty remembered name never matches, so a first
    /// appearance always fades.
    /// </summary>
    private void characterUIChanage(IngameData mData, GameObject characterUI, string position, string body, string face, string acc, string anim)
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
        // An empty body clears and disables all four sprites and forgets the slot's name.
        if (body.Equals(string.Empty))
        {
            mCharacter[mPosionIndex] = string.Empty;
            characterUI.GetComponent<UI2DSprite>().sprite2D = null;
            characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().sprite2D = null;
            characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().sprite2D = null;
            characterUI.transform.FindChild("Shadow").GetComponent<UI2DSprite>().sprite2D = null;
            characterUI.GetComponent<UI2DSprite>().enabled = false;
            characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().enabled = false;
            characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().enabled = false;
            characterUI.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;
        }
        else
        {
            Sprite bodySprite = Singleton<AssetBundleManager>.Instance.getObject(body.ToString(), typeof(Sprite)) as Sprite;
            String charQ = bodySprite.name.Substring(0, 1);

            if (mCharacter[mPosionIndex].StartsWith(charQ))
            {
                characterUI.GetComponent<UI2DSprite>().color = charTrue;
                characterUI.GetComponent<UI2DSprite>().sprite2D = bodySprite;
            }
            else
            {

                mCharacter[mPosionIndex] = bodySprite.name;
                characterUI.GetComponent<UI2DSprite>().sprite2D = bodySprite;
                // AnimatedAlpha is added the first time a slot fades in. A slot can only have a
                // remembered name after this step has run, so the no-fade path can rely on the
                // component being there.
                if (characterUI.GetComponent<AnimatedAlpha>() == null)
                {
                    characterUI.AddComponent<AnimatedAlpha>();
                    characterUI.GetComponent<AnimatedAlpha>().enabled = true;
                }
                else
                {
                    characterUI.GetComponent<AnimatedAlpha>().enabled = true;
                }
                characterUI.GetComponent<Animation>().enabled = true;
                characterUI.GetComponent<Animation>().Play(anim);
                
            }
            // An empty face or accessory gets no sprite and the grey tint.
            if (!face.Equals(string.Empty))
            {
				Sprite faceSprite = Singleton<AssetBundleManager>.Instance.getObject(face, typeof(Sprite)) as Sprite;
                characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().enabled = true;
                characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().sprite2D = faceSprite;
				characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().color = charTrue;
            }
            else
            {
                characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().sprite2D = null;
				characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().color = charFalse;
			}
            if (!acc.Equals(string.Empty))
            {
                Sprite accSprite = Singleton<AssetBundleManager>.Instance.getObject(acc.ToString(), typeof(Sprite)) as Sprite;
                 characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().sprite2D = accSprite;
                characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().enabled = true;
                characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().color = charTrue;
            }
            else
            {
                characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().sprite2D = null;
				characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().color = charFalse;
			}
			characterUI.GetComponent<UI2DSprite>().enabled =true;
			characterUI.GetComponent<AnimatedAlpha>().alpha = 1f;
        }
    }

    private void onEnd()
    {
    }

    /// <summary>
    /// Restarts the current script from its first row, with the clue view and top bar hidden; mTag
    /// is left as it is.
    /// </summary>
    public void initLoadData()
    {
        mTop.SetActive(false);
        INGAME_TYPE = string.Empty;
        Object_Clue.SetActive(false);
        mIngameIndex = 0;
        loadIngameData();
    }

    /// <summary>
    /// Dispatches on the button's name. Inquiry shows the clue and hidden-item buttons for the
    /// current row. Talk loads the Talk script. Out clears the remembered background so the next
    /// layout reloads it. Rens opens the note popup.
    /// </summary>
    public void onClickSelect(GameObject button)
    {
        if (button.name.Equals("Btn_Room_Inquiry"))
        {
            closePopup(Popup_Select);
            INGAME_TYPE = button.name;
            Object_Clue.SetActive(true);
            IngameScene._instance.mBtnNote.SetActive(false);
            int clue_cnt = mIngameData[mIngameIndex].clue_cnt;
            if (clue_cnt != -1 || clue_cnt != 0)
            {
                clueSetting(clue_cnt);
                settingHiddenItem();
            }
        }
        if (button.name.Equals("Btn_Room_Talk"))
        {
            closePopup(Popup_Select);
            reDataSetting(MAP_NAME_, mPlay, mDay, "Talk");
            // The skip check runs after reDataSetting because the Talk script's first row has
            // already been rendered by then.
            if (UserInfoManager.instance().getSaveSkip(MAP_NAME_) && mSkipType.Equals("Talk") && mIngameData[mIngameIndex].type == Integers.XML_TYPE_TALK)
            {
                Button_Skip.SetActive(true);
            }
            else
            {
                Button_Skip.SetActive(false);
            }
            IngameScene._instance.mBtnBack.SetActive(false);
            INGAME_TYPE = button.name;
        }
        if (button.name.Equals("Btn_Room_Out"))
        {
            closePopup(Popup_Select);
            INGAME_TYPE = string.Empty;
            mBackground = string.Empty;
            Object_Clue.SetActive(false);
        }
        if(button.name.Equals("Btn_Rens"))
        {
            Base._instance.onPopupNoteRense();
        }
    }

    /// <summary>
    /// Places the clue buttons using the current row's five x and y positions. A count of -1 hides
    /// all five. Otherwise the first clue_cnt buttons show: a count of 2 puts button 0 at
    /// (position_x_1, position_y_1) and button 1 at (position_x_2, position_y_2). Counts above 5
    /// show all five. Button_Clue needs at least five entries.
    /// </summary>
    private void clueSetting(int clue_cnt)
    {
        int[,] position = { {mIngameData[mIngameIndex].position_x_1, mIngameData[mIngameIndex].position_x_2, mIngameData[mIngameIndex].position_x_3, 
			mIngameData[mIngameIndex].position_x_4, mIngameData[mIngameIndex].position_x_5}, {mIngameData[mIngameIndex].position_y_1, mIngameData[mIngameIndex].position_y_2, mIngameData[mIngameIndex].position_y_3, mIngameData[mIngameIndex].position_y_4, mIngameData[mIngameIndex].position_y_5} };

        if (clue_cnt == -1)
        {
            Button_Clue[0].SetActive(false);
            Button_Clue[1].SetActive(false);
            Button_Clue[2].SetActive(false);
            Button_Clue[3].SetActive(false);
            Button_Clue[4].SetActive(false);
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                if (i < clue_cnt)
                {
                    Button_Clue[i].SetActive(true);
                    Button_Clue[i].GetComponent<Transform>().localPosition = new Vector2(position[0, i], position[1, i]);
                }
                else
                {
                    Button_Clue[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The name must be "Button_Clue_" (12 characters) followed by a number. "Button_Clue_3" sets
    /// mTag to 3, so the next rows tagged 3 or untagged play. int.Parse throws on a suffix that is
    /// not a number. The equality check turns away names like "Button_Clue_03", which parse to 3
    /// but do not rebuild the same name.
    /// </summary>
    public void onClickClue(GameObject button)
    {
        String str = button.name.Substring(12);
        int clueNumber = int.Parse(str);
        Debug.Log("clue : " + clueNumber);
        if (button.name.Equals("Button_Clue_" + clueNumber))
        {
            mTag = clueNumber;
            Object_Clue.SetActive(false);
            onNextCallback();
        }
    }

    /// <summary>
    /// Forgets the names in all three slots, whichever object is passed, so every character fades
    /// in again on its next appearance. It then clears the passed object's collider, scale and
    /// sprites.
    /// </summary>
    private void characterReset(GameObject characterUI)
    {
        mCharacterL = string.Empty;
        mCharacterC = string.Empty;
        mCharacterR = string.Empty;
        mCharacter[0] = mCharacterL;
        mCharacter[1] = mCharacterC;
        mCharacter[2] = mCharacterR;
        if (characterUI.GetComponent<BoxCollider2D>() != null)
        {
            characterUI.GetComponent<BoxCollider2D>().enabled = false;
        }
        characterUI.GetComponent<Transform>().localScale = new Vector2(1f, 1f);
        characterUI.GetComponent<UI2DSprite>().sprite2D = null;
        characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().sprite2D = null;
        characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().sprite2D = null;
        characterUI.transform.FindChild("Shadow").GetComponent<UI2DSprite>().sprite2D = null;
    }

    /// <summary>
    /// Handles a tap on a character in the select popup. The tapped side scales back, the other
    /// side scales down under a shadow, and mType records the side. A 1-second lock ends in
    /// _isActionAnimation, which needs AnimatedAlpha on both sides.
    /// </summary>
    public void onClickTriggerAnimation(GameObject button)
    {
        if (isActionAnimation)
        {
            return;
        }
        if (button.name.Equals("Character_L"))
        {
            isActionAnimation = true;
            Character_R.GetComponent<Animation>().Play("R_CharScaleAnim");
            Character_L.GetComponent<Animation>().Play("L_CharScaleReturnAnim");
			Sprite charSprite = Character_R.GetComponent<UI2DSprite>().sprite2D;
			Character_R.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = true;
			Character_R.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().sprite2D = charSprite;
			Character_R.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().color = charShadow;

			Character_L.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = false;

            mType = Integers.XML_CHARACTER_TALK_LEFT;
            Debug.Log("L mType : " + mType);
            Invoke("_isActionAnimation", 1f);
        }

        if (button.name.Equals("Character_R"))
        {
            isActionAnimation = true;
            Character_L.GetComponent<Animation>().Play("L_CharScaleAnim");
            Character_R.GetComponent<Animation>().Play("R_CharScaleReturnAnim");
			Sprite charSprite = Character_L.GetComponent<UI2DSprite>().sprite2D;
			Character_L.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = true;
			Character_L.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().sprite2D = charSprite;
			Character_L.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().color = charShadow;

			Character_R.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = false;

			mType = Integers.XML_CHARACTER_TALK_RIGHT;
            Debug.Log("R mType : " + mType);
            Invoke("_isActionAnimation", 1f);
        }
        // This is set for any button name, so a tap elsewhere also stops the left-side default in
        // onClickCharTalk.
        isCharCheck = true;
    }

    private void _isActionAnimation()
    {
        isActionAnimation = false;
        Character_R.GetComponent<AnimatedAlpha>().alpha = 1f;
        Character_L.GetComponent<AnimatedAlpha>().alpha = 1f;
    }

    /// <summary>
    /// Confirms the chosen character. With no tap, left is used. The cursor walks forward,
    /// rendering each row, until it reaches a row of mType; then the matching suggestion script is
    /// loaded.
    /// </summary>
    public void onClickCharTalk()
    {
        closePopup(Popup_Char_Select);
        if (!isCharCheck)
        {
            mType = Integers.XML_CHARACTER_TALK_LEFT;
        }
        isCharCheck = false;
        while (mType != mIngameData[mIngameIndex].type)
        {
            mIngameIndex++;
            loadIngameData();
        }
        SuggestDataSetting();
    }

    /// <summary>
    /// Leaves character select. It clears both side sprites, reopens the select popup, reloads the
    /// Clue script (which renders its first row) and resets the slots.
    /// </summary>
    public void onClickCharTalkOut()
    {
        Character_L.GetComponent<UI2DSprite>().sprite2D = null;
        Character_L.transform.FindChild("Face").GetComponent<UI2DSprite>().sprite2D = null;
        Character_L.transform.FindChild("Acc").GetComponent<UI2DSprite>().sprite2D = null;

        Character_R.GetComponent<UI2DSprite>().sprite2D = null;
        Character_R.transform.FindChild("Face").GetComponent<UI2DSprite>().sprite2D = null;
        Character_R.transform.FindChild("Acc").GetComponent<UI2DSprite>().sprite2D = null;

        closePopup(Popup_Char_Select);
        IngameScene._instance.mBtnBack.SetActive(true);
        openPopup(Popup_Select, 0.5f, 0f, 1f);
        reDataSetting(MAP_NAME_, mPlay, mDay, "Clue");
        characterReset(Character_L);
        characterReset(Character_R);
        Object_Chacter.SetActive(false);
    }

    /// <summary>
    /// All slots are reset first, so characters in the next lines fade in again.
    /// </summary>
    public void onClickMsgSelect(GameObject button)
    {
		characterReset (Character_L);
		characterReset (Character_C);
		characterReset (Character_R);

        // Suggest loads the side's suggestion script and opens the note popup; NEXT_TYPE set to
        // "Suggest" then sends the following Next presses to that script.
        if (button.name.Equals("Btn_Suggest"))
        {
            NEXT_TYPE = "Suggest";
            SuggestDataSetting();          
            closePopup(Popup_Msg_Select);
            MonoSingleton<Ingame_Note>.Instance.openNotePopupDefalut();
        }

        // Choices map to tags by side: left gives 71 to 73, right gives 74 to 76. For example, the
        // right side with Btn_Msg_2 sets mTag to 75, so rows tagged 75 or untagged play next.
        if (button.name.Equals("Btn_Msg_1"))
        {
            if (mType == Integers.XML_CHARACTER_TALK_LEFT)
            {
                mTag = 71;
            }
            if (mType == Integers.XML_CHARACTER_TALK_RIGHT)
            {
                mTag = 74;
            }
            onNextCallback();
        }
        if (button.name.Equals("Btn_Msg_2"))
        {
            if (mType == Integers.XML_CHARACTER_TALK_LEFT)
            {
                mTag = 72;
            }
            if (mType == Integers.XML_CHARACTER_TALK_RIGHT)
            {
                mTag = 75;
            }
            onNextCallback();
        }
        if (button.name.Equals("Btn_Msg_3"))
        {
            if (mType == Integers.XML_CHARACTER_TALK_LEFT)
            {
                mTag = 73;
            }
            if (mType == Integers.XML_CHARACTER_TALK_RIGHT)
            {
                mTag = 76;
            }
            onNextCallback();
        }
        // Back to character select: the cursor goes back to 0 and moves forward to the first
        // character-select row, which is then rendered.
        if (button.name.Equals("Btn_Out"))
        {
            closePopup(Popup_Msg_Select);
            openPopup(Popup_Char_Select, 1f, 0f, 1f);
            mTag = 0;
            mIngameIndex = 0;
            mType = Integers.XML_POPUP_CHARACTER_TALK;
            while (mType != mIngameData[mIngameIndex].type)
            {
                mIngameIndex++;
            }
            loadIngameData();            
        }
    }

    /// <summary>
    /// Once the detected flag is saved, the button just hides itself; before that it opens the note
    /// popup.
    /// </summary>
    public void onClickDetectedHint()
    {
        Base._instance.setSoundPlaySE("e_button");

        if (UserInfoManager.instance().getSaveNoteDetected())
        {
            Button_Detected_Hint.SetActive(false);
        }
        else
        {          
            Base._instance.onPopupNoteDetected();
        }
    }

    /// <summary>
    /// Shows the shared Popup backdrop and the given popup, and replays its TweenAlpha with the
    /// given duration from from to to. The popup must already have a TweenAlpha, because none is
    /// added here.
    /// </summary>
    public void openPopup(GameObject popup ,float duration, float from, float to)
    {
        Popup.SetActive(true);
        popup.SetActive(true);
        popup.GetComponent<TweenAlpha>().enabled = true;
        popup.GetComponent<TweenAlpha>().ResetToBeginning();
        popup.GetComponent<TweenAlpha>().duration = duration;
        popup.GetComponent<TweenAlpha>().from = from;
        popup.GetComponent<TweenAlpha>().to = to;
        popup.GetComponent<TweenAlpha>().PlayForward();

    }

    /// <summary>
    /// Same tween replay without the backdrop, adding a TweenAlpha when it is missing, and then
    /// fills the popup from the row.
    /// </summary>
    public void openPopupInfo(IngameData data, GameObject popup, float duration, float from, float to)
    {
        popup.SetActive(true);
        if (popup.GetComponent<TweenAlpha>() == null)
        {
            popup.AddComponent<TweenAlpha>();
        }
        popup.GetComponent<TweenAlpha>().enabled = true;
        popup.GetComponent<TweenAlpha>().ResetToBeginning();
        popup.GetComponent<TweenAlpha>().duration = duration;
        popup.GetComponent<TweenAlpha>().from = from;
        popup.GetComponent<TweenAlpha>().to = to;
        popup.GetComponent<TweenAlpha>().PlayForward();
        saveItemNClue(data,Label_Info);
    }

    /// <summary>
    /// Records an "item" or "person" the first time it is seen. The day clue count goes up unless a
    /// hidden item is being shown, and the new and bookmark flags are set. For a person, the letter
    /// image name a to i picks index 0 to 8. "nnn" in the text becomes a line break, so
    /// "Seennnhere" prints on two lines.
    /// </summary>
    private void saveItemNClue(IngameData data, UILabel label)
    {
        if (!data.item_type.Equals(string.Empty))
        {
            if (data.item_type.Equals("item"))
            {
                int item_get = data.item_get;

                if (!UserInfoManager.instance().getSaveItem_Item(item_get))
                {
                    if (!hiddenCheck)
                    {
                        UserInfoManager.instance().setSaveDayClueCnt(UserInfoManager.instance().getSaveDayClueCnt() + 1);
                    }
                    UserInfoManager.instance().setSaveItem_Item(item_get, true);
                    UserInfoManager.instance().setSaveNoteNew(true);
                    UserInfoManager.instance().setSaveBookMarkItem(true);
                    UserInfoManager.instance().setSaveItem_Item_New(item_get,true);
                }
            }
            if (data.item_type.Equals("person"))
            {
                int img_index = img_index_Change(data.item_img);
                int item_get = data.item_get;

                if (!UserInfoManager.instance().getSaveItem_Person(img_index, item_get))
                {
                    if (!hiddenCheck)
                    {
                        UserInfoManager.instance().setSaveDayClueCnt(UserInfoManager.instance().getSaveDayClueCnt() + 1);
                    }
                    UserInfoManager.instance().setSaveItem_Person(img_index, item_get, true);
                    UserInfoManager.instance().setSaveNoteNew(true);
                    UserInfoManager.instance().setSaveBookMarkPerson(true);
                    UserInfoManager.instance().setSaveItem_Person_New(img_index,true);
                }
            }
        }

        Sprite_Info.sprite2D = Resources.Load<Sprite>("Image/Item/" + data.item_img);
        label.text = data.item_text.Replace("nnn", "\n");
    }

    public void onClickInfoOK()
    {
        closePopup(Popup_Info);
        if (NEXT_TYPE.Equals("Suggest"))
        {
            // Compared with the day target for the current play and day. With a target of 8, a
            // count of 7 opens the buy popup once, and a count of 8 or more opens the all-items
            // popup on every OK.
            int count = UserInfoManager.instance().getSaveDayClueCnt();
            if (count >= Integers.DAY_GET_CLIE_CNT[mPlay, mDay])
            {
                Base._instance.onPopupAllITem();
            }
            if (mIsActionDayNcnt == false && count == Integers.DAY_GET_CLIE_CNT[mPlay, mDay] - 1)
            {
                mIsActionDayNcnt = true;
                Base._instance.onPopupDetectedBuy();
            }
            onSuggestCallback();
        }
        else
        {
            NEXT_TYPE = string.Empty;
            int count = UserInfoManager.instance().getSaveDayClueCnt();
            if (count >= Integers.DAY_GET_CLIE_CNT[mPlay, mDay])
            {
                Base._instance.onPopupAllITem();
            }
            if (mIsActionDayNcnt == false && count == Integers.DAY_GET_CLIE_CNT[mPlay, mDay] - 1)
            {
                mIsActionDayNcnt = true;
                Base._instance.onPopupDetectedBuy();
            }
            onNextCallback();
        }
    }

    /// <summary>
    /// Closing any popup also hides the shared backdrop.
    /// </summary>
    public void closePopup(GameObject popup)
    {
        popup.SetActive(false);
        Popup.SetActive(false);
    }

    /// <summary>
    /// Fills the store popup from two tables indexed by mHiddenItem (1 to 5, with 0 empty); a value
    /// outside 0 to 5 throws. The label uses NGUI colour markup, with [00FF00] starting the colour
    /// and [-] ending it.
    /// </summary>
    public void openPopupStore(GameObject popup, float duration, float from, float to)
    {
        popup.SetActive(true);
        if (popup.GetComponent<TweenAlpha>() == null)
        {
            popup.AddComponent<TweenAlpha>();
        }
        popup.GetComponent<TweenAlpha>().enabled = true;
        popup.GetComponent<TweenAlpha>().ResetToBeginning();
        popup.GetComponent<TweenAlpha>().duration = duration;
        popup.GetComponent<TweenAlpha>().from = from;
        popup.GetComponent<TweenAlpha>().to = to;
        popup.GetComponent<TweenAlpha>().PlayForward();

        String[] itemName = { string.Empty, "마스터키", "돋보기", "손전등", "USB", "절단기" };
        String[] itemImg = { string.Empty, "p19_item_29", "p19_item_30", "p19_item_31", "p19_item_32", "p19_item_33" };

        Debug.Log("히든아이템 인덱스 : " + mHiddenItem);

        Popup_MoveStore_Img.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Image/Item/" + itemImg[mHiddenItem]);
        Popup_MoveStore_Label.GetComponent<UILabel>().text = "자판기에서 판매하는 [[00FF00]" + itemName[mHiddenItem] + "[-]] 아이템을\n사용하면 히든 아이템을 얻을 수 있습니다.\n자판기로 이동 하시겠습니까?";
    }

    /// <summary>
    /// Both answers leave hidden mode and return to the clue view; Yes also pushes the store scene
    /// on top.
    /// </summary>
    public void onClickMoveStore(GameObject button)
    {
        if (button.name.Equals("Button_Yes"))
        {
            closePopup(Popup_MoveStore);
            isActionHidden = false;
            mTag = 0;
            mIngameIndex = 0;
            Object_Talk.SetActive(false);
            Object_Chacter.SetActive(false);
            Object_Clue.SetActive(true);
            settingHiddenItem();
            mTop.SetActive(true);
            Singleton<SceneManager>.Instance.pushSceneForAdd(Strings.SCENE_STORE, null);
        }
        if (button.name.Equals("Button_No"))
        {
            closePopup(Popup_MoveStore);
            isActionHidden = false;
            mTag = 0;
            mIngameIndex = 0;
            Object_Talk.SetActive(false);
            Object_Chacter.SetActive(false);
            Object_Clue.SetActive(true);
            settingHiddenItem();
            mTop.SetActive(true);
        }
    }

    /// <summary>
    /// Turns an image letter into an index: "a" gives 0, up to "i" giving 8. Anything else gives
    /// -1.
    /// </summary>
    private int img_index_Change(String img)
    {
        int value = -1;
        if (img.Equals("a"))
        {
            value = 0;
        }
        else if (img.Equals("b"))
        {
            value = 1;
        }
        else if (img.Equals("c"))
        {
            value = 2;
        }
        else if (img.Equals("d"))
        {
            value = 3;
        }
        else if (img.Equals("e"))
        {
            value = 4;
        }
        else if (img.Equals("f"))
        {
            value = 5;
        }
        else if (img.Equals("g"))
        {
            value = 6;
        }
        else if (img.Equals("h"))
        {
            value = 7;
        }
        else if (img.Equals("i"))
        {
            value = 8;
        }
        return value;
    }

    /// <summary>
    /// The name must be "Button_Hidden_" (14 characters) followed by a number, checked the same way
    /// as the clue buttons. It sets mTag to 5, so the rows tagged 5 or untagged play next.
    /// </summary>
    public void onClickHiddenItem(GameObject button)
    {
        String str = button.name.Substring(14);
        int hiddenNumber = int.Parse(str);
        if (button.name.Equals("Button_Hidden_" + hiddenNumber))
        {
            mTag = 5;
            Object_Clue.SetActive(false);
            onNextCallback();
        }
    }

    /// <summary>
    /// Only play 1 has hidden buttons. Button i shows when the map equals roomName[i] and hidden
    /// item i+1 is not yet saved; for example, "TRoom" can show only Button_Hidden[3]. The button
    /// is placed at row 0's fifth clue position. Any other play hides all five.
    /// </summary>
    public void settingHiddenItem()
    {
        if (mPlay == 1)
        {
            string[] roomName = { "Cabinat", "32Class", "DramaRoom", "TRoom", "ComRoom" };
            for (int i = 0; i < 5; i++)
            {
                if (!UserInfoManager.instance().getSaveHiddenItem(i + 1) && MAP_NAME_.Equals(roomName[i]))
                {
                    Button_Hidden[i].SetActive(true);
                    Button_Hidden[i].GetComponent<Transform>().localPosition = new Vector2(mIngameData[0].position_x_5, mIngameData[0].position_y_5);
                }
                else
                {
                    Button_Hidden[i].SetActive(false);
                }
            }
        }
        else
        {
            Button_Hidden[0].SetActive(false);
            Button_Hidden[1].SetActive(false);
            Button_Hidden[2].SetActive(false);
            Button_Hidden[3].SetActive(false);
            Button_Hidden[4].SetActive(false);
        }
    }

    /// <summary>
    /// 히든 아이템 가져오기
    /// </summary>
    private void loadHiddenItem()
    {
        // Loads "xml/InMap/Hidden_Item/Hidden_Item_" plus the item number, resets the tag and
        // cursor, and lays out row 0 with IngameLayout only, so that row's type is not dispatched.
        // Later Next presses continue from row 1 through loadHiddenData.
        if (mListHidden != null)
        {
            mListHidden.Clear();
            mListHidden = null;
        }

        try
        {
            mListHidden = new List<IngameData>();
            mListHidden = XmlParser.Read<IngameData>("xml/InMap/Hidden_Item/Hidden_Item_" + mHiddenItem, false, false);
            Debug.Log("히든아이템 인덱스 : " + mIngameIndex + "  아이템번호 : "+mHiddenItem);
            mTag = 0;
            
            mIngameIndex = 0;
            IngameLayout(mListHidden[mIngameIndex]);
        }
        catch (UnityException e)
        {
            Debug.Log("loadHiddenItem error : " + e);
        }
    }

}
