/*
 * Runs a store screen. Start reads the saved play round, loads the item records from an XML
 * resource, fills six item rows from them, and then fades in the selection popup. The store button
 * swaps that popup for the scrollable item list, and a buy button stores its 1-based number in
 * mBtnNumber and opens a confirmation popup filled from that row's widgets. Confirming checks gold
 * against the XML price, deducts it and flags the item as bought, then shows a notice that after
 * 2.5 seconds raises EventUpdateGold and rebuilds the rows. The dim backdrop Popup and TempObject
 * are shared by every popup: TempObject holds the one most recently opened, and closePopup hides
 * that one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class StoreManager : Scene
{

	public GameObject Popup = null;
	public GameObject TempObject = null;
	public GameObject Popup_Select = null;
	public GameObject Item_ScrollView = null;
	/// <summary>
	/// Rows are indexed 0 to 5 by setITemUI; each row's buy button is named Button_Item_Buy_N with
	/// N equal to the index plus 1.
	/// </summary>
	public GameObject[] Item;
	/// <summary>
	/// Holds -1 until a buy button is tapped; onclickItemBuy and buyCheckPopup subtract 1 from it
	/// to index Item and mListStoreItem.
	/// </summary>
	private int mBtnNumber = -1;
	public GameObject Popup_Buy = null;
	public UILabel Label_Item_Price;
	public UISprite Sprite_Item_Img;
	public UILabel Label_Item_Text;
	public GameObject Popup_Buy_Check = null;		// 구매하셨습니다 
	public UILabel Label_Buy_Check;		// 구매하셨습니다 
	public UISprite Sprite_Buy_Check;		// 구매하셨습니다 
	/// <summary>
	/// The list order matches Item, and setITemUI reads entries 0 to 5, so the XML must yield at
	/// least six records.
	/// </summary>
	private List<StoreItemData> mListStoreItem;
	/// <summary>
	/// Read once in Start; 0 selects the first-round rules, and any other value selects the
	/// later-round rules.
	/// </summary>
	private int mPlay;


	#region event
	/// <summary>
	/// nextPopup raises this with no null check, so a subscriber must be attached by the time a
	/// purchase completes.
	/// </summary>
	static public event Action EventUpdateGold = null;
	#endregion

	// Use this for initialization
	void Start ()
	{
		mPlay = UserInfoManager.instance().getSavePlay();
		// storeItemSetting runs synchronously on the next line, so the rows are filled before
		// start_ fires 0.1 seconds later.
		Invoke("start_", 0.1f);
		storeItemSetting();

	}

	// Update is called once per frame
	void Update ()
	{

	}

	void start_() {
		StartCoroutine(openPopup(Popup_Select, 0.5f, 0.5f));
	}

	void storeItemSetting() {

		// This empty list is replaced at once by the parser's result.
		mListStoreItem = new List<StoreItemData>();

		mListStoreItem = XmlParser.Read<StoreItemData>("xml/StoreItem/StoreItem", false, false);
		Debug.Log("mListStoreItem count : " + mListStoreItem.Count);

		setITemUI();

	}

	/// <summary>
	/// Makes the backdrop transparent, waits duration1, then activates it and fades it to opaque
	/// over 0.5 seconds, waits duration2, and then shows the target; with 0.5 and 0.5 the target
	/// appears about one second after the call.
	/// </summary>
	IEnumerator openPopup(GameObject openPopup, float duration1, float duration2)
	{
		Popup.GetComponent<UI2DSprite>().color = new Color(1, 1, 1, 0);
		yield return new WaitForSeconds(duration1);

		Popup.SetActive(true);
		TweenAlpha.Begin(Popup, 0.5f, 1);

		yield return new WaitForSeconds(duration2);

		TempObject = openPopup;
		TempObject.SetActive(true);
	}

	/// <summary>
	/// The argument is not used: whatever TempObject holds is hidden and cleared, together with the
	/// backdrop.
	/// </summary>
	void closePopup(GameObject closePopup)
	{
		TweenAlpha.Begin(Popup, 0.5f, 0);
		Popup.SetActive(false);
		TempObject.SetActive(false);
		TempObject = null;
	}

	void openItem() {
		Item_ScrollView.SetActive(true);
		Item_ScrollView.GetComponent<UI2DSprite>().color = new Color(1, 1, 1, 0);
		TweenAlpha.Begin(Item_ScrollView, 1f, 1);
	}

	void closeItem() {
		Item_ScrollView.SetActive(false);
		TweenAlpha.Begin(Item_ScrollView, 1f, 0);
	}

	public void onClickSelect(GameObject button)
	{
		// Hides the selection popup, shows the list, and reloads the XML and the rows.
		if (button.name.Equals("Button_Store"))
		{
			closePopup(Popup);
			openItem();
			storeItemSetting();
		}
		if (button.name.Equals("Button_Out")) 
		{
			SceneManager.Instance.popScene();
		}

	}

	public void onClickItemSelct(GameObject button) {
		// setITemUI gives sold-out buttons this sprite, so tapping them does nothing.
		if (button.GetComponent<UISprite>().spriteName.Equals("p08_item_img2"))
		{
			return;
		}
		if (button.name.Equals("Button_Item_Close")) {
			closeItem();
			StartCoroutine(openPopup(Popup_Select, 0.1f, 0.1f));
		} else {
			// Drops the 16-character prefix "Button_Item_Buy_", so "Button_Item_Buy_3" gives 3;
			// int.Parse throws if the rest is not a number.
			string num = button.name.Substring(16);
			mBtnNumber = int.Parse(num);
			// Rebuilding the name rejects forms that parse but differ; for example,
			// "Button_Item_Buy_03" parses to 3, but "Button_Item_Buy_3" does not match it.
			if (button.name.Equals("Button_Item_Buy_" + mBtnNumber)) {
				string mBuyBtn = "Button_Item_Buy_" + mBtnNumber;

				// 0 == 1회차, 1 == 2회차
				if (mPlay == 0)
				{
					// 2회차에서는 첫번째 아이템이 구입됨.
					if (mBtnNumber - 1 > 0)
					{
						// Taken for any button above 1, so in the first round only item 1 can be
						// bought.
						return;
					}
					// 이미 구입한 물품일때 리턴
                    if (UserInfoManager.instance().getSaveStoreItem(mBtnNumber - 1))
                    {
                        // The purchase flag slot is mBtnNumber - 1, the same 0-based slot that
                        // setITemUI checks.
                        Debug.Log("아이템이따 0");
                        return;
                    }


                    Debug.Log("아이템엄따 0");
                    closeItem();
                    // The popup fields are filled right away by itemInfo, before the 0.2-second
                    // open delay ends.
                    StartCoroutine(openPopup(Popup_Buy, 0.1f, 0.1f));
                    itemInfo(mBtnNumber);
				} else {

					// 이미 구입한 물품일때 리턴
                    if (UserInfoManager.instance().getSaveStoreItem(mBtnNumber - 1))
                    {
                        Debug.Log("아이템이따 1");
                        return;
                    }

                    Debug.Log("아이템엄따 1");

                    closeItem();
                    StartCoroutine(openPopup(Popup_Buy, 0.1f, 0.1f));
                    itemInfo(mBtnNumber);
                }
            }
        }
    }

	/// <summary>
	/// Copies the price, name and image from the tapped row's widgets rather than from
	/// mListStoreItem, so it shows what setITemUI last wrote; btnNum is 1-based.
	/// </summary>
	void itemInfo(int btnNum) {
		Label_Item_Price.text = Item[btnNum-1].transform.FindChild("bg").FindChild("Button_Item_Buy_"+btnNum).FindChild("Label_Item_Price").GetComponent<UILabel>().text;
		// The row label already carries the same colour markup from setITemUI.
		Label_Item_Text.text = "[7CFC00]" + Item[btnNum - 1].transform.FindChild("bg").FindChild("Item_Name").FindChild("Label_Item_Name").GetComponent<UILabel>().text + "[-]\n구매하시겠습니까?";
		Sprite_Item_Img.spriteName = Item[btnNum-1].transform.FindChild("bg").FindChild("Item_Img").FindChild("img").GetComponent<UISprite>().spriteName;
		Debug.Log("price : " + Label_Item_Price.text + " item_Name : " +  Label_Item_Text.text+ " item_Img : " + Sprite_Item_Img.spriteName);

	}

	public void onclickItemBuy(GameObject button) {
		if (button.name.Equals("Button_Buy_Close")) {
			closePopup(Popup_Buy);
			openItem();
		}
        if (button.name.Equals("Button_Buy"))
        {
            int gold = UserInfoManager.instance().getGold();
            // The charge comes from the XML record, not from the displayed price label.
            int price = mListStoreItem[mBtnNumber - 1].item_price;
            Debug.Log("gold : " + gold + " mListStoreItem[mBtnNumber - 1].item_price : " + mListStoreItem[mBtnNumber - 1].item_price);
            // Equal gold is enough: a price of 100 with 100 gold passes.
            if (price > gold)
            {
                Debug.Log("돈없음 못ㅋ삼ㅋ");
                Base._instance.onPopupGoldEmpty();
                return;
            }

            int saveDay = UserInfoManager.instance().getSaveDay();
            // Gold is deducted and the slot is flagged before any notice is shown.
            saveItemProcess(mBtnNumber - 1, price);

            Base._instance.adbrixItem(mBtnNumber - 1);

            closePopup(Popup_Buy);
            buyCheckPopup();
            // buyCheckPopup has already scheduled nextPopup for 2.5 seconds, while this shows the
            // notice after about 1 second, so it stays visible for roughly 1.5 seconds.
            StartCoroutine(openPopup(Popup_Buy_Check, 0.5f, 0.5f));

           
        }
	}

	void buyCheckPopup() {
        Base._instance.setSoundPlaySE("e_buy");
        Label_Buy_Check.text = Item[mBtnNumber - 1].transform.FindChild("bg").FindChild("Item_Name").FindChild("Label_Item_Name").GetComponent<UILabel>().text + "\n구매하셨습니다.";
		// Reuses the image that itemInfo set for the confirmation popup.
		Sprite_Buy_Check.spriteName = Sprite_Item_Img.spriteName;
		Invoke("nextPopup", 2.5f);
	}

	/// <summary>
	/// Refreshes gold listeners, returns to the list, and rebuilds the rows so the bought item
	/// shows as sold out.
	/// </summary>
	void nextPopup() {
        EventUpdateGold();
        closePopup(Popup_Buy_Check);
		openItem();
		setITemUI();
	} 

	/// <summary>
	/// For each of the six rows, writes the name and image, then sets the buy button either to
	/// buyable (p08_btn_item with the price) or to sold out (p08_item_img2 with an empty price),
	/// and finally writes the description.
	/// </summary>
	void setITemUI() {
		for (int i = 0; i < 6; i++) {
			Item[i].transform.FindChild("bg").FindChild("Item_Name").FindChild("Label_Item_Name").GetComponent<UILabel>().text = "[7CFC00]" + mListStoreItem[i].item_name + "[-]";
			Item[i].transform.FindChild("bg").FindChild("Item_Img").FindChild("img").GetComponent<UISprite>().spriteName = mListStoreItem[i].item_img;


			// 아이템 구매에서 아이템 목록이없으면 품절. 1회차
			int saveDay = UserInfoManager.instance().getSaveDay();
			// In the first round, save days 4, 8, 9 and 0 show every row as sold out; on other
			// days only row 0 can be buyable, and only while it is unbought.
			if (mPlay == 0) {
                switch (saveDay)
                {
                    case 4:
                    case 8:
                    case 9:
                    case 0:
                        if (i == 0)
                        {
                            Item[0].transform.FindChild("bg").FindChild("Button_Item_Buy_1").GetComponent<UIButton>().normalSprite = "p08_item_img2";
                            Item[0].transform.FindChild("bg").FindChild("Button_Item_Buy_1").FindChild("Label_Item_Price").GetComponent<UILabel>().text = string.Empty;
                        }
                        else
                        {
                            Item[i].transform.FindChild("bg").FindChild("Button_Item_Buy_" + (i + 1)).GetComponent<UIButton>().normalSprite = "p08_item_img2";
                            Item[i].transform.FindChild("bg").FindChild("Button_Item_Buy_" + (i + 1)).FindChild("Label_Item_Price").GetComponent<UILabel>().text = string.Empty;
                        }
                        break;
                    default:
							// 아이템 구매여부부터 체크
							if (UserInfoManager.instance().getSaveStoreItem(i))
							{
								Item[i].transform.FindChild("bg").FindChild("Button_Item_Buy_" + (i + 1)).GetComponent<UIButton>().normalSprite = "p08_item_img2";
								Item[i].transform.FindChild("bg").FindChild("Button_Item_Buy_" + (i + 1)).FindChild("Label_Item_Price").GetComponent<UILabel>().text = string.Empty;
							}
							// 첫번째 아이템은
							else if (i == 0)
							{
								Item[i].transform.FindChild("bg").FindChild("Button_Item_Buy_" + (i + 1)).GetComponent<UIButton>().normalSprite = "p08_btn_item";
								Item[i].transform.FindChild("bg").FindChild("Button_Item_Buy_" + (i + 1)).FindChild("Label_Item_Price").GetComponent<UILabel>().text = "" + mListStoreItem[i].item_price;
							}
							else
							{
								Item[i].transform.FindChild("bg").FindChild("Button_Item_Buy_" + (i + 1)).GetComponent<UIButton>().normalSprite = "p08_item_img2";
								Item[i].transform.FindChild("bg").FindChild("Button_Item_Buy_" + (i + 1)).FindChild("Label_Item_Price").GetComponent<UILabel>().text = string.Empty;
							}
						break;
                }

            }
			// 아이템 구매에서 아이템 목록이없으면 품절. 2회차
			else {
				// In later rounds, unbought rows show their price and bought rows show as sold
				// out.
				if (!UserInfoManager.instance().getSaveStoreItem(i))
				{
					Item[i].transform.FindChild("bg").FindChild("Button_Item_Buy_" + (i + 1)).GetComponent<UIButton>().normalSprite = "p08_btn_item";
					Item[i].transform.FindChild("bg").FindChild("Button_Item_Buy_" + (i + 1)).FindChild("Label_Item_Price").GetComponent<UILabel>().text = "" + mListStoreItem[i].item_price;
				}
				else
				{
					Item[i].transform.FindChild("bg").FindChild("Button_Item_Buy_" + (i + 1)).GetComponent<UIButton>().normalSprite = "p08_item_img2";
					Item[i].transform.FindChild("bg").FindChild("Button_Item_Buy_" + (i + 1)).FindChild("Label_Item_Price").GetComponent<UILabel>().text = string.Empty;
				}
				// Row 0 is then forced to sold out whatever was set above, so in later rounds only
				// rows 1 to 5 can be bought.
				if (i == 0)
				{
					Item[i].transform.FindChild("bg").FindChild("Button_Item_Buy_" + (i + 1)).GetComponent<UIButton>().normalSprite = "p08_item_img2";
					Item[i].transform.FindChild("bg").FindChild("Button_Item_Buy_" + (i + 1)).FindChild("Label_Item_Price").GetComponent<UILabel>().text = string.Empty;
				}
			}


            // "nnn" in the XML text marks a line break, so "AnnnB" becomes "A", a newline, and
            // "B".
            Item[i].transform.FindChild("bg").FindChild("Item_Text").GetComponent<UILabel>().text = mListStoreItem[i].item_text.Replace("nnn", "\n");

		}
	}

	/// <summary>
	/// No gold check happens here; onclickItemBuy does it before calling.
	/// </summary>
	void saveItemProcess(int item_index, int minus_gold) {
        UserInfoManager.instance().setMinusGold(minus_gold);
        UserInfoManager.instance().setSaveStoreItem(item_index, true);
        Debug.Log("세이브 : " + UserInfoManager.instance().getGold());
	}
		
}
