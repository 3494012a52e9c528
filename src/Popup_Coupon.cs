/*
 * Coupon-entry popup. The player types a code into mLabel_Coupon and presses the coupon button,
 * which hands the text to jCouponQuizManager and destroys the popup. The close button, onEndLayer
 * and onCancel all destroy the object rather than hide it, so each showing needs a new instance.
 */
using System;
using UnityEngine;

public class Popup_Coupon : Layer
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
	public UILabel 		mLabel_Coupon;
	public bool 		mIsActionCuopon;

	void Awake()
	{
		this.isStatic = true;
	}
	
	void Update()
	{
	}

	void Start()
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
	
	public void popupAnimation()
	{
		AnimationUtil.PopupAlphaIn(mSpriteBg.gameObject, new EventDelegate.Callback(onPopupInEnd), 1.0f);
		this.gameObject.SetActive(true);
	}
	
	public void onOK()
	{
		AnimationUtil.PopupScaleOut(mSpriteBg.gameObject, new EventDelegate.Callback(onPoppupOutEndOK));
	}
	
	public void onCancel()
	{
		GameObject.Destroy(this.gameObject);
	}

	public override void onEndLayer()
	{
		onCancel();
	}

	public void onClickCoupon(GameObject button)
	{
		if(button.gameObject.name.Equals("Button_Coupon")) 
		{
			string str = mLabel_Coupon.text;

			Debug.Log("쿠폰 : " + str);

			// An empty label or the untouched placeholder prompt counts as no input, and the popup
			// closes without submitting anything.
			if( str.Length == 0 || str.Equals("이곳을 터치하여 쿠폰코드를 입력하세요") ) 
			{
				onCancel();
			}
			else 
			{
				// The code is submitted before the destroy; Destroy is deferred to the end of the
				// frame, so this ordering also holds if the two are swapped.
				jCouponQuizManager.Instance.couponEnter (str);

				onCancel();
			}
		}

		if (button.gameObject.name.Equals("Button_Close")) 
		{
			onCancel();
		}
	}

}
