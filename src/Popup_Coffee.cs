/*
 * Offers a canned coffee before moving on. popupAnimation shows a fixed prompt. The first No swaps
 * in a second, longer prompt, and only a second No closes the popup. Yes destroys the popup and
 * pushes the store scene on top. Because onCancel destroys the object, each new instance starts
 * its No counter at zero.
 */
using System;
using UnityEngine;

public class Popup_Coffee : Layer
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
	public UI2DSprite mSpriteImg;

	private int coffee;

	private void Start()
	{
	}
	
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

		mLabelText.text = "기숙사로 이동하기 전,\n캔커피를 구매하시겠습니까?";
	}
	
	public void onOK()
	{
		AnimationUtil.PopupScaleOut(mSpriteBg.gameObject, new EventDelegate.Callback(onPoppupOutEndOK));
	}
	
	public void onCancel()
	{
		GameObject.Destroy(this.gameObject);
	}
	
	public void onClickMainYesNo(GameObject button)
	{
		if (button.gameObject.name.Equals("Button_Yes")) {
			// Destroy takes effect at the end of the frame, so the scene push on the next line
			// still runs from this component.
			onCancel();
			SceneManager.Instance.pushSceneForAdd(Strings.SCENE_STORE);
		}
		
		if (button.gameObject.name.Equals("Button_No")) {

			// On the first No coffee is 0, so the text changes and the popup stays open; on any
			// later No coffee is 1 and the popup is destroyed.
			if( coffee == 0 )
			{
				mLabelText.text = "커피를 산다면 단서에 한발짝 다다갈 수 있습니다.\n추가 힌트를 얻기 위해 자판기로 이동하시겠습니까?";
				coffee++;
			}
			else
			{
				onCancel();
			}

		}
	}
}
