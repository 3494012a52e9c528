using UnityEngine;

/// <summary>
/// 방 대화 중 증거 제시용 수첩 : 찾은 인물 단서 중 하나를 제시한다.
/// Ingame 이 기대하는 인물/단서(mPersonIndex, mClueIndex)와 같으면 mTag 1, 다르면 2 로 제시 대사를 시작한다.
/// </summary>
public class Ingame_Note : MonoSingleton<Ingame_Note>
{
	public GameObject mSpriteBg;
	public UILabel mLabelText;

	public override void Init()
	{
		mSpriteBg.SetActive(false);
	}

	public void onPopupInEnd()
	{
	}

	public void openNotePopupDefalut()
	{
		AnimationUtil.PopupAlphaIn(mSpriteBg.gameObject, new EventDelegate.Callback(onPopupInEnd), 1.0f);
		mSpriteBg.SetActive(true);

		mLabelText.text = Popup_Note.getPersonText();
	}

	/// <summary>
	/// 제시하지 않고 닫으면 선택지로 돌아간다 (열 때 Ingame 이 선택지를 닫았다).
	/// </summary>
	public void onCancel()
	{
		close();
		Ingame ingame = MonoSingleton<Ingame>.Instance;
		ingame.NEXT_TYPE = string.Empty;
		ingame.openPopup(ingame.Popup_Msg_Select, 1f, 0f, 1f);
	}

	void close()
	{
		mLabelText.text = string.Empty;
		mSpriteBg.SetActive(false);
	}

	/// <summary>
	/// 버튼 이름 : Person_인물_단서 (예 Person_2_5). 찾지 않은 단서는 제시할 수 없다.
	/// </summary>
	public void onClickPresent(GameObject button)
	{
		if (button.name.StartsWith("Person_")) {
			string[] index = button.name.Split('_');
			int person = int.Parse(index[1]);
			int clue = int.Parse(index[2]);

			if (!UserInfoManager.instance().getSaveItem_Person(person, clue)) {
				return;
			}

			Ingame ingame = MonoSingleton<Ingame>.Instance;
			if (person == ingame.mPersonIndex && clue == ingame.mClueIndex) {
				ingame.mTag = 1;
			} else {
				ingame.mTag = 2;
			}

			close();

			// onSuggestCallback 은 1 번 줄부터라서 0 번 줄은 여기서 직접 연다.
			ingame.loadSuggesetData();
		}
	}
}
