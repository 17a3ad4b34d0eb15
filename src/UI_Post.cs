/*
 * Lists the player's posts and claims all attachments in one request. The first BringIn wires the
 * buttons and fetches posts. Every fetch reply destroys the current rows, stores the data in
 * UserMain, and rebuilds, sorts and positions one row per post. Row callbacks either remove a
 * deleted post or mark it read, then lay the list out again. A claim-all reply is applied to
 * UserMain, shows a summary popup and any unit popups in turn, and then fetches the list again.
 */
using UnityEngine;
using System.Collections.Generic;


public class UI_Post : UIBase 
{
    const float START_Y = 120;
    const float TERM = 140;

    List<PostListItem_Obj> m_PostList = new List<PostListItem_Obj>();

    public tk2dUIScrollableArea m_Scroll;

    public Transform m_PostListTr;

    public TextMesh m_NullText;

    public tk2dUIItem m_AllPostGetItemBtn;

    public tk2dUIItem m_BtnClose;

    /// <summary>
    /// Allows one claim-all per BringIn. It is set true on each BringIn and false after a claim-all
    /// reply, so a later tap only shows a message until the screen is brought in again.
    /// </summary>
    bool bGetAllPostFlag;

    public override void BringIn()
    {
        base.BringIn();

        UIManager.instance.hide_BotBtn(true);

        bGetAllPostFlag = true;

        if (!m_bInit)
        {
            m_bInit = true;
            m_AllPostGetItemBtn.OnClick += AllPostGetItem;
            m_BtnClose.OnClick += TouchOutBtn;

            m_NullText.text = TextData.PostUIText[3];

            GetPostData();
        }
    }

    public override void backPopUp()
    {
        base.backPopUp();

        UserMain.instance.savePostTime();
        UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.All);
    }

    void TouchOutBtn()
    {
        UIManager.instance.release_UI();
        UIManager.instance.BringIn_UI();
    }

    void GetPostData()
    {
        NetManager.instance.GetPostData(ReceivePostDataDel);
    }

    void ReceivePostDataDel(Dictionary<string, object> _data)
    {
        // Old rows are destroyed first, so the refetch after a claim-all does not leave
        // duplicates.
        for (int i = 0; i < m_PostList.Count; i++)
        {
            Destroy(m_PostList[i].gameObject);
        }
        m_PostList.Clear();

        // UserMain must take the reply before get_PostDataList is read, because the rows are built
        // from that list.
        UserMain.instance.set_PostData(_data);

        List<PostData> data = UserMain.instance.get_PostDataList();

        for (int i = 0; i < data.Count; i++)
        {
            make_PostListItem(data[i]);
        }

        set_PostList();
    }

    void set_PostList()
    {
        // Sorting happens before positioning, so the on-screen order follows PostListCompare
        // rather than the order of the data list.
        m_PostList.Sort(new PostListCompare(true));

        m_NullText.gameObject.SetActive(m_PostList.Count == 0);

        int textCnt = 0;
        for (int i = 0; i < m_PostList.Count; i++)
        {
            m_PostList[i].transform.localPosition = get_Position(textCnt++);
        }

        // Content length covers every row at TERM each; for example, five posts give 700.
        m_Scroll.ContentLength = TERM * textCnt;
    }

    void make_PostListItem(PostData _data)
    {
        GameObject _obj = Instantiate(Resources.Load("UI_RH/PostUI/PostListItem_Obj")) as GameObject;
        PostListItem_Obj _item = _obj.GetComponent<PostListItem_Obj>();

        _item.transform.parent = m_PostListTr;
        _item.set_PostData(_data, PostReadDel);

        m_PostList.Add(_item);
    }

    Vector3 get_Position(int _line)
    {
        float posY = START_Y - (TERM * _line);
        Vector3 _pos = new Vector3(0, posY, -10);

        return _pos;
    }

    void PostReadDel(PostListItem_Obj _item, bool _delete)
    {
        // A deleted row leaves both the list and the scene; otherwise the post is only marked read
        // and redrawn. In either case the list is sorted and laid out again.
        if (_delete)
        {
            m_PostList.Remove(_item);
            Destroy(_item.gameObject);
        }
        else
        {
            _item.postData.isRead = true;
            _item.Refresh();
        }

        set_PostList();
    }

    void AllPostGetItem()
    {
        bool bPost = false;
        for (int i = 0; i < m_PostList.Count; i++)
        {
            // One post with attachments is enough to allow the request, so the scan stops at the
            // first one.
            if (m_PostList[i].postData.bHaveItem == true)
            {
                bPost = true;
                break;
            }
        }

        // If no post holds items, or a claim-all already ran in this BringIn, only the
        // PopUpText[37] message is shown.
        if (bPost && bGetAllPostFlag)
        {
            NetManager.instance.GetAddedItem("-1", 0, ReceiveGetAddedItem, 0);
        }
        else
        {
            PopUpManager.instance.addTimePopDialog(TextData.PopUpText[37]);
        }
    }

    void ReceiveGetAddedItem(Dictionary<string, object> data)
    {
        List<GetItemData> m_List = new List<GetItemData>();

        int tableIdx = 0;
        long addNum = 0;
        long haveNum = 0;

        if (data.ContainsKey(JsonKey.SoStn))
        {
            List<object> UnitPieceArr = JsonDecode.toList(JsonKey.SoStn, data);
            for (int i = 0; i < UnitPieceArr.Count; i++)
            {
                var UnitPiece = (List<object>)UnitPieceArr[i];
                tableIdx = System.Convert.ToInt32(UnitPiece[0]);
                addNum = System.Convert.ToInt32(UnitPiece[1]);
                // haveNum is worked out before updateSeverPoint, so it is the received value minus
                // the count held before the update. For example, 15 received with 10 held gives 5.
                // Each category below repeats this, and the results go into m_List for the summary
                // popup.
                haveNum = addNum - UserMain.instance.get_UnitPiece(tableIdx);
                
                UserMain.instance.updateSeverPoint(MoneyType.SoStn, tableIdx, addNum);

                GetItemData iData = new GetItemData(MoneyType.SoStn, tableIdx, haveNum);

                m_List.Add(iData);
            }
        }

        if (data.ContainsKey(JsonKey.PmtMtrLst))
        {
            List<object> UpgradeUnitArr = JsonDecode.toList(JsonKey.PmtMtrLst, data);
            for (int i = 0; i < UpgradeUnitArr.Count; i++)
            {
                var UpgradeUnit = (List<object>)UpgradeUnitArr[i];
                tableIdx = System.Convert.ToInt32(UpgradeUnit[0]);
                addNum = System.Convert.ToInt32(UpgradeUnit[1]);
                haveNum = addNum - UserMain.instance.get_UpgradeUnitMatCount(tableIdx);

                UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, tableIdx, addNum);

                GetItemData iData = new GetItemData(MoneyType.PmtMtr, tableIdx, haveNum);

                m_List.Add(iData);
            }
        }

        if (data.ContainsKey(JsonKey.UpMtrLst))
        {
            List<object> EquipmentArr = JsonDecode.toList(JsonKey.UpMtrLst, data);
            for (int i = 0; i < EquipmentArr.Count; i++)
            {
                var Equipment = (List<object>)EquipmentArr[i];
                tableIdx = System.Convert.ToInt32(Equipment[0]);
                addNum = System.Convert.ToInt32(Equipment[1]);
                haveNum = addNum - UserMain.instance.get_EquipmentMatCount(tableIdx);

                UserMain.instance.updateSeverPoint(MoneyType.UpMtr, tableIdx, addNum);

                GetItemData iData = new GetItemData(MoneyType.UpMtr, tableIdx, haveNum);

                m_List.Add(iData);
            }
        }

        if (data.ContainsKey(JsonKey.EtcItLst))
        {
            List<object> EtcItemArr = JsonDecode.toList(JsonKey.EtcItLst, data);
            for (int i = 0; i < EtcItemArr.Count; i++)
            {
                var EtcItem = (List<object>)EtcItemArr[i];
                tableIdx = System.Convert.ToInt32(EtcItem[0]);
                addNum = System.Convert.ToInt32(EtcItem[1]);
                haveNum = addNum - UserMain.instance.get_EtcItemCount(tableIdx);

                UserMain.instance.updateSeverPoint(MoneyType.EtcIt, tableIdx, addNum);

                GetItemData iData = new GetItemData(MoneyType.EtcIt, tableIdx, haveNum);

                m_List.Add(iData);
            }
        }

        if (data.ContainsKey(JsonKey.Goods))
        {//골드, 스타, 닥스턴, 코인
            List<object> goodsArr = JsonDecode.toList(JsonKey.Goods, data);
            for (int i = 0; i < goodsArr.Count; i++)
            {
                var goods = (List<object>)goodsArr[i];
                // For Goods, the first slot is a money type rather than a table index, so the
                // summary entry uses 0 as its index.
                tableIdx = System.Convert.ToInt32(goods[0]);
                addNum = System.Convert.ToInt64(goods[1]);
                haveNum = addNum - UserMain.instance.playerPoint((MoneyType)tableIdx);

                UserMain.instance.updateSeverPoint((MoneyType)tableIdx, addNum);

                m_List.Add(new GetItemData((MoneyType)tableIdx, 0, haveNum));
            }
        }

        if (data.ContainsKey(JsonKey.MonLst))
        {//몬스터
            List<object> unitArr = JsonDecode.toList(JsonKey.MonLst, data);
            for (int i = 0; i < unitArr.Count; i++)
            {
                var unitData = (List<object>)unitArr[i];
                UserMain.instance.set_NewUnit(System.Convert.ToInt32(unitData[0]), System.Convert.ToInt32(unitData[1]));
                Debug.Log("MonLst : " + i);
                // A 0 is appended before the entry joins the unit popup queue; SoStnLog entries
                // are queued unchanged.
                unitData.Add(0);
                GetUnitList.Add(unitData);

                if (!GameData.GetGatchaNewUnit.Contains(System.Convert.ToInt32(unitData[0])))
                    GameData.GetGatchaNewUnit.Add(System.Convert.ToInt32(unitData[0]));
            }
        }

        if (data.ContainsKey(JsonKey.SoStnLog))
        {
            List<object> unitArr = JsonDecode.toList(JsonKey.SoStnLog, data);
            for (int i = 0; i < unitArr.Count; i++)
            {
                GetUnitList.Add((List<object>)unitArr[i]);
                Debug.Log("SoStnLog : " + i);
            }
        }

        // Unit popups start here, before the summary popup is requested. Each one's end delegate
        // shows the next.
        GetUnitPopup();

        // An empty reward list, such as a reply holding only MonLst units, shows the same message
        // as a claim with nothing to take.
        if (m_List.Count > 0)
        {
            PopupData _popData = new PopupData(string.Empty);
            _popData.set_Object(m_List);

            PopUpManager.instance.addPopDialog(PopUpUI.PostGetItemPop, _popData);
        }
        else
        {
            PopUpManager.instance.addTimePopDialog(TextData.PopUpText[37]);
        }
        // Blocks further claim-all requests until the next BringIn. The list is then fetched again
        // so that rows reflect the claim.
        bGetAllPostFlag = false;

        GetPostData();
    }

    /// <summary>
    /// The index persists across claims, so a later claim-all continues the popup chain from the
    /// first entry not yet shown.
    /// </summary>
    List<List<object>> GetUnitList = new List<List<object>>();
    int GetUnitListIDX = 0;

    void GetUnitPopup()
    {
        if (GetUnitListIDX < GetUnitList.Count)
        {
            SoundManager.instance.playFxSound(SoundIndex.Gacha_result);
            List<object> unitData = GetUnitList[GetUnitListIDX];
            PopupData _popupData = new PopupData(string.Empty, GetUnitPopEndDel);
            _popupData.set_Object(unitData);
            PopUpManager.instance.addPopDialog(PopUpUI.GetUnitPopUp, _popupData);
            GetUnitListIDX++;
        }
    }

    void GetUnitPopEndDel(PopResult _result, object _param)
    {
        GetUnitPopup();
    }
}
