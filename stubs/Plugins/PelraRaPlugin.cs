// Stand-in for the second ad SDK's plugin object: toasts and banner calls are printed.
using System;

public class PelraRaPlugin
{
	static PelraRaPlugin s_instance = new PelraRaPlugin();

	public static PelraRaPlugin Instance
	{
		get { return s_instance; }
	}

	public bool isInitSuccess = true;

	public void showToast(string message)
	{
		Console.Out.WriteLine("toast: " + (message ?? "").Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ').Trim());
	}

	public void hideBanner()
	{
		Console.Out.WriteLine("ad: hideBanner");
	}
}
