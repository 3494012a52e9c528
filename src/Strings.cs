public class Strings
{
	//--- 씬 이름 (씬 루트 오브젝트 이름과 같음)
	public const string SCENE_MAIN = "Main";
	public const string SCENE_INGAME = "InGame";
	public const string SCENE_STORE = "Store";
	public const string SCENE_DAYEND = "DayEnd";
	public const string SCENE_STORY = "Story";
	public const string SCENE_INFERENCE = "Inference";
	public const string SCENE_REMEMBER = "Remember";
	public const string SCENE_TUTORIAL = "Tutorial";

	//--- 스토리 타입 (Base.TYPE_STORY, 빈 문자열은 없음)
	public const string TYPE_STORY = "story";
	public const string TYPE_ENDING = "ending";
	public const string TYPE_GAMEOVER = "gameover";
	public const string TYPE_GAMEOVER_ENDING = "gameover_ending";
	public const string TYPE_ROOM_BEHIND = "room_behind";
	public const string TYPE_ROOM_ENDING = "room_ending";

	//--- 캐릭터 에셋번들
	public const string PATH_CHARACTER = "character";

	// 층 이름 (IngameScene 층 인덱스 0~3)
	public static readonly string[] MAP_NAME = { "1층", "2층", "3층", "4층" };

	// 스킵 저장이 있는 방 (Ingame.MAP_NAME_)
	public static readonly string[] MAP_NAME_SKIP = { "Cabinat", "32Class", "DramaRoom", "TRoom", "ComRoom" };

	// row 0: 캐릭터 스프라이트 (character 번들), row 1: 이름 스프라이트. col: 프로필 0~8
	public static readonly string[,] REMEMBER_CHARACTER = {
		{ "rem_char_1", "rem_char_2", "rem_char_3", "rem_char_4", "rem_char_5", "rem_char_6", "rem_char_7", "rem_char_8", "rem_char_9" },
		{ "rem_name_1", "rem_name_2", "rem_name_3", "rem_name_4", "rem_name_5", "rem_name_6", "rem_name_7", "rem_name_8", "rem_name_9" } };
}
