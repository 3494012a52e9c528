/*
 * Paid prompt that shows the caller's text; Yes spends 1500 gold when the balance allows it.
 * Cancelling, onEndLayer and a successful purchase all only hide the object, so the same instance
 * can be shown again with new text.
 */
using System;
using UnityEngine;

public class Popup_DayEnd_Inapp : Layer
{
	public delegate void onPopupBoxOK();
	public delegate void onPopupBoxCancel();
	
	public onPopupBoxOK delegateOK{
		get;
		set;
	}
	public onPopupBoxCancel delegateCancel{
		get;
		set;
	}
	public GameObject mSpriteBg;
	public UILabel mLabelText;

	private void Start()
	{
	}
	
	public override void onEndLayer()
	{
		onCancel();
	}
	
	void Awake()
	{
		this.isStatic = true;
	}
	
	void Update()
	{
	}
	
	public void onPopupInEnd()
	{
	}
	
	public void onPoppupOutEndOK()
	{
		this.gameObject.SetActive(false);
		if (delegateOK != null) {
			delegateOK ();
		}
		delegateOK = null;
		delegateCancel = null;
	}
	
	public void onPoppupOutEndCancel()
	{
		this.gameObject.SetActive(false);
		if (delegateCancel != null) {
			delegateCancel();
		}
		delegateOK = null;
		delegateCancel = null;
	}
	
	public void popupAnimation(string text)
	{
		mLabelText.text = text;
		AnimationUtil.PopupAlphaIn(mSpriteBg.gameObject, new EventDelegate.Callback(onPopupInEnd), 1.0f);
		this.gameObject.SetActive(true);
	}
	
	public void onOK()
	{
		AnimationUtil.PopupScaleOut(mSpriteBg.gameObject, new EventDelegate.Callback(onPoppupOutEndOK));
	}
	
	public void onCancel()
	{
		this.gameObject.SetActive(false);
	}
	
	public void onClickYesNo(GameObject button)
	{
		if (button.gameObject.name.Equals("Button_Yes")) {

			int gold = UserInfoManager.instance().getGold();

			// With less than 1500 gold the gold-empty popup opens and this method returns with the
			// popup still open. For example, 1499 gold fails, while 1500 passes and leaves 0 after
			// the deduction.
			if (gold < 1500) {

				Base._instance.onPopupGoldEmpty();
				return;
			}
			else {

				// The gold is deducted first, then the purchase sound plays and the popup hides;
				// nothing but gold changes here.
				UserInfoManager.instance().setMinusGold(1500);
				Base._instance.setSoundPlaySE("e_buy");
				
				onCancel();
			}

		}
		
		if (button.gameObject.name.Equals("Button_No")) {
			onCancel();
		}
	}
}
