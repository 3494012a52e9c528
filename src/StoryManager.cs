/*
 * Plays one scripted sequence (a day opening, an ending, a memory-room replay or a game over) from
 * rows read out of an XML file chosen by the story type that Base holds when the object is
 * enabled. settingData picks and loads the rows, then loadStoryData acts on the current row's
 * type. Talk rows are drawn by StoryLayout, which fills and shades the three character slots
 * through characterUIChanage and characterFocus. Other rows open popups, push or pop scenes, or
 * start timed coroutines. mStoryIndex is the shared cursor: the Next button, the popup confirm
 * buttons and the timed coroutines each add one and call loadStoryData again, while item, clue and
 * ending progress is written through UserInfoManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class StoryManager : Scene
{
	/// <summary>
	/// Holds the CameraShake component that RotaionCoroutine switches on and configures.
	/// </summary>
	public GameObject mCameraShake;
	/// <summary>
	/// Enabled and played by DethPlaceAnim for rows whose animation is CrimeAnimation.
	/// </summary>
	public GameObject CrimeAnimation;

	/// <summary>
	/// Its child named bg carries the TweenAlpha that every FadeIn and FadeOut overload
	/// reconfigures before restarting it.
	/// </summary>
	public GameObject mFadeInOut;

	/// <summary>
	/// Rows of the current sequence, rebuilt on each enable and indexed by mStoryIndex;
	/// loadStoryData reads it without a range check, so every advance must land on an existing row.
	/// </summary>
	private List<IngameData> mListStory;
	private int mStoryIndex;
	private string mStoryType = string.Empty;
	/// <summary>
	/// Stays -1 until Base reports a saved ending index; a later -1 from Base keeps the previous
	/// value, because settingData only overwrites it with other values. It selects the ending,
	/// behind and room-ending files.
	/// </summary>
	private int mEndingIndex = -1;	

	/// <summary>
	/// Last BGM name sent to Base, so a row repeating the same BGM does not restart it.
	/// </summary>
	private string mBGM = string.Empty;
	private string mBackground = string.Empty;
	/// <summary>
	/// Text of the last talk row with a plain message; openPopup reuses it as the ending popup's
	/// text.
	/// </summary>
	private string mMessage = string.Empty;

	public UI2DSprite Story_Background;
	public GameObject Object_Chacter;
	public GameObject Character_L;
	public GameObject Character_C;
	public GameObject Character_R;

	/// <summary>
	/// Grey at 103/255 per channel, applied to empty face and accessory layers.
	/// </summary>
	private Color charFalse = new Color(103f/255f, 103f/255f, 103f/255f, 255f/255f);
	/// <summary>
	/// Full white, leaving sprites untinted.
	/// </summary>
	private Color charTrue = new Color(255f/255f, 255f/255f, 255f/255f, 255f/255f);
	/// <summary>
	/// Black at 176/255 alpha (about 69% opacity), tinting the shadow copy laid over a shaded
	/// character.
	/// </summary>
	private Color charShadow = new Color(0f, 0f, 0f, 176f / 255f);

	public GameObject Object_Talk;
	public UILabel Label_Talk;
	public GameObject Sprite_Name;
	public GameObject Button_Next;

	/// <summary>
	/// Per-slot name of the body sprite last faded in (0 left, 1 centre, 2 right); the static
	/// fields are already empty strings when this initializer runs, so every slot starts empty.
	/// </summary>
	private string[] mCharacter = new string[] {mCharacterL, mCharacterC, mCharacterR};
	private static string mCharacterL = string.Empty;
	private static string mCharacterC = string.Empty;
	private static string mCharacterR = string.Empty;

	public int mTag;
	/// <summary>
	/// Slot index set by characterUIChanage from its position letter and used to index mCharacter.
	/// </summary>
	private int mPosionIndex;

	/// <summary>
	/// Playthrough number read from the save; 0 and other values choose different day-start
	/// folders, game-over files, end-row handling and play-data resets.
	/// </summary>
	private int mPlay = 0;

	public GameObject Popup_End;
	public GameObject Popup_Info;
	public UILabel Popup_Info_Label;
	public UI2DSprite Popup_Info_Img;
	public GameObject Info_Place;

	public AudioClip BBB;

	/// <summary>
	/// Each enable rebuilds the sequence from the story type Base holds at that moment; settingData
	/// then clears that type.
	/// </summary>
	void OnEnable ()
	{
		settingData(Base._instance.getStoryType());
	}

	public void EventGold( int gold  ) {
	}

	private void onClickAAA()
	{
		EventGold( -5 );
	}

	void Update ()
	{

	}

	/// <summary>
	/// Chooses the XML file from the type, loads it, records the type and shows row 0. For example,
	/// mPlay 1 and saved day 3 read xml/DayStart/Play_1/DayStart_3; an unrecognised type falls back
	/// to the same day-start path. Only UnityException is caught, so other failures from loading or
	/// from drawing the first row escape.
	/// </summary>
	private void settingData( string type )
	{
		try
		{
			mPlay = UserInfoManager.instance().getSavePlay();
			mListStory = new List<IngameData> ();
			mStoryIndex = 0;
			int saveEndingIndex = Base._instance.getEndingIndex();
			Debug.Log("Base._instance.getEndingIndex : " + Base._instance.getEndingIndex());
			Debug.Log("Base._instance.getEndingType : " + Base._instance.getStoryType());
			if(saveEndingIndex != -1)
			{
				mEndingIndex = saveEndingIndex;
			}
			Debug.Log("mEndingIndex : " + mEndingIndex);
			if (type.Equals(Strings.TYPE_STORY))
			{
				int saveIndex = UserInfoManager.instance().getSaveDay();
				mListStory = XmlParser.Read<IngameData>("xml/DayStart/Play_" + mPlay + "/DayStart_" + saveIndex, false);
			}
			else if(type.Equals(Strings.TYPE_ENDING))
			{
				// Reaching an ending saves its index and unlocks illustration 0 for ending 0 or
				// illustration 1 for endings 6 and 7, before the ending file is read.
				UserInfoManager.instance().setSaveEnding(mEndingIndex);

				if(mEndingIndex == 0)
				{
					UserInfoManager.instance().setSaveIllust(0, true);
				}
				else if(mEndingIndex == 6 || mEndingIndex == 7)
				{
					UserInfoManager.instance().setSaveIllust(1, true);
				}
				mListStory = XmlParser.Read<IngameData>("xml/Ending/Ending_" + mEndingIndex, false);
			}
			else if(type.Equals(Strings.TYPE_ROOM_BEHIND))
			{
				mListStory = XmlParser.Read<IngameData>("xml/Behind/Behind_" + mEndingIndex, false);

			}
			else if(type.Equals(Strings.TYPE_ROOM_ENDING))
			{
				mListStory = XmlParser.Read<IngameData>("xml/Ending/Ending_" + mEndingIndex, false);

			}
			else if(type.Equals(Strings.TYPE_GAMEOVER))
			{

				// The game-over file depends only on whether mPlay is 0.
				string GameOverFile= string.Empty;
				if(mPlay == 0)
				{
					GameOverFile = "gameover";

				}
				else
				{
					GameOverFile = "gameover_1";
				}
				mListStory = XmlParser.Read<IngameData>("xml/" + GameOverFile, false);


			}
			else
			{
				int saveIndex = UserInfoManager.instance().getSaveDay();
				mListStory = XmlParser.Read<IngameData>("xml/DayStart/Play_" + mPlay + "/DayStart_" + saveIndex, false);
			}

			// The type is stored before loadStoryData, so a first row of type 10 or 2003 sees it.
			mStoryType = type;
			loadStoryData ();
			onMiddleAD(mStoryType);
			// Cleared once consumed; rows reached later may set it again, as the game-over and
			// ending branches of loadStoryData do.
			Base._instance.setStoryType(string.Empty);
		}
		catch (UnityException e)
		{
			Debug.Log("story xmlError : " + e.ToString());
		}
	}	

	/// <summary>
	/// Calls Base.onMiddleAD for day-start sequences on saved day 4 or 8 in any playthrough, and
	/// for endings always when mPlay is 0 but otherwise only for ending 6 or 7.
	/// </summary>
	private void onMiddleAD(string story_type)
	{
		int saveDay = UserInfoManager.instance().getSaveDay();
		if(mPlay == 0)
		{		
			if(story_type.Equals(Strings.TYPE_STORY))
			{
				if(saveDay == 4 || saveDay == 8)
				{
					Base._instance.onMiddleAD();
				}
			}	

			if(story_type.Equals(Strings.TYPE_ENDING))
			{
				Base._instance.onMiddleAD();
			}
		}	
		else
		{
			if(story_type.Equals(Strings.TYPE_STORY))
			{
				if(saveDay == 4 || saveDay == 8)
				{
					Base._instance.onMiddleAD();
				}
			}	

			if(story_type.Equals(Strings.TYPE_ENDING))
			{
				if(mEndingIndex == 6)
				{
					Base._instance.onMiddleAD();
				}
				if(mEndingIndex == 7)
				{
					Base._instance.onMiddleAD();
				}
			}	
		}
	}	

	/// <summary>
	/// Called for each talk row; on saved day 4 or 7 it opens Base's review popup when the cursor
	/// is three rows from the end, e.g. with 20 rows at index 17. Only talk rows call it, so that
	/// exact index must be a talk row for the popup to appear.
	/// </summary>
	private void onReview()
	{
		int saveDay = UserInfoManager.instance().getSaveDay();
		if(saveDay == 4 || saveDay == 7)
		{
			if(mListStory.Count - 3 == mStoryIndex)
			{
				Debug.Log("리뷰리뷸;리뷰리뷸;리뷰리뷸;리뷰리뷸;리뷰리뷸;");
				Base._instance.onPopupReview();
			}
		}
	}

	/// <summary>
	/// Started by name through Invoke from the game-over end row, so renaming it breaks that call;
	/// returns to the main scene and saves the inference scene as the last scene.
	/// </summary>
	private void aaaa()
	{
		Singleton<SceneManager>.Instance.popSceneForName(Strings.SCENE_MAIN);
		UserInfoManager.instance().setSaveLastScene(Strings.SCENE_INFERENCE);        
	}

	/// <summary>
	/// Hides the character and talk groups, then acts on the type of the row at mStoryIndex. A
	/// branch either shows the row and waits for input, moves the cursor itself (directly, through
	/// a coroutine or through a button handler), or leaves the scene. Types not listed leave both
	/// groups hidden.
	/// </summary>
	private void loadStoryData()
	{
		Object_Chacter.SetActive (false);
		Object_Talk.SetActive (false);

		int pop;
		switch (mListStory [mStoryIndex].type)
		{
			case Integers.XML_TYPE_TALK:
			onReview();
			Object_Chacter.SetActive (true);
			Object_Talk.SetActive (true);
			StoryLayout (mListStory [mStoryIndex]);
			break;

			// End of the sequence; where control goes next depends on mStoryType.
			case Integers.XML_TYPE_END:
			if(mStoryType.Equals(Strings.TYPE_STORY))
			{
				// When more than four scenes are on the stack (the boot scene at its bottom), the in-game scene is assumed to
				// lie below and is popped back to; otherwise it is pushed fresh.
				pop = Singleton<SceneManager>.Instance.countScene();
				if(pop > 4)
				{
					print ("1");

					Singleton<SceneManager>.Instance.popSceneForName(Strings.SCENE_INGAME);
				}	
				else
				{
					print ("2");
					Singleton<SceneManager>.Instance.pushScene(Strings.SCENE_INGAME);
				}
			}	
			else if( mStoryType.Equals(Strings.TYPE_ENDING))
			{
				Singleton<SceneManager>.Instance.popSceneForName(Strings.SCENE_MAIN);
			}	
			else if( mStoryType.Equals(Strings.TYPE_ROOM_BEHIND))
			{
				Singleton<SceneManager>.Instance.popScene();
			}	
			else if( mStoryType.Equals(Strings.TYPE_ROOM_ENDING))
			{
				Singleton<SceneManager>.Instance.popScene();
			}	
			else if( mStoryType.Equals(Strings.TYPE_GAMEOVER))
			{
				// Base is told the story type is game over before the delayed return to the main
				// scene.
				Base._instance.setStoryType(Strings.TYPE_GAMEOVER);
				Invoke("aaaa", 1.5f);
			}	
			else
			{
				// Unrecognised story types push the in-game scene, as the short-stack day-start
				// case does.
				Singleton<SceneManager>.Instance.pushScene(Strings.SCENE_INGAME);
			}
			break;

			// Shows the info popup fading in over 0.5 seconds; the cursor advances only when
			// onClickInfoConfirm runs.
			case Integers.XML_POPUP_INFO:
			openPopupInfo(mListStory [mStoryIndex], Popup_Info, 0.5f, 0.0f, 1.0f);
			break;

			case Integers.XML_TYPE_INFERENCE_START:
			Singleton<SceneManager>.Instance.pushScene (Strings.SCENE_INFERENCE);
			break;

			// Takes no action, so the sequence stays on this row with both groups hidden.
			case Integers.INFER_TYPE_END:
			break;

			// Drawn like a talk row but without the review check.
			case Integers.ENDING_TYPE_TALK:
			Object_Chacter.SetActive (true);
			Object_Talk.SetActive (true);
			StoryLayout (mListStory [mStoryIndex]);
			break;

			// Room-ending replays skip the ending popup by recursing straight to the next row;
			// otherwise the popup shows mMessage, the latest talk text, and onClickEnd advances.
			case Integers.ENDING_TYPE_ENDING_POPUP:
			if(mStoryType.Equals(Strings.TYPE_ROOM_ENDING))
			{
				mStoryIndex++;
				loadStoryData ();
			}	
			else
			{
				openPopup(Popup_End);
			}
			break;

			// Room replays reset Base's type and ending index to their defaults before popping
			// back. Other sequences raise the overlay and return to main; when mPlay is not 0,
			// endings other than 6, 7 and 8 first flag Base with the game-over-ending type.
			case Integers.ENDING_TYPE_END:
			if(mStoryType.Equals(Strings.TYPE_ROOM_BEHIND))
			{
				Base._instance.setStoryType(string.Empty);
				Base._instance.setEndingIndex(-1);
				Singleton<SceneManager>.Instance.popScene();
			}
			else if(mStoryType.Equals(Strings.TYPE_ROOM_ENDING))
			{
				Base._instance.setStoryType(string.Empty);
				Base._instance.setEndingIndex(-1);
				Singleton<SceneManager>.Instance.popScene();
			}
			else
			{
				if(mPlay == 0)
				{
					StartCoroutine(EndingCoroutine());
				}
				else
				{
					if(mEndingIndex == 6 || mEndingIndex == 7 || mEndingIndex == 8)
					{
						StartCoroutine(EndingCoroutine());
					}
					else
					{
						Base._instance.setStoryType(Strings.TYPE_GAMEOVER_ENDING);
						StartCoroutine(EndingCoroutine());
					}
				}
			}	
			break;
		}
	}

	/// <summary>
	/// Applies one talk row: background, BGM, sound effect, name plate, message, the three
	/// character slots and an optional animation. Empty fields mostly leave the current state
	/// alone, except that an empty name hides the plate and an empty body clears that slot.
	/// </summary>
	private void StoryLayout( IngameData data )
	{		
		// The background is reloaded from Resources for each row that names one, whether or not it
		// changed.
		if (!data.background.Equals(string.Empty))
		{
			if(!mBackground.Equals(data.background))
			{
				mBackground = data.background;
				Story_Background.sprite2D = Resources.Load<Sprite>("Image/background/" + mBackground);
			}
			else
			{
				Story_Background.sprite2D = Resources.Load<Sprite>("Image/background/" + data.background);
			}
		}

		// BGM is only restarted when the name differs from the last one played.
		if (!data.bgm.Equals(string.Empty))
		{
			if(!mBGM.Equals(data.bgm))
			{
				mBGM = data.bgm;
				Base._instance.setSoundPlayBgm(mBGM);
			}
		}

		if (!data.sound.Equals(string.Empty))
		{
			Base._instance.setSoundPlaySE(data.sound);
		}

		if (data.name.Equals(string.Empty))
		{
			Sprite_Name.SetActive(false);
		}
		else
		{
			Sprite_Name.SetActive(true);
			Sprite_Name.transform.FindChild("Label_Name").GetComponent<UILabel>().text = data.name;
		}
		// An empty message clears mMessage; a message containing comment hides the talk box and
		// keeps the previous mMessage; any other text is shown with each nnn turned into a line
		// break, and the label's fade restarts.
		if (data.message.Equals(string.Empty))
		{
			mMessage = string.Empty;
		}
		else if (data.message.Contains("comment"))
		{
			Object_Talk.SetActive (false);
		}
		else
		{
			mMessage = data.message.ToString();
			Label_Talk.text = mMessage.Replace("nnn", "\n");
			Label_Talk.GetComponent<TweenAlpha>().enabled = true;
			Label_Talk.GetComponent<TweenAlpha>().ResetToBeginning();
			Label_Talk.GetComponent<TweenAlpha>().PlayForward();
		}

		// An empty body hides the slot first; characterUIChanage then clears its sprites and
		// stored name.
		if (data.character_L_body.Equals(string.Empty))
		{
			Character_L.SetActive(false);
			characterUIChanage(data, Character_L, "L", data.character_L_body, data.character_L_face, data.character_L_acc, string.Empty);
		}
		else
		{
			// Focus is applied before the left slot is drawn and again after, as after drawing for
			// the right slot, so the left and right shadows copy the newly set body sprite.
			characterFocus(data.character_focus);
			characterUIChanage(data, Character_L, "L", data.character_L_body, data.character_L_face, data.character_L_acc, "L_CharAlphaAnim");
			characterFocus(data.character_focus);
		}

		// Unlike the left and right slots, the centre applies focus only before drawing.
		if (data.character_C_body.Equals(string.Empty))
		{
			Character_C.SetActive(false);
			characterUIChanage(data, Character_C, "C", data.character_C_body, data.character_C_face, data.character_C_acc, string.Empty);
		}
		else
		{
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
			characterUIChanage(data, Character_R, "R", data.character_R_body, data.character_R_face, data.character_R_acc, "R_CharAlphaAnim");
			characterFocus(data.character_focus);
		}

		// Each known name is tested separately. FadeIn, FadeIn2 and CrimeAnimation start
		// coroutines that advance the cursor after a delay; FadeOut, ItemGetOn, ItemGetOff and
		// Rotaion leave the cursor for the Next button.
		if (!data.animation.Equals(string.Empty))
		{
			if (data.animation.Equals("FadeIn"))
			{
				Debug.Log("animation : " + data.animation + " message : " + data.message);
				StartCoroutine(FadeInCoroutine());
			}

			if (data.animation.Equals("FadeOut"))
			{
				// FadeIn() tweens the overlay from alpha 1 to 0 over one second.
				FadeIn();
			}

			if (data.animation.Equals("ItemGetOn"))
			{
				// Shows the item banner with a fresh fade and loads its picture from Image/Item
				// when item_img is set.
				Info_Place.SetActive(true);
				Info_Place.GetComponent<TweenAlpha>().enabled = true;
				Info_Place.GetComponent<TweenAlpha>().ResetToBeginning();
				Info_Place.GetComponent<TweenAlpha>().PlayForward();
				if (!data.item_img.Equals(string.Empty))
				{
					Info_Place.transform.FindChild("sprite").FindChild("item").GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite> ("Image/Item/" + data.item_img.ToString ());
				}				
			}

			if (data.animation.Equals("ItemGetOff"))
			{
				Info_Place.GetComponent<TweenAlpha>().PlayReverse();
			}				

			if (data.animation.Equals("CrimeAnimation"))
			{
				Handheld.Vibrate();
				StartCoroutine(DethPlaceAnim());
			}

			if (data.animation.Equals("FadeIn2"))
			{
				StartCoroutine(FadeInCoroutine2());
			}

			if (data.animation.Equals("Rotaion"))
			{
				StartCoroutine(RotaionCoroutine());
			}
		}
	}

	/// <summary>
	/// Steps to the next row; shared by the Next button handler.
	/// </summary>
	private void onNextCallback()
	{
		mStoryIndex++;
		loadStoryData ();
	}

	public void onClickNext()
	{
		onNextCallback ();
	}

	/// <summary>
	/// Arranges slot visibility and shadows by focus value: 0 shows left and right with only the
	/// right shaded, 1 the reverse, 2 shows only the centre, 3 shades both sides, 4 turns all
	/// shadows off without changing visibility. A shadow copies the slot's current body sprite
	/// tinted charShadow, so it reflects whatever sprite was set before the call. Other values
	/// change nothing.
	/// </summary>
	private void characterFocus(int focus)
	{
		if (focus == 0)
		{			
			Character_L.SetActive(true);
			Character_C.SetActive(false);
			Character_R.SetActive(true);

			Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;

			Sprite temp = Character_R.GetComponent<UI2DSprite>().sprite2D;
			Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = true;
			Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().sprite2D = temp;	
			Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().color = charShadow;
		}
		if (focus == 1)
		{
			Character_L.SetActive(true);
			Character_C.SetActive(false);
			Character_R.SetActive(true);

			Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = false;			

			Sprite temp = Character_L.GetComponent<UI2DSprite>().sprite2D;
			Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = true;
			Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().sprite2D = temp;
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

			Sprite temp = Character_L.GetComponent<UI2DSprite>().sprite2D;
			Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = true;
			Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().sprite2D = temp;
			Character_L.transform.FindChild("Shadow").GetComponent<UI2DSprite>().color = charShadow;

			temp = Character_R.GetComponent<UI2DSprite>().sprite2D;
			Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().enabled = true;
			Character_R.transform.FindChild("Shadow").GetComponent<UI2DSprite>().sprite2D = temp;	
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
	/// Draws one slot. The position letter overrides the characterUI and body arguments with the
	/// matching slot and row field; face, acc and anim are used as passed. A body sprite whose name
	/// shares its first character with the name stored for the slot counts as the same character
	/// and is swapped in without a fade; otherwise the name is stored and the anim clip plays.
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

		// An empty body clears and disables the body, face and accessory layers and forgets the
		// stored name, so the next character placed in this slot fades in.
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
			Sprite characterSprite = Singleton<AssetBundleManager>.Instance.getObject (body.ToString (), typeof(Sprite)) as Sprite;
			// Only the first character of the sprite name identifies the character; e.g. a stored
			// name a01 and a new sprite a02 match, so no fade is played.
			string characterData = characterSprite.name.Substring(0, 1);
			if(mCharacter[mPosionIndex].StartsWith(characterData))
			{
				characterUI.GetComponent<AnimatedColor>().color = charTrue;
				characterUI.GetComponent<UI2DSprite>().color = charTrue;
				characterUI.GetComponent<UI2DSprite>().sprite2D = characterSprite;
				characterUI.GetComponent<AnimatedColor>().enabled = false;
			}
			else
			{
				// The new name is recorded so later rows with the same first character skip the
				// fade.
				mCharacter[mPosionIndex] = characterSprite.name;
				characterUI.GetComponent<UI2DSprite>().sprite2D = characterSprite;

				// AnimatedAlpha is added on first use and enabled for the fade.
				if(characterUI.GetComponent<AnimatedAlpha>() == null)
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
			
			if (!face.Equals(string.Empty))
			{
				Sprite faceSprite = Singleton<AssetBundleManager>.Instance.getObject(face, typeof(Sprite)) as Sprite;
				characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().enabled = true;
				characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().sprite2D = faceSprite;	
				characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().color = charTrue;
			}
			else
			{
				// Without a face the layer is emptied, its AnimatedColor stopped and tinted grey;
				// the accessory branch below does the same.
				characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().sprite2D = null;
				characterUI.transform.FindChild("Face").GetComponent<AnimatedColor>().enabled = false;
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
				characterUI.transform.FindChild("Acc").GetComponent<AnimatedColor>().enabled = false;
				characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().color = charFalse;
			}

			// The body ends enabled at full alpha whichever branch was taken.
			characterUI.GetComponent<UI2DSprite>().enabled = true;
			characterUI.GetComponent<AnimatedAlpha>().alpha = 1.0f;
		}
	}

	/// <summary>
	/// Plays the crime animation, waits 3 seconds, then advances one row.
	/// </summary>
	private IEnumerator DethPlaceAnim()
	{
		CrimeAnimation.SetActive(true);
		CrimeAnimation.GetComponent<Animation>().Play();
		yield return new WaitForSeconds(3.0f);
		mStoryIndex++;
		loadStoryData();
	}

	/// <summary>
	/// Restarts the overlay tween from alpha 0 to 1 over one second.
	/// </summary>
	private void FadeOut()
	{
		mFadeInOut.transform.FindChild("bg").gameObject.SetActive(true);
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().enabled = true;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().ResetToBeginning();
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().from = 0.0f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().to = 1.0f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().duration = 1.0f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().PlayForward();
	}

	/// <summary>
	/// Restarts the overlay tween from alpha 1 to 0 over one second.
	/// </summary>
	private void FadeIn()
	{
		mFadeInOut.transform.FindChild("bg").gameObject.SetActive(true);
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().enabled = true;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().ResetToBeginning();
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().from = 1.0f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().to = 0.0f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().duration = 1.0f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().PlayForward();
	}

	/// <summary>
	/// Sets the overlay tween to start and end at alpha 1 over the given duration, so the overlay
	/// stays fully raised.
	/// </summary>
	private void FadeOut(float duration)
	{
		mFadeInOut.transform.FindChild("bg").gameObject.SetActive(true);
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().enabled = true;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().ResetToBeginning();
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().from = 1.0f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().to = 1.0f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().duration = duration;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().PlayForward();
	}

	/// <summary>
	/// Same as FadeIn() with a caller-chosen duration.
	/// </summary>
	private void FadeIn(float duration)
	{
		mFadeInOut.transform.FindChild("bg").gameObject.SetActive(true);
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().enabled = true;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().ResetToBeginning();
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().from = 1.0f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().to = 0.0f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().duration = duration;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().PlayForward();
	}

	/// <summary>
	/// Raises the overlay over one second, waits 1.5 seconds, then advances one row.
	/// </summary>
	private IEnumerator FadeInCoroutine()
	{
		FadeOut();
		yield return new WaitForSeconds(1.5f);
		mStoryIndex++;
		loadStoryData();
	}

	/// <summary>
	/// Holds the overlay at full alpha, waits 3.5 seconds, then advances one row.
	/// </summary>
	private IEnumerator FadeInCoroutine2()
	{
		FadeOut(0.5f);
		yield return new WaitForSeconds(3.5f);
		mStoryIndex++;
		loadStoryData();
	}

	/// <summary>
	/// Raises the overlay, waits 2.5 seconds, then advances one row.
	/// </summary>
	private IEnumerator moveInferenceScene()
	{
		FadeOut();
		yield return new WaitForSeconds(2.5f);
		mStoryIndex++;
		loadStoryData();
	}

	/// <summary>
	/// Raises the overlay and after 1.5 seconds returns to the main scene.
	/// </summary>
	private IEnumerator EndingCoroutine()
	{
		FadeOut();
		yield return new WaitForSeconds(1.5f);
		Singleton<SceneManager>.Instance.popSceneForName(Strings.SCENE_MAIN);
	}

	/// <summary>
	/// Turns on camera shake with shake 0.5 and shakeAmount 10, then after one second starts the
	/// background's rotation tween; the cursor is not moved.
	/// </summary>
	private IEnumerator RotaionCoroutine()
	{
		mCameraShake.GetComponent<CameraShake>().enabled = true;
		mCameraShake.GetComponent<CameraShake>().shake = 0.5f;
		mCameraShake.GetComponent<CameraShake>().shakeAmount = 10.0f;
		yield return new WaitForSeconds(1.0f);
		Story_Background.GetComponent<TweenRotation>().enabled = true;
		Story_Background.GetComponent<TweenRotation>().ResetToBeginning();
		Story_Background.GetComponent<TweenRotation>().PlayForward();
	}

	/// <summary>
	/// Shows a popup, adding a TweenAlpha if it has none, fades it from from to to over duration,
	/// then records the row's item or clue and fills the info label and picture.
	/// </summary>
	public void openPopupInfo(IngameData data, GameObject popup, float duration, float from, float to)
	{
		popup.SetActive(true);
		if(popup.GetComponent<TweenAlpha>() == null)
		{
			popup.AddComponent<TweenAlpha>();
		}
		popup.GetComponent<TweenAlpha>().enabled = true;
		popup.GetComponent<TweenAlpha>().ResetToBeginning();
		popup.GetComponent<TweenAlpha>().duration = duration;
		popup.GetComponent<TweenAlpha>().from = from;
		popup.GetComponent<TweenAlpha>().to = to;
		popup.GetComponent<TweenAlpha>().PlayForward();

		saveItemNClue(data, Popup_Info_Label);
	}

	/// <summary>
	/// For an item row, item_get is the item index; for a person row, item_img gives the person
	/// index through img_index_Change and item_get the count. Save flags and the note, bookmark and
	/// new markers are set only the first time, so revisiting a row changes nothing saved. The
	/// label and picture are filled for every row.
	/// </summary>
	private void saveItemNClue(IngameData data, UILabel label)
	{
		if (!data.item_type.Equals(string.Empty ) )
		{
			if (data.item_type.Equals("item"))
			{
				int index = data.item_get;
				if(!UserInfoManager.instance().getSaveItem_Item(index))
				{
					UserInfoManager.instance().setSaveItem_Item(index, true);
					UserInfoManager.instance().setSaveNoteNew(true);
					UserInfoManager.instance().setSaveBookMarkItem(true);
					UserInfoManager.instance().setSaveItem_Item_New(index, true);
				}
			}
			if (data.item_type.Equals("person"))
			{
				int index = img_index_Change(data.item_img);
				int count = data.item_get;
				if(!UserInfoManager.instance().getSaveItem_Person(index, count))
				{
					UserInfoManager.instance().setSaveItem_Person(index, count, true);
					UserInfoManager.instance().setSaveNoteNew(true);
					UserInfoManager.instance().setSaveBookMarkPerson(true);
					UserInfoManager.instance().setSaveItem_Person_New(index, true);					
				}
			}
		}	
		label.text = data.item_text.Replace("nnn", "\n");
		Popup_Info_Img.sprite2D = Resources.Load<Sprite>("Image/Item/" + data.item_img);
		Debug.Log("현재까지 얻은 아이템 갯수 : " + UserInfoManager.instance().getSaveDayClueCnt());
	}

	/// <summary>
	/// Confirm button of the info popup: hides it and moves to the next row.
	/// </summary>
	public void onClickInfoConfirm()
	{
		Popup_Info.SetActive(false);
		mStoryIndex++;
		loadStoryData ();
	}

	/// <summary>
	/// Maps the single letters a to i onto 0 to 8 in order, e.g. c gives 2; any other string gives
	/// -1.
	/// </summary>
	private int img_index_Change(string img)
	{
		int index = -1;

		if(img.Equals("a"))
		{
			index = 0;
		}
		else if(img.Equals("b"))
		{
			index = 1;
		}
		else if(img.Equals("c"))
		{
			index = 2;
		}
		else if(img.Equals("d"))
		{
			index = 3;
		}
		else if(img.Equals("e"))
		{
			index = 4;
		}
		else if(img.Equals("f"))
		{
			index = 5;
		}
		else if(img.Equals("g"))
		{
			index = 6;
		}
		else if(img.Equals("h"))
		{
			index = 7;
		}
		else if(img.Equals("i"))
		{
			index = 8;
		}
		return index;
	}

	/// <summary>
	/// Fills the ending popup's label with mMessage, each nnn becoming a line break.
	/// </summary>
	private void openPopup(GameObject popup)
	{
		popup.SetActive(true);
		popup.transform.FindChild("sprite").FindChild("bg").FindChild("Label_Ending").GetComponent<UILabel>().text = mMessage.Replace("nnn", "\n");
	}

	/// <summary>
	/// Clears the ending label before hiding the popup.
	/// </summary>
	private void closePopup( GameObject popup)
	{
		popup.transform.FindChild("sprite").FindChild("bg").FindChild("Label_Ending").GetComponent<UILabel>().text = string.Empty;
		popup.SetActive(false);
	}

	/// <summary>
	/// Ending popup button: reports and saves the ending, resets play data when mPlay is 0 or the
	/// ending is 6 or 7, closes the popup and advances one row.
	/// </summary>
	public void onClickEnd()
	{
		Base._instance.adbrixTiming_FirEnd(mEndingIndex);
		UserInfoManager.instance().setSaveEnding(mEndingIndex);
		if(mPlay == 0)
		{
			UserInfoManager.instance().initPlayData();
		}
		else if(mEndingIndex == 6 || mEndingIndex == 7)
		{
			UserInfoManager.instance().initPlayData();
		}
		closePopup (Popup_End);
		mStoryIndex++;
		loadStoryData();
	}

	/// <summary>
	/// Clears the saved flag of items 0 through 20.
	/// </summary>
	private void BadEndingLogic()
	{
		for(int i = 0; i < 21; ++i)
		{
			UserInfoManager.instance().setSaveItem_Item(i, false);
		}
	}
	/// <summary>
	/// Shows a confirmation popup through Base for ending, memory-room and default sequences;
	/// day-start and game-over sequences ignore the back key.
	/// </summary>
	public override void onBackPressed()
	{
		if (mStoryType.Equals(Strings.TYPE_STORY))
		{
			
		}
		else if(mStoryType.Equals(Strings.TYPE_ENDING))
		{
			Base._instance.onPopupBack("엔딩을 보지않고 종료하면 추리부터 다시 시작합니다.\n메인으로 돌아 가시겠습니까?");
		}
		else if(mStoryType.Equals(Strings.TYPE_ROOM_BEHIND))
		{
			Base._instance.onPopupBack("기억의 방으로 돌아가시겠습니까?");
		}
		else if(mStoryType.Equals(Strings.TYPE_ROOM_ENDING))
		{
			Base._instance.onPopupBack("기억의 방으로 돌아가시겠습니까?");
		}
		else if(mStoryType.Equals(Strings.TYPE_GAMEOVER))
		{
		}
		else 
		{
			Base._instance.onPopupBack("메인으로\n돌아가시겠습니까?");
		}
	}
	#region ASSET BUNDLE
	/// <summary>
	/// Before the first recorded download, registers progress, completion and failure callbacks and
	/// requests three named bundles from a fixed base address. Afterwards only completion is
	/// registered, the bundle pool is unloaded and the character bundle alone is requested.
	/// </summary>
	public void settingDownload()
	{
		Debug.Log ("UserInfoManager.instance().getSaveDefalutDownLoad() : " + UserInfoManager.instance().getSaveDownload());
		if (!UserInfoManager.instance ().getSaveDownload())
		{
			Singleton<AssetBundleManager>.Instance.downloadProgress = onDownLoadProgress;
			Singleton<AssetBundleManager>.Instance.downloadComplete = onDownLoadComplete;
			Singleton<AssetBundleManager>.Instance.downloadFailed = onDownLoadFailed;

			// Each bundle name is appended to the same base address to form its request address.
			string[] stringBundle = new string[]{"character", "dream_illust", "crash"};
			string[] urls = new string[stringBundle.Length];

			for(int i = 0; i < stringBundle.Length; ++i)
			{
				urls[i] = string.Format("{0}{1}", "https://cdn.example/Whokilledher/Android/", stringBundle[i]);
				Debug.Log ("urls : " + urls[i]);
			}
			StartCoroutine (Singleton<AssetBundleManager>.Instance.assetBundleRequestArray (urls, 1));
			Debug.Log ("first download ok");
		} 
		else
		{
			Singleton<AssetBundleManager>.Instance.downloadProgress = null;
			Singleton<AssetBundleManager>.Instance.downloadComplete = onDownLoadComplete;
			Singleton<AssetBundleManager>.Instance.downloadFailed = null;
			Singleton<AssetBundleManager>.Instance.unloadPool ();

			StartCoroutine (Singleton<AssetBundleManager>.Instance.assetBundleRequest ("https://cdn.example/Whokilledher/Android/" + Strings.PATH_CHARACTER, 1));
		}
	}

	private void onDownLoadProgress(float f, int index, int totalSize)
	{
	}

	private void onDownLoadComplete()
	{
		
	}

	private void onDownLoadFailed()
	{
		
	}
	#endregion ASSET BUNDLE
}
