/*
 * Menu offering two notebook purchases. Each button checks its saved ownership flag. If owned, it
 * shows an already-purchased toast and stays open; otherwise it destroys this menu and opens the
 * matching purchase popup through Base. onCancel and onEndLayer destroy the object, so each
 * showing needs a fresh instance. onClickGold opens the gold purchase popup on top without closing
 * this one.
 */
using UnityEngine;

public class Popup_Detec : Layer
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

	private bool isActionBuy;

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
	}
	
	public void onOK()
	{
		AnimationUtil.PopupScaleOut(mSpriteBg.gameObject, new EventDelegate.Callback(onPoppupOutEndOK));
	}
	
	public void onCancel()
	{
		GameObject.Destroy(this.gameObject);
	}

	public void onClickGold()
	{
		Base._instance.onPopupGoldBuy();
	}
	
	public void onClickDetec(GameObject button)
	{
		if (button.gameObject.name.Equals("Button_Clue")) {

			if( UserInfoManager.instance().getSaveNoteRens() )
			{
				BecomeAdPlugin.Instance.showToast("이미 구입하셨습니다.");
			}
			else 
			{
				// Destroy is deferred until the end of the frame, so the purchase popup on the
				// next line still opens.
				onCancel();
				Base._instance.onPopupNoteRense ();
			}
		}
		
		// Button_Sug pairs with the note-detected flag and popup, just as Button_Clue pairs with
		// the note-rens ones.
		if (button.gameObject.name.Equals("Button_Sug")) {

			if( UserInfoManager.instance().getSaveNoteDetected() )
			{
				BecomeAdPlugin.Instance.showToast("이미 구입하셨습니다.");
			}
			else 
			{
				onCancel();
				Base._instance.onPopupNoteDetected ();
			}
		}

		if (button.gameObject.name.Equals("Button_Close")) {
			onCancel();
		}
	}

}
