using UnityEngine;

/// <summary>
/// 추리 중 증거 제시용 수첩 : 찾은 아이템(Item_번호)이나 인물 단서(Person_인물_단서)를 제시한다.
/// InferenceManager 가 기대하는 종류와 번호를 미리 넣어 두고, 제시 결과는 Update 에서 isActionSuggest 로 읽어 간다.
/// </summary>
public class Inference_Note : MonoSingleton<Inference_Note>
{
	public GameObject mSpriteBg;
	public UILabel mLabelText;

	public bool isActionSuggest = false;
	// 1 맞음, 2 틀림
	public int mNoteTag;
	public int mInferItemIndex = -1;
	public int mInferClueIndex = -1;
	public string mInferItemType = string.Empty;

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

		mLabelText.text = Popup_Note.getItemText() + Popup_Note.getPersonText();
	}

	public void onCancel()
	{
		mLabelText.text = string.Empty;
		mSpriteBg.SetActive(false);
	}

	/// <summary>
	/// 찾지 않은 아이템이나 단서는 제시할 수 없다.
	/// </summary>
	public void onClickPresent(GameObject button)
	{
		string[] index = button.name.Split('_');
		bool right = false;

		if (index[0].Equals("Item")) {
			int item = int.Parse(index[1]);
			if (!UserInfoManager.instance().getSaveItem_Item(item)) {
				return;
			}
			right = mInferItemType.Equals("item") && item == mInferItemIndex;
		} else if (index[0].Equals("Person")) {
			int person = int.Parse(index[1]);
			int clue = int.Parse(index[2]);
			if (!UserInfoManager.instance().getSaveItem_Person(person, clue)) {
				return;
			}
			right = mInferItemType.Equals("person") && person == mInferItemIndex && clue == mInferClueIndex;
		} else {
			return;
		}

		if (right) {
			mNoteTag = 1;
		} else {
			mNoteTag = 2;
		}
		isActionSuggest = true;

		onCancel();
	}
}
