using UnityEngine;
using Xunit;

// The store and the day end, joined as the player joins them: a prepared save, Main, load, the map's dormitory.
public class StoreDayEndTests
{
	// Main with a save at the given play, day, day clue count and gold (prologue and tutorial done, bundles downloaded).
	static UserInfoManager AtMain(int play, int day, int clues, int gold)
	{
		Harness.StartToMain();
		UserInfoManager user = Harness.User;
		user.setSavePologue(true);
		user.setSaveTutorial(true);
		user.setSaveDownload(true);
		user.setSavePlay(play);
		user.setSaveDay(day);
		user.setSaveDayClueCnt(clues);
		user.setAddGold(gold);
		return user;
	}

	// Main -> load -> map -> dormitory.
	static UserInfoManager AtDormitory(int play, int day, int clues, int gold)
	{
		UserInfoManager user = AtMain(play, day, clues, gold);
		Harness.Do("tap MainManger.onClickStart load", "wait 5", "tap IngameScene.onClickStore", "wait 3");
		Harness.Output();
		return user;
	}

	static string Talk()
	{
		return Harness.Find<DayEndManager>().Label_Talk.text;
	}

	// "O" for an item on sale, "S" for a sold-out slot, as the six buy buttons show them.
	static string Slots(StoreManager store)
	{
		string slots = "";
		for (int i = 0; i < 6; i++)
		{
			string sprite = store.Item[i].transform.FindChild("bg").FindChild("Button_Item_Buy_" + (i + 1)).GetComponent<UIButton>().normalSprite;
			slots += sprite.Equals("p08_item_img2") ? "S" : "O";
		}
		return slots;
	}

	// The store from the dormitory lists the six items, sells the first one for gold, the top bar's gold
	// follows, and closing it shows the map again.
	[Fact]
	public void StoreFromDormitoryBuysItemAndGoldFollows()
	{
		UserInfoManager user = AtDormitory(0, 1, 0, 1000);
		Harness.Do("tap IngameScene.onClickInStore Button_Store", "wait 3", "tap StoreManager.onClickSelect Button_Store", "wait 2");
		StoreManager store = Harness.Find<StoreManager>();
		Assert.Contains("scene: Store", Harness.Output());
		Assert.Equal("[7CFC00]절단기[-]", store.Item[5].transform.FindChild("bg").FindChild("Item_Name").FindChild("Label_Item_Name").GetComponent<UILabel>().text);
		Assert.Equal("OSSSSS", Slots(store));

		Harness.Do("tap StoreManager.onClickItemSelct Button_Item_Buy_1", "wait 1");
		Assert.Equal("300", store.Label_Item_Price.text);
		Harness.Do("tap StoreManager.onclickItemBuy Button_Buy", "wait 4");
		Assert.Equal(700, user.getGold());
		Assert.True(user.getSaveStoreItem(0));
		Assert.Equal("700", Harness.Find<GoldDisplay>().Label_Gold.text);
		Assert.Equal("SSSSSS", Slots(store));
		Assert.Contains("구매하셨습니다", store.Label_Buy_Check.text);

		Harness.Output();
		Harness.Do("tap StoreManager.onClickItemSelct Button_Item_Close", "wait 1", "tap StoreManager.onClickSelect Button_Out", "wait 2");
		Assert.DoesNotContain("error:", Harness.Output());
		Assert.Null(Harness.Find<StoreManager>());
		Assert.True(GameObject.Find(Strings.SCENE_INGAME).activeInHierarchy);
		Assert.Equal(Strings.SCENE_INGAME, SceneManager.Instance.lastSceneName());
	}

	// All of day 0's clues open the dormitory's day end; the choices play their own rows and come back
	// until all three are heard; the dream, typing, crime and item rows play; the next day's story is pushed.
	[Fact]
	public void DayEndPlaysChoicesAndStartsNextDayStory()
	{
		UserInfoManager user = AtDormitory(0, 0, 21, 0);
		Harness.Do("tap IngameScene.onClickInStore Button_DayEnd", "wait 3");
		Assert.Contains("scene: DayEnd", Harness.Output());
		Assert.Equal("기숙사로 돌아왔다. 캔커피가 아직 따뜻하다.", Talk());

		DayEndManager dayEnd = Harness.Find<DayEndManager>();
		Harness.Do("tap DayEndManager.onClickNext", "tap DayEndManager.onClickNext");
		Assert.True(dayEnd.Popup_Msg_Select.activeSelf);
		Assert.Equal("지완의 이야기", dayEnd.Lable_Msg_Select[1].text);
		// The chosen tag's row plays, the other tags' rows are skipped; 2000 comes back to the choice.
		Harness.Do("tap DayEndManager.onClickChoice Btn_Msg_2");
		Assert.Equal("지완은 열쇠를 잃어버렸다고 했어. 하필 그날 저녁에.", Talk());
		Harness.Do("tap DayEndManager.onClickNext");
		Assert.True(dayEnd.Popup_Msg_Select.activeSelf);
		Harness.Do("tap DayEndManager.onClickChoice Btn_Msg_1");
		Assert.Equal("세훈은 열한 시에 복도에 있었어. 유리가 불렀다고 했지.", Talk());
		Harness.Do("tap DayEndManager.onClickNext", "tap DayEndManager.onClickChoice Btn_Msg_3");
		Assert.StartsWith("쪽지, 손수건", Talk());
		// All three heard: on to the first type 11 row.
		Harness.Do("tap DayEndManager.onClickNext");
		Assert.False(dayEnd.Popup_Msg_Select.activeSelf);
		Assert.Equal("모든 이야기가 한 사람을 가리키지는 않아.", Talk());

		// 13 (dream illustration), 14 (typing) and the crime animation advance by themselves; taps meanwhile
		// skip nothing.
		Harness.Do("tap DayEndManager.onClickNext");
		for (int i = 0; i < 300 && !dayEnd.CrimeAnimation.activeSelf; i++)
		{
			Harness.Do("wait 0.1", "tap DayEndManager.onClickNext");
		}
		// The crime overlay hides a second after its animation's end event.
		Harness.Do("wait 1.8");
		Assert.True(dayEnd.CrimeAnimation.activeSelf);
		Harness.Do("wait 0.3");
		Assert.False(dayEnd.CrimeAnimation.activeSelf);
		Harness.Do("wait 1");
		Assert.StartsWith("유리야, 그날 밤", dayEnd.Label_Typing.GetComponent<UILabel>().text);
		Assert.Equal("범행 장소는 사물함실 안쪽이었다.", Talk());
		Harness.Do("tap DayEndManager.onClickNext", "tap DayEndManager.onClickNext", "tap DayEndManager.onClickNext");
		Assert.True(dayEnd.Popup_Info.activeSelf);
		Assert.True(user.getSaveItem_Person(0, 0));
		Assert.Equal(22, user.getSaveDayClueCnt());

		Harness.Output();
		Harness.Do("tap DayEndManager.onClickInfoConfirm", "tap DayEndManager.onClickNext", "wait 3");
		string output = Harness.Output();
		Assert.Contains("씬카운트 : 4", output);
		Assert.Contains("scene: Story", output);
		Assert.DoesNotContain("error:", output);
		Assert.Equal(1, user.getSaveDay());
		Assert.Equal(0, user.getSaveDayClueCnt());
		Assert.False(user.getSaveStoreItem(0));
		Assert.Equal(Strings.SCENE_STORY, user.getSaveLastScene());
		Assert.NotNull(Harness.Find<StoryManager>());

		// The next day's story hands back to the map, which takes taps again and gates on the new day.
		Harness.Do("tap StoryManager.onClickNext", "wait 1", "tap StoryManager.onClickNext", "wait 3");
		Assert.Contains("scene: InGame", Harness.Output());
		Harness.Do("tap IngameScene.onClickInStore Button_DayEnd", "wait 1");
		Assert.Equal("아직 찾아야 할 단서가 남았을 거야, 지금은 갈 수 없어", Harness.Find<IngameScene>().Defalut_Text.text);
		// A room reads the new day's script (there is no day-1 room data).
		Harness.Do("tap IngameScene.onClickDefalutNext", "tap IngameScene.onClickMapBack", "wait 2", "tap IngameScene.onClickMoveInMap Btn_Cabinat", "wait 2");
		Assert.Contains("not found xml/InMap/Cabinat/Play_0/Day_1/Clue_Cabinat_1", Harness.Output());
	}

	// Sold-out rules: play 0 sells only item 1, and not on days 0, 4, 8, 9 nor once owned; play 1 never sells
	// item 1 and sells the others until owned. A sold-out button does not open the buy popup.
	[Theory]
	[InlineData(0, 1, -1, "OSSSSS")]
	[InlineData(0, 4, -1, "SSSSSS")]
	[InlineData(0, 1, 0, "SSSSSS")]
	[InlineData(1, 1, -1, "SOOOOO")]
	[InlineData(1, 1, 2, "SOSOOO")]
	public void StoreSoldOutByPlayDayAndOwned(int play, int day, int owned, string expected)
	{
		UserInfoManager user = AtMain(play, day, 0, 5000);
		if (owned >= 0)
		{
			user.setSaveStoreItem(owned, true);
		}
		SceneManager.Instance.pushSceneForAdd(Strings.SCENE_STORE);
		Player.Wait(2);
		Harness.Do("tap StoreManager.onClickSelect Button_Store");
		Assert.Equal(expected, Slots(Harness.Find<StoreManager>()));

		string opened = "";
		for (int i = 1; i <= 6; i++)
		{
			Harness.Output();
			Harness.Do("tap StoreManager.onClickItemSelct Button_Item_Buy_" + i);
			opened += Harness.Output().Contains("아이템엄따") ? "O" : "S";
		}
		Assert.Equal(expected, opened);
	}

	// Too little gold opens the gold-empty popup (its button leads to the offer wall) and buys nothing; exactly the
	// price is enough.
	[Theory]
	[InlineData(599, false)]
	[InlineData(600, true)]
	public void StoreBuyNeedsThePriceInGold(int gold, bool bought)
	{
		UserInfoManager user = AtMain(1, 1, 0, gold);
		SceneManager.Instance.pushSceneForAdd(Strings.SCENE_STORE);
		Player.Wait(2);
		Harness.Do("tap StoreManager.onClickSelect Button_Store", "tap StoreManager.onClickItemSelct Button_Item_Buy_3", "wait 1",
			"tap StoreManager.onclickItemBuy Button_Buy", "wait 4");
		Assert.Equal(bought, user.getSaveStoreItem(2));
		Assert.Equal(bought ? 0 : gold, user.getGold());
		Popup_GoldEmpty empty = Harness.Find<Popup_GoldEmpty>();
		Assert.Equal(!bought, empty != null);
		if (empty != null)
		{
			// The popup's button closes it and opens the free-charge offer wall.
			Assert.Equal("골드가 부족합니다 무료충전소로 이동 합니다", empty.mLabelText.text);
			Harness.Output();
			Harness.Do("tap Popup_GoldEmpty.onClickOfferwall");
			Assert.Contains("ad: offerwall FreeCharge1", Harness.Output());
			Assert.Null(Harness.Find<Popup_GoldEmpty>());
		}
	}

	// The dormitory's gate: the day's clue count against Integers.DAY_GET_CLIE_CNT[play, day].
	[Theory]
	[InlineData(0, 4, 3, false)]
	[InlineData(0, 4, 4, true)]
	[InlineData(1, 0, 21, false)]
	[InlineData(1, 0, 22, true)]
	public void DormitoryGateNeedsTheDaysClues(int play, int day, int clues, bool opens)
	{
		AtDormitory(play, day, clues, 0);
		Harness.Do("tap IngameScene.onClickInStore Button_DayEnd", "wait 3");
		Assert.Equal(opens, Harness.Output().Contains("scene: DayEnd"));
		Assert.Equal(opens, Harness.Find<DayEndManager>() != null);
		if (!opens)
		{
			Assert.Equal("아직 찾아야 할 단서가 남았을 거야, 지금은 갈 수 없어", Harness.Find<IngameScene>().Defalut_Text.text);
		}
	}

	// The coffee offer (play 0, a day without the bought coffee): No asks again, Yes opens the store over the map;
	// the next try goes to the day end, whose not-bought rows (type 12) play.
	[Fact]
	public void CoffeeOfferThenDayEndWithoutCoffee()
	{
		AtDormitory(0, 6, 2, 0);
		Harness.Do("tap IngameScene.onClickInStore Button_DayEnd", "wait 2");
		Popup_Coffee coffee = Harness.Find<Popup_Coffee>();
		Assert.StartsWith("기숙사로 이동하기 전", coffee.mLabelText.text);
		Harness.Do("tap Popup_Coffee.onClickMainYesNo Button_No");
		Assert.StartsWith("커피를 산다면", coffee.mLabelText.text);
		Harness.Do("tap Popup_Coffee.onClickMainYesNo Button_Yes", "wait 2");
		Assert.DoesNotContain("error:", Harness.Output());
		Assert.Null(Harness.Find<Popup_Coffee>());
		Assert.NotNull(Harness.Find<StoreManager>());
		Assert.True(GameObject.Find(Strings.SCENE_INGAME).activeInHierarchy);

		Harness.Do("tap StoreManager.onClickSelect Button_Out", "wait 2", "tap IngameScene.onClickInStore Button_DayEnd", "wait 3");
		Assert.Null(Harness.Find<Popup_Coffee>());
		Assert.Equal("피곤하다. 오늘은 일찍 자자.", Talk());
	}

	// The 1500-gold in-app choice (3333): enough gold asks to confirm and pays; too little opens the gold-empty
	// popup; the store flag of day 4 plays the paid rows for nothing. The paid rows end in 4444, back to 3333.
	[Theory]
	[InlineData(1500, false)]
	[InlineData(1499, false)]
	[InlineData(0, true)]
	public void InappChoiceNeedsGoldOrStoreFlag(int gold, bool flag)
	{
		UserInfoManager user = AtMain(0, 4, 4, gold);
		user.setSaveStoreItem(6, flag);
		Base._instance.settingDownload();
		SceneManager.Instance.pushScene(Strings.SCENE_DAYEND);
		Player.Wait(3);
		DayEndManager dayEnd = Harness.Find<DayEndManager>();
		Harness.Do("tap DayEndManager.onClickNext");
		Assert.True(dayEnd.Popup_Inapp_Select.activeSelf);
		Assert.Equal(gold.ToString(), dayEnd.Popup_Inapp_Select.transform.FindChild("Sprite_Gold").FindChild("Label").GetComponent<UILabel>().text);

		Harness.Do("tap DayEndManager.onClickInapp Btn_Inapp_2", "wait 1");
		Assert.Equal(gold == 1499, Harness.Find<Popup_GoldEmpty>() != null);
		Assert.Equal(gold == 1500, dayEnd.Popup_Inapp_Select_2.activeSelf);
		if (gold == 1499)
		{
			Assert.Equal(0, dayEnd.mTag);
			Assert.Equal(1499, user.getGold());
			return;
		}
		if (gold == 1500)
		{
			Harness.Do("tap DayEndManager.onClickYesNo Button_Yes");
			Assert.True(user.getSaveStoreItem(6));
		}
		Assert.Equal(0, user.getGold());
		Assert.Equal(2, dayEnd.mTag);
		Assert.False(dayEnd.Popup_Inapp_Select.activeSelf);
		Harness.Do("wait 14");
		Assert.Equal("꿈속의 유리가 사물함을 가리켰어.", Talk());
		Harness.Output();
		Harness.Do("tap DayEndManager.onClickNext");
		Assert.Contains("결재 안했을때 : 1", Harness.Output());
		Assert.Equal(0, dayEnd.mTag);
		Assert.True(dayEnd.Popup_Inapp_Select.activeSelf);
	}

	// Popup_DayEnd_Inapp (a prefab no script opens): Yes pays 1500 gold and closes; too little gold opens the
	// gold-empty popup and keeps it open.
	[Theory]
	[InlineData(1500)]
	[InlineData(1499)]
	public void DayEndInappPopupPays1500(int gold)
	{
		UserInfoManager user = AtMain(0, 4, 0, gold);
		Popup_DayEnd_Inapp popup = (Popup_DayEnd_Inapp)Object.Instantiate(Resources.Load<Popup_DayEnd_Inapp>("Prefab/Popup_DayEnd_Inapp"));
		popup.transform.parent = Base._instance.transform;
		popup.gameObject.SetActive(true);
		popup.popupAnimation("꿈의 조각을 보시겠습니까?");
		Harness.Do("wait 1", "tap Popup_DayEnd_Inapp.onClickYesNo Button_Yes", "wait 1");
		bool enough = gold >= 1500;
		Assert.Equal(enough ? 0 : gold, user.getGold());
		Assert.Equal(!enough, popup.gameObject.activeSelf);
		Assert.Equal(!enough, Harness.Find<Popup_GoldEmpty>() != null);
	}
}
