// Stand-in for the offerwall / video-ad wrapper: prints what is asked; a video always plays to its end; an
// offerwall has no page to show, so it closes at once (no offer is completed, so no reward comes).
using System;

public class FenrivikOfferwall
{
	public static event Action Event_VideoAdFinished;

	static FenrivikOfferwall s_instance = new FenrivikOfferwall();

	public static FenrivikOfferwall Instance
	{
		get { return s_instance; }
	}

	public void showOfferwall_FreeCharge1()
	{
		Console.Out.WriteLine("ad: offerwall FreeCharge1");
		Closed();
	}

	public void showOfferwall_FreeCharge2()
	{
		Console.Out.WriteLine("ad: offerwall FreeCharge2");
		Closed();
	}

	public void showOfferwall_Nas()
	{
		Console.Out.WriteLine("ad: offerwall Nas");
		Closed();
	}

	public void showOfferwall_Tapjoy()
	{
		Console.Out.WriteLine("ad: offerwall Tapjoy");
		Closed();
	}

	static void Closed()
	{
		if (IgaworksUnityAOS.IgaworksUnityPluginAOS.OnClosedOfferwallPage != null)
			IgaworksUnityAOS.IgaworksUnityPluginAOS.OnClosedOfferwallPage();
	}

	public void sendBuy(string productId, string message)
	{
		Console.Out.WriteLine("ad: sendBuy " + productId + " " + message);
	}

	public void showVideoAd()
	{
		Console.Out.WriteLine("ad: video");
		if (Event_VideoAdFinished != null)
			Event_VideoAdFinished();
	}
}
