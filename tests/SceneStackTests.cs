using UnityEngine;
using Xunit;

public class SceneStackTests
{
	static string Stack()
	{
		return string.Join(",", SceneManager.Instance.mSceneManager.ToArray());
	}

	// Starts on the in-game map of a saved game (prologue and tutorial done).
	static void StartOnMap()
	{
		Harness.Start();
		UserInfoManager user = Harness.User;
		user.setSaveDownload(true);
		user.setSavePlay(1);
		user.setSavePologue(true);
		user.setSaveTutorial(true);
		Player.Wait(15);
		Harness.Do("tap MainManger.onClickStart load", "wait 3");
	}

	// Boot at the bottom, push, push-for-add (the store over the dormitory), pop back from it, pop to the main menu.
	[Fact]
	public void PushAddPopAndPopToMain()
	{
		StartOnMap();
		Assert.Equal("InGame,Main,Boot", Stack());
		Assert.Null(GameObject.Find("Main"));
		Harness.Do("tap IngameScene.onClickStore", "wait 2", "tap IngameScene.onClickInStore Button_Store", "wait 3");
		Assert.Equal("Store,InGame,Main,Boot", Stack());
		Assert.True(GameObject.Find("Store").activeInHierarchy);
		Assert.True(IngameScene._instance.gameObject.activeInHierarchy);
		Harness.Output();
		Harness.Do("tap StoreManager.onClickSelect Button_Out", "wait 2");
		Assert.DoesNotContain("error:", Harness.Output());
		Assert.Equal("InGame,Main,Boot", Stack());
		Assert.Null(GameObject.Find("Store"));
		Assert.True(IngameScene._instance.gameObject.activeInHierarchy);

		Harness.Do("tap IngameScene.onClickMapBack", "wait 3", "key escape", "wait 1");
		Assert.True(Base._instance.Popup_Back.gameObject.activeSelf);
		Harness.Do("tap PopupBox.onClickMainYesNo Button_Yes", "wait 2");
		Assert.Equal("Main,Boot", Stack());
		Assert.True(GameObject.Find("Main").activeInHierarchy);
		Assert.Null(GameObject.Find("InGame"));
		Assert.Contains("scene: Main", Harness.Output());
	}

	// The back key closes the top layer first, then the scene (here the store over the dormitory).
	[Fact]
	public void BackKeyClosesTopLayerThenScene()
	{
		StartOnMap();
		Harness.Do("tap IngameScene.onClickStore", "wait 2", "tap IngameScene.onClickInStore Button_Store", "wait 3", "tap Base.onPopupGoldEmpty", "wait 1");
		Scene store = SceneManager.Instance.lastScene();
		Assert.Equal(1, store.getLayerCount());
		Harness.Do("key escape", "wait 1");
		Assert.Null(Object.FindObjectOfType(typeof(Popup_GoldEmpty)));
		Assert.Equal(0, store.getLayerCount());
		Assert.Equal("Store,InGame,Main,Boot", Stack());
		Harness.Do("key escape", "wait 2");
		Assert.Equal("InGame,Main,Boot", Stack());
		Assert.Null(GameObject.Find("Store"));
	}

	// A pushed scene is hidden and shown again on pop (the same object); replace destroys the scene it replaces.
	[Fact]
	public void PopShowsHiddenSceneReplaceDestroys()
	{
		Harness.Start();
		Harness.User.setSaveDownload(true);
		Player.Wait(15);
		MainManger main = (MainManger)Object.FindObjectOfType(typeof(MainManger));
		Harness.Do("tap MainManger.onClickStart remember", "wait 2");
		Assert.Equal("Remember,Main,Boot", Stack());
		Assert.False(main.gameObject.activeInHierarchy);
		Harness.Output();
		SceneManager.Instance.popScene();
		Player.Wait(2);
		Assert.Contains("scene: Main", Harness.Output());
		Assert.True(main.gameObject.activeInHierarchy);
		Assert.Null(GameObject.Find("Remember"));
		SceneManager.Instance.replaceScene(Strings.SCENE_REMEMBER);
		Player.Wait(2);
		Assert.Equal("Remember,Boot", Stack());
		Assert.True(main == null);
		Assert.True(GameObject.Find("Remember").activeInHierarchy);
	}

	// The stack's ends: popping its only scene keeps it shown; replace on an empty stack pushes the new scene,
	// whose data put twice under one key keeps the last value.
	[Fact]
	public void PopOfTheOnlySceneAndReplaceOnAnEmptyStack()
	{
		Harness.Start();
		Player.Wait(1);
		Assert.Equal("Boot", Stack());
		SceneManager.Instance.popScene();
		Player.Wait(1);
		Assert.Equal("Boot", Stack());
		Assert.NotNull(GameObject.Find("Boot"));
		Assert.DoesNotContain("error:", Harness.Output());

		Harness.Start("ADSample");
		SceneManager.Instance.replaceScene(Strings.SCENE_TUTORIAL);
		Player.Wait(1);
		Assert.Equal(Strings.SCENE_TUTORIAL, Stack());
		Scene tutorial = SceneManager.Instance.lastScene();
		tutorial.putData("day", 1);
		tutorial.putData("day", 2);
		Assert.Equal(2, tutorial.getData("day"));
	}
}
