/*
 * Drives the map and room scenes through console commands, the way a player would. Each test
 * starts a fresh save at the main scene, marks the download, prologue and tutorial as done, sets
 * the play number, may edit the save further, and loads into the InGame scene; room tests then tap
 * a room on the map. Assertions read the live scene objects through the two static accessors and
 * the saved state through Harness.User. Output() holds only text printed since Harness.Start or
 * the previous Output() call, so each check of "scene:" or "error:" lines sees only that test's
 * own steps.
 */
using System;
using UnityEngine;
using Xunit;

public class MapRoomTests
{
	/// <summary>
	/// A property rather than a cached field, so each access returns the instance held by the scene
	/// loaded in the current test.
	/// </summary>
	static IngameScene Map { get { return IngameScene._instance; } }
	/// <summary>
	/// The room controller: its talk label, popups, buttons, current tag and map name are what the
	/// room tests assert on.
	/// </summary>
	static Ingame Room { get { return MonoSingleton<Ingame>.Instance; } }

	// Main -> load, on a save past the prologue and tutorial whose bundles were downloaded: the map.
	static void ToMap(int play = 0, Action prepare = null)
	{
		// StartToMain gives a new temporary save folder, so the flags set below start from
		// defaults and no earlier test's progress carries over.
		Harness.StartToMain();
		Harness.User.setSaveDownload(true);
		Harness.User.setSavePologue(true);
		Harness.User.setSaveTutorial(true);
		// Play 0 is the first playthrough; play 1 adds the hidden-item counter and raises the day
		// total from 21 to 22, as HiddenItemNeedsTheStoreItem checks.
		Harness.User.setSavePlay(play);
		// prepare runs after the flags and before the load tap, so its save edits are already in
		// place when the InGame scene builds its labels, e.g. a day count of 19 shows as "19 /
		// 21".
		if (prepare != null)
		{
			prepare();
		}
		// The 3-second wait lets the scene change finish before the captured console is searched
		// for the "scene: InGame" line.
		Harness.Do("tap MainManger.onClickStart load", "wait 3");
		Assert.Contains("scene: InGame", Harness.Output());
	}

	static void ToRoom(string room, int play = 0, Action prepare = null)
	{
		ToMap(play, prepare);
		// The room name is the suffix of the map button, e.g. "Cabinat" taps Btn_Cabinat; the
		// 2-second wait covers the move into the room.
		Harness.Do("tap IngameScene.onClickMoveInMap Btn_" + room, "wait 2");
	}

	static string Talk()
	{
		return Room.Label_Talk.text;
	}

	// Floor names and switch, day and clue labels, the locked computer room, the dormitory, the notebook, the back popup.
	[Fact]
	public void MapFloorsLabelsDormitoryNoteAndBack()
	{
		ToMap();
		// The floor label is found by a path of child names, so renaming any of those children
		// makes a FindChild call return null and the next call throw.
		UILabel floor = Map.Object_Map.transform.FindChild("Map_Info").FindChild("Name").FindChild("Label_Map_Name").GetComponent<UILabel>();
		Assert.Equal("1층", floor.text);
		Assert.Equal("1 일째 날 \n획득 아이템 : 0 / 21", Map.Label_DayNCnt.text);
		// Button_Map_2 switches to the third floor: afterwards index 2 of Object_Map_F is the only
		// active floor object.
		Harness.Do("tap IngameScene.onClickMoveSchoolF Button_Map_2", "wait 2");
		Assert.Equal("3층", floor.text);
		Assert.True(Map.Object_Map_F[2].activeSelf);
		Assert.False(Map.Object_Map_F[0].activeSelf || Map.Object_Map_F[1].activeSelf);

		Harness.Do("tap IngameScene.onClickMoveInMap Btn_ComRoom", "wait 2");
		Assert.Equal("아.... 컴퓨터실은 평소에 잠겨있지......", Map.Defalut_Text.text);
		Assert.True(Map.Defalut_Talk.activeSelf);
		// An empty map name shows the locked room was never entered; only the default talk popup
		// opened.
		Assert.Equal("", Room.MAP_NAME_);
		Harness.Do("tap IngameScene.onClickDefalutNext");
		Assert.False(Map.Defalut_Talk.activeSelf);

		// The dormitory view shows background bg_16 with store and day-end buttons; day end is
		// refused while clues remain.
		Harness.Do("tap IngameScene.onClickStore", "wait 2");
		Assert.True(Map.Object_InGame.activeSelf);
		Assert.True(Map.Button_Store.activeSelf && Map.Button_DayEnd.activeSelf);
		Assert.Equal("bg_16", Map.InGame_Background.sprite2D.name);
		Harness.Do("tap IngameScene.onClickInStore Button_DayEnd");
		Assert.Equal("아직 찾아야 할 단서가 남았을 거야, 지금은 갈 수 없어", Map.Defalut_Text.text);
		Harness.Do("tap IngameScene.onClickDefalutNext", "tap IngameScene.onClickInStore Button_Store", "wait 2");
		Assert.Contains("scene: Store", Harness.Output());
		Harness.Do("tap StoreManager.onClickSelect Button_Out", "wait 2", "tap IngameScene.onClickMapBack", "wait 2");
		Assert.False(Map.Object_InGame.activeSelf);

		// After the notebook closes, escape raises the back popup, and Yes returns to Main while
		// the save records InGame as the last scene.
		Harness.Do("tap IngameScene.onClickDetected");
		Assert.True(Base._instance.Popup_Note.gameObject.activeSelf);
		Harness.Do("tap Popup_Note.onClickNote Button_Close", "key escape", "wait 1");
		Assert.True(Base._instance.Popup_Back.gameObject.activeSelf);
		Assert.Equal("메인으로\n돌아가시겠습니까?", Base._instance.Popup_Back.mLabelText.text);
		Harness.Do("tap PopupBox.onClickMainYesNo Button_Yes", "wait 3");
		Assert.Contains("scene: Main", Harness.Output());
		Assert.Equal(Strings.SCENE_INGAME, Harness.User.getSaveLastScene());
	}

	// The select popup, a clue with its info popup saving an item, a character's choice saving a person, the way out.
	[Fact]
	public void RoomInquiryTalkAndOut()
	{
		ToRoom("Cabinat");
		Assert.Equal("Cabinat", Room.MAP_NAME_);
		Assert.True(Room.Popup_Select.activeSelf);
		Assert.True(Room.Button_Select[0].activeSelf && Room.Button_Select[1].activeSelf && Room.Button_Select[2].activeSelf);
		Assert.Equal("bg_cabinat", Room.InGame_Background.sprite2D.name);

		Harness.Do("tap Ingame.onClickSelect Btn_Room_Inquiry");
		Assert.False(Room.Popup_Select.activeSelf);
		Assert.True(Room.Object_Clue.activeSelf);
		// Clue 1 plays two rows, each closing with an info popup: the first saves item 1, the
		// second item 2, and each adds one to the day count, giving 2.
		Harness.Do("tap Ingame.onClickClue Button_Clue_1");
		Assert.Equal("사물함 틈에 쪽지가 끼어 있다.", Talk());
		Harness.Do("tap Ingame.onClickNext");
		Assert.True(Room.Popup_Info.activeSelf);
		Assert.Equal("찢어진 쪽지\n열한 시, 사물함실.", Room.Label_Info.text);
		Assert.True(Harness.User.getSaveItem_Item(1));
		Harness.Do("tap Ingame.onClickInfoOK", "tap Ingame.onClickNext", "tap Ingame.onClickInfoOK");
		Assert.True(Harness.User.getSaveItem_Item(2));
		Assert.Equal(2, Harness.User.getSaveDayClueCnt());
		Assert.True(Room.Object_Clue.activeSelf);

		Harness.Do("tap IngameScene.onClickMapBack", "tap Ingame.onClickSelect Btn_Room_Talk");
		Assert.Equal("여름이 너도 왔구나.", Talk());
		Harness.Do("tap Ingame.onClickNext", "tap Ingame.onClickNext");
		Assert.True(Room.Popup_Char_Select.activeSelf);
		// The 1.5-second wait lets the character's triggered animation finish before the talk
		// starts.
		Harness.Do("tap Ingame.onClickTriggerAnimation Character_R", "wait 1.5", "tap Ingame.onClickCharTalk");
		Assert.True(Room.Popup_Msg_Select.activeSelf);
		Assert.Equal("열쇠는 어디 있어?", Room.Lable_Msg_Select[1].text);
		// Choice 2 saves person 2's clue 1 and lifts the day count to 3; after OK the choice popup
		// returns, so leaving takes Btn_Out, then the talk and room exits.
		Harness.Do("tap Ingame.onClickMsgSelect Btn_Msg_2", "tap Ingame.onClickNext");
		Assert.True(Harness.User.getSaveItem_Person(2, 1));
		Assert.Equal(3, Harness.User.getSaveDayClueCnt());
		Harness.Do("tap Ingame.onClickInfoOK");
		Assert.True(Room.Popup_Msg_Select.activeSelf);

		Harness.Do("tap Ingame.onClickMsgSelect Btn_Out", "tap Ingame.onClickCharTalkOut", "tap Ingame.onClickSelect Btn_Room_Out",
			"tap IngameScene.onClickMapBack", "wait 2");
		Assert.False(Map.Object_InGame.activeSelf);
		// The map label now reads 3 of 21, so the count found inside the room carries back to the
		// map.
		Assert.Equal("1 일째 날 \n획득 아이템 : 3 / 21", Map.Label_DayNCnt.text);
		Assert.DoesNotContain("error:", Harness.Output());
	}

	// Only rows of the tapped clue's tag (and tag 0) play; the branch ends back in the search without touching the other tags.
	[Fact]
	public void ClueTagPlaysOnlyItsRows()
	{
		ToRoom("Cabinat");
		// Button_Clue_2 sets tag 2, so only tag 2 and tag 0 rows play: items 3 and 4 are saved,
		// items 2 and 5 are not, and the tag returns to 0 afterwards.
		Harness.Do("tap Ingame.onClickSelect Btn_Room_Inquiry", "tap Ingame.onClickClue Button_Clue_2");
		Assert.Equal(2, Room.mTag);
		Assert.Equal("바닥에 열쇠고리와 사진 조각이 떨어져 있어.", Talk());
		Harness.Do("tap Ingame.onClickNext", "tap Ingame.onClickInfoOK", "tap Ingame.onClickInfoOK");
		Assert.True(Harness.User.getSaveItem_Item(3) && Harness.User.getSaveItem_Item(4));
		Assert.False(Harness.User.getSaveItem_Item(5) || Harness.User.getSaveItem_Item(2));
		Assert.Equal(0, Room.mTag);
		Assert.True(Room.Object_Clue.activeSelf);
		Assert.Equal(2, Harness.User.getSaveDayClueCnt());
	}

	// A choice's tag is 71-73 for the left character and 74-76 for the right; only that answer plays, then the choices return.
	[Theory]
	[InlineData("Character_L", "Btn_Msg_3", 73, "열쇠? 반장인 지완이가 관리해.", 1, 2)]
	[InlineData("Character_R", "Btn_Msg_1", 74, "열한 시쯤 복도에서 세훈이를 봤어.", 2, 0)]
	public void ChoiceTagsPickTheAnswer(string character, string choice, int tag, string line, int person, int clue)
	{
		// The tag is 71 plus the choice index for the left character and 74 plus it for the right:
		// Btn_Msg_3 on the left gives 71+2 = 73, Btn_Msg_1 on the right gives 74+0 = 74.
		ToRoom("Cabinat");
		Harness.Do("tap Ingame.onClickSelect Btn_Room_Talk", "tap Ingame.onClickNext", "tap Ingame.onClickNext",
			"tap Ingame.onClickTriggerAnimation " + character, "wait 1.5", "tap Ingame.onClickCharTalk", "tap Ingame.onClickMsgSelect " + choice);
		Assert.Equal(tag, Room.mTag);
		Assert.Equal(line, Talk());
		Harness.Do("tap Ingame.onClickNext");
		Assert.True(Harness.User.getSaveItem_Person(person, clue));
		Assert.Equal(1, Harness.User.getSaveDayClueCnt());
		Harness.Do("tap Ingame.onClickInfoOK");
		Assert.Equal(0, Room.mTag);
		Assert.True(Room.Popup_Msg_Select.activeSelf);
	}

	// Clue buttons: as many as row 0's clue_cnt, at row 0's positions; a clue found again is not counted again.
	[Fact]
	public void CluesPlacedFromRowZeroAndCountedOnce()
	{
		// 32Class has no talk button, and row 0 asks for three clue buttons, so indexes 0 to 2
		// show and 3 and 4 stay hidden.
		ToRoom("32Class");
		Assert.False(Room.Button_Select[1].activeSelf);
		Harness.Do("tap Ingame.onClickSelect Btn_Room_Inquiry");
		Assert.True(Room.Button_Clue[2].activeSelf);
		Assert.False(Room.Button_Clue[3].activeSelf || Room.Button_Clue[4].activeSelf);
		Assert.Equal(new Vector3(-250, 80, 0), Room.Button_Clue[0].transform.localPosition);
		Assert.Equal(new Vector3(240, 60, 0), Room.Button_Clue[2].transform.localPosition);
		// The same clue is found twice, yet item 11 is counted once and the day count stays at 1.
		for (int i = 0; i < 2; i++)
		{
			Harness.Do("tap Ingame.onClickClue Button_Clue_1", "tap Ingame.onClickNext", "tap Ingame.onClickInfoOK");
		}
		Assert.True(Harness.User.getSaveItem_Item(11));
		Assert.Equal(1, Harness.User.getSaveDayClueCnt());
	}

	// Evidence: only a found clue can be shown; the expected one plays tag 1 (and saves its testimony), any other tag 2.
	[Theory]
	[InlineData("Person_2_0", 1, "…그래, 열한 시에 잠깐 나갔었어. 유리가 불러서.")]
	[InlineData("Person_1_0", 2, "그게 나랑 무슨 상관인데?")]
	public void EvidenceThroughNote(string shown, int tag, string line)
	{
		// Granting clue 0 of persons 1 and 2 makes the note list exactly those two lines.
		ToRoom("Cabinat", 0, () =>
		{
			Harness.User.setSaveItem_Person(2, 0, true);
			Harness.User.setSaveItem_Person(1, 0, true);
		});
		Harness.Do("tap Ingame.onClickSelect Btn_Room_Talk", "tap Ingame.onClickNext", "tap Ingame.onClickNext",
			"tap Ingame.onClickCharTalk", "tap Ingame.onClickMsgSelect Btn_Suggest");
		Ingame_Note note = MonoSingleton<Ingame_Note>.Instance;
		Assert.True(note.mSpriteBg.activeSelf);
		Assert.Equal("인물 1 : 단서 0\n인물 2 : 단서 0\n", note.mLabelText.text);
		// Person 0's clue was never found, so the note stays open and the tag stays 0.
		Harness.Do("tap Ingame_Note.onClickPresent Person_0_0");
		Assert.True(note.mSpriteBg.activeSelf);
		Assert.Equal(0, Room.mTag);

		Harness.Do("tap Ingame_Note.onClickPresent " + shown);
		Assert.False(note.mSpriteBg.activeSelf);
		Assert.Equal(tag, Room.mTag);
		Assert.Equal("뭘 보여 주려고?", Talk());
		Harness.Do("tap Ingame.onClickNext");
		Assert.Equal(line, Talk());
		Harness.Do("tap Ingame.onClickNext", "tap Ingame.onClickInfoOK");
		// Only the expected evidence (tag 1) saves person 1's clue 3; in both cases the choices
		// return with NEXT_TYPE empty again.
		Assert.Equal(tag == 1, Harness.User.getSaveItem_Person(1, 3));
		Assert.True(Room.Popup_Msg_Select.activeSelf);
		Assert.Equal("", Room.NEXT_TYPE);

		// Closing the note without showing anything goes back to the choices.
		Harness.Do("tap Ingame.onClickMsgSelect Btn_Suggest", "tap Ingame_Note.onCancel");
		Assert.True(Room.Popup_Msg_Select.activeSelf);
		Assert.Equal("", Room.NEXT_TYPE);
		Assert.DoesNotContain("error:", Harness.Output());
	}

	// The talk can be skipped only once the character choice (type 59) was reached on an earlier visit.
	[Fact]
	public void SkipOnSecondVisit()
	{
		ToRoom("Cabinat");
		Harness.Do("tap Ingame.onClickSelect Btn_Room_Talk");
		// On a first visit the skip button is hidden and a skip tap leaves the first talk line in
		// place.
		Assert.False(Room.Button_Skip.activeSelf);
		Harness.Do("tap Ingame.onClickSkip");
		Assert.Equal("여름이 너도 왔구나.", Talk());
		Assert.False(Harness.User.getSaveSkip("Cabinat"));
		Harness.Do("tap Ingame.onClickNext", "tap Ingame.onClickNext");
		// Reaching the character choice after two Next taps records the skip flag for Cabinat.
		Assert.True(Harness.User.getSaveSkip("Cabinat"));

		Harness.Do("tap Ingame.onClickCharTalkOut", "tap Ingame.onClickSelect Btn_Room_Out", "tap IngameScene.onClickMapBack", "wait 2",
			"tap IngameScene.onClickMoveInMap Btn_Cabinat", "wait 2", "tap Ingame.onClickSelect Btn_Room_Talk");
		// On the second visit skip is offered; it jumps straight to the character choice and hides
		// itself.
		Assert.True(Room.Button_Skip.activeSelf);
		Assert.False(Room.Popup_Char_Select.activeSelf);
		Harness.Do("tap Ingame.onClickSkip");
		Assert.True(Room.Popup_Char_Select.activeSelf);
		Assert.False(Room.Button_Skip.activeSelf);
	}

	// Play 1: the room's hidden-item button plays the hidden script when its store item is owned, else offers the store.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void HiddenItemNeedsTheStoreItem(bool owned)
	{
		ToRoom("Cabinat", 1, () =>
		{
			Harness.User.setSaveStoreItem(1, owned);
			// Hidden item 5 is already found, so the label starts at 1 of 5 hidden items.
			Harness.User.setSaveHiddenItem(5, true);
		});
		Assert.Equal("1 일째 날 \n획득 아이템 : 0 / 22\n[B22222]히든 아이템 : 1 / 5[-]", Map.Label_DayNCnt.text);
		Harness.Do("tap Ingame.onClickSelect Btn_Room_Inquiry");
		Assert.True(Room.Button_Hidden[0].activeSelf);
		Assert.Equal(new Vector3(260, -180, 0), Room.Button_Hidden[0].transform.localPosition);
		Harness.Do("tap Ingame.onClickHiddenItem Button_Hidden_0");
		if (owned)
		{
			Assert.Equal("마스터키로 잠긴 사물함을 열었다.", Talk());
			Assert.Equal("", Room.Popup_MoveStore_Label.GetComponent<UILabel>().text);
			Harness.Do("tap Ingame.onClickNext", "tap Ingame.onClickNext", "tap Ingame.onClickInfoOK");
			Assert.True(Harness.User.getSaveItem_Item(21));
			// Hidden item 21 is saved while the day count stays 0, so hidden items are kept apart
			// from the day total.
			Assert.Equal(0, Harness.User.getSaveDayClueCnt());
			Assert.True(Room.Object_Clue.activeSelf);
			Assert.False(Room.Button_Hidden[0].activeSelf);
		}
		else
		{
			// Without the store item the move-to-store popup names the master key, and Yes loads
			// the Store scene.
			Assert.Contains("[[00FF00]마스터키[-]]", Room.Popup_MoveStore_Label.GetComponent<UILabel>().text);
			Harness.Do("tap Ingame.onClickMoveStore Button_Yes", "wait 2");
			Assert.Contains("scene: Store", Harness.Output());
		}
		Assert.Equal(owned, Harness.User.getSaveHiddenItem(1));
		// The hidden counter reaches 2 only when the store item was owned; otherwise it stays at
		// 1.
		Assert.EndsWith("[B22222]히든 아이템 : " + (owned ? 2 : 1) + " / 5[-]", Map.Label_DayNCnt.text);
	}

	// The day's count: the label follows it, one clue short offers the detective tools (hint bought here), all found opens the all-items popup.
	[Fact]
	public void DayCountLabelAndPopups()
	{
		ToRoom("32Class", 0, () =>
		{
			Harness.User.setSaveDayClueCnt(19);
			// Adds the difference from the current gold so the balance is exactly 2500 whatever
			// the start value was.
			Harness.User.setAddGold(2500 - Harness.User.getGold());
		});
		Assert.Equal("1 일째 날 \n획득 아이템 : 19 / 21", Map.Label_DayNCnt.text);
		Assert.False(Map.Label_All_Item.gameObject.activeSelf);
		Harness.Do("tap Ingame.onClickSelect Btn_Room_Inquiry", "tap Ingame.onClickClue Button_Clue_1", "tap Ingame.onClickNext", "tap Ingame.onClickInfoOK");
		Assert.Equal("1 일째 날 \n획득 아이템 : 20 / 21", Map.Label_DayNCnt.text);
		// At 20 of 21, one short, the detective tools popup opens; the two Yes taps buy the hint
		// for 2000, leaving 500.
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Popup_Detec>());
		Harness.Do("tap Popup_Detec.onClickDetec Button_Sug", "tap Popup_Detected_Hint.onClickYesNo Button_Yes", "tap Popup_Detected_Hint.onClickYesNo Button_Yes");
		Assert.True(Harness.User.getSaveNoteDetected());
		Assert.Equal(500, Harness.User.getGold());
		Assert.False(Room.Button_Detected_Hint.activeSelf);

		// The last clue brings the count to 21 of 21, opening the all-items popup and showing the
		// map's all-items label.
		Harness.Do("tap Ingame.onClickClue Button_Clue_2", "tap Ingame.onClickNext", "tap Ingame.onClickInfoOK");
		Assert.True(Base._instance.Popup_All_Item.gameObject.activeSelf);
		Assert.Equal("모든 아이템을 입수하였습니다.\n\n기숙사로 이동할 수 있습니다.", Base._instance.Popup_All_Item.mLabelText.text);
		Assert.True(Map.Label_All_Item.gameObject.activeSelf);
		Assert.Equal("1 일째 날 \n획득 아이템 : 21 / 21", Map.Label_DayNCnt.text);
		Harness.Do("tap Popup_All_Item.onClickDefalutYesNo Button_Yes");
		Assert.False(Base._instance.Popup_All_Item.gameObject.activeSelf);
	}
}
