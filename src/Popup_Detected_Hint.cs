/*
 * Two-step purchase popup for the detected-note item. The first Yes swaps Ment_1 for Mnet_2 to ask
 * for confirmation. The second Yes spends 2000 gold, records ownership, shows a toast, sends an
 * Adbrix retention event, hides Ingame's hint button and refreshes Base. isActionBuy records which
 * step is showing. onCancel resets it and the two messages and only hides the object, so a
 * reopened instance starts at the first step.
 */
using UnityEngine;

public class Popup_Detected_Hint : Layer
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
	public GameObject Ment_1;
	public GameObject Mnet_2;
	
	private bool isActionBuy;
	public UILabel mLabelGold;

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
		// The label is rewritten every frame, so gold bought through onClickGold shows at once.
		mLabelGold.text = string.Empty + UserInfoManager.instance( ).getGold( );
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
		isActionBuy = false;
		Ment_1.SetActive(true);
		Mnet_2.SetActive(false);
		this.gameObject.SetActive(false);
	}
	
	public void onClickYesNo(GameObject button)
	{
		if (button.gameObject.name.Equals("Button_Yes")) {
			// While isActionBuy is false the first message is showing; this press only moves to
			// confirmation and spends nothing.
			if(!isActionBuy)
			{
				isActionBuy = true;
				
				Ment_1.SetActive(false);
				Mnet_2.SetActive(true);

			}
			else
			{
			    int gold = UserInfoManager.instance().getGold();

				// Below 2000 gold the gold-empty popup opens and the confirmation step stays. For
				// example, 2500 gold passes and leaves 500.
				if (gold < 2000) {

					Base._instance.onPopupGoldEmpty();
				} else {
					Base._instance.setSoundPlaySE("e_buy");

					UserInfoManager.instance().setMinusGold( 2000 );
					UserInfoManager.instance().setSaveNoteDetected();
					BecomeAdPlugin.Instance.showToast("<탐정의직감> 아이템을 구입하셨습니다\n추리수첩 상단에 <탐정의직감> 탭이 생성됩니다.");
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("<탐정의직감>");
					
					// After the purchase the in-game button for this item is hidden.
					MonoSingleton<Ingame>.Instance.Button_Detected_Hint.SetActive(false);
					
					// Refresh and close run only after ownership has been saved.
					Base.refresh();
					onCancel();
					
				}
			}

		}
		
		if (button.gameObject.name.Equals("Button_No")) {
			onCancel();
		}
	}
	
	public void onClickGold()
	{
		Base._instance.onPopupGoldBuy();
	}

}
