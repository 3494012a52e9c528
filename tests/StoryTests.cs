using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Shared by the story, inference and remember tests: a prepared save, then Main's buttons.
static class StoryPlay
{
	// Boots to Main on a save holding these `tag<TAB>json` lines, with the story download done.
	public static void AtMain(params string[] lines)
	{
		string save = Directory.CreateTempSubdirectory("save").FullName;
		File.WriteAllLines(Path.Combine(save, "UserInfo.txt"), lines.Append("download\ttrue"));
		Harness.StartToMain(save);
		// Base keeps the pending story type and ending index in statics; a new process starts them empty.
		Base._instance.setStoryType(string.Empty);
		Base._instance.setEndingIndex(-1);
	}

	// Main's load button on a save at this play and day (prologue and tutorial done): the saved last scene opens.
	public static void Load(int play, int day, string lastScene, params string[] lines)
	{
		AtMain(lines.Concat(new[] { "play\t" + play, "day\t" + day, "prologue\ttrue", "tutorial\ttrue", "lastScene\t\"" + lastScene + "\"" }).ToArray());
		Harness.Do("tap MainManger.onClickStart load", "wait 3");
	}

	public static T Get<T>(string scene)
	{
		return GameObject.Find(scene).GetComponent<T>();
	}

	public static void Tap(string command, int times)
	{
		for (int i = 0; i < times; i++)
		{
			Harness.Do("tap " + command);
		}
	}

	public static string Talk()
	{
		return Get<StoryManager>(Strings.SCENE_STORY).Label_Talk.text;
	}
}

public class StoryTests
{
	// A day start plays, the map and day end follow, and the day end returns to the story scene kept
	// under them, where the next day's script plays.
	[Fact]
	public void DayEndReturnsToTheKeptStoryForTheNextDay()
	{
		StoryPlay.Load(0, 4, Strings.SCENE_STORY, "review\ttrue", "dayClueCnt\t10");
		Assert.Equal("다섯째 날.", StoryPlay.Talk());
		StoryPlay.Tap("StoryManager.onClickNext", 4);
		Harness.Do("wait 4", "tap IngameScene.onClickInStore Button_DayEnd", "wait 4", "tap DayEndManager.onClickNext", "wait 1",
			"tap DayEndManager.onClickChoice Btn_Msg_1", "wait 1", "tap DayEndManager.onClickNext", "wait 1", "tap DayEndManager.onClickNext", "wait 4");
		string output = Harness.Output();
		Assert.Contains("scene: InGame", output);
		Assert.Contains("scene: DayEnd", output);
		Assert.Equal(5, Harness.User.getSaveDay());
		Assert.Null(GameObject.Find(Strings.SCENE_DAYEND));
		// Boot, Main and the story: the day end and the map above the story are gone.
		Assert.Equal(3, SceneManager.Instance.countScene());
		Assert.Equal("여섯째 날.", StoryPlay.Talk());
		Harness.Do("tap StoryManager.onClickNext");
		Assert.Equal("꿈의 조각이 조금씩 맞춰지고 있어.", StoryPlay.Talk());
		Assert.DoesNotContain("error:", output + Harness.Output());
	}

	// The game-over script returns to Main, which shows the game-over popup; continuing costs
	// Integers.GAMEOVER_PRICE and reopens the inference, too little gold opens the gold-empty popup.
	[Theory]
	[InlineData(1000)]
	[InlineData(2000)]
	public void GameOverReturnsToMainWithItsPopup(int gold)
	{
		StoryPlay.AtMain("play\t0", "day\t10", "prologue\ttrue", "tutorial\ttrue", "lastScene\t\"Story\"", "gold\t" + gold);
		Base._instance.setStoryType(Strings.TYPE_GAMEOVER);
		Harness.Do("tap MainManger.onClickStart load", "wait 3");
		Assert.Equal("머리가… 어지러워…", StoryPlay.Talk());
		StoryPlay.Tap("StoryManager.onClickNext", 2);
		Harness.Do("wait 3");
		Assert.Null(GameObject.Find(Strings.SCENE_STORY));
		GameOver popup = Base._instance.Popup_GameOver;
		Assert.True(popup.gameObject.activeInHierarchy);
		Assert.Equal("게임 오버\n" + Integers.GAMEOVER_PRICE + " 골드로 추리를 이어하시겠습니까?", popup.mLabelText.text);
		Assert.Equal(Strings.SCENE_INFERENCE, Harness.User.getSaveLastScene());

		Harness.Do("tap GameOver.onClickGameOver Button_Yes", "wait 3");
		bool enough = gold >= Integers.GAMEOVER_PRICE;
		Assert.Equal(enough ? gold - Integers.GAMEOVER_PRICE : gold, Harness.User.getGold());
		Assert.Equal(enough, GameObject.Find(Strings.SCENE_INFERENCE) != null);
		Assert.Equal(!enough, GameObject.Find("Popup_Gold_Empty(Clone)") != null);
	}

	// Saved values are written to the save, so they survive a world reload; unset ones read as defaults, and
	// ending -1 (none pending) is not recorded.
	[Fact]
	public void SavedValuesSurviveAWorldReload()
	{
		Harness.Start();
		UserInfoManager user = Harness.User;
		user.setAddGold(900);
		user.setMinusGold(150);
		user.setSaveEnding(3);
		user.setSaveEnding(-1);
		user.setSaveLastScene(Strings.SCENE_INFERENCE);
		user.setSaveItem_Person(4, 11, true);
		Harness.Start("Boot", Harness.Save);
		user = Harness.User;
		Assert.Equal(750, user.getGold());
		Assert.True(user.getSaveEnding(3));
		Assert.False(user.getSaveEnding(2));
		Assert.DoesNotContain("ending_-1", File.ReadAllText(Path.Combine(Harness.Save, "UserInfo.txt")));
		Assert.Equal(Strings.SCENE_INFERENCE, user.getSaveLastScene());
		Assert.True(user.getSaveItem_Person(4, 11));
		Assert.False(user.getSaveItem_Person(4, 10));
		Assert.Equal(string.Empty, user.getSaveCouponUserID());
	}

	// initPlayData ends a play: play 0 moves on to play 1, the end of play 1 marks the third play. The play's
	// progress is cleared, the collection and settings are kept, hidden-item notes are given back.
	[Fact]
	public void InitPlayDataMovesThePlayOnAndKeepsTheCollection()
	{
		Harness.Start();
		UserInfoManager user = Harness.User;
		user.setAddGold(900);
		user.setSaveEnding(0);
		user.setSaveIllust(0, true);
		user.setSaveBehind(4, true);
		user.setSaveHiddenItem(2, true);
		user.setSaveSoundOnOff(true);
		user.setSaveItem_Item(5, true);
		user.setSaveItem_Person(8, 11, true);
		user.setSaveDay(7);
		user.setSavePologue(true);
		user.setSaveTutorial(true);
		user.setSaveLastScene(Strings.SCENE_INFERENCE);
		user.setSaveInferecneIndex(12);
		user.setSaveSkip(Strings.MAP_NAME_SKIP[0], true);

		user.initPlayData();
		Assert.Equal(1, user.getSavePlay());
		Assert.False(user.getSaveThirdPlay());
		Assert.False(user.getSaveItem_Item(5));
		Assert.False(user.getSaveItem_Person(8, 11));
		Assert.True(user.getSaveItem_Item(22));
		Assert.Equal(0, user.getSaveDay());
		Assert.False(user.getSavePologue());
		Assert.False(user.getSaveTutorial());
		Assert.Equal(string.Empty, user.getSaveLastScene());
		Assert.Equal(0, user.getSaveInferecneIndex());
		Assert.False(user.getSaveSkip(Strings.MAP_NAME_SKIP[0]));
		Assert.Equal(900, user.getGold());
		Assert.True(user.getSaveEnding(0) && user.getSaveIllust(0) && user.getSaveBehind(4) && user.getSaveHiddenItem(2) && user.getSaveSoundOnOff());

		user.initPlayData();
		Assert.Equal(1, user.getSavePlay());
		Assert.True(user.getSaveThirdPlay());
	}

	// Day 4's script asks for a review three rows from its end; the store link and the return pay
	// Integers.REVIEW_GOLD once, and day 7's script then asks no more.
	[Fact]
	public void ReviewPopupPaysOnceAndIsNotShownAgain()
	{
		StoryPlay.Load(0, 4, Strings.SCENE_STORY, "gold\t100");
		Assert.Null(GameObject.Find("Popup_Review(Clone)"));
		StoryPlay.Tap("StoryManager.onClickNext", 2);
		Assert.NotNull(GameObject.Find("Popup_Review(Clone)"));
		Harness.Do("tap Popup_Review.onClickReview Button_Yes", "pause", "resume", "wait 1");
		Assert.Contains("url: market://details?id=" + MessageSender1.PackageName, Harness.Output());
		Assert.Equal(100 + Integers.REVIEW_GOLD, Harness.User.getGold());
		Assert.True(Harness.User.getSaveReview());
		Assert.Null(GameObject.Find("Popup_Review(Clone)"));

		Harness.StartToMain(Harness.Save);
		Harness.User.setSaveDay(7);
		Harness.Do("tap MainManger.onClickStart load", "wait 3");
		StoryPlay.Tap("StoryManager.onClickNext", 2);
		Assert.Equal("그날 밤에 없어진 거야?", StoryPlay.Talk());
		Harness.Do("pause", "resume");
		Assert.Null(GameObject.Find("Popup_Review(Clone)"));
		Assert.Equal(100 + Integers.REVIEW_GOLD, Harness.User.getGold());
	}
}
