/*
 * A settings popup: popupAnimation fades the background in, shows the popup and fills the three
 * labels. Each button press then flips one saved flag in UserInfoManager and redraws the labels
 * from storage, while Close destroys the popup instead.
 */
using UnityEngine;

/// <summary>
/// 설정 팝업 : 배경음, 효과음, 진동 스위치.
/// 저장값은 반대로 읽는다 : false 가 켜짐.
/// </summary>
public class GameMenu : Layer
{
	public GameObject mSpriteBg;
	public UILabel Label_Sound;
	public UILabel Label_SE;
	public UILabel Label_Vibe;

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

		UIMenu();
	}

	public void onCancel()
	{
		GameObject.Destroy(this.gameObject);
	}

	public void onClickMenu(GameObject button)
	{
		if (button.name.Equals("Button_Sound")) {

			// 배경음 끄기는 현재 곡을 멈추고, 켜기는 Base 가 기억한 곡을 다시 튼다.
			if (!UserInfoManager.instance().getSaveSoundOnOff()) {
				UserInfoManager.instance().setSaveSoundOnOff(true);
				AudioController.Stop(Base._instance.getCurrentBgm());
			} else {
				UserInfoManager.instance().setSaveSoundOnOff(false);
				Base._instance.setSoundPlayBgm(Base._instance.getCurrentBgm());
			}
		}

		if (button.name.Equals("Button_SE")) {
			// Effects and vibration only flip the saved flag here; nothing is played or stopped.
			UserInfoManager.instance().setSaveSEOnOff(!UserInfoManager.instance().getSaveSEOnOff());
		}

		if (button.name.Equals("Button_Vibe")) {
			UserInfoManager.instance().setSaveVibeOnOff(!UserInfoManager.instance().getSaveVibeOnOff());
		}

		if (button.name.Equals("Button_Close")) {
			onCancel();
			// Returns so the labels of a popup that is being destroyed are not redrawn.
			return;
		}

		UIMenu();
	}

	private void UIMenu()
	{
		Label_Sound.text = onOffText(UserInfoManager.instance().getSaveSoundOnOff());
		Label_SE.text = onOffText(UserInfoManager.instance().getSaveSEOnOff());
		Label_Vibe.text = onOffText(UserInfoManager.instance().getSaveVibeOnOff());
	}

	/// <summary>
	/// A true argument is a saved "off": pressing Sound once from an unset value saves true, so the
	/// label then reads OFF.
	/// </summary>
	private string onOffText(bool off)
	{
		if (off) {
			return "OFF";
		}
		return "ON";
	}
}
