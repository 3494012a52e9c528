/*
 * Runs the inference stage as a script player. Entries are read from an XML list chosen by the
 * play number and shown one at a time, and each entry's type decides whether it is dialogue, a
 * multiple-choice question, an item prompt, a branch jump or an ending. The current position
 * (mInferenceIndex) and the chosen answer's tag (mTag) are the shared state: loadInferenceData
 * skips any tagged entry whose tag differs from mTag, so an answer selects which branch lines
 * play. Wrong answers raise mEnergy, which is saved and drives the five-icon meter and the crash
 * effect; at a return entry, a count at or above Integers.INFERENCE_ENERGY_0 ends in game over.
 * Advancing goes through onNextCallback, called by buttons, by Update when the note popup reports
 * a presented item, and by timed coroutines.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start must run before any click handler, since it fills mListInference, which every other method
/// indexes.
/// </summary>
public class InferenceManager : Scene
{
	public GameObject mFadeInOut;
	public GameObject mSpriteCrash;

	public UI2DSprite Inference_Background;

	public GameObject Object_Chacter;
	public GameObject Character_L;
	public GameObject Character_C;
	public GameObject Character_R;

	public GameObject Object_Talk;
	public UILabel Label_Talk;
	public GameObject Sprite_Name;

	public GameObject Button_Next;

	public GameObject Popup_Suggest;
	public GameObject Popup_Suggest_2;
	public GameObject mTop;

	public GameObject Popup_Select;
	public GameObject[] Button_Msg_Select;
	public UILabel[] Lable_Msg_Select;

	public GameObject Popup_Energy;
	public GameObject[] Sprite_Energy;
	/// <summary>
	/// Count of wrong answers, not of remaining lives: the meter shows 5 minus this value, so 0
	/// shows all five icons.
	/// </summary>
	private int mEnergy;

	public GameObject Popup_EndingSelect;
	public UILabel[] Label_End_Msg;

	public GameObject Info_Place;

	public GameObject mCameraShake;

	/// <summary>
	/// Tag of the answer branch being played; 0 means the untagged main line. A choice button or
	/// the note popup sets it, and it goes back to 0 when a branch ends or a question is retried.
	/// </summary>
	public int mTag = 0;
	string mBGM = string.Empty;
	string mBackground = string.Empty;
	string mMessage = string.Empty;
	int mInferenceIndex = 0;
	/// <summary>
	/// inference_index of the last choice or suggest entry, used by the return types to find that
	/// question again; -1 until one is reached.
	/// </summary>
	int mQuizNum = -1;
	/// <summary>
	/// Only compared against INFER_TYPE_END, which freezes onNextCallback; the suggest-next type
	/// sets it back to 0.
	/// </summary>
	int mType = 0;
	int mPosionIndex = 0;
	/// <summary>
	/// Ending picked by a suggest entry's ending_index or by the final choice buttons; -1 until
	/// then, and used by EndingKindLogic only when play is not 0.
	/// </summary>
	int mEnding_Index = -1;
	/// <summary>
	/// Saved play number; it selects the XML file, the suggest popup and how the ending is
	/// recorded.
	/// </summary>
	int mPlay = 0;

	public int mItemIndex = 0;
	public int mClueIndex = 0;
	public string mItem_Type = string.Empty;
	static string mCharacterL = string.Empty;
	static string mCharacterC = string.Empty;
	static string mCharacterR = string.Empty;
	/// <summary>
	/// Per slot (0 left, 1 centre, 2 right), the name of the body sprite last shown, which
	/// characterUIChanage uses to tell a new character from a pose change.
	/// </summary>
	private string[] mCharacter = { mCharacterL, mCharacterC, mCharacterR };


	/// <summary>
	/// Grey given to face and accessory layers left without a sprite; charShadow is the translucent
	/// black laid over a character's Shadow child to dim it.
	/// </summary>
	Color charFalse = new Color (103 / 255f, 103 / 255f, 103 / 255f, 1);
	Color charTrue = new Color(1, 1, 1, 1);
	Color charShadow = new Color(0, 0, 0, 176 / 255f);

	private List<IngameData> mListInference;

	/// <summary>
	/// True for 1.5 s after a Fail animation; while set, onNextCallback ignores taps so the shake
	/// and colour fade can finish.
	/// </summary>
	bool isActionShake = false;


	void Start ()
	{
		// Reads the saved play number, then builds the session from it.
		mPlay = UserInfoManager.instance().getSavePlay();
        dataSetting(mPlay);
    }
		
	private void dataSetting(int play)
	{
		// Records this scene as the last one; the index and energy below come back from the same
		// save, so a resumed session continues where it stopped.
		UserInfoManager.instance().setSaveLastScene(Strings.SCENE_INFERENCE);

		mListInference = new List<IngameData>();
		// The play number is appended to the base path, so play 1 reads xml/Inference/Inferece_1.
		mListInference = XmlParser.Read<IngameData> (@"xml/Inference/Inferece_"+play,false,false);

		// This class saves the index only at untagged talk entries or as 0 at the end, so a resume
		// never starts inside an answer branch.
		mInferenceIndex = UserInfoManager.instance().getSaveInferecneIndex();
		// The wrong answers saved so far count on in a resumed session.
		mEnergy = UserInfoManager.instance().getSaveEnergy();

		loadInferenceData();
	}

	void Update()
	{
		// Polls a flag that the note popup raises after the player presents an item; the flag is
		// cleared first so each result is handled once.
		if(Inference_Note.Instance.isActionSuggest)
		{
			Inference_Note.Instance.isActionSuggest = false;
			// The note's tag becomes the branch tag, just as a choice button's answer tag does.
			mTag = Inference_Note.Instance.mNoteTag;

			// Tag 2 from the note counts as a wrong presentation: the wrong-answer count goes up
			// by one and is saved at once.
			if(mTag ==2)
			{
				mEnergy = mEnergy +1;

				UserInfoManager.instance().setSaveEnergy(mEnergy);
			}

			onNextCallback();
		}
	}

	/// <summary>
	/// Shows the entry at mInferenceIndex. Entries with a nonzero tag that differs from mTag belong
	/// to another answer and are skipped by recursing to the next one; untagged entries always
	/// play. Example: with mTag 1, entries tagged 0, 1, 2, 0 play the first, the second and the
	/// last, and skip the third.
	/// </summary>
	private void loadInferenceData()
	{
		if (mListInference[mInferenceIndex].tag != 0 && mTag != mListInference[mInferenceIndex].tag) 
		{
			mInferenceIndex++;
			loadInferenceData ();

			return;
		} 

		// Each entry starts from a cleared screen: characters, talk box, meter, popups, background
		// tint, shake and crash overlay are reset, and each case below turns back on only what it
		// needs.
		Object_Chacter.SetActive (false);
		Object_Talk.SetActive (false);

		close_Energy ();

		closePopup(Popup_EndingSelect);
		closePopup (Popup_Suggest);
		closePopup (Popup_Suggest_2);

		Inference_Background.GetComponent<TweenColor> ().enabled = false;
		Inference_Background.GetComponent<UI2DSprite> ().color = charTrue;

		mCameraShake.GetComponent<CameraShake>().enabled = false;
		mSpriteCrash.SetActive(false);

		switch (mListInference[mInferenceIndex].type)
		{
		case Integers.INFER_TYPE_TALK:
			{
				Object_Chacter.SetActive (true);
				Object_Talk.SetActive (true);

				// Only main-line talk is saved as the resume point, because mTag itself is not
				// saved and a resumed branch line would lose its tag.
				if(mListInference[mInferenceIndex].tag == 0 && mTag == 0)
				{
					UserInfoManager.instance().setSaveInferecneIndex(mInferenceIndex);
				}

				inferenceLayout (mListInference [mInferenceIndex]);
			}

			break;

		case Integers.INFER_TYPE_CHOICE:
			{
				Object_Chacter.SetActive (true);
				Object_Talk.SetActive (false);
					
				// Shadows left over from the last talk focus are hidden so no character stays
				// dimmed during the question.
				Character_L.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = false;
				Character_C.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = false;
				Character_R.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = false;

				initCharacter ();

				// Remembered so that the return entry after a wrong answer can jump back to this
				// question.
				mQuizNum = mListInference [mInferenceIndex].inference_index;

				addChoiceLayout ();
			}

			break;
		case Integers.INFER_TYPE_RETURN:
			{
				// At or above INFERENCE_ENERGY_0 wrong answers the session ends in game over
				// instead of a retry.
				if (mEnergy >= Integers.INFERENCE_ENERGY_0) 
				{
					Debug.Log ("선택지 게임오버 뀨뀨뀨뀨뀨뀨뀨뀨");

					StartCoroutine (GameOverCoroutine ());
				}
				else
				{
					// Retry: the branch is dropped, and the list is scanned from the start for the
					// first entry with the same inference_index as the remembered question, which
					// then plays again.
					mTag = 0;
					mInferenceIndex = 0;

					while(mQuizNum != mListInference[mInferenceIndex].inference_index)
					{
						mInferenceIndex++;
					}

					loadInferenceData();
				}
				
			}
			break;
			
		case Integers.INFER_TYPE_NEXT:
			{
				// Ends a branch. Inside one (mTag nonzero), the index moves to a tagged entry;
				// with mTag back at 0, the reload then skips every tagged entry. Example: mTag 1
				// at a tag-1 next entry, followed by tag-2 lines and then a tag-0 line: the next
				// entry and the tag-2 lines are skipped, and the tag-0 line plays.
				if (mTag != 0) 
				{
					while (mListInference [mInferenceIndex].tag == 0) {
						mInferenceIndex++;
					}
				}
				mTag = 0;

				loadInferenceData ();
			}
			break;
		case Integers.INFER_TYPE_SUGGEST:
			{
				Character_L.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = false;
				Character_C.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = false;
				Character_R.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = false;

				open_Energy ();

				mQuizNum = mListInference [mInferenceIndex].inference_index;

				Object_Chacter.SetActive (true);
				initCharacter();

				// The first play always uses the plain suggest popup. Later plays switch to
				// Popup_Suggest_2 when the entry carries an ending_index, which is kept in
				// mEnding_Index for EndingCorutine.
				if (mPlay == 0) 
				{
					openPopup (Popup_Suggest, 0.7f, 0f, 1f);
				} 
				else 
				{
					if (mListInference[mInferenceIndex].ending_index == -1) 
					{
						openPopup (Popup_Suggest, 0.7f, 0f, 1f);
					} 
					else 
					{
						mEnding_Index = mListInference[mInferenceIndex].ending_index;
						openPopup (Popup_Suggest_2, 0.7f, 0f, 1f);
					}
				}

				// The expected item type, index and clue are handed to Inference_Note; its outcome
				// comes back through isActionSuggest and mNoteTag, which Update reads.
				mItem_Type = mListInference[mInferenceIndex].item_type;
				mItemIndex = mListInference [mInferenceIndex].item_index;
				mClueIndex = mListInference [mInferenceIndex].item_clue;

				Inference_Note.Instance.mInferItemIndex = mItemIndex;
				Inference_Note.Instance.mInferClueIndex = mClueIndex;
				Inference_Note.Instance.mInferItemType = mItem_Type;
				
			}
			break;
		case Integers.INFER_TYPE_SUGGEST_RETUEN:
			{
				// Same retry as the choice return, but the local item and clue fields are cleared
				// first; -1 marks no item.
				mInferenceIndex = 0;
				mItemIndex = -1;
				mClueIndex = -1;

				if(mEnergy >= Integers.INFERENCE_ENERGY_0)
				{
					Debug.Log ("제시하기 게임오버 뀨뀨뀨뀨뀨뀨뀨뀨");

					StartCoroutine(GameOverCoroutine());
				}
				else
				{
					while(mQuizNum != mListInference[mInferenceIndex].inference_index)
					{
						mInferenceIndex++;
					}
					
					mTag = 0;
					
					loadInferenceData();
				}
			}
			break;
		case Integers.INFER_TYPE_SUGGEST_NEXT:
			{
				// Clears the local item fields; with mTag nonzero it leaves the branch the same
				// way as the next type and also resets mType.
				mItemIndex = -1;
				mClueIndex = -1;
				mItem_Type = string.Empty;

				if(mTag != 0)
				{
					while(mListInference[mInferenceIndex].tag == 0)
					{
						mInferenceIndex++;
					}
					
					mTag = 0;
					mType = 0;
					
					loadInferenceData();
				}
			}
			break;

		case Integers.INFER_TYPE_ENDING_SELECT:
			{
				addLastChoiceLayout();
			}
			break;
		
		case Integers.INFER_TYPE_END:
			{
				// Setting mType turns onNextCallback into a no-op while the ending coroutine runs,
				// and the saved index goes back to 0 so the next session starts from the first
				// entry.
				mType = Integers.INFER_TYPE_END;

				UserInfoManager.instance().setSaveInferecneIndex(0);

				Base._instance.setStoryType(Strings.TYPE_ENDING);
			
				StartCoroutine(EndingCorutine(mPlay,mEnding_Index));
			}
			break;
		}
	}

	/// <summary>
	/// Resets all three slots to full white and redraws the left and right bodies from the current
	/// entry; the centre slot is reset only in colour. Question entries use this because they draw
	/// characters without inferenceLayout.
	/// </summary>
	private void initCharacter()
	{
		Character_L.GetComponent<AnimatedColor>().color = charTrue;
		Character_L.transform.FindChild ("Face").GetComponent<AnimatedColor>().color = charTrue;
		Character_L.transform.FindChild("Acc").GetComponent<AnimatedColor>().color = charTrue;
		
		Character_C.GetComponent<AnimatedColor>().color = charTrue;
		Character_C.transform.FindChild ("Face").GetComponent<AnimatedColor>().color = charTrue;
		Character_C.transform.FindChild("Acc").GetComponent<AnimatedColor>().color = charTrue;
		
		Character_R.GetComponent<AnimatedColor>().color = charTrue;
		Character_R.transform.FindChild ("Face").GetComponent<AnimatedColor>().color = charTrue;
		Character_R.transform.FindChild("Acc").GetComponent<AnimatedColor>().color = charTrue;

		if (!mListInference [mInferenceIndex].character_L_body.Equals (string.Empty)) 
		{
			characterUIChanage (mListInference[mInferenceIndex], Character_L, "L", mListInference [mInferenceIndex].character_L_body, mListInference [mInferenceIndex].character_L_face, mListInference [mInferenceIndex].character_L_acc, "L_CharAlphaAnim");
		}

		if (!mListInference [mInferenceIndex].character_R_body.Equals (string.Empty)) 
		{
			characterUIChanage (mListInference[mInferenceIndex], Character_R, "R", mListInference [mInferenceIndex].character_R_body, mListInference [mInferenceIndex].character_R_face, mListInference [mInferenceIndex].character_R_acc, "R_CharAlphaAnim");
		}
	}

	/// <summary>
	/// Applies one talk entry: background, music, sound effect, name plate, message, the three
	/// character slots and an optional animation keyword. An empty string keeps or hides a part,
	/// depending on the field.
	/// </summary>
	public void inferenceLayout(IngameData data)
	{
		if (!data.background.Equals (string.Empty)) 
		{
			if(!mBackground.Equals(data.background))
			{
				mBackground = data.background;

				// Names containing bg_p or d2 are taken from the downloaded asset bundles; the
				// rest are loaded from Resources under Image/background.
				if(mBackground.Contains("bg_p") || mBackground.Contains("d2"))
				{
					Sprite illust = Singleton<AssetBundleManager>.Instance.getObject (mBackground, typeof(Sprite)) as Sprite;	
					Inference_Background.sprite2D = illust;
				}else{
					Inference_Background.sprite2D = Resources.Load<Sprite> ("Image/background/" + mBackground);
				}
			}else
			{
				if(data.background.Contains("bg_p") || mBackground.Contains("d2"))
				{
					Sprite illust = Singleton<AssetBundleManager>.Instance.getObject (mBackground, typeof(Sprite)) as Sprite;	
					Inference_Background.sprite2D = illust;
				}else{
					Inference_Background.sprite2D = Resources.Load<Sprite> ("Image/background/" + data.background);
				}
			}
			
		}

		// Music restarts only when its name changes, so entries that repeat the same BGM keep it
		// playing; a sound effect plays on every entry that names one.
		if (!data.bgm.Equals(string.Empty) && !mBGM.Equals(data.bgm)) 
		{
			mBGM = data.bgm;
			Base._instance.setSoundPlayBgm(mBGM);
		}	

		if (!data.sound.Equals (string.Empty)) 
		{
			Base._instance.setSoundPlaySE(data.sound);
		}

		if (data.name.Equals (string.Empty)) 
		{
			Sprite_Name.SetActive (false);
		} 
		else 
		{
			Sprite_Name.SetActive (true);
			Sprite_Name.transform.FindChild("Label_Name").GetComponent<UILabel>().text = data.name;
		}

		if (data.message.Equals (string.Empty)) 
		{
			mMessage = string.Empty;
		} 
		else if(data.message.Contains("comment"))
		{
			// A message containing "comment" is a note in the script, not dialogue: it is logged
			// and the talk box is hidden.
			Debug.Log (data.message);
			Object_Talk.SetActive (false);
		}
		else 
		{
			// The fade restarts from the tween's beginning so each line gets its own fade-in.
			mMessage = data.message.ToString();
			Label_Talk.text = mMessage;
			Label_Talk.GetComponent<TweenAlpha>().enabled = true;
			Label_Talk.GetComponent<TweenAlpha>().ResetToBeginning();
			Label_Talk.GetComponent<TweenAlpha>().PlayForward();
		}

		// An empty slot is hidden and passed through with no animation, so its stored sprite name
		// is cleared and the next body shown there counts as new.
		if (data.character_L_body.Equals (string.Empty))
		{
			Character_L.SetActive (false);
			characterUIChanage(data, Character_L, "L", data.character_L_body, data.character_L_face, data.character_L_acc, string.Empty);
		}
		else{
			characterFocus(data.character_focus);
			characterUIChanage(data, Character_L, "L", data.character_L_body, data.character_L_face, data.character_L_acc, "L_CharAlphaAnim");
			// Focus again once the new body is set, so the shadow copies it and not the last one.
			characterFocus(data.character_focus);
		}
		
		
		if (data.character_C_body.Equals (string.Empty))
		{
			Character_C.SetActive (false);
			characterUIChanage(data, Character_C, "C", data.character_C_body, data.character_C_face, data.character_C_acc, string.Empty);
		}
		else
		{
			characterFocus(data.character_focus);
			characterUIChanage(data, Character_C, "C", data.character_C_body, data.character_C_face, data.character_C_acc, "C_CharAlphaAnim");
		}
			
		
		if (data.character_R_body.Equals (string.Empty)) 
		{
			Character_R.SetActive (false);
			characterUIChanage(data, Character_R, "R", data.character_R_body, data.character_R_face, data.character_R_acc, string.Empty);
		} 
		else 
		{
			// On the right slot, focus is applied after the sprite is swapped, as it is again on the
			// left. Focus 0, 1 and 3 copy the current sprite into the shadow, so the shadow shows
			// the new body.
			characterUIChanage(data, Character_R, "R", data.character_R_body, data.character_R_face, data.character_R_acc, "R_CharAlphaAnim");
			characterFocus(data.character_focus);
		}

		// Each animation keyword is checked on its own; an unknown value does nothing.
		if(!data.animation.Equals(string.Empty))
		{
			// The FadeIn keyword runs the 0-to-1 overlay tween and advances by itself after 2.5 s;
			// the FadeOut keyword runs the 1-to-0 tween and waits for a tap.
			if(data.animation.Equals("FadeIn"))
			{
				Debug.Log("animation : "+data.animation + " message : "+data.message);
				StartCoroutine(FadeInCoroutine());
			}
			if(data.animation.Equals("FadeOut"))
			{
				FadeIn();
			}

			// Wrong-answer effect. It reads mEnergy as 1 to 5 to pick one of five crack sprites
			// and tint colours, so it belongs after a wrong answer has raised the count. Example:
			// mEnergy 3 picks broken2 and fades the background from (186, 87, 87) to white.
			if(data.animation.Equals("Fail"))
			{
				Base._instance.setSoundVibe();

				isActionShake = true;

				string[] spriteArray = {"broken0","broken1","broken2","broken3","broken4"};
				mSpriteCrash.SetActive(true);
				Sprite illust = Singleton<AssetBundleManager>.Instance.getObject (spriteArray[mEnergy - 1], typeof(Sprite)) as Sprite;	
				mSpriteCrash.GetComponent<UI2DSprite>().sprite2D = illust;
				
				mCameraShake.GetComponent<CameraShake>().enabled = true;
				mCameraShake.GetComponent<CameraShake>().shake = 0.5f;
				mCameraShake.GetComponent<CameraShake>().shakeAmount = 10f;
				
				Inference_Background.GetComponent<TweenColor>().enabled = true;
				
				Color[] colorSprite = { new Color (79 / 255f, 79 / 255f, 79 / 255f, 1), 
					new Color (139 / 255f, 107 / 255f, 107 / 255f, 1), 
					new Color (186 / 255f, 87 / 255f, 87 / 255f, 1), 
					new Color (211 / 255f, 89 / 255f, 89 / 255f, 1), 
					new Color (255 / 255f, 0 / 255f, 0 / 255f, 1) };
				
				Inference_Background.GetComponent<TweenColor>().from = colorSprite[mEnergy - 1];
				Inference_Background.GetComponent<TweenColor>().to = charTrue;
				Inference_Background.GetComponent<TweenColor>().PlayForward();

				// Taps are ignored until _isActionShake clears the flag 1.5 s later.
				Invoke ("_isActionShake", 1.5f);
			}

			// Fades in the place banner; when the entry names an item image, it is loaded from
			// Resources under Image/Item.
			if(data.animation.Equals("ItemGetOn"))
			{
				Info_Place.SetActive(true);
				
				Info_Place.GetComponent<TweenAlpha>().enabled = true;
				Info_Place.GetComponent<TweenAlpha>().ResetToBeginning();
				Info_Place.GetComponent<TweenAlpha> ().PlayForward();

				if(!data.item_img.Equals(string.Empty))
				{
				Info_Place.transform.FindChild("sprite").FindChild("item").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Image/Item/"+data.item_img.ToString());
				}
			}

			if(data.animation.Equals("ItemGetOff"))
			{
				Info_Place.GetComponent<TweenAlpha> ().PlayReverse();
			}

			// Illustration transitions hide the top bar and the talk box and advance by themselves
			// after 3 s.
			if(data.animation.Equals("Infer_Illust_On"))
			{
				StartCoroutine(Coroutine_InferIllust_On());
			}
			if(data.animation.Equals("Infer_Illust_Off"))
			{
				StartCoroutine(Coroutine_InferIllust_Off());
			}

			// Fades the overlay out and brings the talk box back after an illustration sequence.
			if(data.animation.Equals("Infer_Illust_End"))
			{
				FadeIn();
				Object_Talk.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Fades the overlay in (alpha 0 to 1), then advances after 3 s without a tap.
	/// </summary>
	IEnumerator Coroutine_InferIllust_On()
	{
		FadeOut ();
		mTop.SetActive(false);
		Object_Talk.SetActive(false);

		yield return new WaitForSeconds (3f);
		onNextCallback ();
	}
	/// <summary>
	/// Mirror of Coroutine_InferIllust_On, with the overlay tween running from 1 to 0.
	/// </summary>
	IEnumerator Coroutine_InferIllust_Off()
	{
		FadeIn ();
		mTop.SetActive(false);
		Object_Talk.SetActive(false);

		yield return new WaitForSeconds (3f);
		onNextCallback ();
	}

	/// <summary>
	/// Invoked by name 1.5 s after a Fail animation so onNextCallback accepts taps again.
	/// </summary>
	private void _isActionShake()
	{
		isActionShake = false;
	}

	/// <summary>
	/// Opens the meter and the choice popup and fills up to three labels, turning nnn in the script
	/// into a line break. A label whose message is empty keeps its earlier text.
	/// </summary>
	private void addChoiceLayout()
	{
		open_Energy ();

		openPopup(Popup_Select, 0.7f, 0f, 1f);

		if (!mListInference [mInferenceIndex].select_msg_1.Equals (string.Empty)) 
		{
			Lable_Msg_Select[0].text = mListInference[mInferenceIndex].select_msg_1.Replace("nnn","\n");
		}

		if (!mListInference [mInferenceIndex].select_msg_2.Equals (string.Empty)) 
		{
			Lable_Msg_Select[1].text = mListInference[mInferenceIndex].select_msg_2.Replace("nnn","\n");
		}

		if (!mListInference [mInferenceIndex].select_msg_3.Equals (string.Empty)) 
		{
			Lable_Msg_Select[2].text = mListInference[mInferenceIndex].select_msg_3.Replace("nnn","\n");
		}
	}

	private void open_Energy()
	{
		Popup_Energy.SetActive (true);

		// The meter shows what is left. Example: mEnergy 2 gives idx 3, so icons 0 to 2 are on and
		// icons 3 and 4 are off.
		int idx = 5 - mEnergy;

		energyUI (idx);
	}

	/// <summary>
	/// Turns on the first curEnergy of the five icons; 0 or less hides all of them.
	/// </summary>
	private void energyUI(int curEnergy)
	{
		for (int i = 0; i < 5; i++) 
		{
			if(i < curEnergy)
			{
				Sprite_Energy[i].SetActive(true);
			}else{
				Sprite_Energy[i].SetActive(false);
			}
		}
	}

	private void close_Energy()
	{
		Popup_Energy.SetActive (false);
	}

	/// <summary>
	/// The button name picks which answer tag becomes mTag, and the entries that follow then play
	/// that tag's branch.
	/// </summary>
	public void onClickMsgSelect(GameObject button)
	{
		if (button.name.Equals ("Btn_Msg_1"))
		{
			mTag = mListInference[mInferenceIndex].answer_tag_1;
		}
		
		if (button.name.Equals ("Btn_Msg_2")) 
		{
			mTag = mListInference[mInferenceIndex].answer_tag_2;
		}
		
		if (button.name.Equals ("Btn_Msg_3")) 
		{
			mTag = mListInference[mInferenceIndex].answer_tag_3;
		}

		// Only tag 1 counts as correct. Any other tag raises the wrong-answer count and saves it
		// before the branch plays, so a Fail animation in that branch sees the new value.
		if (mTag != 1) 
		{
			mEnergy = mEnergy +1;

			UserInfoManager.instance().setSaveEnergy(mEnergy);
		}

		close_Energy ();
		closePopup(Popup_Select);

		onNextCallback ();
	}

	/// <summary>
	/// Single advance path for taps, choices, the note and coroutines; it does nothing after the
	/// end entry or during the Fail shake.
	/// </summary>
	public void onNextCallback()
	{
		if (mType == Integers.INFER_TYPE_END) 
		{
			return;
		}

		if(isActionShake) 
		{
			return;
		}
		
		mInferenceIndex++;
		loadInferenceData ();
	}

	public void onClickNext()
	{
		onNextCallback ();
	}

	/// <summary>
	/// Arranges the slots and dims a character by laying a translucent black copy of its current
	/// sprite over it in its Shadow child. 0 dims the right, 1 the left and 3 both; 2 shows only
	/// the centre and hides mTop; -1 shows left and right without touching shadows; 4 only hides
	/// the shadows. Any other value does nothing.
	/// </summary>
	private void characterFocus(int focus)
	{
		if (focus == -1)
		{
			Character_L.SetActive(true);
			Character_C.SetActive(false);
			Character_R.SetActive(true);
			mTop.SetActive(true);
		}

		if (focus == 0) 
		{
			Character_L.SetActive(true);
			Character_C.SetActive(false);
			Character_R.SetActive(true);

			Character_L.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = false;

			Sprite shadowSprite = Character_R.GetComponent<UI2DSprite> ().sprite2D;

			Character_R.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = true;
			Character_R.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().sprite2D = shadowSprite;
			Character_R.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().color = charShadow;
			
			mTop.SetActive(true);
		} 

		if (focus == 1) 
		{
			Character_L.SetActive(true);
			Character_C.SetActive(false);
			Character_R.SetActive(true);


			Character_R.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = false;

			Sprite shadowSprite = Character_L.GetComponent<UI2DSprite> ().sprite2D;

			Character_L.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = true;
			Character_L.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().sprite2D = shadowSprite;
			Character_L.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().color = charShadow;
			
			mTop.SetActive (true);
		}

		if (focus == 2) 
		{
			Character_L.SetActive(false);
			Character_C.SetActive(true);
			Character_R.SetActive(false);
			
			Character_C.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = false;

			mTop.SetActive(false);
		} 

		if (focus == 3) 
		{
			Character_L.SetActive(true);
			Character_C.SetActive(false);
			Character_R.SetActive(true);

			Sprite shadowSprite = Character_L.GetComponent<UI2DSprite> ().sprite2D;
			
			Character_L.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = true;
			Character_L.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().sprite2D = shadowSprite;
			Character_L.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().color = charShadow;


			Sprite shadowSprite_R = Character_R.GetComponent<UI2DSprite> ().sprite2D;

			Character_R.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = true;
			Character_R.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().sprite2D = shadowSprite_R;
			Character_R.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().color = charShadow;
		
			mTop.SetActive (true);
		}

		if (focus == 4) 
		{
			Character_L.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = false;
			Character_R.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = false;
			Character_C.transform.FindChild ("Shadow").GetComponent<UI2DSprite> ().enabled = false;
		}
	}

	/// <summary>
	/// Draws one slot. For L, C and R, the characterUI and body arguments are replaced by the
	/// slot's own object and the entry's body, and mPosionIndex selects the slot in mCharacter.
	/// </summary>
	private void characterUIChanage(IngameData mData, GameObject characterUI, string position, string body, string face, string acc, string anim)
	{
		switch (position) {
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


		// Empty body: the slot is cleared and its stored name emptied, so whoever appears there
		// next plays the entry animation.
		if (body.Equals (string.Empty)) 
		{
			mCharacter[mPosionIndex] = string.Empty;
			
			characterUI.GetComponent<UI2DSprite>().sprite2D = null;
			characterUI.transform.FindChild ("Face").GetComponent<UI2DSprite>().sprite2D = null;
			characterUI.transform.FindChild ("Acc").GetComponent<UI2DSprite>().sprite2D = null;

			characterUI.GetComponent<UI2DSprite>().enabled = false;
			characterUI.transform.FindChild ("Face").GetComponent<UI2DSprite>().enabled = false;
			characterUI.transform.FindChild ("Acc").GetComponent<UI2DSprite>().enabled = false;

		} 
		else 
		{
			Sprite illust = Singleton<AssetBundleManager>.Instance.getObject (body.ToString(), typeof(Sprite)) as Sprite;
			// The first letter of the sprite name identifies the character. A letter different
			// from the stored name's means a new character, so the sprite is set and anim is
			// played; the same letter means a pose change, so the sprite is swapped in place in
			// full white with no animation. Example: stored a_01, then a_02 swaps quietly, while
			// b_01 animates.
			string spriteIndexString = illust.name.Substring(0, 1);
			
			if (!mCharacter[mPosionIndex].StartsWith(spriteIndexString)) 
			{
				mCharacter[mPosionIndex] = illust.name;
				
				characterUI.GetComponent<UI2DSprite>().sprite2D = illust;
				
				// AnimatedAlpha is added the first time it is needed; its alpha is set to 1 at the
				// end of this method.
				if(characterUI.GetComponent<AnimatedAlpha>() == null)
				{
					characterUI.AddComponent<AnimatedAlpha>();
					characterUI.GetComponent<AnimatedAlpha> ().enabled = true;
				}else{
					
					characterUI.GetComponent<AnimatedAlpha> ().enabled = true;
				}
				
				characterUI.GetComponent<Animation>().enabled = true;
				characterUI.GetComponent<Animation>().Play(anim);
			} 
			else if (mCharacter[mPosionIndex].StartsWith(spriteIndexString)) 
			{
				characterUI.GetComponent<AnimatedColor>().color = charTrue;
				characterUI.GetComponent<UI2DSprite>().color = charTrue;
				characterUI.GetComponent<UI2DSprite>().sprite2D = illust;
				characterUI.GetComponent<AnimatedColor>().enabled = false;

			}
			
			// Face and accessory layers show their sprite in white, or are emptied and greyed when
			// the entry leaves them blank.
			if (!face.Equals (string.Empty)) 
			{
				Sprite cfsprite = Singleton<AssetBundleManager>.Instance.getObject (face, typeof(Sprite)) as Sprite;	
				
				characterUI.transform.FindChild ("Face").GetComponent<UI2DSprite>().enabled = true;
				characterUI.transform.FindChild ("Face").GetComponent<UI2DSprite>().sprite2D = cfsprite;
				characterUI.transform.FindChild ("Face").GetComponent<UI2DSprite>().color = charTrue;
			} else 
			{
				characterUI.transform.FindChild ("Face").GetComponent<UI2DSprite> ().sprite2D = null;
				characterUI.transform.FindChild ("Face").GetComponent<AnimatedColor>().enabled = false;
				characterUI.transform.FindChild("Face").GetComponent<UI2DSprite>().color = charFalse;
			}
			
			if (!acc.Equals (string.Empty)) 
			{
				Sprite caSprite = Singleton<AssetBundleManager>.Instance.getObject (acc.ToString(), typeof(Sprite)) as Sprite;					
				
				characterUI.transform.FindChild ("Acc").GetComponent<UI2DSprite>().sprite2D = caSprite;
				characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().enabled = true;
				characterUI.transform.FindChild ("Acc").GetComponent<UI2DSprite>().color = charTrue;
			} else 
			{
				characterUI.transform.FindChild ("Acc").GetComponent<UI2DSprite>().sprite2D = null;
				characterUI.transform.FindChild ("Acc").GetComponent<AnimatedColor>().enabled = false;
				characterUI.transform.FindChild("Acc").GetComponent<UI2DSprite>().color = charFalse;
			}


			// The body renderer is enabled again at full alpha, which undoes the disable left by
			// an earlier empty entry.
			characterUI.GetComponent<UI2DSprite>().enabled = true;
			characterUI.GetComponent<AnimatedAlpha>().alpha = 1f;
		}
	}

	/// <summary>
	/// The first play always records ending 0; later plays record the chosen index, both in the
	/// save and on Base.
	/// </summary>
	private void EndingKindLogic(int play,int ending_index)
	{
		if (play == 0)
		{
			UserInfoManager.instance ().setSaveEnding (0);
			Base._instance.setEndingIndex (0);
		}
		else
		{
			UserInfoManager.instance ().setSaveEnding (ending_index);
			Base._instance.setEndingIndex (ending_index);
		}
	}

	/// <summary>
	/// Opens the note so the player can choose the item to present.
	/// </summary>
	public void onClickSuggest()
	{
		Inference_Note.Instance.openNotePopupDefalut ();
	}

	/// <summary>
	/// Btn_Suggest_2 opens the note again; Btn_Suggest_End starts the ending with the mEnding_Index
	/// kept from the suggest entry.
	/// </summary>
	public void onClickSuggestPlay2(GameObject button)
	{
		if (button.name.Equals ("Btn_Suggest_2"))
		{
			Inference_Note.Instance.openNotePopupDefalut ();
		}

		if (button.name.Equals ("Btn_Suggest_End"))
		{
			StartCoroutine(EndingCorutine(mPlay,mEnding_Index));
		}
	}

	/// <summary>
	/// Fills the two final-choice labels; unlike addChoiceLayout, it does not turn nnn into a line
	/// break.
	/// </summary>
	private void addLastChoiceLayout()
	{
		openPopup(Popup_EndingSelect, 0.7f, 0f, 1f);
		
		if (!mListInference [mInferenceIndex].select_msg_1.Equals (string.Empty)) 
		{
			Label_End_Msg[0].text = mListInference[mInferenceIndex].select_msg_1;
		}
		
		if (!mListInference [mInferenceIndex].select_msg_2.Equals (string.Empty)) 
		{
			Label_End_Msg[1].text = mListInference[mInferenceIndex].select_msg_2;
		}
	}
	/// <summary>
	/// The button names 6 and 7 are the ending numbers themselves, and the choice is kept for
	/// EndingCorutine when an END entry is reached. Any other name only closes the popup.
	/// </summary>
	public void onClickLastEndingSelect(GameObject button)
	{
		closePopup (Popup_EndingSelect);

		if (button.name.Equals ("6")) 
		{
			mEnding_Index = 6;

			onNextCallback();
		}
		
		if (button.name.Equals ("7")) 
		{
			mEnding_Index = 7;

			onNextCallback();
		}
	}

	public void onClickSuggest2()
	{
		Base._instance.onPopupNote ();
	}

	/// <summary>
	/// Maps a letter from a to i to 0 through 8; anything else gives -1.
	/// </summary>
	private int img_index_Change(string img)
	{
		int idx = -1;

		if (img.Equals ("a")) 
		{
			idx = 0;
		} 
		else if (img.Equals ("b")) 
		{
			idx = 1;
		} 
		else if (img.Equals ("c")) 
		{
			idx = 2;
		} 
		else if (img.Equals ("d")) 
		{
			idx = 3;
		} 
		else if (img.Equals ("e")) 
		{
			idx = 4;
		} 
		else if (img.Equals ("f")) 
		{
			idx = 5;
		} 
		else if (img.Equals ("g")) 
		{
			idx = 6;
		} 
		else if (img.Equals ("h")) 
		{
			idx = 7;
		} 
		else if (img.Equals ("i")) 
		{
			idx = 8;
		} 

		return idx;
	}

	/// <summary>
	/// The back key shows a confirmation popup through Base.
	/// </summary>
	public override void onBackPressed ()
	{
		Base._instance.onPopupBack ("메인으로\n돌아가시겠습니까?");
	}


	/// <summary>
	/// Tweens the overlay's bg child from alpha 0 to 1 over 1 s, restarting from the beginning each
	/// time; FadeIn runs the same tween from 1 to 0.
	/// </summary>
	private void FadeOut()
	{
		mFadeInOut.transform.FindChild ("bg").gameObject.SetActive (true);
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().enabled = true;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().ResetToBeginning();
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().from = 0f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().to = 1f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().duration = 1f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().PlayForward();
	}
	
	private void FadeIn()
	{
		mFadeInOut.transform.FindChild ("bg").gameObject.SetActive (true);
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().enabled = true;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().ResetToBeginning();
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().from = 1f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().to = 0f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().duration = 1f;
		mFadeInOut.transform.FindChild("bg").GetComponent<TweenAlpha>().PlayForward();
	}

	/// <summary>
	/// Used by the FadeIn keyword: the overlay fades in, and after 2.5 s the next entry loads
	/// directly, without onNextCallback's guards.
	/// </summary>
	IEnumerator FadeInCoroutine()
	{
		FadeOut ();
		yield return new WaitForSeconds (2.5f);
		mInferenceIndex++;
		loadInferenceData();
	}

	/// <summary>
	/// Fades, waits for the tween, marks the story type as game over, then after a short wait
	/// returns to the story scene.
	/// </summary>
	IEnumerator GameOverCoroutine()
	{
		FadeOut ();
		yield return new WaitForSeconds(1.5f);
		Base._instance.setStoryType(Strings.TYPE_GAMEOVER);
		// The inference starts again with no wrong answers after a game over.
		UserInfoManager.instance().setSaveEnergy(0);

		yield return new WaitForSeconds(0.5f);

		int sceneCnt = Singleton<SceneManager>.Instance.countScene();

		// With more than four scenes on the stack (the boot scene at its bottom), the code pops back to the story scene;
		// otherwise it pushes a new one.
		if(sceneCnt > 4)
		{
			Debug.Log("1");
			Singleton<SceneManager>.Instance.popSceneForName(Strings.SCENE_STORY, null);
		}else{
			Debug.Log("2");
			Singleton<SceneManager>.Instance.pushScene(Strings.SCENE_STORY, null);
		}
	}

	/// <summary>
	/// Same sequence as the game over, but it records the ending through EndingKindLogic and calls
	/// Base's timing hook; energy is left as it is.
	/// </summary>
	IEnumerator EndingCorutine(int play, int ending_index)
	{
		FadeOut ();
		yield return new WaitForSeconds(1.5f);
		Base._instance.setStoryType(Strings.TYPE_ENDING);

		EndingKindLogic (play, ending_index);

		yield return new WaitForSeconds(0.5f);

		Base._instance.adbrixTiming_SecInfer();

		int sceneCnt = Singleton<SceneManager>.Instance.countScene();
		
		if(sceneCnt > 4)
		{
			Debug.Log("1");
			Singleton<SceneManager>.Instance.popSceneForName(Strings.SCENE_STORY, null);
		}else{
			Debug.Log("2");
			Singleton<SceneManager>.Instance.pushScene(Strings.SCENE_STORY, null);
		}
	}

	/// <summary>
	/// Same steps as FadeInCoroutine.
	/// </summary>
	IEnumerator moveInferenceScene()
	{
		FadeOut ();
		yield return new WaitForSeconds (2.5f);
		mInferenceIndex++;
		loadInferenceData();
	}

	/// <summary>
	/// Shows a popup and restarts an alpha fade on it, adding a TweenAlpha the first time; every
	/// caller here fades from 0 to 1 over 0.7 s.
	/// </summary>
	public void openPopup(GameObject popup, float duration, float from, float to)
	{
		popup.SetActive (true);
		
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
	}
	
	public void closePopup(GameObject popup)
	{
		popup.SetActive (false);
	}

	/// <summary>
	/// Before the first download, the progress, completion and failure callbacks are registered and
	/// three bundles are requested. Once the download is saved as done, the pool is unloaded and
	/// only the character bundle is requested again.
	/// </summary>
	public void settingDownload()
	{

		Debug.Log ("UserInfoManager.instance().getSaveDefalutDownLoad() : " + UserInfoManager.instance().getSaveDownload());

		if (!UserInfoManager.instance().getSaveDownload()) {
			Singleton<AssetBundleManager>.Instance.downloadProgress = new AssetBundleManager.OnDownLoadProgress (onDownLoadProgress);
			Singleton<AssetBundleManager>.Instance.downloadComplete = new AssetBundleManager.OnDownLoadNotification (onDownLoadComplete);
			Singleton<AssetBundleManager>.Instance.downloadFailed = new AssetBundleManager.OnDownLoadNotification (onDownLoadFailed);

			string[] urlName = { "character", "dream_illust", "crash" };
			string[] urlArray = new string[urlName.Length];
			
			for (int i = 0; i < urlName.Length; i++) {
				// Each bundle URL is the shared base path followed by the bundle name.
				urlArray [i] = string.Format ("{0}{1}", "https://assets.example/Whokilledher/Android/", urlName [i]);
				
				Debug.Log ("urls : " + urlArray [i]);
			}
			
			StartCoroutine (Singleton<AssetBundleManager>.Instance.assetBundleRequestArray (urlArray, 1));
			
			Debug.Log ("first download ok");
		} else {
			Singleton<AssetBundleManager>.Instance.downloadProgress = null;
			Singleton<AssetBundleManager>.Instance.downloadComplete = new AssetBundleManager.OnDownLoadNotification (onDownLoadComplete);
			Singleton<AssetBundleManager>.Instance.downloadFailed = null;
			Singleton<AssetBundleManager>.Instance.unloadPool ();

			StartCoroutine (Singleton<AssetBundleManager>.Instance.assetBundleRequest ("https://assets.example/Whokilledher/Android/" + Strings.PATH_CHARACTER, 1));
		}
	}

	/// <summary>
	/// Registered as download callbacks by settingDownload; the bodies take no action.
	/// </summary>
	void onDownLoadProgress(float f, int index, int totalSize)
	{
	}

	void onDownLoadComplete()
	{
	}

	void onDownLoadFailed()
	{
		
	}
}
