using UnityEngine;

/// <summary>
/// 게임오버 팝업 (추리 실패 : popupAnimation, 에필로그 게임오버 : popupAnimation2).
/// 골드를 내고 이어하면 마지막으로 저장된 씬(추리)부터 다시 시작한다.
/// </summary>
public class GameOver : Layer
{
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

	public void onPopupInEnd()
	{
	}

	public void popupAnimation()
	{
		AnimationUtil.PopupAlphaIn(mSpriteBg.gameObject, new EventDelegate.Callback(onPopupInEnd), 1.0f);
		this.gameObject.SetActive(true);

		mLabelText.text = "게임 오버\n" + Integers.GAMEOVER_PRICE + " 골드로 추리를 이어하시겠습니까?";
	}

	public void popupAnimation2()
	{
		AnimationUtil.PopupAlphaIn(mSpriteBg.gameObject, new EventDelegate.Callback(onPopupInEnd), 1.0f);
		this.gameObject.SetActive(true);

		mLabelText.text = "진실에 닿지 못한 결말입니다.\n" + Integers.GAMEOVER_PRICE + " 골드로 추리를 이어하시겠습니까?";
	}

	/// <summary>
	/// Base 의 인스펙터 팝업이라 지우지 않고 숨긴다.
	/// </summary>
	public void onCancel()
	{
		this.gameObject.SetActive(false);
	}

	public void onClickGameOver(GameObject button)
	{
		if (button.name.Equals("Button_Yes")) {

			if (UserInfoManager.instance().getGold() < Integers.GAMEOVER_PRICE) {

				Base._instance.onPopupGoldEmpty();
			} else {
				Base._instance.setSoundPlaySE("e_buy");

				UserInfoManager.instance().setMinusGold(Integers.GAMEOVER_PRICE);
				Base._instance.adbrixGameOver();
				Base.refresh();

				onCancel();

				// 게임오버 전에 저장된 마지막 씬(추리)을 불러온다. 새 추리는 저장된 줄부터 틀린 횟수 0 으로 시작한다.
				SceneManager.Instance.pushScene(UserInfoManager.instance().getSaveLastScene());
			}
		}

		if (button.name.Equals("Button_No")) {
			onCancel();
		}
	}
}
