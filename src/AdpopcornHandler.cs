/// <summary>
/// 에드팝콘 모든 콜백을 받는다.
/// </summary>

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#if UNITY_ANDROID
using IgaworksUnityAOS;
#endif

public class AdpopcornHandler : MonoBehaviour
{
	string oldvalue = string.Empty;
	// 서버 확인을 기다리는 리워드 : rewardkey -> 코인
	Dictionary<string, int> mPendingCash = new Dictionary<string, int>();
	IEnumerator Start ()
	{
		yield return new WaitForSeconds(0.2f);
		
#if UNITY_ANDROID
		IgaworksUnityPluginAOS.OnClosedOfferwallPage = mOnClosedOfferwallPage;
		//클라이언트 리워드 수신 콜백 리스너 설정
		IgaworksUnityPluginAOS.Common.setClientRewardEventListener();
		//Adpopcorn 캠페인별 리워드콜백리스너 설정
		IgaworksUnityPluginAOS.Adpopcorn.setAdpopcornOfferwallEventListener();
		//클라이언트 리워드 성공 콜백
		IgaworksUnityPluginAOS.OnGetRewardInfo = mOnGetRewardInfo;
		//리워드 받기 연동 결과값 콜백
		IgaworksUnityPluginAOS.OnDidGiveRewardItemRequestResult = mOnDidGiveRewardItemRequestResult;
		
		IgaworksUnityPluginAOS.Common.getClientPendingRewardItems();
		
#endif
	}
	
	void mOnClosedOfferwallPage()
	{
		Debug.Log("오퍼월 종료");
		
#if UNITY_ANDROID
		//클라이언트 리워드 상태 체크 api
		IgaworksUnityPluginAOS.Common.getClientPendingRewardItems();
#endif
	}
	
	/// <summary>
	/// 에드팝콘에서 포인트가 지급될때 호출되는 콜백.
	/// </summary>
	void mOnGetRewardInfo(string campaignkey, string campaignname, string quantity, string cv, string rewardkey)
	{
		if(oldvalue.Equals(rewardkey)) {
			Debug.Log("oldvalue : " + oldvalue + " // rewardkey : " + rewardkey);
			return;
		}
		
		oldvalue = rewardkey;
		
		string adpopcornCash = quantity;
		int getCash = int.Parse(adpopcornCash);
		Debug.LogError("adpopcorn point : " + getCash);
		Debug.Log("rewardkey : " + rewardkey);
		if(getCash > 0)
		{
			// 코인은 서버가 지급을 확인한 뒤 (mOnDidGiveRewardItemRequestResult) 준다
			mPendingCash[rewardkey] = getCash;
			
			#if UNITY_ANDROID
			IgaworksUnityPluginAOS.Adbrix.retention("AdPopcorn", adpopcornCash);
			IgaworksUnityPluginAOS.Common.didGiveRewardItem(cv, rewardkey);
			#endif
		}
	}
	
	void mOnDidGiveRewardItemRequestResult (bool isSuccess, string rewardkey)
	{
		int getCash;
		if(!isSuccess || !mPendingCash.TryGetValue(rewardkey, out getCash))
		{
			return;
		}
		mPendingCash.Remove(rewardkey);

		UserInfoManager.instance().setAddGold(getCash);
		Base._instance.setSoundPlaySE("e_buy");
		Base.refresh();
		PelraRaPlugin.Instance.showToast(string.Empty + getCash + " 코인이 지급되었습니다. 지급까지 몇분정도 소요될 수 있습니다.");
	}

}
