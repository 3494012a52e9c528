// Popups, coupon, video ad, gold purchase, offerwall reward, web helpers, and the rules they rest on.
using System;
using System.Collections.Generic;
using IgaworksUnityAOS;
using Prime31;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	// The main scene with the story downloaded (the menu buttons need it) and `gold` gold.
	static void ToMain(int gold)
	{
		Harness.StartToMain();
		Harness.User.setSaveDownload(true);
		Harness.User.setAddGold(gold);
		Harness.Output();
	}

	static int Count(string text, string part)
	{
		return text.Split(part).Length - 1;
	}

	// The popups a player reaches open, do their buttons' work and close.
	[Fact]
	public void PopupsOpenDoTheirWorkAndClose()
	{
		ToMain(1000);
		Harness.Do("tap MainManger.onClickStart setting", "tap GameMenu.onClickMenu Button_SE");
		Assert.Equal("OFF", Harness.Find<GameMenu>().Label_SE.text);
		Assert.True(Harness.User.getSaveSEOnOff());
		Harness.Do("tap GameMenu.onClickMenu Button_Close");
		Assert.Null(Harness.Find<GameMenu>());

		Harness.Do("tap MainManger.onClickStart event", "tap Popup_Event.onClickEvent 0_twitter", "tap Popup_Event.onClickEvent 1_facebook",
			"tap Popup_Event.onClickEvent 1_facebook", "tap Popup_Event.onClickEvent 2_kakao", "pause", "resume",
			"tap Popup_Event.onClickOfferwall button_offerwall_4", "tap Popup_Event.onClickEvnetGold");
		string text = Harness.Output();
		Assert.Contains("ad: sendTwitter", text);
		Assert.Contains("ad: facebook", text);
		Assert.Contains("toast: 이미 참여 하셨습니다.", text);
		Assert.Contains("url: https://ch.kakao.com/", text);
		Assert.Contains("ad: offerwall Tapjoy", text);
		Assert.Equal(1450, Harness.User.getGold());
		Assert.NotNull(Harness.Find<GoldBuy>());
		Harness.Do("tap GoldBuy.onClickGoldBuy Button_Close", "tap Popup_Event.onOK", "wait 1");
		Assert.Null(Harness.Find<GoldBuy>());
		Assert.Null(Harness.Find<Popup_Event>());

		// An empty code closes the coupon popup without asking the coupon service.
		Harness.Do("tap MainManger.onClickStart coupon", "tap Popup_Coupon.onClickCoupon Button_Coupon", "wait 1");
		Assert.Null(Harness.Find<Popup_Coupon>());
		Assert.DoesNotContain("쿠폰 코드", Harness.Output());

		// No script opens the old coupon box; a scene holding it passes the code on and hides its layer.
		coupon_popup_script box = UnityEngine.Object.Instantiate(Resources.Load<coupon_popup_script>("Prefab/coupon_box"));
		box.gameObject.SetActive(true);
		Harness.Do("type Label_coupon TEST", "tap coupon_popup_script.onClick_button btn_yes");
		Assert.Contains("toast: 쿠폰 코드가 올바르지 않습니다.", Harness.Output());
		Assert.False(box.gameObject.activeSelf);

		Harness.Do("tap Base.onPopupMoveOfferwall", "tap Popup_Move_Offewall.onClickOfferwall");
		string offerwall = Harness.Output();
		Assert.Contains("ad: offerwall FreeCharge1", offerwall);
		// The offerwall page closes; the handler asks for pending rewards.
		Assert.Contains("log: 오퍼월 종료", offerwall);
		Assert.Null(Harness.Find<Popup_Move_Offewall>());
	}

	// Popup_Detec: the detective tools in the room scene, bought with enough gold, refused with too little.
	[Fact]
	public void DetectiveToolsAreBoughtWithEnoughGoldOnly()
	{
		ToMain(2500);
		Harness.User.setSavePologue(true);
		Harness.User.setSaveTutorial(true);
		Harness.User.setSaveLastScene(Strings.SCENE_INGAME);
		Harness.User.setSaveDay(1);
		Harness.User.setSaveDayClueCnt(5); // one clue short of the day's six: the room offers the tools
		Harness.Do("tap MainManger.onClickStart load", "wait 5");
		Assert.NotNull(Harness.Find<Popup_Detec>());

		Harness.Do("tap Popup_Detec.onClickDetec Button_Sug", "tap Popup_Detected_Hint.onClickYesNo Button_Yes",
			"tap Popup_Detected_Hint.onClickYesNo Button_Yes");
		Assert.Equal(500, Harness.User.getGold());
		Assert.True(Harness.User.getSaveNoteDetected());
		Assert.False(Ingame.Instance.Button_Detected_Hint.activeSelf);
		Assert.Null(Harness.Find<Popup_Detected_Hint>());

		Harness.Do("tap Base.onPopupDetectedBuy", "tap Popup_Detec.onClickDetec Button_Sug");
		Assert.Contains("toast: 이미 구입하셨습니다.", Harness.Output());
		Harness.Do("tap Popup_Detec.onClickDetec Button_Clue", "tap Popup_Detected_Rens.onClickYesNo Button_Yes",
			"tap Popup_Detected_Rens.onClickYesNo Button_Yes");
		Assert.Equal(500, Harness.User.getGold());
		Assert.False(Harness.User.getSaveNoteRens());
		Assert.NotNull(Harness.Find<Popup_GoldEmpty>());
		Harness.Do("tap Popup_GoldEmpty.onClickOfferwall", "tap Popup_Detected_Rens.onClickYesNo Button_No");
		Assert.Null(Harness.Find<Popup_GoldEmpty>());
		Assert.Null(Harness.Find<Popup_Detected_Rens>());
	}

	// A too short code is refused at once; a listed code pays COUPON_GOLD, store item 2 and the reward popup; the button then refuses.
	[Fact]
	public void CouponFromTheMainMenu()
	{
		ToMain(0);
		Harness.Do("tap MainManger.onClickStart coupon", "type mLabel_Coupon TEST-COUP", "tap Popup_Coupon.onClickCoupon Button_Coupon");
		Assert.Contains("toast: 쿠폰 코드가 올바르지 않습니다.", Harness.Output());
		Harness.Do("tap MainManger.onClickStart coupon", "type mLabel_Coupon TEST-COUP-ON01", "tap Popup_Coupon.onClickCoupon Button_Coupon", "wait 3");
		Assert.Equal(Integers.COUPON_GOLD, Harness.User.getGold());
		Assert.True(Harness.User.getSaveStoreItem(2));
		Assert.NotNull(Harness.Find<Popup_Coupon_Reward>());
		Harness.Do("tap Popup_Coupon_Reward.onClickYes", "tap MainManger.onClickStart coupon");
		Assert.Null(Harness.Find<Popup_Coupon_Reward>());
		Assert.Null(Harness.Find<Popup_Coupon>());
		Assert.Contains("toast: 이미 쿠폰이벤트에 참여하셨습니다.", Harness.Output());
	}

	// The coupon service refuses an unknown code and a used one (here the save forgot it was used): no gold.
	[Fact]
	public void CouponServiceRefusesUnknownAndUsedCodes()
	{
		ToMain(0);
		jCouponQuizManager.Instance.couponEnter("NOPE-NOPE-NO99");
		Player.Wait(3);
		Assert.Contains("\"NC\"", Harness.Output());
		Assert.Equal(0, Harness.User.getGold());
		jCouponQuizManager.Instance.couponEnter("TESTCOUPON02");
		Player.Wait(3);
		Assert.Equal(Integers.COUPON_GOLD, Harness.User.getGold());
		Harness.User.setSaveCoupon(false);
		jCouponQuizManager.Instance.couponEnter("TEST-COUP-ON02");
		Player.Wait(3);
		Assert.Contains("\"UC\"", Harness.Output());
		Assert.Equal(Integers.COUPON_GOLD, Harness.User.getGold());
	}

	// A new server date resets the day's count; a finished video pays VIDEO_GOLD.
	[Fact]
	public void VideoAdResetsByDateAndPays()
	{
		ToMain(0);
		Harness.User.setSaveDayCheck("2020-01-01");
		Harness.User.setSaveVideoCnt(Integers.VIDEO_DAY_COUNT);
		Harness.Do("tap MainManger.onClickStart event", "tap Popup_Event.onClickOfferwall button_videoAd", "wait 1");
		Assert.Equal(0, Harness.User.getSaveVideoCnt());
		Assert.NotEqual("2020-01-01", Harness.User.getSaveDayCheck());
		Harness.Do("tap Popup_Video.onClcikVideo Button_Ok");
		Assert.Equal(Integers.VIDEO_GOLD, Harness.User.getGold());
		Assert.Equal(1, Harness.User.getSaveVideoCnt());
		Harness.Do("tap Popup_Video.onClcikVideo Button_Cancle");
		Assert.Null(Harness.Find<Popup_Video>());

		// A popup closed before the server date comes back leaves the saved date alone.
		Harness.User.setSaveDayCheck("2020-01-01");
		Harness.Do("tap Base.onPopupVideo", "tap Popup_Video.onClcikVideo Button_Cancle", "wait 1");
		Assert.Equal("2020-01-01", Harness.User.getSaveDayCheck());
	}

	// On the same server date the count is kept: the tenth video pays, the eleventh is refused.
	[Fact]
	public void VideoAdStopsAtTenADay()
	{
		ToMain(0);
		Harness.User.setSaveDayCheck(DateTime.Now.ToString("yyyy-MM-dd"));
		Harness.User.setSaveVideoCnt(Integers.VIDEO_DAY_COUNT - 1);
		Harness.Do("tap Base.onPopupVideo", "wait 1", "tap Popup_Video.onClcikVideo Button_Ok", "tap Popup_Video.onClcikVideo Button_Ok");
		string text = Harness.Output();
		Assert.Equal(1, Count(text, "ad: video"));
		Assert.Contains("toast: 동영상 광고는 하루에 10번만 시청할수 있습니다.", text);
		Assert.Equal(Integers.VIDEO_GOLD, Harness.User.getGold());
		Assert.Equal(Integers.VIDEO_DAY_COUNT, Harness.User.getSaveVideoCnt());
	}

	// Products come from the billing service at boot; the store answers unpaid; a paid, verified purchase pays once.
	[Fact]
	public void GoldPurchaseIsPaidOnlyWhenPaidAndVerified()
	{
		ToMain(0);
		Assert.Equal(new[] { "coin_1000", "coin_3000", "coin_5000" }, FenrivikBilling.InAppProducts);
		Harness.Do("tap MainManger.onClickStart event", "tap Popup_Event.onClickEvnetGold", "tap GoldBuy.onClickGoldBuy Button_Gold_1", "wait 2");
		Assert.Contains("purchase not paid", Harness.Output());
		// A tap is a button press: it cannot hand the billing handler a purchase.
		Harness.Do("tap FenrivikBilling.customPurchaseSucceedEvent coin_5000");
		Assert.Equal(0, Harness.User.getGold());

		GoogleIAB.setNextPurchasePaid();
		StandInServer.MarkReceiptPaid(GoogleIAB.Receipt("coin_3000"));
		Harness.Do("tap GoldBuy.onClickGoldBuy Button_Gold_1", "wait 2");
		Assert.Equal(3300, Harness.User.getGold());
		Assert.Contains("buy: consume coin_3000", Harness.Output());
		Assert.False(Harness.User.getSaveADHide());
	}

	// A purchase the billing server does not verify is retried three times and pays nothing.
	[Fact]
	public void UnverifiedPurchaseIsRetriedAndNotPaid()
	{
		ToMain(0);
		GoogleIAB.setNextPurchasePaid();
		FenrivikBilling.Instance.InappPurchaseProduct(0);
		Player.Wait(3);
		string text = Harness.Output();
		GoogleIAB.consumeProduct("coin_1000"); // the store would keep it; later tests must not meet it
		Assert.Equal(4, Count(text, "server: POST /PurchaseVerification"));
		Assert.DoesNotContain("buy: consume", text);
		Assert.Equal(0, Harness.User.getGold());
	}

	// coin_5000 pays its bonus, hides the ads, and is consumed, so a later inventory check pays nothing more.
	[Fact]
	public void Coin5000PaysOnceAndHidesAds()
	{
		ToMain(0);
		GoogleIAB.setNextPurchasePaid();
		StandInServer.MarkReceiptPaid(GoogleIAB.Receipt("coin_5000"));
		FenrivikBilling.Instance.InappPurchaseProduct(2);
		Player.Wait(2);
		GoogleIAB.queryInventory(FenrivikBilling.InAppProducts);
		Player.Wait(2);
		Assert.Equal(6000, Harness.User.getGold());
		Assert.True(Harness.User.getSaveADHide());
		Assert.Equal("True", PlayerPrefs.GetString("ADFree", "False"));
		Assert.Contains("ad: sendBuy coin_5000", Harness.Output());
	}

	// A reward handed by the offerwall service pays its quantity once per reward key.
	[Fact]
	public void OfferwallRewardPaysOncePerKey()
	{
		ToMain(0);
		IgaworksUnityPluginAOS.Common.handReward("c1", "camp", "100", "cv1", "key1");
		IgaworksUnityPluginAOS.Common.handReward("c1", "camp", "100", "cv1", "key1");
		Assert.Equal(100, Harness.User.getGold());
		IgaworksUnityPluginAOS.Common.handReward("c2", "camp", "30", "cv2", "key2");
		Assert.Equal(130, Harness.User.getGold());
		string text = Harness.Output();
		Assert.Equal(1, Count(text, "ad: didGiveRewardItem cv1 key1"));
		Assert.Contains("ad: didGiveRewardItem cv2 key2", text);

		// A reward whose confirmation never comes back pays nothing; the next launch hands it again and it pays once.
		IgaworksUnityPluginAOS.OnDidGiveRewardItemRequestResult = null;
		IgaworksUnityPluginAOS.Common.handReward("c3", "camp", "50", "cv3", "key3");
		Assert.Equal(130, Harness.User.getGold());
		Harness.StartToMain(Harness.Save);
		IgaworksUnityPluginAOS.Common.handReward("c3", "camp", "50", "cv3", "key3");
		Assert.Equal(180, Harness.User.getGold());
	}

	// WWWManager answers its get and post with the request id; WWWTextureLoader hands the texture, or null on failure.
	[Fact]
	public void WebHelpersGetPostAndLoadTextures()
	{
		Harness.Start();
		Dictionary<int, string> answers = new Dictionary<int, string>();
		WWWManager.Instance.OnHttpRequest += (id, www) => answers[id] = www.error ?? www.text;
		WWWManager.Instance.get(1, "http://billing.example/GetServerTimeToDate");
		WWWManager.Instance.post(2, "http://coupon.example/coupon/couponUs/excuteChkCoupon.ctv", new Dictionary<string, string> { { "couponNum", "TEST-COUP-ON03" } });
		List<Texture2D> loaded = new List<Texture2D>();
		WWWTextureLoader good = WWWTextureLoader.Create(), bad = WWWTextureLoader.Create();
		good.OnLoad += loaded.Add;
		bad.OnLoad += loaded.Add;
		good.LoadTexture("http://ad.example/becomeAD/standin/img/x_0.png");
		bad.LoadTexture("http://ad.example/none");
		Player.Wait(1);
		Assert.Contains("servertime", answers[1]);
		Assert.Contains("\"NUC\"", answers[2]);
		Assert.Equal(2, loaded.Count);
		Assert.Contains(loaded, t => t != null && t.width == 4);
		Assert.Contains(null, loaded);
	}
}
