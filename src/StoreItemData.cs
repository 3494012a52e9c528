/// <summary>
/// One row of xml/StoreItem/StoreItem.
/// </summary>
public class StoreItemData
{
	public string item_name = "";
	public string item_img = "";
	public string item_text = "";
	public int item_price = 0;
}
