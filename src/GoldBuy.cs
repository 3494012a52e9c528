using UnityEngine;

/// <summary>
/// 골드 구매 팝업 : 버튼 이름의 번호가 상품 번호 (Button_Gold_0, Button_Gold_1, ...).
/// 지급은 FenrivikBilling 이 결제 검증 뒤에 한다.
/// </summary>
public class GoldBuy : Layer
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

	public void popupAnimation()
	{
		AnimationUtil.PopupAlphaIn(mSpriteBg.gameObject, new EventDelegate.Callback(onPopupInEnd), 1.0f);
		this.gameObject.SetActive(true);
	}

	public void onCancel()
	{
		GameObject.Destroy(this.gameObject);
	}

	public void onClickGoldBuy(GameObject button)
	{
		if (button.name.StartsWith("Button_Gold_")) {
			Base._instance.setSoundPlaySE("e_button");

			int index = int.Parse(button.name.Substring("Button_Gold_".Length));
			FenrivikBilling.Instance.InappPurchaseProduct(index);
		}

		if (button.name.Equals("Button_Close")) {
			onCancel();
		}
	}
}
