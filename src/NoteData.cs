/// <summary>
/// One row of xml/Remember/Remember (profile text, row = profile - 1).
/// </summary>
public class NoteData
{
	public string item_text = "";
}
