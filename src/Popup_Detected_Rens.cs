/*
 * Two-step purchase flow for the lens-note item. The first Yes swaps Ment_1 for Mnet_2. The second
 * Yes spends 2000 gold, records ownership, shows a toast, sends an Adbrix retention event, hides
 * Ingame's lens button and refreshes Base. onCancel resets the step and messages, then destroys
 * the object, so each showing is a new instance that starts at the first message.
 */
using UnityEngine;

public class Popup_Detected_Rens : Layer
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
		// The label is updated every frame, so a gold purchase made through onClickGold appears
		// immediately.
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
		
		GameObject.Destroy(this.gameObject);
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
				
				// With less than 2000 gold the gold-empty popup opens and this popup stays at
				// confirmation; exactly 2000 passes and leaves 0.
				if (gold < 2000) {
					
					Base._instance.onPopupGoldEmpty();
				} else {
					Base._instance.setSoundPlaySE("e_buy");
					
					UserInfoManager.instance().setMinusGold( 2000 );
					UserInfoManager.instance().setSaveNoteRens();
					BecomeAdPlugin.Instance.showToast("<탐정의렌즈> 아이템을 구입하셨습니다\n추리수첩 상단에 <탐정의렌즈> 탭이 생성됩니다.");
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("<탐정의렌즈>");
					
					// Once the item is owned, the in-game lens button is hidden.
					MonoSingleton<Ingame>.Instance.Button_Rens.SetActive(false);
					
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
