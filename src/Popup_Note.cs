using UnityEngine;

/// <summary>
/// 추리수첩 : 찾은 아이템과 인물 단서를 탭별로 보여 준다.
/// 탐정의직감, 탐정의렌즈 탭은 구입한 뒤에만 보인다.
/// </summary>
public class Popup_Note : Layer
{
	public GameObject mSpriteBg;
	public UILabel mLabelText;
	public GameObject Tab_Hint;
	public GameObject Tab_Rens;

	// 인물마다 단서 번호 0 ~ 11
	private const int PERSON_CLUE_CNT = 12;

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

		Tab_Hint.SetActive(UserInfoManager.instance().getSaveNoteDetected());
		Tab_Rens.SetActive(UserInfoManager.instance().getSaveNoteRens());

		mLabelText.text = getItemText();
	}

	/// <summary>
	/// Base 의 인스펙터 팝업이라 지우지 않고 숨긴다.
	/// </summary>
	public void onCancel()
	{
		this.gameObject.SetActive(false);
	}

	public void onClickNote(GameObject button)
	{
		if (button.name.Equals("Tab_Item")) {
			mLabelText.text = getItemText();
		}

		if (button.name.Equals("Tab_Person")) {
			mLabelText.text = getPersonText();
		}

		// 탐정의직감 : 인물마다 모은 단서 수 / 필요한 단서 수
		if (button.name.Equals("Tab_Hint") && UserInfoManager.instance().getSaveNoteDetected()) {
			int play = UserInfoManager.instance().getSavePlay();
			string text = string.Empty;
			for (int i = 0; i < Integers.NOTE_PERSON_CNT; i++) {
				int cnt = 0;
				for (int j = 0; j < PERSON_CLUE_CNT; j++) {
					if (UserInfoManager.instance().getSaveItem_Person(i, j)) {
						cnt++;
					}
				}
				text += string.Format("인물 {0} : {1} / {2}\n", i, cnt, Integers.NOTE_PERSON_CLUE_CNT[play, i]);
			}
			mLabelText.text = text;
		}

		// 탐정의렌즈 : 오늘 찾은 단서 수 / 오늘 찾을 단서 수
		if (button.name.Equals("Tab_Rens") && UserInfoManager.instance().getSaveNoteRens()) {
			int play = UserInfoManager.instance().getSavePlay();
			int day = UserInfoManager.instance().getSaveDay();
			mLabelText.text = string.Format("{0} 일째 날 획득 아이템 : {1} / {2}", day + 1, UserInfoManager.instance().getSaveDayClueCnt(), Integers.DAY_GET_CLIE_CNT[play, day]);
		}

		if (button.name.Equals("Button_Close")) {
			onCancel();
		}
	}

	/// <summary>
	/// 찾은 아이템 목록, 한 줄에 하나 (아이템 번호).
	/// </summary>
	public static string getItemText()
	{
		string text = string.Empty;
		for (int i = 0; i < Integers.NOTE_ITEM_CNT; i++) {
			if (UserInfoManager.instance().getSaveItem_Item(i)) {
				text += "아이템 " + i + "\n";
			}
		}
		return text;
	}

	/// <summary>
	/// 찾은 인물 단서 목록, 인물마다 한 줄 (인물 번호 : 단서 번호들).
	/// </summary>
	public static string getPersonText()
	{
		string text = string.Empty;
		for (int i = 0; i < Integers.NOTE_PERSON_CNT; i++) {
			string clue = string.Empty;
			for (int j = 0; j < PERSON_CLUE_CNT; j++) {
				if (UserInfoManager.instance().getSaveItem_Person(i, j)) {
					clue += " " + j;
				}
			}
			if (!clue.Equals(string.Empty)) {
				text += "인물 " + i + " : 단서" + clue + "\n";
			}
		}
		return text;
	}
}
