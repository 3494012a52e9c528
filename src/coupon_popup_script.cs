/*
 * Handles the coupon input box buttons: btn_yes submits the label text, and any submit or other
 * button hides the box's parent and destroys it.
 */
using UnityEngine;
using System;

public class coupon_popup_script : MonoBehaviour
{
	public GameObject prefab_coupon_box;
	public UILabel Label_coupon;

	void Start()
	{				
		PopupAni();		
	}	
	
	public void PopupAni()
	{

	}

	public void onClick_button(GameObject _button)
	{
				if (_button.name == "btn_yes") 
						{
								string text = Label_coupon.text;
								// Empty text, or text still containing the word for coupon,
								// returns early and leaves the box open.
								if (text.Contains ("쿠폰") || text.Length == 0)
										return;
								Singleton<jCouponQuizManager>.Instance.couponEnter (text);
						}
			

		GameObject layerInput = prefab_coupon_box.transform.parent.gameObject;
		layerInput.SetActive(false);

		
		Destroy( prefab_coupon_box );
	}	
}
