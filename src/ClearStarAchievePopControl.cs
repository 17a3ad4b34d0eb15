/*
 * Shows the star-clear achievements for one dungeon type and world, lets the player claim each
 * reward, and applies the server's reply to the local user state. initPopUp builds one item per
 * table row and wires each item to AchieveBtnDel. That method remembers the claimed row and sends
 * the request. receive_GetAchiReward then uses the remembered row to update balances, mark the
 * reward bit and refresh the item. Units and soul stones from the reply are queued and shown one
 * popup at a time.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClearStarAchievePopControl : PopupControl
{
    public TextMesh m_TitleText;
    public Transform m_GetItemTr;
    public tk2dUIItem m_OkBtn;

    public tk2dSlicedSprite m_BigBackImg;
    public tk2dSlicedSprite m_SmallBackImg;

    public TextMesh m_InfoText;


    #region ListData

    private DungeonType m_DungeonType;

    private DungeonType dungeonType
    {
        get { return m_DungeonType; }
        set { m_DungeonType = value; }
    }

    private int m_nWorldNum;
    private int worldNum
    {
        get { return m_nWorldNum; }
        set { m_nWorldNum = value; }
    }

    List<ClearStarAchieveObj> m_ClearStarAchieveList = new List<ClearStarAchieveObj>();
    List<ClearStarAchieveObj> clearStarAchieveList { get { return m_ClearStarAchieveList; } }

    #endregion ListData


    /// <summary>
    /// Row of the achievement being claimed; AchieveBtnDel sets it before the request, and the
    /// reply handler reads it back when the answer arrives.
    /// </summary>
    private AchieveTableData m_ReceiveAchieveTable;

    /// <summary>
    /// Horizontal spacing between achievement items, used by get_ItemPos.
    /// </summary>
    private float m_fItemWid = 155f;

    public override void initPopUp(PopupData _popupData)
    {
        base.initPopUp(_popupData);

        m_OkBtn.OnClick += TouchOkButton;

        m_TitleText.text = TextData.StageUIText[41];
        m_InfoText.text = TextData.StageUIText[42];

        // The dungeon type and world come from GameData, so they must be set there before this
        // popup opens.
        dungeonType = GameData.AchieveDungeonType;
        worldNum = GameData.AchieveWorldNum;

        List<AchieveTableData> achieveDatas = TableDataManager.instance.get_AchieveTableData(dungeonType, worldNum);

        Object ListObj = Resources.Load("UI_RH/ListItem/ClearStarAchieveObj");
        for (int i = 0; i < achieveDatas.Count; i++)
        {
            GameObject obj = Instantiate(ListObj) as GameObject;

            ClearStarAchieveObj achieveObj = obj.GetComponent<ClearStarAchieveObj>();

            obj.transform.parent = m_GetItemTr;
            obj.transform.localPosition = get_ItemPos(i, achieveDatas.Count);
            achieveObj.set_ClearStarAchieveObj(achieveDatas[i], AchieveBtnDel);

            clearStarAchieveList.Add(achieveObj);
        }

		// Reads the first item, so the table must return at least one row for this dungeon and
		// world.
		TutoManager.instance.BtnAdd(30,clearStarAchieveList[0].m_GetBtn.gameObject);

        BringIn();
    }

    public override void Release()
    {
        base.Release();

    	// Refreshes the values of the current UI screen, which claimed rewards may have changed,
    	// before each item is released.
    	UIManager.instance.NowUiBase().refreshValue();

        for (int i = 0; i < clearStarAchieveList.Count; i++)
        {
            clearStarAchieveList[i].Release();
        }
    }


    /// <summary>
    /// Centres _totalNum items around x = 0 at m_fItemWid spacing. With 3 items the first sits at
    /// 155 * 2 / -2 = -155, which gives -155, 0 and 155. A single item, or none, sits at the
    /// origin.
    /// </summary>
    private Vector3 get_ItemPos(int _index, int _totalNum)
    {
        if (_totalNum <= 1)
            return Vector3.zero;

        float pos = m_fItemWid * (_totalNum - 1) / -2;

        return new Vector3(pos + _index * m_fItemWid, 0, 0);
    }

    public void AchieveBtnDel(AchieveTableData _achieveTableData)
    {
        // A null row is ignored and no request is sent.
        if (_achieveTableData == null) return;
        
        m_ReceiveAchieveTable = _achieveTableData;
        NetManager.instance.Send_GetAchiReward(_achieveTableData.achieveIndex, receive_GetAchiReward);
    }

    List<List<object>> GetUnitList = new List<List<object>>();

    private void receive_GetAchiReward(Dictionary<string, object> data)
    {
        UIManager.instance.make_GetItemPopup(new GetItemData(m_ReceiveAchieveTable.moneyType, m_ReceiveAchieveTable.itemID, m_ReceiveAchieveTable.itemCount));
        SoundManager.instance.playFxSound(SoundIndex.Menu_buy);

        AchieveData achieveData = UserMain.instance.get_AchieveData(m_ReceiveAchieveTable.achieveType, m_ReceiveAchieveTable.worldNum);
        if ( achieveData != null )
        {
            // Sets the bit for this achievement index in the claimed-reward mask. The index is cut
            // to its low five bits, so index 5 and index 37 both set bit 5 (value 32).
            achieveData.rwdIndex |= 1 << ((m_ReceiveAchieveTable.achieveIndex & 0x7F) & 31);
        }

        // Each list below holds [id, count] pairs, which are applied to the matching money type.
        // The Goods list instead holds [money type, amount] pairs with a long amount.
        if (data.ContainsKey(JsonKey.SoStn))
        {
            List<object> changeCountList = JsonDecode.toList(JsonKey.SoStn, data);
            for ( int i = 0 ; i < changeCountList.Count ; ++i )
            {
                List<object> count = (List<object>)changeCountList[i];
                UserMain.instance.updateSeverPoint(MoneyType.SoStn, System.Convert.ToInt32(count[0]), System.Convert.ToInt32(count[1]));
            }
        }

        if (data.ContainsKey(JsonKey.PmtMtrLst))
        {
            List<object> changeCountList = JsonDecode.toList(JsonKey.PmtMtrLst, data);
            for (int i = 0; i < changeCountList.Count; ++i)
            {
                List<object> count = (List<object>)changeCountList[i];
                UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, System.Convert.ToInt32(count[0]), System.Convert.ToInt32(count[1]));
            }
        }

        if (data.ContainsKey(JsonKey.UpMtrLst))
        {
            List<object> changeCountList = JsonDecode.toList(JsonKey.UpMtrLst, data);
            for (int i = 0; i < changeCountList.Count; ++i)
            {
                List<object> count = (List<object>)changeCountList[i];
                UserMain.instance.updateSeverPoint(MoneyType.UpMtr, System.Convert.ToInt32(count[0]), System.Convert.ToInt32(count[1]));
            }
        }

        if (data.ContainsKey(JsonKey.EtcItLst))
        {
            List<object> changeCountList = JsonDecode.toList(JsonKey.EtcItLst, data);
            for (int i = 0; i < changeCountList.Count; ++i)
            {
                List<object> count = (List<object>)changeCountList[i];
                UserMain.instance.updateSeverPoint(MoneyType.EtcIt, System.Convert.ToInt32(count[0]), System.Convert.ToInt32(count[1]));
            }
        }

        if (data.ContainsKey(JsonKey.Goods))
        {
            List<object> changeCountList = JsonDecode.toList(JsonKey.Goods, data);
            for (int i = 0; i < changeCountList.Count; ++i)
            {
                List<object> count = (List<object>)changeCountList[i];
                UserMain.instance.updateSeverPoint((MoneyType)System.Convert.ToInt32(count[0]), System.Convert.ToInt64(count[1]));
            }
        }

        // Each unit entry is registered as a new unit from its first two elements. Its third
        // element is then set to 0, and the entry is queued for the unit popup.
        if (data.ContainsKey(JsonKey.MonLst))
        {
            List<object> UnitDataList = JsonDecode.toList(JsonKey.MonLst, data);
            for (int i = 0; i < UnitDataList.Count; ++i)
            {
                List<object> GetUnitData = (List<object>)UnitDataList[i];
                UserMain.instance.set_NewUnit(System.Convert.ToInt32(GetUnitData[0]), System.Convert.ToInt32(GetUnitData[1]));
                GetUnitData[2] = 0;

                GetUnitList.Add(GetUnitData);
            }
        }

        // Soul stone log entries are queued unchanged, after the units.
        if( data.ContainsKey(JsonKey.SoStnLog ))
        {
            List<object> SoulStoneList = JsonDecode.toList(JsonKey.SoStnLog, data);
            for ( int i = 0 ; i < SoulStoneList.Count ; ++i )
            {
                GetUnitList.Add((List<object>)SoulStoneList[i]);
            }
        }

        GetUnitPopup();

        // smallNum is used as a 1-based position in the item list, so it must follow the order in
        // which the table returned rows in initPopUp.
        m_ClearStarAchieveList[m_ReceiveAchieveTable.smallNum - 1].Refresh(true);
    }

    /// <summary>
    /// Index of the next queued entry to show. Neither it nor GetUnitList is reset, so later claims
    /// append to the queue and showing resumes from this index.
    /// </summary>
    int GetUnitListIDX = 0;
    /// <summary>
    /// Shows one queued entry per call. GetUnitPopEndDel calls back here when that popup closes, so
    /// entries appear one after another until the queue is used up.
    /// </summary>
    private void GetUnitPopup()
    {
        if (GetUnitListIDX < GetUnitList.Count)
        {
            List<object> UnitData = GetUnitList[GetUnitListIDX];

            PopupData pData = new PopupData("", GetUnitPopEndDel);
            pData.set_Object(UnitData);
            PopUpManager.instance.addPopDialog(PopUpUI.GetUnitPopUp, pData);

            GetUnitListIDX++;
        }
    }

    private void GetUnitPopEndDel(PopResult _result, object _param)
    {
        GetUnitPopup();
    }
}
