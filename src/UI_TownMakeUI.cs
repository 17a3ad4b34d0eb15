/*
 * A party selection screen for starting a town job: the player picks up to five units, and their
 * IDs go to the server with the town's data. The first BringIn builds the filtered unit grid, the
 * job-type buttons and the party icons from partyUnitTableList. Tapping a grid icon goes to
 * set_InOutPartyUnit and tapping a party icon goes to set_OutPartyUnit. Both paths end in
 * set_PartyData, which re-slots m_aPartyList, rebuilds partyUnitTableList in slot order and
 * refreshes the combination icons and total power. The start button checks the party and calls
 * Send_AlbaStart, and Receive_AlbaStart stores the reply in TownManager's selected town and closes
 * the UI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_TownMakeUI : UIBase
{
    private WorldTableData m_WorldData = null;
    public TextMesh m_StageTitle = null;
    public tk2dUIItem[] m_aTypeBtn = null;
    public tk2dSlicedSprite[] m_aSp_TypeBtn = null;
    public tk2dSprite[] m_aSP_TypeText = null;
    public List<Unit_IconObj> m_aUnitList = null;
    public GameObject m_UnitIconPrefab = null;
    public Transform m_List = null;
    public tk2dUIScrollableArea m_Scroll = null;
    private JobType m_CurrentType;
    public List<Unit_IconObj> m_aPartyList;
    public TextMesh m_PartyPowerTitle = null;

    public TextMesh m_PartyPower = null;
    public Transform[] m_aPartyTr = null;
    public List<int> partyUnitTableList
    {
        get {
            return m_PartyUnitTableList;
        }
        set {
            m_PartyUnitTableList = value;
        }
    }
    public List<int> m_PartyUnitTableList;
    public tk2dSprite[] m_aCombieIcon;

    public tk2dUIItem m_StageStart = null;
    public tk2dUIItem m_BtnOut = null;
    public tk2dSprite m_itTypeIcon = null;
    public tk2dSprite m_btnCmdText = null;
    private int m_EnterSweepCount = 0;

    public tk2dUIItem m_unitCombieBtn;
    

    public tk2dUIItem m_combieInfoBtn;
    public Transform m_combieInfoTrans;
    private PartyCombieInfo m_combieInfoObj;

    public EasyFontTextMesh HourText = null;
    public TextMesh[] UiText = null;
    public TextLabel m_ResearchTitleText = null;
    
    /// <summary>
    /// Grid layout for the unit list: five columns TERM apart starting at START_X, with rows going
    /// down from START_Y.
    /// </summary>
    private float START_X = -240;
    private float START_Y = 130.0f;
    private float TERM = 119.0f;

    private TownData m_TownData;
    private TownData townData
    {
        get { return m_TownData; }
        set { m_TownData = value; }
    }
    private TownType townType
    {
        get { return m_TownData.townType; }
    }

    public tk2dSprite ProductionIconImg = null;

    Vector3 m_typeBtnPos;

    /// <summary>
    /// The row is the party size minus one, the column is the icon's position after sorting, and
    /// the value is the slot in m_aPartyTr. The first size entries of each row are a permutation of
    /// 0 to size minus one; for example, three members fill slots 1, 0, 2.
    /// </summary>
    int[,] UnitPartyPositionIndex = new int[,]
    {
        { 0,0,0,0,0 },
        { 1,0,0,0,0 },
        { 1,0,2,0,0 },
        { 2,1,3,0,0 },
        { 2,1,3,0,4}
    };
    void Start()
    {
        for(int i =0; i < m_aTypeBtn.Length; i++)
        {
            m_aTypeBtn[i].OnClickUIItem += click_TypeBtn;
        }
        m_StageStart.OnClick += TouchCmdBtn;
        m_unitCombieBtn.OnClick += TouchUnitCombie;
        m_combieInfoBtn.OnDown += TouchDownCombieInfo;
        m_combieInfoBtn.OnUp += TouchUpCombieInfo;
        m_BtnOut.OnClick += TouchBtnOutUI;

        reset_CombieBtn();
    }

    void reset_CombieBtn()
    {
        // The combination buttons only appear once the party has at least one member.
        m_unitCombieBtn.gameObject.SetActive(m_aPartyList.Count > 0);
        m_combieInfoBtn.gameObject.SetActive(m_aPartyList.Count > 0);
    }

    public void TapSlotChangeDel(int _nIDX)
    {
        GameData.battleTapSkillIDX = _nIDX;
    }


    public override void BringIn()
    {
        base.BringIn();

        UIManager.instance.hide_TopUI(false);
        UIManager.instance.hide_BotBtn(true);

        // m_bInit limits the build to the first BringIn. Later calls only show the screen and set
        // the top and bottom bars.
        if(!m_bInit)
        {
            m_bInit = true;

            m_TownData = TownManager.instance.selectTownData;

            // JobType.Max means no job filter in sort_UnitList.
            m_CurrentType = JobType.Max;
            set_SetData();
            
            set_UnitList();
            set_TypeBtn();

            // load_PartyData needs m_aUnitList filled so it can lock and check icons, and
            // set_PartyData then places the party icons it created.
            load_PartyData();
            set_PartyData();

        }
    }


    public override void refreshValue()
    {
        
        base.refreshValue();
    }


    public override void backPopUp()
    {
        base.backPopUp();

        if(m_combieInfoObj != null)
        {
            m_combieInfoObj.Release();
        }

        for(int i = m_aUnitList.Count -1; i >= 0; i--)
        {
            m_aUnitList[i].Release();
        }

        for (int i = m_aPartyList.Count - 1; i >= 0; i--)
        {
            m_aPartyList[i].Release();
        }
    }


    

    


    void set_SetData()
    {
        // 채굴 시간
        HourText.Text = string.Format(TextData.TownText[18], townData.makeHour);


        UiText[0].text = TextData.TownText[22];
        UiText[1].text = TextData.TownText[23];

        m_StageTitle.text = string.Format(TextData.TownText[24], townData.townIndex);



        m_ResearchTitleText.text = TextData.TownText[25];

        ProductionIconImg.SetSprite(TownManager.get_IconSpName(townData.townType, townData.makeHour));

    }

    /// <summary>
    /// Gives the x offset of the cnt-th item in a row. Mon starts at -160 with step 85, and other
    /// types start at -155 with step 95; for example, Mon with cnt 2 gives x 10.
    /// </summary>
    Vector3 get_Position(MoneyType _type, int _cnt )
    {
        float x_start, term;
        
        if(_type == MoneyType.Mon)
        {
            x_start = -160f;
            term = 85f;        }
        else
        {
            x_start = -155f;
            term = 95f;
        }
        float _x = x_start + ( term * _cnt );
        
        return new Vector3(_x, 0f, -10f);
    }


    void set_UnitList()
    {
        Dictionary<int, UnitData>.Enumerator en = UserMain.instance.get_UnitDataDic.GetEnumerator();

        while(en.MoveNext())
        {
            // Only units that are present and have a nonzero upgradeNum get an icon.
            if(en.Current.Value != null)
            {
                if (en.Current.Value.upgradeNum != 0)
                {
                    make_UnitIcon(en.Current.Value);
                }
            }
        }

        sort_UnitList();

    }

    void make_UnitIcon(UnitData _data)
    {

        GameObject obj = Instantiate(m_UnitIconPrefab) as GameObject;
        Transform t = obj.transform;

        t.parent = m_List;
        t.localScale = Vector3.one;
       

        Unit_IconObj _uIcon = obj.GetComponent<Unit_IconObj>();
        _uIcon.set_UnitData(_data, set_InOutPartyUnit);
        m_aUnitList.Add(_uIcon);
    }

    void set_TypeBtn()
    {
        bool isOn = false;
        string spName = null;
        string btnName = null;
        for(int i =0; i < m_aTypeBtn.Length; i++)
        {
            // The highlighted button is the one whose index equals (int)m_CurrentType, so the
            // button order has to match the JobType values that click_TypeBtn assigns.
            isOn = (i == (int)m_CurrentType);
            btnName = isOn ? TextData.CommonButton_nOn : TextData.CommonButton_nOff;
            spName = TextData.getSpriteName(TextData.ButtonText_JobTypeOn, i);

            m_aSp_TypeBtn[i].SetSprite(btnName);
            m_aSP_TypeText[i].SetSprite(spName);
        }
        
        sort_UnitList();
    }

    void click_TypeBtn(tk2dUIItem _typeBtn)
    {
        // Buttons 0 to 2 filter by Tanker, Dealer and Supporter. Button 3, and any sender that is
        // not listed, clears the filter. Picking the current type again returns early without
        // re-sorting.
        JobType type = JobType.Max;

        if(_typeBtn == m_aTypeBtn[0])
        {
            type = JobType.Tanker;
        }
        else if(_typeBtn == m_aTypeBtn[1])
        {
            type = JobType.Dealer;
        }
        else if(_typeBtn == m_aTypeBtn[2])
        {
            type = JobType.Supporter;
        }
        else if(_typeBtn == m_aTypeBtn[3])
        {
            type = JobType.Max;
        }
        
        if (type == m_CurrentType)
        {
            return;
        }

        m_CurrentType = type;
        set_TypeBtn();
    }

    

    /// <summary>
    /// The cost comes from the RsElCnt shop table, looked up by how many times the given elite
    /// stage has been reset.
    /// </summary>
    int get_EliteResetGobell(int _nStgIDX)
    {
        return TableDataManager.instance.get_ShopTableData(ShopType.RsElCnt).get_ResetNum(UserMain.instance.EliteStgResetCnt(_nStgIDX));
    }

    void TouchCmdBtn()
    {
        StageStartUI();
    }

    void StageStartUI()
    {
        // 파티가 비었을 떄
        if (partyUnitTableList.Count <= 0)
        {
            PopUpManager.instance.addTimePopDialog(TextData.StageUIText[8]);
            return;
        }

        // When get_UnitCount is five or more but the party is smaller, a choice popup asks first;
        // for example, count 7 with 3 picked. Only Yes in receiveStartResult goes on to
        // StageStart.
        if(UserMain.instance.get_UnitCount() >= 5 && partyUnitTableList.Count < 5)
        {
            PopupData _popData = new PopupData(PopupType.Choise, string.Empty, TextData.StageUIText[44], receiveStartResult);            
            PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, _popData);
            return;
        }

        StageStart();
    }

    void receiveStartResult(PopResult _res, object _param)
    {
        if (_res == PopResult.Yes)
        {            
            StageStart();
        }
    }

    void StageStart()
    {
        // 스테이지 실행
        NetManager.instance.Send_AlbaStart(townData.townType, townData.townIndex, townData.makeHour, m_PartyUnitTableList, Receive_AlbaStart);
    }

    void Receive_AlbaStart(Dictionary<string, object> _data)
    {
        Dictionary<string, object> _albaDic = JsonDecode.toDic(JsonKey.AlbaLst, _data);

        // If the reply has no entry under this town index, nothing is stored and the screen stays
        // open.
        if (!_albaDic.ContainsKey(townData.townIndex.ToString()))
            return;

        Dictionary<string, object> _albaDataDic = JsonDecode.toDic(townData.townIndex.ToString(), _albaDic);

        List<object> _setMonsterList = JsonDecode.toList(JsonKey.MonLst, _albaDataDic);
        List<int> _listInt = new List<int>();
        for(int i = 0; i < _setMonsterList.Count; i++)
        {
            // Decoded JSON values come back as object, so each monster entry is converted to int.
            _listInt.Add(System.Convert.ToInt32(_setMonsterList[i]));
        }

        string _sTime = JsonDecode.toString(JsonKey.StartTime, _albaDataDic);
        int _nHour = JsonDecode.toInt(JsonKey.AlbaHour, _albaDataDic);
        TownType _tType = (TownType)JsonDecode.toInt(JsonKey.AlbaKind, _albaDataDic);

        // The server's monster list, kind, start time and hour overwrite the selected town's data
        // before the UI is released and the menu and town alarm are refreshed.
        TownManager.instance.selectTownData.set_MakeTownData(_listInt, _tType, _sTime, _nHour, true);
        
        UIManager.instance.release_UI();
        UIManager.instance.refreshMenuControl();
        TownManager.instance.set_TownAlarm();
    }

    void load_PartyData()
    {
        // 쓰고 있는 유닛 표시
        for(int i =0; i < m_aUnitList.Count; i++)
        {
            // Units that TownManager reports as already in use are locked in the grid.
            if(TownManager.instance.check_UseUnit(m_aUnitList[i].tableID))
            {
                m_aUnitList[i].set_Lock(true);
            }
        }


        // 파티 표시
        for(int i =0; i < partyUnitTableList.Count; i++)
        {
            // Party icons are first parented to slots in list order, and set_PartyData then moves
            // them to their mapped slots. partyUnitTableList must not hold more entries than
            // m_aPartyTr.
            make_PartyIcon(UserMain.instance.get_UnitData(partyUnitTableList[i]), m_aPartyTr[i]);
        }



        // 파티데이터에 들어있는 유닛은 선택 표시
        for(int i = 0; i < m_aUnitList.Count; i++)
        {
            if (partyUnitTableList.Contains(m_aUnitList[i].tableID))
            {
                m_aUnitList[i].set_CheckSelect(true);
            }
        }
    }

    void set_PartyData()
    {
        
        //정렬
        m_aPartyList.Sort(new UnitIconCompare(SortType.Index));
        // The ID list is rebuilt from the icons on every call, so m_aPartyList decides the party
        // contents.
        partyUnitTableList.Clear();
        int[] _tableIDs = new int[m_aPartyList.Count];

        //파티원 위치
        List<int> _unitIDlist = new List<int>();

        int _partypos = 0;
        int _downPower = 0;
        for (int i = 0; i < m_aPartyList.Count; i++)
        {
            // For example, with four members the sorted icons go to slots 2, 1, 3, 0. Because
            // _tableIDs is filled by slot, partyUnitTableList ends up in slot order, not sort
            // order.
            _partypos = UnitPartyPositionIndex[m_aPartyList.Count-1, i];
            Transform tr = m_aPartyList[i].transform;
            tr.parent = m_aPartyTr[_partypos].transform;
            tr.localScale = Vector3.one;
            tr.localPosition = DefineClass.gUIZFrontPos;

            _tableIDs[_partypos] = m_aPartyList[i].m_Data.unitTableID;
            _unitIDlist.Add(m_aPartyList[i].m_Data.unitTableID);
        }
            // 파티조합정보 셋팅
            reset_CombieBtn();



        // 유효파티 조합타입 확인
        UserMain.instance.setPartyCombieData(_unitIDlist);


        // 파티 조합 아이콘 표시
        bool _isAction = false;
        for (int i =0; i < m_aCombieIcon.Length; i++)
        {
            // _isAction is read before SetActive, so only icons that were hidden and now appear
            // get the punch animation.
            _isAction = ( i < UserMain.instance.partyCombieList.Count && m_aCombieIcon[i].gameObject.activeSelf == false);

            // Icon i is shown only when i is below the number of active combinations, and its
            // sprite comes from that combination's statType.
            m_aCombieIcon[i].gameObject.SetActive( i < UserMain.instance.partyCombieList.Count );
            if (i < UserMain.instance.partyCombieList.Count)
            {
                m_aCombieIcon[i].SetSprite( TextData.getSpriteName( TextData.CombieIcon, (int)TableDataManager.instance.get_PartyCombieData(UserMain.instance.partyCombieList[i]).statType));

                if (_isAction)
                {
                    PunchScale.Do(m_aCombieIcon[i].gameObject, DefineClass.gJJumOVector, 0.5f
                        , 0f, null, null);
                }
            }
        }

        for (int i = 0; i < _tableIDs.Length; i++)
        {
            partyUnitTableList.Add(_tableIDs[i]);
            // The displayed power is the sum, over all members, of each unit's power plus its
            // combination battle point.
            _downPower += UserMain.instance.get_UnitData(_tableIDs[i]).power 
                + UserMain.instance.get_UnitData(_tableIDs[i]).get_UnitCombieBattlePoint();
        }


        
        m_PartyPowerTitle.text = TextData.StageUIText[3];
        m_PartyPower.text = _downPower.ToString();
    }

    public void set_InOutPartyUnit(Unit_IconObj _obj)
    {
        //추가
        if (_obj.m_bIsSelect)
        {
            //해제
            set_OutPartyUnit(_obj);
        }
        else
        {
            // Five is the cap here and also in UnitPartyPositionIndex, whose rows cover parties of
            // one to five members.
            if (m_aPartyList.Count < 5)
            {
                _obj.set_CheckSelect(!_obj.m_bIsSelect);
                // The new icon is built from GameData.SelectedUnit, not from _obj, so SelectedUnit
                // has to hold the tapped unit when this runs.
                make_PartyIcon(GameData.SelectedUnit, m_aPartyTr[m_aPartyList.Count]);
            }
            else
            {
                PopUpManager.instance.addTimePopDialog(TextData.StageUIText[4]);
            }
        }
        set_PartyData();
    }

    void set_OutPartyUnit(Unit_IconObj _obj)
    {
        for (int i = 0; i < m_aPartyList.Count; i++)
        {
            UnitData _data = m_aPartyList[i].m_Data;
            // Matching is by unitTableID against GameData.SelectedUnit, and the grid icon with the
            // same ID is unchecked as well.
            if (_data.unitTableID == GameData.SelectedUnit.unitTableID)
            {
                for (int j = 0; j < m_aUnitList.Count; j++)
                {
                    if (_data.unitTableID == m_aUnitList[j].m_Data.unitTableID)
                    {
                        m_aUnitList[j].set_CheckSelect(false);
                    }
                }

                m_aPartyList[i].Release();
                Destroy(m_aPartyList[i].gameObject);
                // The break is needed because the list was just shortened. Destroy takes effect
                // later in the frame, while Remove is immediate.
                m_aPartyList.Remove(m_aPartyList[i]);
                break;
            }
        }
        set_PartyData();
    }

    void make_PartyIcon(UnitData _data, Transform _tr)
    {
        GameObject obj = Instantiate(m_UnitIconPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        Unit_IconObj icon = obj.GetComponent<Unit_IconObj>();
        icon.transform.parent = _tr;
        icon.transform.localScale = Vector3.one;

        // Party icons call set_OutPartyUnit when tapped, so tapping one removes that unit from the
        // party.
        icon.set_UnitData(_data, set_OutPartyUnit);

        m_aPartyList.Add(icon);

    }
    
    void sort_UnitList()
    {
        for(int i = m_aUnitList.Count - 1; i >=  0; i--)
        {

            // Every icon is first hidden and parked at x -500, so units filtered out by job stay
            // hidden.
            m_aUnitList[i].transform.localPosition = new Vector3(-500, 0, 0);
            m_aUnitList[i].gameObject.SetActive(false);

        }

        m_aUnitList.Sort(new UnitIconCompare(SortType.Power));
        int _wid = 0;
        int _line = 0;

        for (int i = 0; i < m_aUnitList.Count; i++)
        {
            if (m_aUnitList[i].m_Data.unitTableData.jobType == m_CurrentType || m_CurrentType == JobType.Max)
            {
                if (_wid >= 5)
                {
                    _wid = 0;
                    _line++;
                }
                m_aUnitList[i].transform.localPosition = get_Position(_wid++, _line);
                m_aUnitList[i].gameObject.SetActive(true);


            }

        }

        // The content height is the row count times 95.2, plus 15. For example, 12 shown units
        // make three rows and 300.6; with none shown it still counts one row.
        m_Scroll.ContentLength = (_line + 1) * (TERM * 0.8f) + 15f;
    }

    Vector3 get_Position(int _wid, int _line)
    {
        float _xPos = START_X + (_wid * TERM);
        float _yPos = START_Y - (_line * TERM);

        return new Vector3(_xPos, _yPos, -10f);
    }

    


    void TouchUnitCombie()
    {
        PopUpManager.instance.addPopDialog(PopUpUI.UnitPartyCombieBookPopup);
    }

    void TouchDownCombieInfo()
    {
        // The info panel is loaded from Resources on the first press and then stays visible while
        // the button is held. TouchUpCombieInfo hides it and expects this press to have run first.
        if(m_combieInfoObj == null)
        {
            GameObject _obj = Instantiate(Resources.Load("UI_RH/UnitUI/PartyCombieInfo")) as GameObject;
            _obj.transform.parent = m_combieInfoTrans;
            _obj.transform.localPosition = Vector3.zero;
            m_combieInfoObj = _obj.GetComponent<PartyCombieInfo>();
        }
        m_combieInfoObj.gameObject.SetActive(true);
    }

    void TouchUpCombieInfo()
    {
        m_combieInfoObj.gameObject.SetActive(false);
    }


    void TouchBtnOutUI()
    {
        UIManager.instance.release_UI();

        UIManager.instance.BringIn_UI();
    }
}
