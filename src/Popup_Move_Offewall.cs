/*
 * Points the player to the offerwall. It uses the same delegate-based OK and cancel closing as
 * Popup_GoldEmpty, but onCancel here destroys the popup unconditionally.
 */
using UnityEngine;

public class Popup_Move_Offewall : Layer
{
    public GameObject mSpriteBg;
    public UILabel mLabelText;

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

	void Awake()
	{
		isStatic = true;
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

	/// <summary>
	/// Clearing both delegates after the call keeps a later close from invoking stale callbacks.
	/// </summary>
	public void onPoppupOutEndOK()
	{
		this.gameObject.SetActive(false);
		if(delegateOK != null) {
			delegateOK();
		}

		delegateOK = null;
		delegateCancel = null;
	}

	public void onPoppupOutEndCancel()
	{
		this.gameObject.SetActive(false);
	
		if(delegateCancel != null) {
			delegateCancel();
		}

		delegateOK = null;
		delegateCancel = null;
	}

    public int CCC(int a , int b)
    {
        return a + b;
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
    public override void onEndLayer()
    {
        onCancel();
    }
    /// <summary>
    /// Destroy is deferred to the end of the frame, so the offerwall still opens from this call.
    /// </summary>
    public void onClickOfferwall()
    {
        onCancel();
        FenrivikOfferwall.Instance.showOfferwall_FreeCharge1();
    }
}
