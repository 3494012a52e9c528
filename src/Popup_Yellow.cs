/*
 * Offers an external link and grants gold once, when the app resumes after the link was opened. It
 * also serves as a confirm box: onOK scales the box out and then runs delegateOK, and both
 * out-callbacks clear both delegates so each handler runs at most once.
 */
using UnityEngine;

using System;

using System.Xml.Schema;
using DunGeon;

public class Popup_Yellow : Layer {

	public GameObject mSpriteBg;
	public UILabel mLabelText;
	public bool mIsActionYello = false;

	public delegate void onPopupBoxOK();
	public onPopupBoxOK delegateOK { get; set; }
	
	public delegate void onPopupBoxCancel();
	public onPopupBoxCancel delegateCancel { get; set; }


	public override void onEndLayer()
	{
		onCancel();
	}

	void Awake() {
		isStatic = true;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void onPopupInEnd() {
		
	}
	
	public void onPoppupOutEndOK() {
		gameObject.SetActive(false);
		if(delegateOK != null)
		{
			delegateOK();
		}
		// Clearing both callbacks stops a reused popup from invoking stale handlers.
		delegateOK = null;
		delegateCancel = null;
	}
	
	public void onPoppupOutEndCancel() {
		gameObject.SetActive(false);
		if(delegateCancel != null)
		{
			delegateCancel();
		}
		
		delegateOK = null;
		delegateCancel = null;
	}
	
	
	public void popupAnimation() {
		AnimationUtil.PopupAlphaIn(mSpriteBg.gameObject, new EventDelegate.Callback(onPopupInEnd), 1f); 
		gameObject.SetActive (true);


	}
	
	public void onOK() {

		AnimationUtil.PopupScaleOut(mSpriteBg.gameObject, new EventDelegate.Callback(onPoppupOutEndOK));
	}
	
	public void onCancel() {
		Destroy (gameObject);
	}

	public void onClickYelloYesNo(GameObject button)
	{
		if(button.name.Equals("Button_Yes"))
		{
			Application.OpenURL("http://plus.kakao.com/home/@example");
			mIsActionYello = true;
		}

		if(button.name.Equals("Button_No"))
		{
			onCancel();
		}

	}

	/// <summary>
	/// Opening the URL pauses the app. On resume (pause false) with the flag set, the gold is added
	/// and saved, the flag is cleared and the popup closes.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		Debug.Log("옐로 아이디 pause : "+pause);
		if(pause == false && mIsActionYello == true)
		{
			BecomeAdPlugin.Instance.showToast(""+ Integers.KAKAO_YELLOW + " 코인이 지급 되었습니다.");
			
			UserInfoManager.instance().setAddGold(Integers.KAKAO_YELLOW);
			UserInfoManager.instance().setSaveYellow();
			
			mIsActionYello = false;
			onCancel();
		}
	}

	}
