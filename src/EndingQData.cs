/// <summary>
/// One row of xml/Remember/Ending_Q (ending title and hint, row = ending - 1).
/// </summary>
public class EndingQData
{
	public string ending_title = "";
	public string ending_hint = "";
}
