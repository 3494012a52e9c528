/*
 * Reads the ending question list from the XML resource on each call and writes the entry at the
 * given index into the title and hint labels. Start shows entry 2, and onClickEndingQ destroys the
 * popup object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_Eding_Q : MonoBehaviour
{
    public GameObject Popup_Ending_Q;
    public GameObject Label_Enidng_Title;
    public GameObject Label_Ending_Hint;

    public static bool isActionEndingQ = false;


    void Start()
    {

        openPopup_Ending_Q(2);
    }


    void Update()
    {

    }

    /// <summary>
    /// An index past the end of the parsed list throws before any label changes.
    /// </summary>
    public void openPopup_Ending_Q(int index)
    {
        List<EndingQData> ListEndingQ = new List<EndingQData>();
        ListEndingQ = XmlParser.Read<EndingQData>("xml/Remember/Ending_Q", false, false);
		Label_Enidng_Title.GetComponent<UILabel>().text = ListEndingQ[index].ending_title;
		Label_Ending_Hint.GetComponent<UILabel>().text = ListEndingQ[index].ending_hint; 

        Debug.Log("ListEndingQ[index].ending_title : " + ListEndingQ[index].ending_title + "  ListEndingQ[index].ending_hint : " + ListEndingQ[index].ending_hint);
    }

    public void onClickEndingQ()
    {
        Destroy(Popup_Ending_Q);
    }
}
