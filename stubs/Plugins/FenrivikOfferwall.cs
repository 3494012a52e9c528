// Stand-in for the offerwall / video-ad wrapper: prints what is asked; a video always plays to its end.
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
	}

	public void showOfferwall_FreeCharge2()
	{
		Console.Out.WriteLine("ad: offerwall FreeCharge2");
	}

	public void showOfferwall_Nas()
	{
		Console.Out.WriteLine("ad: offerwall Nas");
	}

	public void showOfferwall_Tapjoy()
	{
		Console.Out.WriteLine("ad: offerwall Tapjoy");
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
