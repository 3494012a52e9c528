/*
 * Generic yes/no popup. popupAnimation sets the message, fades the background in and shows the
 * object. onClickMainYesNo then branches on the clicked button's name and on the label text to
 * decide what happens to the scene stack. The OK path scales the background out, and when that
 * ends it hides the popup and fires delegateOK once. onCancel and onEndLayer only hide it and fire
 * no delegate.
 */
using System;
using UnityEngine;

public class PopupBox : Layer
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
		// Both delegates are cleared after either close, so callers must register them again
		// before each showing.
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

	public void onClickMainYesNo(GameObject button)
	{
		if (button.gameObject.name.Equals("Button_Yes")) {

			// The branch depends on the exact message shown, so the text passed to popupAnimation
			// decides the action; this first prompt pops a single scene.
			if (mLabelText.text.Equals("기억의 방으로 돌아가시겠습니까?")) {

				SceneManager.Instance.popScene();
			
			} else if (mLabelText.text.Equals("엔딩을 보지않고 종료하면 추리부터 다시 시작합니다.\n메인으로 돌아 가시겠습니까?")) {

				// For this prompt the saved progress is reset to the inference scene, with energy,
				// inference index and quiz number at zero, before returning to the main scene.
				UserInfoManager.instance ().setSaveLastScene (Strings.SCENE_INFERENCE);
				UserInfoManager.instance ().setSaveEnergy (0);
				UserInfoManager.instance ().setSaveInferecneIndex(0);
				UserInfoManager.instance ().setSaveInferenceQuizNum (0);
				
				SceneManager.Instance.popSceneForName (Strings.SCENE_MAIN);
			
			} else {

				SceneManager.Instance.popSceneForName (Strings.SCENE_MAIN);
			}

			// The popup is hidden after the scene change is requested; No hides it without any
			// scene change.
			onCancel();
		}
		
		if (button.gameObject.name.Equals("Button_No")) {
			onCancel();
		}
	}
}
