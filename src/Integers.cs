/// <summary>
/// Holds shared numeric tables and constants: per-case count tables, tutorial step codes, type
/// codes for script, inference and ending entries, and reward amounts. Most are const, which the
/// compiler copies into each place that uses them. The few static fields can be reassigned at run
/// time.
/// </summary>
public class Integers
{
    /// <summary>
    /// Two rows of nine values, and the column count matches NOTE_PERSON_CNT. A person numbered 1
    /// to 9 is read at that number minus one, so person 3 in the first row gives 6.
    /// </summary>
    public static readonly int[,] NOTE_PERSON_CLUE_CNT = { //row: case1, case2, col: person 1~9(range 0~9 -> -1), val : need 증거물 수
                                                      { 1,8,6,5,7,3,8,6,5},
                                                      { 2,9,7,6,8,4,9,7,7} };
    /// <summary>
    /// Two rows of ten values. The row index must be 0 or 1 and the column 0 to 9, or the lookup
    /// throws IndexOutOfRangeException.
    /// </summary>
    public static readonly int[,] DAY_GET_CLIE_CNT = {      //row: 1, 2 (day), row,col : character 2~10(name value) 
                                                   {21,6,3,3,4,1,2,2,2,8},
                                                   { 22,7,6,5, 6, 2, 4, 1, 3,11} };



    public const int TUTORIAL_STEP_1 = 100;
    /// <summary>
    /// Step values rise by 100, so 101 falls between steps 1 and 2 in numeric comparisons.
    /// </summary>
    public const int TUTORIAL_STEP_1_1 = 101;
    public const int TUTORIAL_STEP_2 = 200;
    public const int TUTORIAL_STEP_3 = 300;
    public const int TUTORIAL_STEP_4 = 400;
    public const int TUTORIAL_STEP_5 = 500;
    public const int TUTORIAL_STEP_6 = 600;
    public const int TUTORIAL_STEP_7 = 700;
    public const int TUTORIAL_STEP_8 = 800;
    public const int TUTORIAL_STEP_9 = 900;
    public const int TUTORIAL_STEP_10 = 1000;



    public const int XML_TYPE_TALK = 1;
    public const int XML_TYPE_CHOICE = 2;
    public const int XML_TYPE_END = 10;
    public const int XML_TYPE_END_CLUETALK = 1234;

    public const int XML_POPUP_KINDSELECT_NOTALK = 30;
    public const int XML_POPUP_KINDSELECT_TALK = 40;

    public const int XML_POPUP_CHARACTER_TALK = 59;
    public const int XML_CHARACTER_TALK_LEFT = 61;
    public const int XML_CHARACTER_TALK_RIGHT = 62;
    public const int XML_CHARACTER_TALK_END = 5678;

    public const int XML_HIDDEN_ITEM = 9999;
    public const int XML_HIDDEN_TALK = 8888;
    public const int XML_HIEEND_ITEM_END = 7777;

    public const int XML_POPUP_INFO = 50;
    public const int XML_SUGGEST = 80;

    public const int XML_DAYEND_SELECT_END = 2000;

    public const int XML_3_CHOICE_END_TALK = 11;// 듣고 싶은 이야기 선택식
    public const int XML_DAYEND_LAST_TALK = 12; // 마지막 작별인사 시퀀스 


    public const int XML_TYPE_ILLUST = 13;
    public const int XML_TYPE_TYPING = 14;
    public const int XML_TYPE_INFERENCE_START = 15;

    public const int XML_INAPP_SELECT = 3333;
    public const int XML_INAPP_RETURN_SELECT = 4444;
    public const int XML_INAPP_NEXT_SELECT = 5555;


    /// <summary>
    /// Inference codes sit in 1001 to 1009 and ending codes in 2001 to 2003, and none of the XML
    /// codes above falls in either range.
    /// </summary>
    public const int INFER_TYPE_TALK = 1001;
    public const int INFER_TYPE_CHOICE = 1002;
    public const int INFER_TYPE_END = 1003;
    public const int INFER_TYPE_ENDING_SELECT = 1009;

    public const int INFER_TYPE_RETURN = 1004;
    public const int INFER_TYPE_NEXT = 1005;
    public const int INFER_TYPE_SUGGEST = 1006;
    public const int INFER_TYPE_SUGGEST_NEXT = 1007;
    public const int INFER_TYPE_SUGGEST_RETUEN = 1008;

    public const int ENDING_TYPE_TALK = 2001;
    public const int ENDING_TYPE_ENDING_POPUP = 2002;
    public const int ENDING_TYPE_END = 2003;

    public const int INFERENCE_ENERGY_0 = 5;

    public const int NOTE_PERSON_CNT = 9;
    public const int NOTE_ITEM_CNT = 25;

    public const int GAMEOVER_PRICE = 1500;     //다이아로 
    public const int EVENT_GODL = 150;
    public const int PRICE_BEHIND = 750;
    /// <summary>
    /// Unlike the const prices, these values can change while running; a confirmed coupon adds
    /// COUPON_GOLD to the player's gold.
    /// </summary>
    public static int COUPON_GOLD = 500;
    public static int REVIEW_GOLD = 200;

    public const int INAPP_SELECT_GOLD = 1500;

    public static int VIDEO_DAY_COUNT = 10;
    public static int VIDEO_GOLD = 50;

    public const int NOTE_DETECTED_HINT = 2000;
    public static int KAKAO_YELLOW = 200;
}
