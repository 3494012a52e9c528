using System.Linq;
using UnityEngine;
using Xunit;

public class InferenceTests
{
	static InferenceManager Inference()
	{
		return StoryPlay.Get<InferenceManager>(Strings.SCENE_INFERENCE);
	}

	static int Pips(InferenceManager inference)
	{
		return inference.Sprite_Energy.Take(5).Count(pip => pip.activeSelf);
	}

	static string Crack(InferenceManager inference)
	{
		return inference.mSpriteCrash.GetComponent<UI2DSprite>().sprite2D.name;
	}

	// Talk, a right choice, found evidence presented through the notebook, the dream rows, then the
	// ending: recorded (ending 0 on the first play), played by the story scene, and the play moves on.
	[Fact]
	public void InferenceEndsInTheStoryEnding()
	{
		StoryPlay.Load(0, 10, Strings.SCENE_INFERENCE, "item_1\ttrue");
		InferenceManager inference = Inference();
		Assert.Equal("모두 모였네. 그날 밤 유리에게 무슨 일이 있었는지 말할게.", inference.Label_Talk.text);
		StoryPlay.Tap("InferenceManager.onClickNext", 2);
		Assert.True(inference.Popup_Select.activeSelf);
		Assert.Equal("누군가 유리를\n불러냈다", inference.Lable_Msg_Select[1].text);
		Harness.Do("tap InferenceManager.onClickMsgSelect Btn_Msg_2");
		Assert.Equal("유리는 그날 밤 누군가의 호출을 받고 나갔어.", inference.Label_Talk.text);
		StoryPlay.Tap("InferenceManager.onClickNext", 2);
		Assert.True(inference.Popup_Suggest.activeSelf);
		Harness.Do("tap InferenceManager.onClickSuggest", "tap Inference_Note.onClickPresent Item_1");
		Assert.Equal("유리의 사물함에 끼어 있던 쪽지. 열한 시, 사물함실.", inference.Label_Talk.text);
		StoryPlay.Tap("InferenceManager.onClickNext", 2);
		Harness.Do("wait 7");
		Assert.Equal("꿈에서 본 그 장면… 이제야 이해가 돼.", inference.Label_Talk.text);
		StoryPlay.Tap("InferenceManager.onClickNext", 2);
		Harness.Do("wait 6");
		Assert.Equal("사건 이후, 학교는 조용해졌다.", StoryPlay.Talk());
		Assert.True(Harness.User.getSaveEnding(0));
		Assert.True(Harness.User.getSaveIllust(0));

		StoryPlay.Tap("StoryManager.onClickNext", 4);
		StoryManager story = StoryPlay.Get<StoryManager>(Strings.SCENE_STORY);
		Assert.True(story.Popup_End.activeSelf);
		Harness.Do("tap StoryManager.onClickEnd", "wait 4");
		Assert.Null(GameObject.Find(Strings.SCENE_STORY));
		Assert.Equal(1, Harness.User.getSavePlay());
		Assert.False(Harness.User.getSaveItem_Item(1));
		Assert.True(StoryPlay.Get<MainManger>(Strings.SCENE_MAIN).Button_Start_2.activeSelf);
		Assert.DoesNotContain("error:", Harness.Output());
	}

	// Each wrong choice costs one of five energy pips and plays the fail row (crack sprite by the count, taps
	// ignored while it shakes); the fifth wrong answer ends the inference in the game-over story.
	[Fact]
	public void FiveWrongAnswersEndTheInference()
	{
		StoryPlay.Load(0, 10, Strings.SCENE_INFERENCE);
		InferenceManager inference = Inference();
		StoryPlay.Tap("InferenceManager.onClickNext", 2);
		for (int wrong = 1; wrong <= 5; wrong++)
		{
			Assert.Equal(6 - wrong, Pips(inference));
			Harness.Do("tap InferenceManager.onClickMsgSelect Btn_Msg_1");
			Assert.Equal("broken" + (wrong - 1), Crack(inference));
			Assert.NotEqual(Vector3.zero, inference.mCameraShake.transform.localPosition);
			Harness.Do("tap InferenceManager.onClickNext");
			Assert.Equal("사고라고? 그럼 그 쪽지는 뭔데?", inference.Label_Talk.text);
			Harness.Do("wait 2", "tap InferenceManager.onClickNext");
			Assert.Equal(wrong < 5, inference.Popup_Select.activeSelf);
		}
		Assert.DoesNotContain(Strings.TYPE_GAMEOVER, Harness.Output());
		Harness.Do("wait 3");
		Assert.Contains("scene: Story", Harness.Output());
		Assert.Equal("머리가… 어지러워…", StoryPlay.Talk());
	}

	// Presenting evidence: an item not found yet is refused, a found but wrong one plays the wrong branch
	// and costs energy, then the same evidence row comes back and the asked-for item plays the right branch.
	[Fact]
	public void EvidenceMustBeFoundAndMatch()
	{
		StoryPlay.Load(0, 10, Strings.SCENE_INFERENCE, "item_0\ttrue", "item_1\ttrue");
		InferenceManager inference = Inference();
		StoryPlay.Tap("InferenceManager.onClickNext", 2);
		Harness.Do("tap InferenceManager.onClickMsgSelect Btn_Msg_2");
		StoryPlay.Tap("InferenceManager.onClickNext", 2);
		Harness.Do("tap InferenceManager.onClickSuggest");
		Assert.True(Inference_Note.Instance.mSpriteBg.activeSelf);
		Harness.Do("tap Inference_Note.onClickPresent Item_5");
		Assert.True(Inference_Note.Instance.mSpriteBg.activeSelf);
		Assert.True(inference.Popup_Suggest.activeSelf);
		Assert.Equal(5, Pips(inference));

		Harness.Do("tap Inference_Note.onClickPresent Item_0");
		Assert.Equal(2, Inference_Note.Instance.mNoteTag);
		Assert.Equal("그건 이 사건과 관계없어.", inference.Label_Talk.text);
		Assert.Equal("broken0", Crack(inference));
		Harness.Do("wait 2", "tap InferenceManager.onClickNext");
		Assert.True(inference.Popup_Suggest.activeSelf);
		Assert.Equal(4, Pips(inference));

		Harness.Do("tap InferenceManager.onClickSuggest", "tap Inference_Note.onClickPresent Item_1");
		Assert.Equal(1, Inference_Note.Instance.mNoteTag);
		Assert.Equal("유리의 사물함에 끼어 있던 쪽지. 열한 시, 사물함실.", inference.Label_Talk.text);
	}

	// On play 1 the evidence row with an ending index offers the ending button beside the notebook, a person
	// clue is the evidence, and the last choice picks ending 6 or 7: recorded, illustration 1 unlocked, and
	// the end of play 1 marks the third play.
	[Theory]
	[InlineData("6", "창밖이 밝아 온다.")]
	[InlineData("7", "일기장의 마지막 장이 공개되었다.")]
	public void LastChoiceOnPlay1PicksEnding6Or7(string button, string firstLine)
	{
		StoryPlay.Load(1, 10, Strings.SCENE_INFERENCE, "person_1_4\ttrue");
		InferenceManager inference = Inference();
		Harness.Do("tap InferenceManager.onClickNext", "tap InferenceManager.onClickMsgSelect Btn_Msg_1", "tap InferenceManager.onClickNext");
		Assert.True(inference.Popup_Suggest_2.activeSelf);
		Harness.Do("tap InferenceManager.onClickSuggestPlay2 Btn_Suggest_2", "tap Inference_Note.onClickPresent Person_1_4");
		Assert.Equal("그래, 쪽지는 유리 부탁으로 내가 썼어.", inference.Label_Talk.text);
		StoryPlay.Tap("InferenceManager.onClickNext", 2);
		Assert.True(inference.Popup_EndingSelect.activeSelf);
		Assert.Equal("세훈을 믿는다", inference.Label_End_Msg[0].text);
		Harness.Do("tap InferenceManager.onClickLastEndingSelect " + button, "wait 3");
		Assert.Equal(firstLine, StoryPlay.Talk());
		int ending = int.Parse(button);
		Assert.True(Harness.User.getSaveEnding(ending));
		Assert.False(Harness.User.getSaveEnding(13 - ending));
		Assert.True(Harness.User.getSaveIllust(1));

		StoryPlay.Tap("StoryManager.onClickNext", 4);
		Harness.Do("tap StoryManager.onClickEnd", "wait 4");
		Assert.NotNull(GameObject.Find(Strings.SCENE_MAIN));
		Assert.Equal(1, Harness.User.getSavePlay());
		Assert.True(Harness.User.getSaveThirdPlay());
	}
}
