/*
 * Fetches the cheer point history on the first BringIn and builds one row per entry in the reply,
 * showing the empty text when there are none. backPopUp releases and drops the rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_GuildEncourageHis : UIBase {
    public tk2dUIItem m_BackBtn = null;
    public Transform m_ScrollTr = null;
    public tk2dUIScrollableArea m_ScrollArea = null;
    public TextMesh m_EmptyText = null;
    Object tempObj = null;

    private int START_Y = 118;
    private int GAP_Y = 126;

    Vector3 listPos = Vector3.zero;

    List<EncourageHisListItem> m_HisList = new List<EncourageHisListItem>();

    void Start()
    {
        m_BackBtn.OnClick += UIManager.instance.TouchBackUIBtn;
    }
    public override void BringIn()
    {
        base.BringIn();
        if (m_bInit == false)
        {
            m_bInit = true;
            NetManager.instance.Send_BldAlcEncgHis(Receive_BldAlcEncgHis);
        }
    }
    public override void backPopUp()
    {
        base.backPopUp();
        Release();
    }
    private void Release()
    {
        for(int i=0; i<m_HisList.Count; i++)
        {
            m_HisList[i].Release();
        }
        m_HisList.Clear();
    }

    private void Receive_BldAlcEncgHis(Dictionary<string, object> _data)
    {
        List<object> temp = JsonDecode.toList(JsonKey.RevWspHis, _data);

        m_EmptyText.text = TextData.GuildUIText[33];
        m_EmptyText.gameObject.SetActive( temp.Count == 0);

        tempObj = Resources.Load("UI_RH/ListItem/EncourageHisListItem");


        for (int i = 0; i < temp.Count; i++)
        {
            Dictionary<string, object> bufData = (Dictionary<string, object>)temp[i];
            
            GameObject tempitem = Instantiate(tempObj) as GameObject;
            tempitem.transform.parent = m_ScrollTr;
            tempitem.transform.localScale = Vector3.one;
            // Row i sits at y = 118 - 126 * i, so row 1 is at -8.
            listPos.y = START_Y + (-GAP_Y * i);
            tempitem.transform.localPosition = listPos;
            EncourageHisListItem hisItem = tempitem.GetComponent<EncourageHisListItem>();
            hisItem.set_ListItem(bufData);
            m_HisList.Add(hisItem);
        }
        // Scroll length is rows * 126 + 10; with no rows it is 10.
        m_ScrollArea.ContentLength = (GAP_Y * m_HisList.Count) + 10;
    }
   
}
