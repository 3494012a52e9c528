using UnityEngine;

/// <summary>
/// 리뷰 요청 팝업 : 스토어 페이지를 열고, 앱으로 돌아오면 리뷰 보상을 한 번 준다.
/// </summary>
public class Popup_Review : Layer
{
	public GameObject mSpriteBg;
	public bool mIsActionReview = false;

	public override void onEndLayer()
	{
		onCancel();
	}

	void Awake()
	{
		this.isStatic = true;
	}

	public void onPopupInEnd()
	{
	}

	public void popupAnimation()
	{
		AnimationUtil.PopupAlphaIn(mSpriteBg.gameObject, new EventDelegate.Callback(onPopupInEnd), 1.0f);
		this.gameObject.SetActive(true);
	}

	public void onCancel()
	{
		GameObject.Destroy(this.gameObject);
	}

	public void onClickReview(GameObject button)
	{
		if (button.name.Equals("Button_Yes")) {
			Application.OpenURL("market://details?id=" + MessageSender1.PackageName);
			mIsActionReview = true;
		}

		if (button.name.Equals("Button_No")) {
			onCancel();
		}
	}

	/// <summary>
	/// 스토어에서 돌아왔을 때만 보상한다. 리뷰 저장 뒤에는 Base 가 이 팝업을 다시 열지 않는다.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (pause == false && mIsActionReview == true) {
			UserInfoManager.instance().setAddGold(Integers.REVIEW_GOLD);
			UserInfoManager.instance().setSaveReview();
			BecomeAdPlugin.Instance.showToast("" + Integers.REVIEW_GOLD + " 코인이 지급 되었습니다.");
			Base.refresh();

			mIsActionReview = false;
			onCancel();
		}
	}
}
