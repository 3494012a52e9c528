// Stand-in for the banner/house-ad SDK's plugin object: prints what is asked (`ad: `, `toast: `) and answers as the service would.
using System;
using System.Net.Http;
using UnityEngine;

public class BecomeAdPlugin
{
	public static event Action<bool> InitAdComplete;
	public static event Action<string> EventSucceed_Twitter;
	public static string DOMAIN_7DAY = "7day";

	static BecomeAdPlugin s_instance = new BecomeAdPlugin();
	static HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

	public static BecomeAdPlugin Instance
	{
		get { return s_instance; }
	}

	public bool isInitSuccess;

	public void initAd(string appCode, string appKey, string domain)
	{
		Console.Out.WriteLine("ad: initAd " + appCode);
		isInitSuccess = true;
		if (InitAdComplete != null)
			InitAdComplete(true);
	}

	public void showToast(string message)
	{
		Console.Out.WriteLine("toast: " + OneLine(message));
	}

	public void showBannerMain(bool isClosedADFront, bool isActiveADMid)
	{
		Console.Out.WriteLine("ad: showBannerMain " + isClosedADFront + " " + isActiveADMid);
	}

	public void showBannerInGame(bool isClosedADFront, bool isActiveADMid)
	{
		Console.Out.WriteLine("ad: showBannerInGame " + isClosedADFront + " " + isActiveADMid);
	}

	public void hideBanner()
	{
		Console.Out.WriteLine("ad: hideBanner");
	}

	public void appInstallReady(string code, string pkgName, string stType)
	{
		Console.Out.WriteLine("ad: appInstallReady " + code + " " + pkgName + " " + stType);
	}

	// The share always succeeds.
	public void sendTwitter(string message)
	{
		Console.Out.WriteLine("ad: sendTwitter " + OneLine(message));
		if (EventSucceed_Twitter != null)
			EventSucceed_Twitter("twitter");
	}

	public bool getAdFree()
	{
		return false;
	}

	public bool isUseBecomeAd()
	{
		return true;
	}

	public float dpToPixel(int dp)
	{
		return dp;
	}

	public float getCPMTimer()
	{
		return 30f;
	}

	public float getLiveCPMTimer()
	{
		return 30f;
	}

	public string getAppCode()
	{
		return "standin-app";
	}

	public string getCPMData()
	{
		return Codes("cpm");
	}

	public string getLiveCPMData()
	{
		return Codes("livecpm");
	}

	public string getAlertData()
	{
		return Codes("alert");
	}

	public string getAppsData()
	{
		return Codes("apps");
	}

	// The ad-code list from the stand-in server; "" when UNITY_WWW_BASE is unset or the request fails.
	static string Codes(string kind)
	{
		string root = Environment.GetEnvironmentVariable("UNITY_WWW_BASE");
		if (string.IsNullOrEmpty(root))
			return "";
		try
		{
			return s_http.GetStringAsync(root.TrimEnd('/') + "/becomeAD/standin/codes/" + kind).GetAwaiter().GetResult();
		}
		catch (Exception)
		{
			return "";
		}
	}

	static string OneLine(string message)
	{
		return (message ?? "").Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ').Trim();
	}
}
