// Stand-in for the social-share wrapper: a share is printed and always succeeds.
using System;

public class FenrivikSNS
{
	public static event Action<string> EventSucceed_FaceBook;

	public static FenrivikSNS instance = new FenrivikSNS();

	public void sendFacebook()
	{
		Console.Out.WriteLine("ad: facebook");
		if (EventSucceed_FaceBook != null)
			EventSucceed_FaceBook("facebook");
	}
}
