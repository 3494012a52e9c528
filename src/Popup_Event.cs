/*
 * Runs a popup of five one-time social events, indexed 0 to 4 and tracked by UserInfoManager save
 * flags. Twitter and Facebook shares (0, 1) are rewarded by success events subscribed while the
 * popup is enabled. The KakaoStory, Facebook like and Twitter follow events (2 to 4) open a page
 * and are rewarded when the app resumes, if their pending flag is set. EventLock refreshes price
 * and done labels, and Update shows the gold total every frame.
 */
using UnityEngine;

public class Popup_Event : Layer
{
	public GameObject mSpriteBg;

	public delegate void onPopupBoxOK();
	public onPopupBoxOK delegateOK
	{
		set;
		get;
	}
	public delegate void onPopupBoxCancel();
	public onPopupBoxCancel delegateCancel
	{
		set;
		get;
	}

	bool isActionGold = false;
	public GameObject[] Label_Event_Price;
    public GameObject[] Button_Event;
	public UILabel mLabelGold;

	/// <summary>
	/// Pending flags set by settingEvent and consumed in OnApplicationPause when the app resumes
	/// after the player leaves for the share or page.
	/// </summary>
	bool isSendKakaoStory = false, isSendFaceBook = false, isSendTwitter = false, isSencdFacebookLike = false, isSendTwitterFlower = false;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable means share success is handled only while
	/// the popup is enabled.
	/// </summary>
	void OnEnable()
	{
		BecomeAdPlugin.EventSucceed_Twitter += HandleOnTwitterSend;
		FenrivikSNS.EventSucceed_FaceBook += faceBookSendSuccess;
	}

	void OnDisable()
	{
		BecomeAdPlugin.EventSucceed_Twitter -= HandleOnTwitterSend;
		FenrivikSNS.EventSucceed_FaceBook -= faceBookSendSuccess;
	}


	/// <summary>
	/// Pays the Twitter share reward once: save flag 0 is checked first, so a repeated success
	/// event grants nothing.
	/// </summary>
	public void HandleOnTwitterSend(string param)
    {
		Debug.Log ("트위터 들어옴");

        if (UserInfoManager.instance().getSaveEvent(0) == false)
		{
			UserInfoManager.instance().setSaveEvent(0);
			UserInfoManager.instance().setAddGold(Integers.EVENT_GODL);
			BecomeAdPlugin.Instance.showToast ("트위터 이벤트 보상으로 " + Integers.EVENT_GODL + " 코인을 획득하였습니다.");
			EventLock();

            Debug.Log ("트위터 보상줌");
		}
    }

	void faceBookSendSuccess(string param)
	{
		Debug.Log ("페북 들어옴");
		if (UserInfoManager.instance().getSaveEvent(1) == false)
		{
			UserInfoManager.instance().setSaveEvent(1);
			UserInfoManager.instance().setAddGold(Integers.EVENT_GODL);
			BecomeAdPlugin.Instance.showToast ("페이스북 보상으로 " + Integers.EVENT_GODL + " 코인을 획득하였습니다.");
			EventLock();

			Debug.Log ("페북 보상줌");
		}
	}

	void Awake()
	{
		isStatic = true;
	}

	void Start()
	{
		EventLock ();
	}

	void Update()
	{
		mLabelGold.text = string.Empty + UserInfoManager.instance().getGold();

	}

	public override void onEndLayer()
	{
		onCancel();
	}

	public void onPopupInEnd()
	{
	}
	
	public void onPoppupOutEndOK()
	{
		this.gameObject.SetActive(false);
		if(delegateOK != null) {
			delegateOK();
		}

		delegateOK = null;
		delegateCancel = null;
	}

    public void popupAnimation()
    {
		AnimationUtil.PopupAlphaIn(mSpriteBg.gameObject, onPopupInEnd);
		this.gameObject.SetActive(true);
    }

	public void onOK()
	{
		AnimationUtil.PopupScaleOut(mSpriteBg.gameObject, onPoppupOutEndOK);
	}

	public void onCancel()
	{
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Compares the clicked button's name with five fixed names; a name matching none of them does
	/// nothing.
	/// </summary>
	public void onClickOfferwall(GameObject button)
	{
		if(button.name.Equals("button_offerwall_1"))
		{
			FenrivikOfferwall.Instance.showOfferwall_FreeCharge1();
		}

		if(button.name.Equals("button_offerwall_2"))
		{
			FenrivikOfferwall.Instance.showOfferwall_FreeCharge2();
		}

		if(button.name.Equals("button_offerwall_3"))
		{
			FenrivikOfferwall.Instance.showOfferwall_Nas();
		}

		if(button.name.Equals("button_offerwall_4"))
		{
			FenrivikOfferwall.Instance.showOfferwall_Tapjoy();
		}

		if(button.name.Equals("button_videoAd"))
		{
			Base._instance.onPopupVideo();
		}
    }

    /// <summary>
    /// The event index is the first character of the button name, e.g. "3_event" gives 3; a
    /// non-digit first character makes int.Parse throw.
    /// </summary>
    public void onClickEvent(GameObject button)
    {
        Debug.Log("이벤트참여 버튼 인덱스 : " + button.name.Substring(0, 1));

        int configEvent = int.Parse(button.name.Substring(0, 1));

        setEvent(configEvent);
    }

    void UIEvent()
    {
    }

	/// <summary>
	/// Refreshes the done labels, then refuses an event whose save flag is set, so settingEvent
	/// only receives unclaimed events.
	/// </summary>
	void setEvent(int index)
    {
		for (int i = 0; i < 5; i++ )
		{
			//이벤트 진행여부 체크
			if (UserInfoManager.instance().getSaveEvent(i))
			{
				Button_Event[i].transform.FindChild("Label").GetComponent<UILabel>().text = "참여완료";
			}
		}

        if (UserInfoManager.instance().getSaveEvent(index))
        {
            BecomeAdPlugin.Instance.showToast("이미 참여 하셨습니다.");
        }
        else
            settingEvent(index);

    }

    /// <summary>
    /// Events 0 and 1 open a share whose gold comes from the success handlers; events 2 to 4 only
    /// open a page, and their reward is granted on resume.
    /// </summary>
    void settingEvent(int event_number)
    {
		Debug.Log ("setting Event() 이벤트넘버: " + event_number);

		if (event_number == 0)
		{
			isSendTwitter = true;
			BecomeAdPlugin.Instance.sendTwitter ("거대한 밀실, 기숙학교에서 발견된 소녀의 시체...\n범인은, 이 안에 있다!\n#추리게임 #누가그녀를죽였나 #스릴러 #탐정 #추리 #7day\n");
		}

		if (event_number == 1)
		{
			isSendFaceBook = true;
			FenrivikSNS.instance.sendFacebook();
		}

		if (event_number == 2)
		{
			isSendKakaoStory = true;
			Application.OpenURL ("https://ch.kakao.com/channels/@examplestudio");
		}

		if (event_number == 3)
		{
			isSencdFacebookLike = true;
			Application.OpenURL ("https://www.facebook.com/examplestudio/?fref=ts");
		}
        
		if (event_number == 4)
		{
			isSendTwitterFlower = true;
			Application.OpenURL ("https://twitter.com/examplestudio");
		}

    }

	/// <summary>
	/// Runs on resume (pause false). For events 0 and 1 it only plays a sound and clears the
	/// pending flag, since the share handlers pay their gold. For events 2 to 4 it sets the save
	/// flag and adds gold here, with no second check, because setEvent already blocked claimed
	/// events.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(pause == false)
		{
			if (isSendTwitter)
			{
                Base._instance.setSoundPlaySE("e_buy");
                isSendTwitter = false;
				EventLock();
			}

			if (isSendFaceBook)
			{				
                Base._instance.setSoundPlaySE("e_buy");
                isSendFaceBook = false;
				EventLock();
			}

			if (isSendKakaoStory)
			{
                Base._instance.setSoundPlaySE("e_buy");
                isSendKakaoStory = false;
				UserInfoManager.instance().setSaveEvent(2);
				UserInfoManager.instance().setAddGold(Integers.EVENT_GODL);
				BecomeAdPlugin.Instance.showToast ("카카오스토리 보상으로 " + Integers.EVENT_GODL + " 코인을 획득하였습니다.");
				
			}

			if (isSencdFacebookLike)
			{
                Base._instance.setSoundPlaySE("e_buy");
                isSencdFacebookLike = false;
				UserInfoManager.instance().setSaveEvent(3);
				UserInfoManager.instance().setAddGold(Integers.EVENT_GODL);
				BecomeAdPlugin.Instance.showToast ("페이스북 좋아요 보상으로 " + Integers.EVENT_GODL + " 코인을 획득하였습니다.");
				
			}

			if (isSendTwitterFlower)
			{
                Base._instance.setSoundPlaySE("e_buy");
                isSendTwitterFlower = false;
				UserInfoManager.instance().setSaveEvent(4);
				UserInfoManager.instance().setAddGold(Integers.EVENT_GODL);
				BecomeAdPlugin.Instance.showToast ("트위터 팔로우 보상으로 " + Integers.EVENT_GODL + " 코인을 획득하였습니다.");
	
			}

			EventLock();

		}
	}

	/// <summary>
	/// Needs Label_Event_Price and Button_Event to hold at least five entries each, one per event
	/// index 0 to 4.
	/// </summary>
	void EventLock()
	{
		for (int i = 0; i < 5; i++ )
		{
			// Every price label is set to EVENT_GODL, which matches the amount each handler grants.
			Label_Event_Price[i].GetComponent<UILabel>().text = string.Empty + Integers.EVENT_GODL;

			//이벤트 진행여부 체크
			if (UserInfoManager.instance().getSaveEvent(i))
			{
				Button_Event[i].transform.FindChild("Label").GetComponent<UILabel>().text = "참여완료";
			}
		}
    }

	public void onClickEvnetGold()
	{
		Base._instance.onPopupGoldBuy();
	}

}
