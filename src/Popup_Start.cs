using UnityEngine;

/// <summary>
/// 세 번째 플레이부터 뜨는 시작 팝업 : 1회차 또는 2회차를 고른 뒤 새로 시작하기 팝업을 연다.
/// </summary>
public class Popup_Start : Layer
{
	public GameObject mSpriteBg;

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

	public void popupAnimationStart()
	{
		AnimationUtil.PopupAlphaIn(mSpriteBg.gameObject, new EventDelegate.Callback(onPopupInEnd), 1.0f);
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// Base 의 인스펙터 팝업이라 지우지 않고 숨긴다.
	/// </summary>
	public void onCancel()
	{
		this.gameObject.SetActive(false);
	}

	public void onClickStart(GameObject button)
	{
		// 고른 회차를 저장하면 Popup_Defalut_Start 가 그 회차로 초기화하고 시작한다.
		if (button.name.Equals("Button_Play_1")) {
			UserInfoManager.instance().setSavePlay(0);
			onCancel();
			Base._instance.onPopupDefalutStart();
		}

		if (button.name.Equals("Button_Play_2")) {
			UserInfoManager.instance().setSavePlay(1);
			onCancel();
			Base._instance.onPopupDefalutStart();
		}

		if (button.name.Equals("Button_Close")) {
			onCancel();
		}
	}
}
