/*
 * Shows a rewarded-video popup that caps video views per server day and grants gold when a video
 * this popup started finishes. popupAnimation fades the popup in, requests the server date and
 * subscribes onHttpRequest, whose reply resets the saved view count whenever the stored day
 * differs. The ad-finished event stays hooked only while the object is enabled. isActionVideo
 * links each reward to a request made from this popup's OK button.
 */
using UnityEngine;
using System;
using BecomeAd.Json;

public class Popup_Video : Layer {
	/// <summary>
	/// Set only when this popup starts a video; videoAdResult checks and clears it, so a finish
	/// event for an ad started elsewhere, or a repeated event, grants nothing.
	/// </summary>
	public bool isActionVideo = false;
	public bool isActionVideoTrue = false;

	public GameObject mSpriteBg;
	public UILabel Test_Godl;

	public static event Action EventUpdateGold;

	public string toDayDate
	{
		get;
		set;
	}
	void Awake() {
		isStatic = true;
	}

	void OnEnable() {
		// Paired with the removal in OnDisable, so a disabled or destroyed popup no longer
		// receives ad results.
		FenrivikOfferwall.Event_VideoAdFinished += videoAdResult;        
	}
	
	
	void OnDisable() {
		FenrivikOfferwall.Event_VideoAdFinished -= videoAdResult;		
	}
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

    public override void onEndLayer()
    {
        onCancel();
    }

	// ANIMATION ---------------------------------------------
	public void onPopupInEnd() {
		
	}
	
	
	public void popupAnimation() {
		AnimationUtil.PopupAlphaIn(mSpriteBg.gameObject, new EventDelegate.Callback(onPopupInEnd), 1f); 
		gameObject.SetActive (true);

		// The handler is attached right after the request is sent, and onHttpRequest and onCancel
		// each detach it.
		WWWManager.Instance.get(1, "http://billing.example/GetServerTimeToDate");

		WWWManager.Instance.OnHttpRequest += onHttpRequest;
	}

    /// <summary>
    /// Detaching before Destroy keeps a late HTTP reply from reaching a destroyed popup.
    /// </summary>
    public void onCancel() {
        WWWManager.Instance.OnHttpRequest -= onHttpRequest;
        Destroy(gameObject);
    }

	public void onClcikVideo(GameObject button) {

		if (button.name.Equals ("Button_Ok")) {

			int videocnt = UserInfoManager.instance().getSaveVideoCnt();
			// The count is zeroed when the server date changes, so this cap applies per server
			// day; if the date request fails, yesterday's count stays in force.
			if(videocnt >= Integers.VIDEO_DAY_COUNT)
			{
				BecomeAdPlugin.Instance.showToast("동영상 광고는 하루에 10번만 시청할수 있습니다.");
			}else
			{
				isActionVideo = true;
				FenrivikOfferwall.Instance.showVideoAd();
			}
		}

		if (button.name.Equals ("Button_Cancle")) {
			onCancel();
		}

	}


	private void videoAdResult()
	{
		if (isActionVideo) {
			isActionVideo = false;
			int videoCnt = UserInfoManager.instance().getSaveVideoCnt();
			// The count rises only on a finished video, not when the video is requested.
			UserInfoManager.instance().setSaveVideoCnt(videoCnt + 1);
			UserInfoManager.instance().setAddGold(Integers.VIDEO_GOLD);
			BecomeAdPlugin.Instance.showToast ("" + Integers.VIDEO_GOLD + " 코인이 지급되었습니다.");
			Base.refresh();
		}
	}

	private void onHttpRequest(int id, WWW www)
	{

		if (www.error != null) {
			Debug.Log("[Error] " + www.error);
			WWWManager.Instance.OnHttpRequest -= onHttpRequest;
			return;
		} else {
			
			
			try{
				JSONObject jsObj = new JSONObject(www.text);
				JSONObject Item = jsObj.GetField ("Item");
				// Reads servertime from the first element of the Item array only.
				JSONObject item = Item.list[0];
				
				toDayDate = item.GetField("servertime").str;
				
				
				Debug.Log("오늘 날짜 : " + toDayDate +" 저장된 날짜 : " +UserInfoManager.instance().getSaveDayCheck());
				
				// Empty saved date (first run): store today's date and zero the count. A different
				// date: store it and reset the count. The same date: only a log entry, and the
				// count is kept.
				if (UserInfoManager.instance().getSaveDayCheck().Equals(string.Empty)) {
					UserInfoManager.instance().setSaveVideoCnt(0);
					UserInfoManager.instance().setSaveDayCheck(toDayDate);
					
				}else if(toDayDate != null && !UserInfoManager.instance().getSaveDayCheck().Equals(toDayDate))
				{
					UserInfoManager.instance().setSaveDayCheck(toDayDate);
					UserInfoManager.instance().setSaveVideoCnt(0);
				} else {
					Debug.LogError("날짜 이사함");
				}
				
			}
			catch (UnityException e){
				Debug.Log(e.Message);
			}
		}
		WWWManager.Instance.OnHttpRequest -= onHttpRequest;


	}

}
