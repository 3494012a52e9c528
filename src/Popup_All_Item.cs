/*
 * Popup with the same show and close plumbing as the other popups. popupAnimation fills the label
 * and fades the background in. onOK scales out and fires delegateOK once when the animation ends.
 * onCancel only hides the object.
 */
using System;
using UnityEngine;

public class Popup_All_Item : Layer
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
		// Clearing both delegates after each completed close means every registration serves one
		// close only.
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
	
	public void onClickDefalutYesNo(GameObject button)
	{
		// Yes and No both just hide the popup; neither one fires a delegate or changes saved
		// state.
		if (button.gameObject.name.Equals("Button_Yes")) {
			onCancel();
		}
		
		if (button.gameObject.name.Equals("Button_No")) {
			onCancel();
		}
	}
}
