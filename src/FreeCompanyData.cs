/*
 * Models a free-company member decoded from a JSON dictionary together with its drop records. It
 * also defines small holders for dropped boxes and for items waiting to fall on screen. The
 * FreeCompanyData constructor reads the member's index, grade, asset index, HP, gold and reset
 * count, then builds one box record per grade-and-count pair. It merges the drop history through
 * add_DropItemHisData, so each item type and ID pair appears once. The two waiting-item classes
 * both carry an item with its start position, landing position and fall time, and only one of them
 * also keeps a grade number.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class FreeCompanyData
{
    int m_nFreeCompayIndex;                 // 자유 전대 인덱스
    int m_nMonGradeNum;                     // 전대원 구분 번호
    /// <summary>
    /// Max and current HP use the anti-cheat ObscuredInt type, which the properties below convert
    /// implicitly to and from int.
    /// </summary>
    ObscuredInt m_nMaxHp;                        // 전대원의 최대 체력
    ObscuredInt m_nCurrentHp;                    // 전대원의 현재 체력
    int m_nMonIndex;                        // 전대원 캐릭터 인덱스
    int m_nMonResetCount;                   // 몬스터 전대원 리셋 횟수
    int m_nGetGoldNum;                      // 몬스터에서 획득가능한 골드량
    bool m_bGetItem;                        // 아이템 획득 했는지 여부 (획듣함 : true)
    /// <summary>
    /// Box records are appended only in the constructor. Both lists are returned by reference from
    /// their properties, so callers share the same instances.
    /// </summary>
    List<FreeCompanyDropBoxInfoData> m_FreeCompanyBoxInfoList = new List<FreeCompanyDropBoxInfoData>();
    List<GetItemData> m_DropItemList = new List<GetItemData>();         // 몬스터에 획득한 아이템 히스토리 (아이템 타입, 아이템 ID, 아이템 개수)

    #region get property
    public int freeCompayIndex
    {
        get { return m_nFreeCompayIndex; }
    }

    public int monGradeNum
    {
        get { return m_nMonGradeNum; }
    }

    public int maxHp
    {
        get { return m_nMaxHp; }
    }

    public int currentHp
    {
        get { return m_nCurrentHp; }
        // currentHp, monResetCount and bGetItem have setters for updates after construction. The
        // other scalar fields have getters only.
        set { m_nCurrentHp = value; }
    }

    public int monIndex
    {
        get { return m_nMonIndex; }
    }

    public int monResetCount
    {
        get { return m_nMonResetCount; }
        set { m_nMonResetCount = value; }
    }

    public int getGoldNum
    {
        get { return m_nGetGoldNum; }
    }

    public List<GetItemData> dropItemList
    {
        get { return m_DropItemList; }
    }

    public List<FreeCompanyDropBoxInfoData> freeCompanyBoxInfoList
    {
        get { return m_FreeCompanyBoxInfoList; }
    }

    public bool bGetItem
    {
        get { return m_bGetItem; }
        set { m_bGetItem = value; }
    }
    #endregion 

    public FreeCompanyData(Dictionary<string,object> _pData)
    {
        m_nFreeCompayIndex = JsonDecode.toInt(JsonKey.LstIdx, _pData);
        m_nMonGradeNum = JsonDecode.toInt(JsonKey.BossGrd,_pData);
        m_nMonIndex = JsonDecode.toInt(JsonKey.AssetIdx, _pData);
        m_nMaxHp = JsonDecode.toInt(JsonKey.MaxHP, _pData);
        m_nCurrentHp = JsonDecode.toInt(JsonKey.HP, _pData);
        // GetFlg is read as an int here and turned into a bool at the end of the constructor,
        // where only the value 1 means true.
        int nGetItem = JsonDecode.toInt(JsonKey.GetFlg, _pData);
        m_nGetGoldNum = JsonDecode.toInt(JsonKey.DrGold, _pData);
        m_nMonResetCount = JsonDecode.toInt(JsonKey.MonRsCnt, _pData);

        //획득 레벨 정보 저장
        List<object> freeCompanyBoxInfoList = JsonDecode.toList(JsonKey.DrEtcItLst, _pData);
        // Each entry is itself a list whose first two values are box grade and box count.
        for (int i = 0; i < freeCompanyBoxInfoList.Count; i++)
        {
            List<object> mobBoxInfo = (List<object>)freeCompanyBoxInfoList[i];
            int boxGrade = Convert.ToInt32(mobBoxInfo[0]);
            int boxCount = Convert.ToInt32(mobBoxInfo[1]);

            this.freeCompanyBoxInfoList.Add(new FreeCompanyDropBoxInfoData(boxGrade, boxCount));
        }

        //획득 아이템 정보 저장
        if (_pData.ContainsKey(JsonKey.DrItLst))
        {
            // Clearing first means the history holds only what this payload lists. When the key is
            // absent, the list keeps its empty initial state.
            dropItemList.Clear();
            List<object> dropItemInfoList = JsonDecode.toList(JsonKey.DrItLst, _pData);
            for (int i = 0; i < dropItemInfoList.Count; i++)
            {
                // Each entry holds item type, item ID and count in that order, and the type is
                // cast to MoneyType.
                List<object> dropItmeInfo = (List<object>)dropItemInfoList[i];
                MoneyType itType = (MoneyType)Convert.ToInt32(dropItmeInfo[0]);
                int itIdx = Convert.ToInt32(dropItmeInfo[1]);
                int itNum = Convert.ToInt32(dropItmeInfo[2]);

                // Goes through add_DropItemHisData so repeated type-and-ID entries in the payload
                // are merged into one entry rather than listed twice.
                add_DropItemHisData(itType, itIdx, itNum);
            }
        }

        m_bGetItem = nGetItem == 1 ? true : false;
    }

    // 아이템 드랍 히스토리 설정
    public void add_DropItemHisData(MoneyType _itType, int _itemID, int _itemCount)
    {
        // Linear search by item type and ID. The first match takes the extra count through
        // Add_ItemCount and returns; otherwise a new entry is appended, so list order follows
        // first appearance.
        for (int i = 0; i < dropItemList.Count; i++)
        {
            if (dropItemList[i].itemIconType == _itType && dropItemList[i].itemID == _itemID)
            {
                dropItemList[i].Add_ItemCount(_itemCount);
                return;
            }
        }

        dropItemList.Add(new GetItemData(_itType, _itemID, _itemCount));
    }

}

//자유전대에서 구슬을 처치시 얻을수 있음. (획득 아이템이 존재하는 경우 : true, 획득 아이템이 존재하지 않을 경우 : false)
public class FreeCompanyDropBoxInfoData
{
    private int m_nBoxGrade;                //획득한 구슬의 등급
    private int m_nBoxCount;                //획득한 구슬의 개수
    /// <summary>
    /// Set only by the item-based constructor and set_Data. The count-based constructor leaves it
    /// null.
    /// </summary>
    private GetItemData m_GetItemData;      //획득한 구슬 중 획득 아이템의 정보

    #region get property
    public int boxGrade
    {
        get
        {
            return m_nBoxGrade;
        }
    }

    public int boxCount
    {
        get
        {
            return m_nBoxCount;
        }
    }

    public GetItemData getItemData
    {
        get
        {
            return m_GetItemData;
        }
    }

    #endregion

    public FreeCompanyDropBoxInfoData(int _gradeNum, int _count)
    {
        m_nBoxGrade = _gradeNum;
        m_nBoxCount = _count;
    }

    /// <summary>
    /// Describes a single box together with its item, so the count is fixed at 1.
    /// </summary>
    public FreeCompanyDropBoxInfoData(int _gradeNum, GetItemData _getItemData)
    {
        m_nBoxGrade = _gradeNum;
        m_nBoxCount = 1;
        m_GetItemData = _getItemData;
    }

    /// <summary>
    /// Overwrites grade and item in place and resets the count to 1, replacing any earlier count.
    /// </summary>
    public void set_Data(int _gradeNum, GetItemData _getItemData)
    {
        m_nBoxGrade = _gradeNum;
        m_nBoxCount = 1;
        m_GetItemData = _getItemData;
    }
}

/// <summary>
/// Holds an item waiting to be shown falling from a start position to a drop position over
/// fallTime, along with its box grade. All members are read-write.
/// </summary>
public class FreeCompanyWaitItemData
{
    private GetItemData m_ItemData;
    private int m_nGradeNum;
    private Vector3 m_vStartPos;
    private Vector3 m_vDropPos;
    private float m_fFallTime;
    #region get set property
    public int gradeNum
    {
        get
        { 
            return m_nGradeNum;
        }
        set
        {
            m_nGradeNum = value;
        }
    }

    public GetItemData itemData
    {
        get
        {
            return m_ItemData;
        }
        set
        {
            m_ItemData = value;
        }
    }

    public Vector3 startPos
    {
        get
        {
            return m_vStartPos;
        }
        set
        {
            m_vStartPos = value;
        }
    }

    public Vector3 dropPos
    {
        get
        {
            return m_vDropPos;
        }
        set
        {
            m_vDropPos = value;
        }
    }

    public float fallTime
    {
        get
        {
            return m_fFallTime;
        }
        set
        {
            m_fFallTime = value;
        }
    }
    #endregion
    /// <summary>
    /// Assigns through the property setters, which only store the values.
    /// </summary>
    public FreeCompanyWaitItemData(int _gradeNum, GetItemData _itemData, Vector3 _startPos, Vector3 _dropPos, float _fallTime)
    {
        gradeNum = _gradeNum;
        itemData = _itemData;
        startPos = _startPos;
        dropPos = _dropPos;
        fallTime = _fallTime;
    }
}

/// <summary>
/// Same as FreeCompanyWaitItemData but without the grade number.
/// </summary>
public class WaitFreeCompanyItemData
{
    private GetItemData m_ItemData;
    private Vector3 m_vStartPos;
    private Vector3 m_vDropPos;
    private float m_fFallTime;
    #region get set property
    public GetItemData itemData
    {
        get
        {
            return m_ItemData;
        }
        set
        {
            m_ItemData = value;
        }
    }

    public Vector3 startPos
    {
        get
        {
            return m_vStartPos;
        }
        set
        {
            m_vStartPos = value;
        }
    }

    public Vector3 dropPos
    {
        get
        {
            return m_vDropPos;
        }
        set
        {
            m_vDropPos = value;
        }
    }

    public float fallTime
    {
        get
        {
            return m_fFallTime;
        }
        set
        {
            m_fFallTime = value;
        }
    }
    #endregion
    public WaitFreeCompanyItemData(GetItemData _itemData, Vector3 _startPos, Vector3 _dropPos, float _fallTime)
    {
        itemData = _itemData;
        startPos = _startPos;
        dropPos = _dropPos;
        fallTime = _fallTime;
    }
}
