/*
 * Builds the party setup screen for an Evdafen fight and starts the battle. The first BringIn
 * finds the enemy for the current floor and lists the player's upgraded units in a power-sorted
 * grid filtered by job type. It restores the saved Evdafen party minus missing or downed units,
 * and shows the rival party with both sides' combination icons. Each tap that adds or removes a
 * unit goes through set_PartyData, which places party icons by a position table, rebuilds
 * partyUnitTableList in slot order and recomputes combinations and power. Start checks the party,
 * may ask for confirmation, then saves it and runs the battle.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_EvdafenEnterSetParty2 : UIBase
{
    public GameObject m_UnitIconPrefab;

    private UserMain m_pUser;
    public Transform m_UserIconTrans;
    private User_IconObj m_pUserIcon;
    public TextMesh m_UserName;
    public tk2dSprite[] m_aUserCombieIcon;

    public Transform m_RivalIconTrans;
    private User_IconObj m_pRivalUserIcon;
    public TextMesh m_RivalName;
    public tk2dSprite[] m_aRivalCombieIcon;

    public tk2dUIItem[] m_aTypeBtn;
    public tk2dSlicedSprite[] m_aSp_TypeBtn;
    public tk2dSprite[] m_aSp_TypeText;

    public List<EvdafenUnitIconObj> m_aUnitList;
    public Transform m_List;
    public tk2dUIScrollableArea m_Scroll;

    /// <summary>
    /// Grid layout for the unit list: column x sits at START_X + x * TERM and row y at START_Y - y
    /// * TERM.
    /// </summary>
    float START_X = -230f;
    float START_Y = 170f;
    float TERM = 115f;
    /// <summary>
    /// JobType.Max means no filter, so every listed unit is shown.
    /// </summary>
    JobType m_CurrentType;

    public List<EvdafenUnitIconObj> m_aPartyList;
    public tk2dTextMesh m_PartyPower;
    public Transform[] m_aPartyTr;
    public List<int> partyUnitTableList
    {
        get { return m_PartyUnitTableList; }
        set { m_PartyUnitTableList = value; }
    }
    /// <summary>
    /// After set_PartyData this holds unit table IDs in slot order, not in the order units were
    /// added.
    /// </summary>
    public List<int> m_PartyUnitTableList;

    /// <summary>
    /// The row is party size minus one, the column is a unit's rank after sorting by index, and the
    /// value is the slot transform it takes. With three units, row {1, 0, 2} puts the first unit in
    /// slot 1, the second in slot 0 and the third in slot 2.
    /// </summary>
    int[,] UnitPartyPositionIndex = new int[5, 5] { 
        {0, 0, 0, 0, 0}, {1, 0, 0, 0, 0},
        {1, 0, 2, 0, 0}, {2, 1, 3, 0, 0},
        {2, 1, 3, 0, 4} 
    };


    public List<EvdafenUnitIconObj> m_aRivalPartyList;
    public tk2dTextMesh m_RivalPartyPower;
    public Transform[] m_aRivalPartyTr;

    public tk2dUIItem m_Btn_Start;

    EvdafenMonsterData m_pEnemyData;

    public override void BringIn()
    {
        base.BringIn();
        UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_RedCo);

        UIManager.instance.hide_BotBtn(true);
        m_pUser = UserMain.instance;
        // The steps run in this order for three reasons: set_UserInfo reads m_pEnemyData,
        // load_PartyData marks icons that set_UnitList created, and set_PartyData lays out icons
        // that load_PartyData created.
        if (!m_bInit)
        {
            m_CurrentType = JobType.Max;
            // An entry for currentFloor must exist as an EvdafenMonsterData, since set_UserInfo
            // reads m_pEnemyData right after this search.
            for (int i = 0; i < EvdafenManager.instance.evdafenDataList.Count;i++)
			{
                if (EvdafenManager.instance.evdafenDataList[i].floorNum == EvdafenManager.instance.currentFloor)
                {
                    m_pEnemyData = EvdafenManager.instance.evdafenDataList[i] as EvdafenMonsterData;
                    break;
                }
            }

            set_UserInfo();
            set_UnitList();
            set_TypeBtn();
            load_PartyData();
            set_PartyData();

            for (int i = 0; i < m_aTypeBtn.Length; ++i)
            {
                m_aTypeBtn[i].OnClickUIItem += click_TypeBtn;
            }

            m_Btn_Start.OnClick += EvdafenStartUI;

            m_bInit = true;
        }
    }

    public override void backPopUp()
    {
        Release();
        base.backPopUp();
    }

    void set_UserInfo()
    {
        m_UserName.text = m_pUser.playerNickName;
        // Icons are made once and reused; on a later call the old asset is released before the new
        // one is set. The rival icon always uses frame index 0.
        if (m_pUserIcon == null)
        {
            m_pUserIcon = UIManager.instance.MakeUserIconObj(m_UserIconTrans, Vector3.zero);
        }
        else
        {
            m_pUserIcon.Release_Asset();
        }
        m_pUserIcon.set_UserIcon(m_pUser.RepMonIdx, m_pUser.FrmIdx);

        m_RivalName.text = m_pEnemyData.userNick;
        m_RivalPartyPower.text = m_pEnemyData.battlePoint.ToString();
        if (m_pRivalUserIcon == null)
        {
            m_pRivalUserIcon = UIManager.instance.MakeUserIconObj(m_RivalIconTrans, Vector3.zero);
        }
        else
        {
            m_pRivalUserIcon.Release_Asset();
        }
        m_pRivalUserIcon.set_UserIcon(m_pEnemyData.repMonIdx, 0);
    }

    void Release()
    {
        for (int i = m_aUnitList.Count - 1; i >= 0; i--)
        {
            m_aUnitList[i].Release();
        }

        for (int i = m_aPartyList.Count - 1; i >= 0; i--)
        {
            m_aPartyList[i].Release();
        }
        for (int i = m_aRivalPartyList.Count - 1; i >= 0; i--)
        {
            m_aRivalPartyList[i].Release();
        }

        if (m_pUserIcon != null)
        {
            m_pUserIcon.Release_Asset();
        }
        // Clearing these references makes the next set_UserInfo build new user icons.
        m_pUserIcon = null;
        if (m_pRivalUserIcon != null)
        {
            m_pRivalUserIcon.Release_Asset();
        }
        m_pRivalUserIcon = null;
    }

    void set_UnitList()
    {
        Dictionary<int, UnitData>.Enumerator data=UserMain.instance.get_UnitDataDic.GetEnumerator();
        while (data.MoveNext())
        {
            // Only units whose upgradeNum is not zero are listed; null entries are skipped.
            if (data.Current.Value != null)
            {
                if (data.Current.Value.upgradeNum != 0)
                {
                    make_UnitIcon(data.Current.Value);
                }
            }
        }
        sort_UnitList();
    }
    void make_UnitIcon(UnitData _data)
    {
        GameObject go = Instantiate(m_UnitIconPrefab) as GameObject;
        Transform tr = go.transform;
        tr.parent = m_List;
        tr.localScale = DefineClass.g0_9Vectro;
        EvdafenUnitIconObj eObj = go.GetComponent<EvdafenUnitIconObj>();
        eObj.set_EvdafenClickUnitIcon(_data, EvdafenManager.instance.get_HeroEvdafenUnitData(_data.unitTableID), set_InOutPartyUnit);
        this.m_aUnitList.Add(eObj);
    }
    void set_TypeBtn()
    {
        bool bIs;
        for (int i = 0; i < m_aTypeBtn.Length; ++i)
        {
            // Button i is highlighted when i equals the integer value of m_CurrentType, so the
            // button order must follow the JobType order. The highlighted button is raised to y 5
            // and the others sit at 3.
            bIs = (i == (int)m_CurrentType);
            m_aSp_TypeBtn[i].SetSprite(bIs ? TextData.CommonButton_nOn : TextData.CommonButton_nOff);
            m_aSp_TypeText[i].SetSprite(TextData.getSpriteName(TextData.ButtonText_JobTypeOn, i));
            m_typeBtnPos = m_aSp_TypeBtn[i].transform.localPosition;
            m_typeBtnPos.y = bIs ? 5f : 3f;
            m_aSp_TypeBtn[i].transform.localPosition = m_typeBtnPos;
        }
        sort_UnitList();
    }

    void sort_UnitList()
    {
        // Every icon is first hidden and moved to x -500, so icons the filter skips stay out of
        // view.
        for (int i = m_aUnitList.Count - 1; i >= 0; i--)
        {
            m_aUnitList[i].transform.localPosition = new Vector3(-500f, 0f, 0f);
            m_aUnitList[i].gameObject.SetActive(false);
        }

        m_aUnitList.Sort(new EvdafenUnitIconCompare(SortType.Power));
        {
            int x = 0;
            int y = 0;
            int j = 0;
            int limit = m_aUnitList.Count;
            while (j < limit)
            {
                // Matching units fill rows of five in power order. With seven matches they take
                // columns 0 to 4 of row 0 and columns 0 and 1 of row 1, so the last sits at x -230
                // + 115 = -115 and y 170 - 115 = 55.
                if (m_aUnitList[j].unitIconObj.m_Data.unitTableData.jobType == m_CurrentType || m_CurrentType == JobType.Max)
                {
                    if (x >= 5)
                    {
                        x = 0;
                        y++;
                    }
                    m_aUnitList[j].transform.localPosition = get_Position(x++, y);
                    m_aUnitList[j].gameObject.SetActive(true);
                }

                j++;
            }
            // The scroll length uses 0.8 of TERM per row: two rows give 2 * 92 + 15 = 199. With no
            // matches y stays 0 and the length is 107.
            m_Scroll.ContentLength = (y + 1) * (TERM*0.8f) + 15f;
        }
    }

    /// <summary>
    /// A shared field is filled and returned; since Vector3 is a struct, each caller gets its own
    /// copy, and z stays at its default of 0.
    /// </summary>
    Vector3 paritUnitListPos;
    Vector3 get_Position(int _wid, int _line)
    {
        paritUnitListPos.x = START_X + _wid * TERM;
        paritUnitListPos.y = START_Y - _line * TERM;
        return paritUnitListPos;
    }

    void load_PartyData()
    {
        partyUnitTableList = UserMain.instance.get_PartyInfo(DungeonType.Evdafen);
        // Walking backwards lets RemoveAt drop entries without skipping the next one. IDs with no
        // unit data, or with hpPer at or below zero, leave the saved party.
        for (int i = partyUnitTableList.Count - 1; i >= 0; i--)
        {
            UnitData hero = UserMain.instance.get_UnitData(partyUnitTableList[i]);
            if (hero == null)
            {
                partyUnitTableList.RemoveAt(i);
                continue;
            }

            EvdafenUnitData heroData = EvdafenManager.instance.get_HeroEvdafenUnitData(partyUnitTableList[i]);
            if (heroData.hpPer <= 0f)
            {
                partyUnitTableList.RemoveAt(i);
                continue;
            }
        }

        // Party icons go into slots in list order here; set_PartyData then moves them to their
        // final slots.
        for (int i = 0; i < partyUnitTableList.Count; i++)
        {
            UnitData hero = UserMain.instance.get_UnitData(partyUnitTableList[i]);
            make_PartyIcon(hero, m_aPartyTr[i]);
		}

        // List icons for units already in the party are marked selected, so set_InOutPartyUnit
        // treats a tap on them as a removal.
        for (int i = 0; i < m_aUnitList.Count; i++)
        {
            if (partyUnitTableList.Contains(m_aUnitList[i].unitIconObj.tableID))
            {
                m_aUnitList[i].unitIconObj.set_CheckSelect(true);
            }
        }

        // The rival side always gets five slots; a slot with no monster or a null entry gets an
        // icon with no data set.
        for (int i = 0; i < 5; i++)
		{
            if (m_pEnemyData.monsterDataList.Count > i && m_pEnemyData.monsterDataList[i] != null)
            {
                Create_UnitIcon(m_pEnemyData.monsterDataList[i], m_aRivalPartyTr[i], i).
                    set_EvdafenUnitIcon(m_pEnemyData.monsterDataList[i], EvdafenManager.instance.get_MonEvdafenUnitData(i), null);
            }
            else 
            {
                Create_UnitIcon(null, m_aRivalPartyTr[i], i);
            }
        }

        {
            // setPartyCombieData overwrites the shared UserMain.partyCombieList, so the rival
            // icons are read here before set_PartyData recomputes that list for the player's
            // party.
            UserMain.instance.setPartyCombieData(m_pEnemyData.monsterDataList);
            bool bIs;
            for (int i = 0; i < m_aRivalCombieIcon.Length; ++i)
            {
                // bIs is true only for an icon going from hidden to shown, so the punch animation
                // plays when a combination appears, not on every refresh.
                bIs = i < UserMain.instance.partyCombieList.Count && (!m_aRivalCombieIcon[i].gameObject.activeSelf);
                m_aRivalCombieIcon[i].gameObject.SetActive(i < UserMain.instance.partyCombieList.Count);
                if (i < UserMain.instance.partyCombieList.Count)
                {
                    m_aRivalCombieIcon[i].SetSprite(TextData.getSpriteName(TextData.CombieIcon, (int) TableDataManager.instance.get_PartyCombieData(UserMain.instance.partyCombieList[i]).statType));
                    if (bIs)
                        PunchScale.Do(m_aRivalCombieIcon[i].gameObject, DefineClass.gJJumOVector, 0.5f, 0f, null, null);
                }
            }
        }
    }

    void set_PartyData()
    {
        // The party size picks the row of UnitPartyPositionIndex, and the table has five rows, so
        // the party must hold at most five units. With an empty party the loops do nothing and the
        // power shows 0.
        m_aPartyList.Sort(new EvdafenUnitIconCompare(SortType.Index));
        partyUnitTableList.Clear();
        int[] tempIndex = new int[m_aPartyList.Count];
        List<int> combiePartyList = new List<int>();

        int posIndex = 0;
        for (int i = 0; i < m_aPartyList.Count; i++)
        {
			posIndex = UnitPartyPositionIndex[m_aPartyList.Count - 1, i];
            Transform tr = m_aPartyList[i].transform;
            tr.parent = m_aPartyTr[posIndex];
            tr.localPosition = DefineClass.gUIZFrontPos;
            // tempIndex is indexed by slot, so partyUnitTableList is rebuilt below in slot order.
            tempIndex[posIndex] = m_aPartyList[i].unitIconObj.m_Data.unitTableID;
            combiePartyList.Add(m_aPartyList[i].unitIconObj.m_Data.unitTableID);
        }
        UserMain.instance.setPartyCombieData(combiePartyList);
        {
            bool bIs;
            for (int i = 0; i < this.m_aUserCombieIcon.Length; i++)
            {
                bIs = (i < UserMain.instance.partyCombieList.Count) && (!this.m_aUserCombieIcon[i].gameObject.activeSelf);
                this.m_aUserCombieIcon[i].gameObject.SetActive((i < UserMain.instance.partyCombieList.Count));
                if (i < UserMain.instance.partyCombieList.Count)
                {
                    this.m_aUserCombieIcon[i].SetSprite(
                        TextData.getSpriteName(TextData.CombieIcon, 
                        (int)TableDataManager.instance.get_PartyCombieData(UserMain.instance.partyCombieList[i]).statType)
                    );

                    if (bIs)
                    {
                        PunchScale.Do(this.m_aUserCombieIcon[i].gameObject, DefineClass.gJJumOVector, 0.5f, 0f, null, null);
                    }
                }
            }
        }

        int power = 0;
        for (int i = 0; i < tempIndex.Length; i++)
        {
            this.partyUnitTableList.Add(tempIndex[i]);
            // Power counts each unit's own power plus its combination battle point.
            power += UserMain.instance.get_UnitData(tempIndex[i]).power + UserMain.instance.get_UnitData(tempIndex[i]).get_UnitCombieBattlePoint();
        }

        this.m_PartyPower.text = power.ToString();
    }

    Unit_IconObj make_PartyIconObj(Transform _parent)
    {
        return UIManager.instance.MakeUnitIconObj(_parent, DefineClass.gUIZFrontPos);
    }
    void make_PartyIcon(UnitData _data, Transform _tr)
    {
        var gameObject = Instantiate(m_UnitIconPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        EvdafenUnitIconObj eObj = gameObject.GetComponent<EvdafenUnitIconObj>();
        eObj.transform.parent = _tr;
        eObj.transform.localScale = DefineClass.g0_9Vectro;
        eObj.set_EvdafenClickUnitIcon(_data, EvdafenManager.instance.get_HeroEvdafenUnitData(_data.unitTableID), set_OutPartyUnit);

        m_aPartyList.Add(eObj);
    }

    public void set_InOutPartyUnit(Unit_IconObj _obj)
    {

        // A selected unit is removed; a downed unit or a full party of five shows a popup instead.
        // The new party icon is built from GameData.SelectedUnit rather than from _obj, and goes
        // into the next free slot before set_PartyData rearranges it.
        if (_obj.m_bIsSelect)
        {
            set_OutPartyUnit();
        }
        else if (EvdafenManager.instance.get_HeroEvdafenUnitData(_obj.tableID).hpPer <= 0f)
        {
            PopUpManager.instance.addTimePopDialog(TextData.EvdafenText[2]);
        }
        else if (m_aPartyList.Count < 5)
        {
            _obj.set_CheckSelect(!_obj.m_bIsSelect);
            make_PartyIcon(GameData.SelectedUnit, m_aPartyTr[m_aPartyList.Count]);
        }
        else
        {
            PopUpManager.instance.addTimePopDialog(TextData.StageUIText[4]);
        }
        set_PartyData();
    }

    void set_OutPartyUnit()
    {
        set_OutPartyUnit(null);
    }

    /// <summary>
    /// _obj is not read; the unit to remove is found through GameData.SelectedUnit. Its list icon
    /// is unmarked, its party icon is released and destroyed, and the loop stops after the first
    /// match.
    /// </summary>
    void set_OutPartyUnit(Unit_IconObj _obj)
    {
        
        for (int i = 0; i < m_aPartyList.Count; i++)
        {
            UnitData iconObj = m_aPartyList[i].unitIconObj.m_Data;
            if (iconObj.unitTableID == GameData.SelectedUnit.unitTableID)
            {
                int k = 0;
                while (k < m_aUnitList.Count)
                {
                    if (iconObj.unitTableID == m_aUnitList[k].unitIconObj.m_Data.unitTableID)
                    {
                        m_aUnitList[k].unitIconObj.set_CheckSelect(false);
                    }
                    k++;
                }
                m_aPartyList[i].Release();
                Destroy(m_aPartyList[i].gameObject);
                m_aPartyList.Remove(m_aPartyList[i]);
                break;
            }
        }
        set_PartyData();
    }

    EvdafenUnitIconObj Create_UnitIcon(UnitData _unit, Transform _parent, int _index)
    {
        GameObject go = Instantiate(m_UnitIconPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        Transform tr = go.transform;
        tr.parent = _parent;
        tr.localScale = DefineClass.g0_9Vectro;
        tr.localPosition = DefineClass.gUIZFrontPos;
        EvdafenUnitIconObj eObj = go.GetComponent<EvdafenUnitIconObj>();

        // Every icon built here joins m_aRivalPartyList so that Release frees it with the rest.
        m_aRivalPartyList.Add(eObj);

        return eObj;
    }

    Vector3 m_typeBtnPos;

    void click_TypeBtn(tk2dUIItem _typeBtn)
    {
        // Buttons 0 to 2 filter to Tanker, Dealer and Supporter, while button 3 and any other
        // sender show all types. Choosing the current filter again does nothing.
        JobType t = JobType.Max;
        if (_typeBtn == m_aTypeBtn[0])
            t = JobType.Tanker;
        else if (_typeBtn == m_aTypeBtn[1])
            t = JobType.Dealer;
        else if (_typeBtn == m_aTypeBtn[2])
            t = JobType.Supporter;
        else if (_typeBtn == m_aTypeBtn[3])
            t = JobType.Max;

        if (t == m_CurrentType)
            return;

        m_CurrentType = t;
        set_TypeBtn();
    }

    void EvdafenStartUI()
    {
        // Only party members that still have unit data and hpPer above zero are counted.
        int count = 0;
        for (int n = 0; n < partyUnitTableList.Count; n++)
        {
            int index = partyUnitTableList[n];
            UnitData hero = UserMain.instance.get_UnitData(index);
            if (hero == null)
                continue;

            EvdafenUnitData heroData = EvdafenManager.instance.get_HeroEvdafenUnitData(index);
            if (heroData.hpPer <= 0f)
                continue;

            count++;
        }

        if (count <= 0)
        {
            PopUpManager.instance.addTimePopDialog(TextData.StageUIText[8]);
            return;
        }

        // A player who owns five or more units but brings fewer is asked to confirm, and
        // receiveStartResult starts only on Yes.
        if (UserMain.instance.get_UnitCount() >= 5 && count < 5)
        {
            PopupData data = new PopupData(PopupType.Choise, string.Empty, TextData.StageUIText[44], new PopupResultDelegate(receiveStartResult));
            PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, data);
            return;
        }

        this.StageStart();
    }

    private void receiveStartResult(PopResult _res, object _param)
    {
        if (_res == PopResult.Yes)
        {
            this.StageStart();
        }
    }

    private void SetPartySave()
    {
        int[] party = new int[this.partyUnitTableList.Count];
        for (int i = 0; i < this.partyUnitTableList.Count; i++)
        {
            party[i] = this.partyUnitTableList[i];
        }
        // GameData.battlePartyList gets the same list object as partyUnitTableList, not a copy.
        GameData.battlePartyList = this.partyUnitTableList;
        UserMain.instance.set_PartyInfo(DungeonType.Evdafen, 0, this.partyUnitTableList);
    }

    private void StageStart()
    {
        // Saving comes first, so GameData.battlePartyList holds this party when EvdafenBattleRun
        // is called.
        SetPartySave();
        BattleManager.instance.EvdafenBattleRun();
    }
}
