/// <summary>
/// One row of a story, day-end, room or inference script (xml/...). Absent attributes keep these
/// initializers: strings are empty, numbers 0, ending_index -1 (no ending button).
/// </summary>
public class IngameData
{
	public int index = 0;
	public int type = 0;
	public int tag = 0;

	// 대화
	public string name = "";
	public string message = "";
	public string animation = "";
	public string background = "";
	public string bgm = "";
	public string sound = "";

	// 캐릭터 (L, C, R)
	public int character_focus = 0;
	public string character_L_body = "";
	public string character_L_face = "";
	public string character_L_acc = "";
	public string character_C_body = "";
	public string character_C_face = "";
	public string character_C_acc = "";
	public string character_R_body = "";
	public string character_R_face = "";
	public string character_R_acc = "";

	// 선택지
	public string select_msg_1 = "";
	public string select_msg_2 = "";
	public string select_msg_3 = "";
	public int answer_tag_1 = 0;
	public int answer_tag_2 = 0;
	public int answer_tag_3 = 0;

	// 아이템 / 증거
	public string item_type = "";
	public string item_img = "";
	public string item_text = "";
	public int item_get = 0;
	public int item_index = 0;
	public int item_clue = 0;
	public int hidden_item = 0;

	// 단서 버튼
	public int clue_cnt = 0;
	public int position_x_1 = 0;
	public int position_y_1 = 0;
	public int position_x_2 = 0;
	public int position_y_2 = 0;
	public int position_x_3 = 0;
	public int position_y_3 = 0;
	public int position_x_4 = 0;
	public int position_y_4 = 0;
	public int position_x_5 = 0;
	public int position_y_5 = 0;

	// 추리 / 엔딩 / 일러스트 / 인앱
	public int inference_index = 0;
	public int ending_index = -1;
	public string illust_before = "";
	public string illust_after = "";
	public string price = "";
}
