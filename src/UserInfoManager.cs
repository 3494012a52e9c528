/// <summary>
/// Saved game data. Every value is read from and written to ES2 (UserInfo.txt) at each call, so
/// nothing is cached here. Unset values read as false, 0 or "".
/// </summary>
public class UserInfoManager
{
	/// <summary>
	/// Every key is appended to this path, so gold is stored under the ES2 tag
	/// UserInfo.txt?tag=gold and all values share one file.
	/// </summary>
	private const string FILE = "UserInfo.txt?tag=";

	private static UserInfoManager mInstance;

	/// <summary>
	/// Built on the first call; it keeps no other state, so all callers read and write the same
	/// file.
	/// </summary>
	public static UserInfoManager instance()
	{
		if (mInstance == null)
		{
			mInstance = new UserInfoManager();
		}
		return mInstance;
	}

	#region ES2
	private bool loadBool(string key)
	{
		// Load runs only when the tag exists, so a missing key reads as false.
		return ES2.Exists(FILE + key) && ES2.Load<bool>(FILE + key);
	}

	private int loadInt(string key)
	{
		return ES2.Exists(FILE + key) ? ES2.Load<int>(FILE + key) : 0;
	}

	private string loadString(string key)
	{
		// A missing tag and a stored null both come back as an empty string.
		string value = ES2.Exists(FILE + key) ? ES2.Load<string>(FILE + key) : null;
		return value == null ? string.Empty : value;
	}

	private void save<T>(string key, T value)
	{
		// Each call writes straight to ES2 and replaces any earlier value under the tag.
		ES2.Save<T>(value, FILE + key);
	}
	#endregion

	#region 골드
	public int getGold()
	{
		return loadInt("gold");
	}

	public void setAddGold(int gold)
	{
		// Reads, adds and writes back: with 100 saved, adding 30 stores 130. No bounds are kept
		// here, so callers such as GameOver check the balance before calling setMinusGold.
		save("gold", getGold() + gold);
	}

	public void setMinusGold(int gold)
	{
		save("gold", getGold() - gold);
	}
	#endregion

	#region 설정
	// 사운드, 효과음, 진동 : false 가 켜짐
	public bool getSaveSoundOnOff()
	{
		return loadBool("sound");
	}

	public void setSaveSoundOnOff(bool value)
	{
		save("sound", value);
	}

	public bool getSaveSEOnOff()
	{
		return loadBool("se");
	}

	public void setSaveSEOnOff(bool value)
	{
		save("se", value);
	}

	public bool getSaveVibeOnOff()
	{
		return loadBool("vibe");
	}

	public void setSaveVibeOnOff(bool value)
	{
		save("vibe", value);
	}

	public bool getSaveADHide()
	{
		return loadBool("adHide");
	}

	/// <summary>
	/// This flag, like the review and yellow flags, can only be set to true here; no method clears
	/// it.
	/// </summary>
	public void setSaveADHide()
	{
		save("adHide", true);
	}

	public bool getSaveReview()
	{
		return loadBool("review");
	}

	public void setSaveReview()
	{
		save("review", true);
	}

	public bool getSaveYellow()
	{
		return loadBool("yellow");
	}

	public void setSaveYellow()
	{
		save("yellow", true);
	}

	public bool getSaveDownload()
	{
		return loadBool("download");
	}

	public void setSaveDownload(bool value)
	{
		save("download", value);
	}

	public bool getSaveCoupon()
	{
		return loadBool("coupon");
	}

	public void setSaveCoupon(bool value)
	{
		save("coupon", value);
	}

	public string getSaveCouponUserID()
	{
		return loadString("couponUserID");
	}

	public void setSaveCouponUserID(string id)
	{
		save("couponUserID", id);
	}

	// 이벤트 0~4
	public bool getSaveEvent(int index)
	{
		// One key per event, for example event_3.
		return loadBool("event_" + index);
	}

	public void setSaveEvent(int index)
	{
		save("event_" + index, true);
	}

	// 동영상 광고 : 서버 날짜, 그날 본 횟수
	public string getSaveDayCheck()
	{
		return loadString("dayCheck");
	}

	public void setSaveDayCheck(string date)
	{
		save("dayCheck", date);
	}

	public int getSaveVideoCnt()
	{
		return loadInt("videoCnt");
	}

	/// <summary>
	/// Counts views on the day saved by setSaveDayCheck; this class does not reset the count when
	/// that date changes.
	/// </summary>
	public void setSaveVideoCnt(int count)
	{
		save("videoCnt", count);
	}
	#endregion

	#region 회차 진행
	// 회차 0, 1
	public int getSavePlay()
	{
		return loadInt("play");
	}

	public void setSavePlay(int play)
	{
		save("play", play);
	}

	// 2회차까지 끝냄
	public bool getSaveThirdPlay()
	{
		// There is no setter; only initPlayData writes this flag, at the end of play 1.
		return loadBool("thirdPlay");
	}

	public int getSaveDay()
	{
		return loadInt("day");
	}

	public void setSaveDay(int day)
	{
		save("day", day);
	}

	public int getSaveDayClueCnt()
	{
		return loadInt("dayClueCnt");
	}

	public void setSaveDayClueCnt(int count)
	{
		save("dayClueCnt", count);
	}

	public bool getSavePologue()
	{
		return loadBool("prologue");
	}

	public void setSavePologue(bool value)
	{
		save("prologue", value);
	}

	public bool getSaveTutorial()
	{
		return loadBool("tutorial");
	}

	public void setSaveTutorial(bool value)
	{
		save("tutorial", value);
	}

	public string getSaveLastScene()
	{
		return loadString("lastScene");
	}

	public void setSaveLastScene(string sceneName)
	{
		save("lastScene", sceneName);
	}

	// 방 이름별 대화 스킵
	public bool getSaveSkip(string mapName)
	{
		return loadBool("skip_" + mapName);
	}

	/// <summary>
	/// Keys follow the room name, for example skip_Cabinat.
	/// </summary>
	public void setSaveSkip(string mapName, bool value)
	{
		save("skip_" + mapName, value);
	}

	// 상점 아이템 0~7
	public bool getSaveStoreItem(int index)
	{
		return loadBool("storeItem_" + index);
	}

	public void setSaveStoreItem(int index, bool value)
	{
		save("storeItem_" + index, value);
	}

	// 추리
	public int getSaveInferecneIndex()
	{
		return loadInt("inferenceIndex");
	}

	public void setSaveInferecneIndex(int index)
	{
		save("inferenceIndex", index);
	}

	public void setSaveInferenceQuizNum(int num)
	{
		save("inferenceQuizNum", num);
	}

	public int getSaveEnergy()
	{
		return loadInt("energy");
	}

	public void setSaveEnergy(int energy)
	{
		save("energy", energy);
	}
	#endregion

	#region 수첩
	// 아이템 0~27
	public bool getSaveItem_Item(int index)
	{
		return loadBool("item_" + index);
	}

	public void setSaveItem_Item(int index, bool value)
	{
		save("item_" + index, value);
	}

	public void setSaveItem_Item_New(int index, bool value)
	{
		save("itemNew_" + index, value);
	}

	// 인물 0~8, 단서 0~11
	public bool getSaveItem_Person(int person, int clue)
	{
		// One key per pair, for example person_2_5 for person 2, clue 5.
		return loadBool("person_" + person + "_" + clue);
	}

	public void setSaveItem_Person(int person, int clue, bool value)
	{
		save("person_" + person + "_" + clue, value);
	}

	public void setSaveItem_Person_New(int person, bool value)
	{
		save("personNew_" + person, value);
	}

	public void setSaveNoteNew(bool value)
	{
		save("noteNew", value);
	}

	public void setSaveBookMarkItem(bool value)
	{
		save("bookMarkItem", value);
	}

	public void setSaveBookMarkPerson(bool value)
	{
		save("bookMarkPerson", value);
	}

	// 탐정의직감, 탐정의렌즈
	public bool getSaveNoteDetected()
	{
		return loadBool("noteDetected");
	}

	public void setSaveNoteDetected()
	{
		save("noteDetected", true);
	}

	public bool getSaveNoteRens()
	{
		return loadBool("noteRens");
	}

	public void setSaveNoteRens()
	{
		save("noteRens", true);
	}
	#endregion

	#region 기억의 방
	// 히든 아이템 1~5
	public bool getSaveHiddenItem(int index)
	{
		return loadBool("hiddenItem_" + index);
	}

	public void setSaveHiddenItem(int index, bool value)
	{
		save("hiddenItem_" + index, value);
	}

	// 엔딩 0~8
	public bool getSaveEnding(int index)
	{
		return loadBool("ending_" + index);
	}

	public void setSaveEnding(int index)
	{
		// 엔딩 인덱스가 없으면 (-1) 저장하지 않음
		if (index >= 0)
		{
			save("ending_" + index, true);
		}
	}

	// 일러스트 0~1, 비하인드 0~8
	public bool getSaveIllust(int index)
	{
		return loadBool("illust_" + index);
	}

	public void setSaveIllust(int index, bool value)
	{
		save("illust_" + index, value);
	}

	public bool getSaveBehind(int index)
	{
		return loadBool("behind_" + index);
	}

	public void setSaveBehind(int index, bool value)
	{
		save("behind_" + index, value);
	}
	#endregion

	/// <summary>
	/// Ends a play-through: clears what Popup_Defalut_Start.initThirdStart clears (notes, item and
	/// person flags, day, prologue, tutorial, inference, room skips), then play 0 moves on to play
	/// 1, and the end of play 1 marks the third play. Gold, endings, illustrations, behind stories,
	/// hidden items, store items and settings stay.
	/// </summary>
	public void initPlayData()
	{
		// Clears the notebook's new and bookmark markers before the item and person flags.
		setSaveNoteNew(false);
		setSaveBookMarkItem(false);
		setSaveBookMarkPerson(false);

		// Covers 28 items (0~27), each with its new marker and its found flag.
		for (int i = 0; i < 28; i++)
		{
			setSaveItem_Item_New(i, false);
			setSaveItem_Item(i, false);
		}

		// Covers 9 persons with 12 clues each, so 108 clue flags and 9 new markers are cleared.
		for (int i = 0; i < 9; i++)
		{
			setSaveItem_Person_New(i, false);
			for (int j = 0; j < 12; j++)
			{
				setSaveItem_Person(i, j, false);
			}
		}

		// Play 0 moves to play 1. From play 1 the play value stays 1 and only the third-play flag
		// is set.
		if (getSavePlay() == 0)
		{
			setSavePlay(1);
		}
		else
		{
			save("thirdPlay", true);
		}

		// Resets day progress, prologue, tutorial, energy and inference state, and empties the
		// last scene.
		setSaveDay(0);
		setSaveDayClueCnt(0);
		setSavePologue(false);
		setSaveTutorial(false);
		setSaveEnergy(0);
		setSaveInferecneIndex(0);
		setSaveInferenceQuizNum(0);
		setSaveLastScene(string.Empty);

		// Clears the room skip flags for each name in Strings.MAP_NAME_SKIP, which lists five
		// rooms.
		for (int i = 0; i < Strings.MAP_NAME_SKIP.Length; i++)
		{
			setSaveSkip(Strings.MAP_NAME_SKIP[i], false);
		}

		// 히든 아이템으로 얻은 수첩 항목은 다시 지급 (MainManger.hiddenItemCheck 와 같음)
		for (int i = 1; i <= 4; i++)
		{
			// Runs after the clearing above so these grants survive it: hidden items 1~4 restore
			// items 21~24, for example hidden item 2 gives back item 22.
			if (getSaveHiddenItem(i))
			{
				setSaveItem_Item(20 + i, true);
			}
		}
		// Hidden item 5 restores clue 3 of person 5.
		if (getSaveHiddenItem(5))
		{
			setSaveItem_Person(5, 3, true);
		}
	}
}
