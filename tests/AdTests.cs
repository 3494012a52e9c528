// Ads from the ad service (the ADSample scene) and BC21ADLib's rules: ad-code rotation, image cache.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests
{
	static BC21ADLib Lib()
	{
		return (BC21ADLib)Object.FindObjectOfType(typeof(BC21ADLib));
	}

	// The sample scene: front and icon ads at start, then alert, mid, in-game icon and end ads as its buttons ask.
	[Fact]
	public void AdSampleShowsEveryKindOfAd()
	{
		Harness.Start("ADSample");
		Player.Wait(2);
		BC21ADLib lib = Lib();
		Assert.True(lib.front.activeSelf);
		Assert.NotNull(lib.front.transform.GetChild(0).GetComponent<RawImage>().texture);
		Assert.Equal(5, lib.iconParent.childCount);
		Assert.Equal("Ad APP03", lib.iconParent.GetChild(2).GetChild(1).GetComponent<Text>().text);

		Harness.Do("tap BC21ADLib.CloseADFront", "wait 32");
		Assert.False(lib.front.activeSelf);
		Assert.True(lib.alert.activeSelf);
		Assert.Equal("Stand-in ad ALERT01", lib.textAlert[1].text);
		Harness.Do("press alertImage_2", "press alertImage_1");
		Assert.False(lib.alert.activeSelf);
		Harness.Do("tap BC21ADLibSample.Mid", "wait 1", "tap BC21ADLibSample.IconInGame", "wait 1", "tap BC21ADLibSample.EndLand", "wait 2");
		Assert.True(lib.mid.activeSelf);
		Assert.True(lib.icon[1].activeSelf);
		Assert.True(lib.end[1].activeSelf);
		Assert.Equal(5, lib.endParent[1].childCount);
		Harness.Do("press endGraphicImage_1", "key escape");
		Assert.False(lib.end[1].activeSelf);
		string text = Harness.Output();
		Assert.Contains("ad: showBannerMain True False", text);
		Assert.Contains("url: https://store.example/details?id=com.example.ad.app01", text);
		Assert.Contains("ad: appInstallReady APP01 com.example.ad.app01 O", text);
		Assert.Contains("ad: appInstallReady ALERT01", text);
		Assert.DoesNotContain("error:", text);
	}

	// Each request shows the next code of the list, and starts over after the last.
	[Fact]
	public void MidAdCodesRotate()
	{
		Harness.Start("ADSample");
		Player.Wait(2);
		string shown = "";
		for (int i = 0; i < 3; i++)
		{
			Harness.Do("tap BC21ADLibSample.Mid", "wait 1", "tap BC21ADLib.OpenURLFrtMd");
			string text = Harness.Output();
			shown += text.Contains("appInstallReady LIVE01") ? "1" : text.Contains("appInstallReady LIVE02") ? "2" : "?";
		}
		Assert.Equal("121", shown);
	}

	// An image once loaded is kept under temporaryCachePath; a second load reads the file and asks the server nothing.
	[Fact]
	public void AdImagesAreReadFromTheCache()
	{
		Harness.Start("ADSample");
		Player.Wait(2);
		Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "app05_0.png")));
		Harness.Output();
		Harness.Do("tap BC21ADLibSample.Icon", "wait 2");
		Assert.DoesNotContain("server: GET /becomeAD/standin/img/", Harness.Output());
		Texture icon = Lib().iconParent.GetChild(4).GetChild(0).GetComponent<RawImage>().texture;
		Assert.Equal(4, icon.width);

		// An image download that gets no answer at all (no headers) leaves the image out, and the ad still shows.
		Harness.Do("tap BC21ADLibSample.Mid");
		System.Environment.SetEnvironmentVariable("UNITY_WWW_BASE", "http://127.0.0.1:1");
		Player.Wait(1);
		Assert.True(Lib().mid.activeSelf);
		Assert.DoesNotContain("error:", Harness.Output());
	}
}
