using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BootTests
{
	static Base Game { get { return Base._instance; } }

	/// <summary>
	/// Looked up on every access, so it returns whichever MainManger FindObjectOfType finds at that
	/// moment, including after a restart.
	/// </summary>
	static MainManger Main { get { return (MainManger)Object.FindObjectOfType(typeof(MainManger)); } }

	// Ads set up, logo, title art by saved play, then the main scene.
	[Fact]
	public void BootShowsLogoTitleThenMain()
	{
		Harness.Start();
		Player.Wait(3);
		// The back key at the logo changes nothing.
		Harness.Do("key escape");
		// The logo-stage output is kept so it can be checked for errors together with the
		// main-scene output at the end.
		string logo = Harness.Output();
		Assert.Contains("ad: initAd", logo);
		// At 3 seconds the intro shows the logo sprite and its title child is still hidden; by 7
		// seconds (3 + 4) the title is shown.
		Assert.Equal("00_7day", Game.Intro.GetComponent<UI2DSprite>().sprite2D.name);
		Assert.False(Game.Intro.transform.FindChild("title").gameObject.activeSelf);
		Player.Wait(4);
		Assert.True(Game.Intro.transform.FindChild("title").gameObject.activeSelf);
		// Eight more seconds, 15 in all, reach the main scene with the progress bar hidden.
		Player.Wait(8);
		string main = Harness.Output();
		Assert.Contains("scene: Main", main);
		Assert.True(Main.gameObject.activeInHierarchy);
		Assert.False(Game.ProgressBar.activeInHierarchy);
		Assert.DoesNotContain("error:", logo + main);
	}

	// Title art on the boot screen and on the main menu follow the saved play.
	[Theory]
	[InlineData(0, "default_and1", "bg_main1_1", "bg_main1", "Button_Start_1")]
	[InlineData(1, "default_and2", "bg_main1_2", "bg_main2", "Button_Start_2")]
	public void TitleArtFollowsSavedPlay(int play, string intro, string title, string main, string button)
	{
		Harness.Start();
		// The saved play is set right after Start and before any wait; play 0 and play 1 each
		// select one row of art.
		Harness.User.setSavePlay(play);
		Player.Wait(7);
		Assert.Equal(intro, Game.Intro.GetComponent<UIButton>().normalSprite2D.name);
		Assert.Equal(title, Game.Intro.transform.FindChild("title").FindChild("_title").GetComponent<UI2DSprite>().sprite2D.name);
		Player.Wait(8);
		Assert.Equal(main, Main.Sprite_Main.GetComponent<UI2DSprite>().sprite2D.name);
		Assert.Equal(title, Main.Sprite_Main.transform.FindChild("title").FindChild("_title").GetComponent<UI2DSprite>().sprite2D.name);
		Assert.True((button == "Button_Start_1" ? Main.Button_Start_1 : Main.Button_Start_2).activeSelf);
		Assert.False((button == "Button_Start_1" ? Main.Button_Start_2 : Main.Button_Start_1).activeSelf);
	}

	// Sound switch kept over a restart, yellow-ID reward on resume, account link, menu popups.
	[Fact]
	public void MainMenuButtons()
	{
		Harness.Start();
		Harness.User.setSaveDownload(true);
		Player.Wait(15);
		// One tap turns sound off, which shows in the button's normal sprite; the same sprite
		// after the restart below shows the setting was saved.
		Harness.Do("tap MainManger.onClickSoundOnOff");
		Assert.Equal("btn_sound_off", Main.Button_SoundOnOff.GetComponent<UIButton>().normalSprite);
		// Yes on the Yellow popup, followed by a pause and a resume, leads to the 200-coin reward,
		// which is checked both in the toast and in the gold.
		Harness.Do("tap MainManger.onClickAccount", "tap MainManger.onClickStart Button_Yellow", "wait 1",
			"tap Popup_Yellow.onClickYelloYesNo Button_Yes", "pause", "resume", "wait 1");
		string output = Harness.Output();
		Assert.Contains("url: http://admin.adpartner.example/provision/", output);
		Assert.Contains("toast: 200 코인이 지급 되었습니다.", output);
		Assert.Equal(200, Harness.User.getGold());
		Assert.Null(Harness.Find<Popup_Yellow>());
		Harness.Do("tap MainManger.onClickStart setting", "tap MainManger.onClickStart event", "tap MainManger.onClickStart coupon", "wait 1");
		Assert.NotNull(Harness.Find<GameMenu>());
		Assert.NotNull(Harness.Find<Popup_Event>());
		Assert.NotNull(Harness.Find<Popup_Coupon>());

		// After a restart from Harness.Save the Yellow button is hidden, and a tap on it opens no
		// popup.
		Harness.StartToMain(Harness.Save);
		Assert.Equal("btn_sound_off", Main.Button_SoundOnOff.GetComponent<UIButton>().normalSprite);
		Assert.False(Main.Button_Yellow.activeSelf);
		Harness.Do("tap MainManger.onClickStart Button_Yellow");
		Assert.Null(Harness.Find<Popup_Yellow>());
	}

	// Back on the main menu: the end ad, or quitting when ads are hidden.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void MainBackKeyEndAdOrQuit(bool adHide)
	{
		Harness.Start();
		// Ads are hidden before the 15-second boot, so the main menu starts with them off.
		if (adHide)
		{
			Harness.User.setSaveADHide();
		}
		Player.Wait(15);
		Harness.Output();
		// Execute returns false once a command has set quit, so with ads hidden the back key quits
		// and gives false; otherwise it gives true and opens the end ad for the current
		// orientation.
		Assert.Equal(!adHide, Player.Execute("key escape"));
		Player.Wait(1);
		Assert.Equal(!adHide, Harness.Find<BC21ADLib>().end[(int)BC21ADLib.orientation].activeSelf);
	}

	// The download popup fetches the four bundles with progress and count, saves it, and later starts reload them.
	[Fact]
	public void StoryDownloadSavedAndReloaded()
	{
		Harness.StartToMain();
		// With no saved download, start_1 opens the download popup; OK hides its button and counts
		// the first of four bundles at once.
		Harness.Do("tap MainManger.onClickStart start_1");
		Assert.True(Game.Popup_Download_2.activeSelf);
		Harness.Do("tap Base.onClickDownOk");
		Assert.False(Game.Popup_Download_Btn.activeSelf);
		Assert.Equal("1 / 4", Game.mLabelCount.GetComponent<UILabel>().text);
		// Two seconds fetch the rest, which gives 4 / 4 and 100%, the toast, the saved flag and a
		// closed popup.
		Player.Wait(2);
		Assert.Equal("4 / 4", Game.mLabelCount.GetComponent<UILabel>().text);
		Assert.Equal("100%", Game.mLabelProgress.GetComponent<UILabel>().text);
		Assert.Contains("toast: 다운로드가 완료되었습니다.", Harness.Output());
		Assert.True(Harness.User.getSaveDownload());
		Assert.False(Game.Popup_Download_2.activeSelf);

		// After a restart from the save, broken0 is absent until the remember button loads the
		// bundles again.
		Harness.StartToMain(Harness.Save);
		Assert.Null(AssetBundleManager.Instance.getObject("broken0", typeof(Sprite)));
		Harness.Do("tap MainManger.onClickStart remember", "wait 2");
		Assert.NotNull(AssetBundleManager.Instance.getObject("broken0", typeof(Sprite)));
		Assert.DoesNotContain("error:", Harness.Output());

		// A bundle already in the pool is not fetched again, and its caller is still told it is complete.
		bool complete = false;
		AssetBundleManager.Instance.downloadComplete = () => complete = true;
		Game.StartCoroutine(AssetBundleManager.Instance.assetBundleRequest("https://cdn.example/Whokilledher/Android/" + Strings.PATH_CHARACTER, 1));
		Player.Frame();
		Assert.True(complete);
	}

	// Popup_Download, held as a scene would hold the prefab, downloads when its button is pressed.
	[Fact]
	public void PopupDownloadPrefabDownloads()
	{
		Harness.StartToMain();
		// Loading a component type gives the component on a template object; Instantiate copies
		// it, and the copy is parented under Base and shown as a scene would show it.
		Popup_Download popup = Object.Instantiate(Resources.Load<Popup_Download>("Prefab/Popup_Download"));
		popup.transform.parent = Game.transform;
		popup.gameObject.SetActive(true);
		popup.popupAnimation();
		UILabel count = popup.mLabelCount.GetComponent<UILabel>();
		// Before the press the count is zero of three; the press hides the message and counts the
		// first bundle at once, and two seconds finish the other two.
		Assert.Equal("0 / 3", count.text);
		Harness.Do("tap Popup_Download.onClickDownload");
		Assert.False(popup.Popup_DownMent.activeSelf);
		Assert.Equal("1 / 3", count.text);
		Player.Wait(2);
		Assert.Equal("3 / 3", count.text);
		Assert.Contains("toast: 다운로드가 완료되었습니다.", Harness.Output());
		Assert.True(Harness.User.getSaveDownload());
		// Once finished, the popup is gone and a sprite from the downloaded bundles can be read
		// from the pool.
		Assert.Null(Harness.Find<Popup_Download>());
		Assert.NotNull(AssetBundleManager.Instance.getObject("d1_1", typeof(Sprite)));
	}

	// Progress is reported per bundle with its place and the count; a bundle the CDN lacks ends in downloadFailed.
	[Theory]
	[InlineData("crash", "1/2 2/2 complete")]
	[InlineData("missing", "1/2 2/2 failed")]
	public void BundleRequestReportsProgressAndFailure(string second, string expected)
	{
		Harness.StartToMain();
		List<string> seen = new List<string>();
		AssetBundleManager bundles = AssetBundleManager.Instance;
		// Only calls with a fraction above zero are kept, so each bundle appears as index/total,
		// giving 1/2 2/2 for two bundles, followed by the outcome.
		bundles.downloadProgress = (f, index, total) => { if (f > 0) seen.Add(index + "/" + total); };
		bundles.downloadComplete = () => seen.Add("complete");
		bundles.downloadFailed = () => seen.Add("failed");
		string cdn = "https://cdn.example/Whokilledher/Android/";
		// The second bundle decides the outcome: crash still ends in downloadComplete, while
		// missing ends in downloadFailed after its progress has been reported.
		bundles.StartCoroutine(bundles.assetBundleRequestArray(new string[] { cdn + "character", cdn + second }, 1));
		Player.Wait(2);
		Assert.Equal(expected, string.Join(" ", seen));
	}

	// Third play -> start popup -> play 2 -> default start resets and enters the in-game scene with the prologue.
	[Fact]
	public void StartPopupDefaultStartThenPrologue()
	{
		Harness.Start();
		UserInfoManager user = Harness.User;
		user.setSaveDownload(true);
		user.setSavePlay(1);
		user.initPlayData();
		user.setSavePologue(true);
		user.setSaveDay(5);
		Player.Wait(15);
		// start_2 opens Popup_Start, choosing play 2 there swaps it for Popup_Defalut_Start, and
		// OK on that popup resets the saved play data.
		Harness.Do("tap MainManger.onClickStart start_2", "wait 1");
		Assert.True(Game.Popup_Start.gameObject.activeSelf);
		Harness.Do("tap Popup_Start.onClickStart Button_Play_2", "wait 1");
		Assert.False(Game.Popup_Start.gameObject.activeSelf);
		Assert.True(Game.Popup_Defalut_Start.gameObject.activeSelf);
		Harness.Do("tap Popup_Defalut_Start.onClickDefalutStart Button_Ok", "wait 3");
		// After the reset the play is 1, the day is 0 and the prologue is unseen, so the in-game
		// scene opens on the prologue with the map hidden.
		Assert.Equal(1, user.getSavePlay());
		Assert.Equal(0, user.getSaveDay());
		Assert.False(user.getSavePologue());
		Assert.Equal(Strings.SCENE_INGAME, SceneManager.Instance.lastSceneName());
		Assert.True(IngameScene._instance.Object_Prologue_.activeSelf);
		Assert.False(IngameScene._instance.Object_Map.activeSelf);
		Assert.DoesNotContain("error:", Harness.Output());
	}

	// Which start each main button takes, by third play, prologue, tutorial and last scene.
	[Theory]
	[InlineData("start_1", false, false, false, "", "InGame")]
	[InlineData("start_1", false, true, false, "", "Popup_Defalut_Start")]
	[InlineData("start_1", true, false, false, "", "Popup_Start")]
	[InlineData("load", true, false, false, "", "Popup_Start")]
	[InlineData("load", false, true, false, "", "Tutorial")]
	[InlineData("load", false, true, true, "Remember", "Remember")]
	[InlineData("load", false, true, true, "", "InGame")]
	public void StartButtonsFollowSavedProgress(string button, bool third, bool prologue, bool tutorial, string last, string expected)
	{
		Harness.Start();
		UserInfoManager user = Harness.User;
		user.setSaveDownload(true);
		if (third)
		{
			user.setSavePlay(1);
			user.initPlayData();
		}
		user.setSavePologue(prologue);
		user.setSaveTutorial(tutorial);
		user.setSaveLastScene(last);
		Player.Wait(15);
		Harness.Do("tap MainManger.onClickStart " + button, "wait 3");
		// Expected names that start with Popup are popups on the main scene; the others are scene
		// names, checked as the last scene and as an active object of the same name.
		if (expected.StartsWith("Popup"))
		{
			Assert.Equal(Strings.SCENE_MAIN, SceneManager.Instance.lastSceneName());
			// The cast gives the conditional a type that both popups convert to.
			Assert.True((expected == "Popup_Start" ? (Layer)Game.Popup_Start : Game.Popup_Defalut_Start).gameObject.activeSelf);
		}
		else
		{
			Assert.Equal(expected, SceneManager.Instance.lastSceneName());
			Assert.True(GameObject.Find(expected).activeInHierarchy);
		}
		if (expected == "InGame")
		{
			// In the game scene the prologue shows only when it has not been seen, and the map
			// shows only once the tutorial is done.
			Assert.Equal(!prologue, IngameScene._instance.Object_Prologue_.activeSelf);
			Assert.Equal(tutorial, IngameScene._instance.Object_Map.activeSelf);
		}
	}

	// Table data: attributes a row leaves out keep the field's initializer.
	[Fact]
	public void XmlAbsentAttributesKeepDefaults()
	{
		List<IngameData> rows = XmlParser.Read<IngameData>("xml/Inference/Inferece_1", false, false);
		// The first row and the row whose type is 1006 show attributes left out of the table
		// keeping their initializers, such as empty strings, -1 and 0, while attributes present in
		// the table are read.
		IngameData first = rows[0], ending = rows.Find(r => r.type == 1006);
		Assert.Equal("여름", first.name);
		Assert.Equal("", first.select_msg_1);
		Assert.Equal("", first.item_type);
		Assert.Equal(-1, first.ending_index);
		Assert.Equal(0, first.tag);
		Assert.Equal(1, ending.ending_index);
		Assert.Equal("", ending.message);
	}

	// FpsCounter (F1), CameraShake, CameraFacingBillboard, CrimeAnimation (the day end's CrimeAnimation_2: StoreDayEndTests).
	[Fact]
	public void SmallComponents()
	{
		Harness.Start();
		Player.Wait(2);
		Harness.Output();
		Harness.Do("show");
		Assert.Contains("gui: ", Harness.Output());
		Harness.Do("key f1", "show");
		Assert.DoesNotContain("gui: ", Harness.Output());
		Harness.Do("key f1", "show");
		Assert.Contains("gui: ", Harness.Output());

		// A camera with a child at (1, 2, 3): one frame of shake 0.5 moves the child, and after a
		// second the shake is 0 and the child is back at (1, 2, 3).
		GameObject camera = Player.SceneRoot("Camera");
		Player.SceneObject("camTransform", camera.transform).transform.localPosition = new Vector3(1f, 2f, 3f);
		CameraShake shake = camera.AddComponent<CameraShake>();
		shake.shake = 0.5f;
		Player.Frame();
		Assert.NotEqual("(1, 2, 3)", shake.camTransform.localPosition.ToString());
		Player.Wait(1);
		Assert.Equal(0f, shake.shake);
		Assert.Equal("(1, 2, 3)", shake.camTransform.localPosition.ToString());

		CameraFacingBillboard board = Player.SceneRoot("Billboard", typeof(CameraFacingBillboard)).GetComponent<CameraFacingBillboard>();
		// The quaternion (0, 0.7071, 0, 0.7071) is a 90 degree turn about y, which maps forward
		// (0, 0, 1) to (1, 0, 0), so a board turned like the camera faces x 1 and z 0.
		board.m_Camera.transform.rotation = new Quaternion(0f, 0.70710677f, 0f, 0.70710677f);
		Player.Frame();
		// Turned the same way as the camera, so its front faces the viewer.
		Vector3 facing = board.transform.rotation * new Vector3(0f, 0f, 1f);
		Assert.Equal(1f, facing.x, 3);
		Assert.Equal(0f, facing.z, 3);

		Assert.DoesNotContain("error:", Harness.Output());

		// The story's crime row shows the overlay; its animation's end event hides it a second later.
		StoryPlay.Load(0, 0, Strings.SCENE_STORY);
		StoryPlay.Tap("StoryManager.onClickNext", 3);
		GameObject crime = StoryPlay.Get<StoryManager>(Strings.SCENE_STORY).CrimeAnimation;
		// The overlay is still shown 1.9 seconds after the taps and is hidden by 2.1 seconds.
		Harness.Do("wait 1.9");
		Assert.True(crime.activeSelf);
		Harness.Do("wait 0.2");
		Assert.False(crime.activeSelf);
		Assert.DoesNotContain("error:", Harness.Output());
	}
}
