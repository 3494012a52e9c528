// Stand-in for the IGAWorks Unity plugin (offerwall rewards and analytics): calls print `ad: ...`; a reward comes only through handReward.
using System;

namespace IgaworksUnityAOS
{
	public class IgaworksUnityPluginAOS
	{
		public delegate void onClosedOfferwallPage();
		public delegate void onGetRewardInfo(string campaignkey, string campaignname, string quantity, string cv, string rewardkey);
		public delegate void onDidGiveRewardItemRequestResult(bool isSuccess, string rewardkey);

		public static onClosedOfferwallPage OnClosedOfferwallPage;
		public static onGetRewardInfo OnGetRewardInfo;
		public static onDidGiveRewardItemRequestResult OnDidGiveRewardItemRequestResult;

		public static class Common
		{
			public static void setClientRewardEventListener()
			{
				Console.Out.WriteLine("ad: setClientRewardEventListener");
			}

			public static void getClientPendingRewardItems()
			{
				Console.Out.WriteLine("ad: getClientPendingRewardItems");
			}

			public static void didGiveRewardItem(string cv, string rewardkey)
			{
				Console.Out.WriteLine("ad: didGiveRewardItem " + cv + " " + rewardkey);
				// The result here is always success and comes inside the call; the real plugin
				// reports it only after its server answers the request.
				if (OnDidGiveRewardItemRequestResult != null)
					OnDidGiveRewardItemRequestResult(true, rewardkey);
			}

			// Stand-in only: the offerwall service hands a reward to the app.
			public static void handReward(string campaignkey, string campaignname, string quantity, string cv, string rewardkey)
			{
				Console.Out.WriteLine("ad: reward " + campaignkey + " " + quantity + " " + rewardkey);
				if (OnGetRewardInfo != null)
					OnGetRewardInfo(campaignkey, campaignname, quantity, cv, rewardkey);
			}
		}

		public static class Adpopcorn
		{
			public static void setAdpopcornOfferwallEventListener()
			{
				Console.Out.WriteLine("ad: setAdpopcornOfferwallEventListener");
			}
		}

		public static class Adbrix
		{
			public static void retention(string activityName)
			{
				Console.Out.WriteLine("ad: retention " + activityName);
			}

			public static void retention(string activityName, string subActivityName)
			{
				Console.Out.WriteLine("ad: retention " + activityName + " " + subActivityName);
			}

			public static void firstTimeExperience(string name)
			{
				Console.Out.WriteLine("ad: firstTimeExperience " + name);
			}
		}
	}
}
