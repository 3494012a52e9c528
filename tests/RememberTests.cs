using UnityEngine;
using Xunit;

public class RememberTests
{
	static RememberScene Room(params string[] save)
	{
		StoryPlay.AtMain(save);
		Harness.Do("tap MainManger.onClickStart remember", "wait 3");
		return StoryPlay.Get<RememberScene>(Strings.SCENE_REMEMBER);
	}

	// After the third play a profile's behind story is bought for 750 gold and played by the story
	// scene, which returns to the room.
	[Fact]
	public void BehindStoryIsBoughtAndPlayed()
	{
		RememberScene room = Room("play\t1", "thirdPlay\ttrue", "gold\t1000");
		Assert.Equal("최여름 (3학년 2반)\n유리의 룸메이트. 사건 전날 유리와 다퉜다.", room.Label_Personal.GetComponent<UILabel>().text);
		Harness.Do("tap RememberScene.onClickPersonalList Item_2", "tap RememberScene.onClickBehind");
		Assert.StartsWith("안세훈 (3학년 2반)", room.Label_Personal.GetComponent<UILabel>().text);
		Assert.True(room.Popup_Behind.activeSelf);
		Assert.Equal("안세훈", room.Popup_Behind.transform.FindChild("bg").FindChild("bg").FindChild("Label_Behind_Title").GetComponent<UILabel>().text);
		Harness.Do("tap RememberScene.onClickBuyBehind Button_Buy");
		Assert.False(room.Popup_Behind.activeSelf);
		Assert.Equal(250, Harness.User.getGold());
		Assert.Equal("250", room.transform.FindChild("GoldDisplay").GetComponent<GoldDisplay>().Label_Gold.text);
		Assert.True(Harness.User.getSaveBehind(1));

		Harness.Do("tap RememberScene.onClickBehind", "wait 3");
		Assert.Equal("세훈의 이야기 - 열한 시의 복도.", StoryPlay.Talk());
		StoryPlay.Tap("StoryManager.onClickNext", 2);
		Harness.Do("wait 2");
		Assert.Null(GameObject.Find(Strings.SCENE_STORY));
		Assert.Same(room, StoryPlay.Get<RememberScene>(Strings.SCENE_REMEMBER));
		Assert.Equal(250, Harness.User.getGold());
		Assert.DoesNotContain("error:", Harness.Output());
	}

	// Behind stories stay locked before the third play (the tap shows the lock label); with less than 750
	// gold the purchase opens the gold-empty popup and charges nothing.
	[Theory]
	[InlineData(false, 1000)]
	[InlineData(true, 749)]
	public void BehindStoryIsRefused(bool thirdPlay, int gold)
	{
		RememberScene room = Room("play\t1", "thirdPlay\t" + (thirdPlay ? "true" : "false"), "gold\t" + gold);
		Harness.Do("tap RememberScene.onClickPersonalList Item_3", "tap RememberScene.onClickBehind");
		Assert.Equal(thirdPlay, room.Popup_Behind.activeSelf);
		if (thirdPlay)
		{
			Harness.Do("tap RememberScene.onClickBuyBehind Button_Buy");
			Assert.NotNull(GameObject.Find("Popup_Gold_Empty(Clone)"));
			Assert.False(room.Popup_Behind.activeSelf);
		}
		else
		{
			Assert.True(room.Button_Behind.transform.FindChild("Label").gameObject.activeSelf);
		}
		Harness.Do("tap RememberScene.onClickBehind", "wait 3");
		Assert.Null(GameObject.Find(Strings.SCENE_STORY));
		Assert.Equal(gold, Harness.User.getGold());
		Assert.False(Harness.User.getSaveBehind(2));
	}

	// The dream tab shows a lock over an illustration not yet unlocked, and only an unlocked one plays
	// (top bar hidden, back key held) until it closes by itself.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DreamIllustrationPlaysOnlyWhenUnlocked(bool unlocked)
	{
		RememberScene room = Room("illust_0\t" + (unlocked ? "true" : "false"));
		Harness.Do("tap RememberScene.onClickTop012 1");
		Assert.True(room.Dream.activeSelf);
		Assert.Equal(!unlocked, room.Illust_Lock_Img_1.activeSelf);
		Assert.True(room.Illust_Lock_Img_2.activeSelf);
		Harness.Do("tap RememberScene.onClickIllust Button_Dream_1", "wait 1");
		Assert.Equal(unlocked, room.Object_Illust.activeSelf);
		Assert.Equal(!unlocked, room.TopPrefab.activeSelf);
		GameObject panel = GameObject.Find("Prefab_Illust_Anim(Clone)");
		Assert.Equal(unlocked, panel != null);
		if (unlocked)
		{
			Assert.Equal("d1_1", panel.transform.FindChild("illust_1").GetComponent<UI2DSprite>().sprite2D.name);
			Harness.Do("key escape", "wait 9");
			Assert.NotNull(GameObject.Find(Strings.SCENE_REMEMBER));
			Assert.Null(GameObject.Find("Prefab_Illust_Anim(Clone)"));
			Assert.True(room.TopPrefab.activeSelf);

			// A tap on the illustration closes it at once; played again, it runs its full time.
			Harness.Do("tap RememberScene.onClickIllust Button_Dream_1", "wait 1", "tap RememberScene.onClickIllustImg", "wait 1");
			Assert.Null(GameObject.Find("Prefab_Illust_Anim(Clone)"));
			Assert.True(room.TopPrefab.activeSelf);
			Harness.Do("tap RememberScene.onClickIllust Button_Dream_1", "wait 7");
			Assert.NotNull(GameObject.Find("Prefab_Illust_Anim(Clone)"));
			Assert.True(room.Object_Illust.activeSelf);
			Harness.Do("wait 2");
			Assert.Null(GameObject.Find("Prefab_Illust_Anim(Clone)"));
			Assert.True(room.TopPrefab.activeSelf);
			Assert.DoesNotContain("error:", Harness.Output());
		}
	}

	// The endings tab marks the recorded endings; a locked one shows its hint (the back key waits for the
	// hint to close); all eight open the bonus slot; a recorded ending replays through the story scene.
	[Fact]
	public void EndingsListHintsBonusAndReplay()
	{
		RememberScene room = Room("ending_0\ttrue", "ending_1\ttrue", "ending_2\ttrue", "ending_4\ttrue", "ending_5\ttrue",
			"ending_6\ttrue", "ending_7\ttrue");
		Harness.Do("tap RememberScene.onClickTop012 2");
		Assert.True(room.Ending.activeSelf);
		Assert.Equal("p28_btn_ending", room.Button_Ending[0].GetComponent<UIButton>().normalSprite);
		Assert.Equal("p28_btn_ending_x", room.Button_Ending[3].GetComponent<UIButton>().normalSprite);
		Assert.Equal("p28_btn_bonus_x", room.Button_Ending[8].GetComponent<UIButton>().normalSprite);
		Assert.False(Harness.User.getSaveEnding(8));

		Harness.Do("tap RememberScene.onClickEnding ending_4");
		Assert.True(room.Popup_Ending_Q.activeSelf);
		Assert.Equal("최후의 메시지", room.Label_Enidng_Title.GetComponent<UILabel>().text);
		Assert.Equal("유리의 휴대폰이 어디 있는지 찾아보세요.", room.Label_Ending_Hint.GetComponent<UILabel>().text);
		Harness.Do("key escape", "wait 1");
		Assert.NotNull(GameObject.Find(Strings.SCENE_REMEMBER));
		Harness.Do("tap RememberScene.onClickEndingQ");
		Assert.False(room.Popup_Ending_Q.activeSelf);

		Harness.User.setSaveEnding(3);
		Harness.Do("wait 1", "tap RememberScene.onClickTop012 2");
		Assert.Equal("p28_btn_bonus_o", room.Button_Ending[8].GetComponent<UIButton>().normalSprite);
		Assert.True(Harness.User.getSaveEnding(8));

		Harness.Do("tap RememberScene.onClickEnding ending_1", "wait 3");
		Assert.Equal("사건 이후, 학교는 조용해졌다.", StoryPlay.Talk());
		StoryPlay.Tap("StoryManager.onClickNext", 4);
		Harness.Do("wait 2");
		Assert.Null(GameObject.Find(Strings.SCENE_STORY));
		Assert.NotNull(GameObject.Find(Strings.SCENE_REMEMBER));
		Assert.Equal(-1, Base._instance.getEndingIndex());
		Assert.Equal(0, Harness.User.getSavePlay());
	}
}
