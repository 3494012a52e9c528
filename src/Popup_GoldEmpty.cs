/*
 * Tells the player that gold is short. popupAnimation fades the popup in and sets the message.
 * onCancel destroys the popup only while that exact message is shown, and onClickOfferwall closes
 * it and opens the first free-charge offerwall.
 */
using UnityEngine;

public class Popup_GoldEmpty : Layer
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

    public void popupAnimation()
    {
		AnimationUtil.PopupAlphaIn(mSpriteBg.gameObject, onPopupInEnd);
		this.gameObject.SetActive(true);
        mLabelText.text = "골드가 부족합니다 무료충전소로 이동 합니다";
    }

	public void onOK()
	{
		AnimationUtil.PopupScaleOut(mSpriteBg.gameObject, onPoppupOutEndOK);
	}

	/// <summary>
	/// Any other label text leaves the popup in place, which also applies to onEndLayer and
	/// onClickOfferwall.
	/// </summary>
	public void onCancel()
	{
        if (mLabelText.text.Equals("골드가 부족합니다 무료충전소로 이동 합니다"))
            Destroy(this.gameObject);

    }
    public override void onEndLayer()
    {
        onCancel();
    }

    public int CCC(int a , int b)
    {
        return a + b;
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the offerwall call still runs after
    /// onCancel.
    /// </summary>
    public void onClickOfferwall()
    {
       
            onCancel();
            FenrivikOfferwall.Instance.showOfferwall_FreeCharge1();
        
    }
}
