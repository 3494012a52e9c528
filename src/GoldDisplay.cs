/*
 * Keeps a label in step with the saved gold: while enabled, updateGold is subscribed to six
 * gold-change events and the label is redrawn at once. OnDisable unsubscribes the same six, so a
 * hidden or destroyed display is not called.
 */
using UnityEngine;

/// <summary>
/// 상단 바의 골드 표시 : 켜져 있는 동안 골드가 바뀌었다는 알림을 받아 라벨을 고친다.
/// </summary>
public class GoldDisplay : MonoBehaviour
{
	public UILabel Label_Gold;

	void OnEnable()
	{
		Base.RefreshNotification += updateGold;
		StoreManager.EventUpdateGold += updateGold;
		RememberScene.EventUpdateGold += updateGold;
		Ingame.EventUpdateGold += updateGold;
		IngameScene.EventUpdateGold += updateGold;
		Popup_Video.EventUpdateGold += updateGold;

		updateGold();
	}

	void OnDisable()
	{
		Base.RefreshNotification -= updateGold;
		StoreManager.EventUpdateGold -= updateGold;
		RememberScene.EventUpdateGold -= updateGold;
		Ingame.EventUpdateGold -= updateGold;
		IngameScene.EventUpdateGold -= updateGold;
		Popup_Video.EventUpdateGold -= updateGold;
	}

	void updateGold()
	{
		Label_Gold.text = string.Empty + UserInfoManager.instance().getGold();
	}
}
