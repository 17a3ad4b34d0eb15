/*
 * Builds the guild battle entry screen, where the player fills a first party of five units and a
 * backup party of ten from owned units and then asks to start the battle. BringIn runs setup once.
 * It lays out the owned unit icons, loads the saved parties and builds the tag-skill strip. Icon
 * clicks, auto-set and removals change the party icon lists and then call set_PartyData, which
 * places the icons in slots and rebuilds the table ID lists and power totals from them. The start
 * button sends the request, and its response fills GuildManager's enemy and own unit lists, saves
 * the parties and switches the main state to the guild battle loader.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UI_GuildBattleEnter : UIBase
{
    /// <summary>
    /// Grid origin and spacing for owned unit icons in get_Position; icons sit Term apart both
    /// across and down.
    /// </summary>
    private const float StartX = -230f;
    private const float StartY = 170f;
    private const float Term = 115f;

    public TextMesh m_FirstPartyBPTitle;
    public TextMesh m_BackupPartyBPTitle;
    public TextMesh m_FirstPartyBattlePointText;
    public TextMesh m_BackupPartyBattlePointText;
    public Transform[] m_aFristPartyTr; // 0 ~ 4
    public Transform[] m_aBackupPartyTr; // 0 ~ 9
    public tk2dUIItem[] m_aTypeBtn; // 0 : Tank 1 : Dealer 2 : Supporter 3 : All //
    public tk2dSlicedSprite[] m_aSp_TypeBtn;
    public tk2dSprite[] m_aSP_TypeText;
    public Transform m_List; //유닛 슬롯들 들어갈 트랜스폼 //
    public tk2dUIScrollableArea m_Scroll;
    public tk2dUIItem m_StartBtn;
    public tk2dUIItem m_AutoSetBtn;
    public tk2dUIScrollableArea m_tapSkillList;
    public Transform m_tapSkillTrans;

    /// <summary>
    /// Tag-skill slot prefab, loaded from Resources on the first set_TapSpSkillData call and reused
    /// after that.
    /// </summary>
    private Object m_TapSlotObj = null;

    /// <summary>
    /// Job type filter for the owned list; JobType.Max shows every job type.
    /// </summary>
    private JobType m_CurrentType;
    /// <summary>
    /// Scale given to new party icons; its x also scales Term in the scroll length of
    /// sort_UnitList.
    /// </summary>
    private Vector3 iconScale = new Vector3(0.8f, 0.8f, 1f);
    private Vector3 m_typeBtnPos;

    List<TapSpSkillIconUI> m_tapSpSkillList = new List<TapSpSkillIconUI>();

    /// <summary>
    /// Icons for owned units other than those with upgradeNum 0, in power order after
    /// sort_UnitList; each icon carries the selection mark for the party it is in.
    /// </summary>
    List<Unit_IconObj> m_aUnitList = new List<Unit_IconObj>();

    /// <summary>
    /// The party icon lists are the source of truth: set_PartyData clears the table ID lists and
    /// rebuilds them from these.
    /// </summary>
    List<Unit_IconObj> m_FirstPartyList = new List<Unit_IconObj>();
    List<Unit_IconObj> m_BackupPartyList = new List<Unit_IconObj>();

    /// <summary>
    /// Holds the first party in slot order and the backup party in list order; both are saved to
    /// UserMain and used to build the battle party.
    /// </summary>
    List<int> m_FirstPartyUnitTableIDList = new List<int>();
    List<int> m_BackupPartyUnitTableIDList = new List<int>();

    /// <summary>
    /// Maps party size and sorted position to a slot. The row is the first-party count minus one,
    /// and the column is the icon's index after sorting by SortType.Index. With three units the row
    /// is {1, 0, 2}, so the first icon goes to slot 1, the second to slot 0 and the third to slot
    /// 2; columns past the count are unused.
    /// </summary>
    int[,] UnitPartyPositionIndex = new int[5, 5]
    {
        { 0, 0, 0, 0, 0}
        , { 1, 0, 0, 0, 0}
        , { 1, 0, 2, 0, 0}
        , { 2, 1, 3, 0, 0}
        , { 2, 1, 3, 0, 4}
    };

    public override void BringIn()
    {
        base.BringIn();

        // Setup runs only on the first BringIn; later calls keep the built icons and party state.
        if ( false == m_bInit )
        {
            m_FirstPartyBPTitle.text = TextData.StageUIText[3];
            m_BackupPartyBPTitle.text = TextData.StageUIText[3];

            for ( int nCount = 0; nCount < m_aTypeBtn.Length; ++nCount )
            {
                m_aTypeBtn[nCount].OnClickUIItem += click_TypeBtn;
            }

            m_StartBtn.OnClick += TouchStartBtnUI;
            m_AutoSetBtn.OnClick += TouchAutoSetBtnUI;

            m_bInit = true;

            // 테이블 다 읽고 나서 처리 //
            m_CurrentType = JobType.Max; // set_TypeBtn에서 조건문에 걸림 //
            // Owned icons must exist before load_PartyData so make_CurrentPartyIcon can mark the
            // ones already in a party; set_TypeBtn lays them out for the current filter.
            set_UnitList();
            set_TypeBtn();

            load_PartyData();
            // Places the loaded party icons in their slots and fills in the power totals.
            set_PartyData();

            set_TapSpSkillData();
        }
    }

    void load_PartyData()
    {
        m_FirstPartyUnitTableIDList = UserMain.instance.get_GuildBattleParty( true );
        m_BackupPartyUnitTableIDList = UserMain.instance.get_GuildBattleParty( false );

        // Drops stored IDs whose unit data is no longer found, looping backwards so RemoveAt does
        // not skip the next entry.
        for (int i = m_FirstPartyUnitTableIDList.Count - 1; i >= 0; --i )
        {
            if (UserMain.instance.get_UnitData(m_FirstPartyUnitTableIDList[i]) == null)
            {
                m_FirstPartyUnitTableIDList.RemoveAt(i);
            }
        }

        for (int i = m_BackupPartyUnitTableIDList.Count - 1; i >= 0; --i)
        {
            if (UserMain.instance.get_UnitData(m_BackupPartyUnitTableIDList[i]) == null)
            {
                m_BackupPartyUnitTableIDList.RemoveAt(i);
            }
        }

        make_CurrentPartyIcon();
    }

    /// <summary>
    /// Creates a party icon for each ID in the two table ID lists and marks the matching owned
    /// icons, passing true for first-party members and false for backup members. Icons are
    /// appended, so callers empty the party icon lists first, as TouchAutoSetBtnUI does through
    /// remove_AllCheckUnit.
    /// </summary>
    void make_CurrentPartyIcon()
    {
        for ( int nLoopCount = 0; nLoopCount < m_FirstPartyUnitTableIDList.Count; ++nLoopCount )
        {
            make_FirstPartyIcon( UserMain.instance.get_UnitData( m_FirstPartyUnitTableIDList[nLoopCount] ) );
        }

        for (int nLoopCount = 0; nLoopCount < m_BackupPartyUnitTableIDList.Count; ++nLoopCount)
        {
            make_BackupPartyIcon( UserMain.instance.get_UnitData( m_BackupPartyUnitTableIDList[nLoopCount] ) );
        }

        // A unit found in both lists is marked only as first party.
        for ( int i = 0; i < m_aUnitList.Count; ++i )
        {
            if ( m_FirstPartyUnitTableIDList.Contains( m_aUnitList[i].tableID ) )
            {
                m_aUnitList[i].set_CheckGuildBattleSelect( true, true );
            }
            else if ( m_BackupPartyUnitTableIDList.Contains( m_aUnitList[i].tableID ) )
            {
                m_aUnitList[i].set_CheckGuildBattleSelect( true, false );
            }
        }
    }

    /// <summary>
    /// Writes both table ID lists back to UserMain; called just before leaving for the battle.
    /// </summary>
    void save_GuildBattlePartyData()
    {
        UserMain.instance.set_GuildBattleParty( true, m_FirstPartyUnitTableIDList );
        UserMain.instance.set_GuildBattleParty( false, m_BackupPartyUnitTableIDList );
    }

    /// <summary>
    /// 소유하고 있는 유닛 리스트 세팅
    /// </summary>
    void set_UnitList()
    {
        foreach( KeyValuePair<int, UnitData> pair in UserMain.instance.get_UnitDataDic )
        {
            if( null != pair.Value )
            {
                if (pair.Value.upgradeNum == 0)
                    continue; //< 에그는 넣지 않는다
                
                make_UnitIcon( pair.Value );
            }
        }

        sort_UnitList();
    }

    /// <summary>
    /// 소유하고 있는 유닛 아이콘을 생성한다
    /// </summary>
    void make_UnitIcon( UnitData _data )
    {
        // Owned icons are parented to the scroll content m_List, and a click calls
        // set_InOutPartyUnit.
        Unit_IconObj unitObj = UIManager.instance.MakeUnitIconObj( m_List, Vector3.one );
        unitObj.transform.localScale = Vector3.one;

        unitObj.set_UnitData( _data, set_InOutPartyUnit );

        m_aUnitList.Add( unitObj );
    }

    /// <summary>
    /// 소유하고있는 유닛 리스트를 정렬한다
    /// </summary>
    void sort_UnitList()
    {
        // Every icon is first hidden and moved off to x -500, so units filtered out by job type
        // stay inactive.
        for ( int nIndex = m_aUnitList.Count - 1; nIndex >= 0; --nIndex )
        {
            m_aUnitList[nIndex].transform.localPosition = new Vector3( -500f, 0f, 0f );
            m_aUnitList[nIndex].gameObject.SetActive( false );
        }

        m_aUnitList.Sort((new UnitIconCompare(SortType.Power)));

        int wCount = 0;
        int yCount = 0;

        // Matching icons fill rows of five: wCount is the column and yCount the row, and the row
        // advances when a sixth icon arrives.
        for( int i = 0; i < m_aUnitList.Count; ++i )
        {
            if( m_aUnitList[i].m_Data.unitTableData.jobType == m_CurrentType || m_CurrentType == JobType.Max )
            {
                if( wCount >= 5 )
                {
                    wCount = 0;
                    ++yCount;
                }

                m_aUnitList[i].transform.localPosition = get_Position( wCount++, yCount );
                m_aUnitList[i].gameObject.SetActive( true );
            }
        }

        // Each row counts as Term times iconScale.x, plus 20. Twelve visible icons use rows 0 to
        // 2, which gives 3 * 92 + 20 = 296. With no visible icon the length still counts one row,
        // 112.
        m_Scroll.ContentLength = ( (yCount+1) * ( Term * iconScale.x ) ) + 20f;
    }

    /// <summary>
    /// 슬롯의 가로 (_wid), (_line) 을 통해서 위치를 정함
    /// </summary>
    Vector3 get_Position( int _wid, int _line )
    {
        // Column 2 of row 1 gives (-230 + 230, 170 - 115) = (0, 55), with z fixed at -10.
        float x = StartX + _wid * Term;
        float y = StartY - _line * Term;

        return new Vector3( x, y, -10f );
    }

    /// <summary>
    /// 패킷 : 길드 배틀 시작
    /// </summary>
    void receive_BldAlcFightStart( Dictionary<string, object> _data )
    {
        // Builds a fresh battle party list and marks enemy entries as first and in use. It then
        // rebuilds GuildManager's own and enemy unit lists, saves the parties and leaves the
        // screen.
        GameData.battlePartyList = new List<int>();
        //
        int vgdBit = JsonDecode.toInt(JsonKey.VgdLst, _data);

        List<bool> pFlagList = new List<bool>();
        int nUseCount = 0;
        // The low 15 bits of VgdLst become flags by position, and nUseCount counts the set ones; a
        // value of 22 (binary 10110) sets flags 1, 2 and 4, for a count of 3.
        for (int nCount = 0; nCount < 15; ++nCount)
        {
            int nBitFlag = vgdBit & (1 << nCount);

            if (0 != nBitFlag)
            {
                ++nUseCount;
            }

            pFlagList.Add(0 != nBitFlag);
        }
        
        //
        Dictionary<string, object> gudPtnInfoData = JsonDecode.toDic( JsonKey.GudPtnInfo, _data );
        List<object> list = JsonDecode.toList(JsonKey.Data, gudPtnInfoData);

        bool bCheckFirst = false;

        // Marking by nickname is needed only when there are at least five enemy entries but fewer
        // than five flags set.
        if (5 <= list.Count && nUseCount < 5)
        {
            bCheckFirst = true;
        }
        
        GuildManager.instance.myGuildUnitList.Clear();
        GuildManager.instance.enemyGuildUnitList.Clear();

        for ( int i = 0; i < list.Count; ++i )
        {
            // With five or fewer entries, every entry is created as first. With more, the flag at
            // guildListIndex minus one decides, so guildListIndex 1 reads bit 0.
            bool bFirst = list.Count <= 5 ? true : false;

            List<object> aRecv = (List<object>)list[i];
            GuildUnitData pNewUnitData = new GuildUnitData(bFirst, aRecv);

            if (false == bFirst)
            {
                bFirst = pFlagList[pNewUnitData.guildListIndex - 1];

                pNewUnitData.bFirst = bFirst;
                pNewUnitData.bUse = bFirst;
            }

            GuildManager.instance.enemyGuildUnitList.Add(pNewUnitData);

            if (bCheckFirst )
            {
                // An entry whose userNick matches a user in the enemy guild's user list becomes
                // first and in use, until the count reaches five.
                for ( int j = 0; j < GuildManager.instance.enemyGuildData.guildUserList.Count; ++j )
                {
                    if ( GuildManager.instance.enemyGuildData.guildUserList[j].userNick == GuildManager.instance.enemyGuildUnitList[GuildManager.instance.enemyGuildUnitList.Count-1].userNick )
                    {
                        GuildManager.instance.enemyGuildUnitList[GuildManager.instance.enemyGuildUnitList.Count-1].bFirst = true;
                        GuildManager.instance.enemyGuildUnitList[GuildManager.instance.enemyGuildUnitList.Count-1].bUse = true;

                        ++nUseCount;
                        if (nUseCount >= 5)
                        {
                            bCheckFirst = false;
                        }


                        break;
                    }
                }
            }
        }

        // Recounts first entries from the list itself rather than keeping the running count.
        nUseCount = 0;

        for (int i = 0; i < GuildManager.instance.enemyGuildUnitList.Count; ++i )
        {
            if ( GuildManager.instance.enemyGuildUnitList[i].bFirst == true )
            {
                ++nUseCount;
            }
        }

        // 전초 기지에 유저가 5명 미만임 //
        if (5 <= list.Count && nUseCount < 5)
        {
            for ( int i = 0; i < GuildManager.instance.enemyGuildUnitList.Count; ++i )
            {
                if ( GuildManager.instance.enemyGuildUnitList[i].bFirst == false )
                {
                    GuildManager.instance.enemyGuildUnitList[i].bFirst = true;
                    GuildManager.instance.enemyGuildUnitList[i].bUse = true;

                    ++nUseCount;

                    if ( nUseCount >= 5 )
                    {
                        break;
                    }
                }
            }
            
        }

        if (bCheckFirst && nUseCount < 5)
        {
            Debug.LogError("-------------------------- Not Enough FirstTeam -------------------------------------");
            Debug.LogError("firstTeamCount:" + nUseCount);

            for (int i = 0; i < GuildManager.instance.enemyGuildUnitList.Count; ++i)
            {
                if ( GuildManager.instance.enemyGuildUnitList[i].bFirst == false )
                {
                    GuildManager.instance.enemyGuildUnitList[i].bFirst = true;
                    GuildManager.instance.enemyGuildUnitList[i].bUse = true;

                    ++nUseCount;

                    if (nUseCount >= 5)
                    {
                        bCheckFirst = false;
                        break;
                    }
                }
            }
        }

        //
        for (int i = 0; i < m_FirstPartyUnitTableIDList.Count; ++i)
        {
            // Own units go in as the first party, then the backup party. Only entries with unit
            // data and a nonzero unitTableID enter GameData.battlePartyList, in the same order.
            GuildManager.instance.myGuildUnitList.Add(new GuildUnitData(true, UserMain.instance.get_UnitData(m_FirstPartyUnitTableIDList[i])));
        }

        for (int i = 0; i < m_BackupPartyUnitTableIDList.Count; ++i)
        {
            GuildManager.instance.myGuildUnitList.Add(new GuildUnitData(false, UserMain.instance.get_UnitData(m_BackupPartyUnitTableIDList[i])));
        }

        for ( int i = 0; i < GuildManager.instance.myGuildUnitList.Count; ++i )
        {
            if( GuildManager.instance.myGuildUnitList[i].unitData != null && GuildManager.instance.myGuildUnitList[i].unitData.unitTableID != 0 )
                GameData.battlePartyList.Add( GuildManager.instance.myGuildUnitList[i].unitData.unitTableID );
        }

        // 파티정보를 한번 저장한다. //
        save_GuildBattlePartyData();

        // The UI is dismissed, saved and released, and the loading view shown, only after all
        // battle data is set; then the main state moves to LoadGuildBattle.
        UIManager.instance.Dismiss_UI();

        UIManager.instance.save_UI();
        UIManager.instance.showLoading( true );
        UIManager.instance.hide_BotBtn( true );
        UIManager.instance.hide_TopUI( true );
        UIManager.instance.release_AllUI();

        Main.instance.set_State( MainState.LoadGuildBattle );
    }

    // [ Touch Region ] --------------------------------------------------------------------------------//

    /// <summary>
    /// 출전 버튼을 누른 경우
    /// </summary>
    void TouchStartBtnUI()
    {
        // The request is sent only with a first party of five and when
        // GuildManager.check_GuildBattle returns true; the response goes to
        // receive_BldAlcFightStart.
        if ( m_FirstPartyUnitTableIDList.Count < 5 )
        {
            PopUpManager.instance.addAlertPopDialog( TextData.GuildUIText[62] );
            return;
        }

        if ( GuildManager.instance.check_GuildBattle() )
        {
            NetManager.instance.Send_BldAlcFightStart( GuildManager.instance.enemyGuildData.ptnNum, receive_BldAlcFightStart );
        }
    }

    /// <summary>
    /// 타입 선택 버튼을 누를때마다
    /// </summary>
    void click_TypeBtn( tk2dUIItem _typeBtn )
    {
        // A button that is not one of the four leaves the filter at JobType.Max, which shows all
        // units.
        JobType eJobType = JobType.Max;

        if( _typeBtn == m_aTypeBtn[0] )
        {
            eJobType = JobType.Tanker;
        }
        else if( _typeBtn == m_aTypeBtn[1] )
        {
            eJobType = JobType.Dealer;
        }
        else if( _typeBtn == m_aTypeBtn[2] )
        {
            eJobType = JobType.Supporter;
        }
        else if( _typeBtn == m_aTypeBtn[3] )
        {
            eJobType = JobType.Max;
        }

        // Clicking the current type returns early, so the list is not laid out again.
        if( eJobType == m_CurrentType )
            return;

        m_CurrentType = eJobType;

        set_TypeBtn();
    }

    /// <summary>
    /// 상단 타입선택 버튼을 세팅
    /// </summary>
    void set_TypeBtn()
    {
        bool isOn = false;

        for( int i=0;i<m_aTypeBtn.Length;++i )
        {
            // A button is lit when its index equals the numeric value of m_CurrentType. A lit
            // button gets the on sprite and is raised to y 5; the others sit at y 3.
            isOn = (i == (int)m_CurrentType);

            m_aSp_TypeBtn[i].SetSprite( isOn ? TextData.CommonButton_nOn : TextData.CommonButton_nOff );
            m_aSP_TypeText[i].SetSprite( TextData.getSpriteName( TextData.ButtonText_JobTypeOn, i ) );

            m_typeBtnPos = m_aSp_TypeBtn[i].transform.localPosition;
            m_typeBtnPos.y = isOn ? 5f : 3f;

            m_aSp_TypeBtn[i].transform.localPosition = m_typeBtnPos;
        }

        // Laying out the owned list again applies the new filter.
        sort_UnitList();
    }

    /// <summary>
    /// 자동 편성 버튼을 누른 경우
    /// </summary>
    void TouchAutoSetBtnUI()
    {
        UnityEngine.Debug.Log( "TouchAutoSetBtnUI" );

        // Auto-set starts from empty parties: both ID lists are cleared, and remove_AllCheckUnit
        // destroys the party icons and clears every selection mark.
        m_FirstPartyUnitTableIDList.Clear();
        m_BackupPartyUnitTableIDList.Clear();

        remove_AllCheckUnit();

        // Both arrays are indexed by attackType cast to int, so values must lie from 0 to 6;
        // setArray keeps the best power seen per type and arrayTableID keeps its unit.
        int[] setArray = new int[ 7 ];
        int[] arrayTableID = new int[ 7 ];

        Dictionary<int, int> recvPowerTableID = new Dictionary<int, int>();

        for( int i = 0; i < m_aUnitList.Count; ++i )
        {
            int tankType = (int)m_aUnitList[i].m_Data.unitTableData.attackType;
            int power = m_aUnitList[i].m_Data.power;

            // Every owned unit's power goes into the dictionary by unitTableID; Dictionary.Add
            // throws if a table ID repeats.
            recvPowerTableID.Add( m_aUnitList[i].m_Data.unitTableID, m_aUnitList[i].m_Data.power );

            // Only strictly higher power replaces the pick. Among equal powers the earlier icon in
            // the sorted list stays, and a type whose best power is 0 or less gets no pick.
            if( setArray[tankType] < power )
            {
                setArray[ tankType ] = power;
                arrayTableID[ tankType ] = m_aUnitList[ i ].tableID;
            }
        }

        // The strongest unit of each attack type joins the first party, skipping type index 3 and
        // stopping at five. Each pick is removed from the dictionary so it is not placed again;
        // with picks for types 0, 1, 2 and 4, four units join here.
        for( int i = 0; i < arrayTableID.Length; ++i )
        {
            if( i == 3 )
            {
                continue;
            }

            if( m_FirstPartyUnitTableIDList.Count >= 5 )
            {
                break;
            }

            if( arrayTableID[i] > 0 )
            {
                m_FirstPartyUnitTableIDList.Add( arrayTableID[ i ] );
                recvPowerTableID.Remove( arrayTableID[i] );
            }
        }

        // 데이터 정리 
        recvPowerTableID = recvPowerTableID.OrderByDescending( node => node.Value ).ToDictionary( pair => pair.Key, pair => pair.Value );

        List<int> sortTableID = new List<int>();
        sortTableID = recvPowerTableID.Keys.ToList();

        if( m_FirstPartyUnitTableIDList.Count < 5 && recvPowerTableID.Count > 0 )
        {
            for( int i = m_FirstPartyUnitTableIDList.Count; i < 5; ++i )
            {
                if( sortTableID.Count <= 0 )
                {
                    break;
                }

                m_FirstPartyUnitTableIDList.Add( sortTableID[ 0 ] );

                sortTableID.RemoveAt( 0 );
            }
        }

        for( int i = 0; i < sortTableID.Count; ++i )
        {
            m_BackupPartyUnitTableIDList.Add( sortTableID[ i ] );

            if( m_BackupPartyUnitTableIDList.Count >= 10 )
            {
                break;
            }
        }


        // make_CurrentPartyIcon turns the new ID lists into icons and marks; set_PartyData then
        // places them and rebuilds the lists in slot order.
        make_CurrentPartyIcon();
        set_PartyData();
    }

    // ------------------------------------------------------------------------------------- //

    /// <summary>
    /// 상단에 출전시킬 유닛 아이콘을 생성한다
    /// </summary>
    void make_FirstPartyIcon( UnitData _data )
    {
        // Party icons start under this screen at iconScale; set_PartyData reparents each to a slot
        // and resets its scale to one. Clicking one calls set_OutPartyUnit.
        Unit_IconObj unitObj = UIManager.instance.MakeUnitIconObj( transform, Vector3.zero );
        unitObj.transform.localScale = iconScale;

        unitObj.set_UnitData( _data, set_OutPartyUnit );

        m_FirstPartyList.Add( unitObj );
    }

    /// <summary>
    /// 하단에 출전시킬 유닛 아이콘을 생성한다.
    /// </summary>
    void make_BackupPartyIcon( UnitData _data )
    {
        Unit_IconObj unitObj = UIManager.instance.MakeUnitIconObj( transform, Vector3.zero );
        unitObj.transform.localScale = iconScale;

        unitObj.set_UnitData( _data, set_OutPartyUnit );

        m_BackupPartyList.Add( unitObj );
    }

    void set_PartyData()
    {
        // Icons are sorted by SortType.Index before the slot mapping, so placement follows that
        // order rather than click order.
        m_FirstPartyList.Sort( new UnitIconCompare( SortType.Index ) );

        m_FirstPartyUnitTableIDList.Clear();
        m_BackupPartyUnitTableIDList.Clear();

        int[] idx = new int[ m_FirstPartyList.Count ];

        int nfirstPartyIndex = 0;

        int[] backupIdx = new int[ m_BackupPartyList.Count ];
        int backupIndex = 0;

        int firstPower = 0;
        int backupPower = 0;

        for( int i = 0; i < m_FirstPartyList.Count; ++i )
        {
            // The slot comes from UnitPartyPositionIndex for the current count; with five units
            // the row {2, 1, 3, 0, 4} puts the first sorted icon in slot 2.
            nfirstPartyIndex = UnitPartyPositionIndex[ m_FirstPartyList.Count - 1, i ];

            Transform tr = m_FirstPartyList[ i ].transform;
            tr.parent = m_aFristPartyTr[ nfirstPartyIndex ].transform;

            tr.localScale = Vector3.one;
            tr.localPosition = DefineClass.gUIZFrontPos;

            // idx is filled by slot, so m_FirstPartyUnitTableIDList ends up in slot order, not
            // sorted order.
            idx[ nfirstPartyIndex ] = m_FirstPartyList[ i ].m_Data.unitTableID;
        }

        for( int i = 0; i < idx.Length; ++i )
        {
            m_FirstPartyUnitTableIDList.Add( idx[ i ] );
            // Totals read power from UserMain by table ID, not from the icons.
            firstPower = firstPower + UserMain.instance.get_UnitData( idx[ i ] ).power;
        }

        m_FirstPartyBattlePointText.text = firstPower.ToString();


        for( int i = 0; i < m_BackupPartyList.Count; ++i )
        {
            // Backup icons keep list order: icon i goes to backup slot i.
            backupIndex = i;

            Transform tr = m_BackupPartyList[ i ].transform;
            tr.parent = m_aBackupPartyTr[ backupIndex ].transform;

            tr.localScale = Vector3.one;
            tr.localPosition = DefineClass.gUIZFrontPos;

            backupIdx[ backupIndex ] = m_BackupPartyList[ i ].m_Data.unitTableID;
        }

        for( int i = 0; i < backupIdx.Length; ++i )
        {
            m_BackupPartyUnitTableIDList.Add( backupIdx[ i ] );
            backupPower = backupPower + UserMain.instance.get_UnitData( backupIdx[ i ] ).power;
        }

        m_BackupPartyBattlePointText.text = backupPower.ToString();
    }

    /// <summary>
    /// Removes the party icon whose unitTableID matches GameData.SelectedUnit, searching the first
    /// party and then the backup. It clears the mark on the matching owned icon, destroys the party
    /// icon and lays out both parties again. If no icon matches, only set_PartyData runs.
    /// </summary>
    void set_OutPartyUnit()
    {
        bool isFindFirst = false;

        for( int i=0;i<m_FirstPartyList.Count;++i )
        {
            if( m_FirstPartyList[i].m_Data.unitTableID == GameData.SelectedUnit.unitTableID )
            {
                for( int j = 0; j < m_aUnitList.Count; ++j )
                {
                    if( m_FirstPartyList[i].m_Data.unitTableID == m_aUnitList[j].m_Data.unitTableID )
                    {
                        m_aUnitList[j].set_CheckGuildBattleSelect( false, true );
                    }
                }

                // Release runs before Destroy, and the loop breaks right after Remove so the
                // shifted list is not read.
                m_FirstPartyList[i].Release();

                Destroy( m_FirstPartyList[i].gameObject );
                m_FirstPartyList.Remove( m_FirstPartyList[i] );

                isFindFirst = true;

                break;
            }
        }

        if( !isFindFirst )
        {
            for( int i = 0; i < m_BackupPartyList.Count; ++i )
            {
                if( m_BackupPartyList[i].m_Data.unitTableID == GameData.SelectedUnit.unitTableID )
                {
                    for( int j = 0; j < m_aUnitList.Count; ++j )
                    {
                        if( m_BackupPartyList[i].m_Data.unitTableID == m_aUnitList[j].m_Data.unitTableID )
                        {
                            m_aUnitList[j].set_CheckGuildBattleSelect( false, false );
                        }
                    }

                    m_BackupPartyList[i].Release();

                    Destroy( m_BackupPartyList[i].gameObject );
                    m_BackupPartyList.Remove( m_BackupPartyList[i] );

                    break;
                }
            }
        }

        set_PartyData();
    }

    void remove_AllCheckUnit()
    {
        // Looping backwards lets each icon be removed while the loop runs.
        for( int i=m_FirstPartyList.Count-1;i>=0;--i )
        {
            m_FirstPartyList[ i ].Release();

            Destroy( m_FirstPartyList[ i ].gameObject );
            m_FirstPartyList.Remove( m_FirstPartyList[ i ] );
        }

        for( int i=m_BackupPartyList.Count-1; i>= 0; --i )
        {
            m_BackupPartyList[i].Release();

            Destroy( m_BackupPartyList[ i ].gameObject );
            m_BackupPartyList.Remove( m_BackupPartyList[ i ] );
        }

        // Marks are cleared with the backup flag, whichever party the unit was in.
        for( int i = 0; i < m_aUnitList.Count; ++i )
        {
            if( m_aUnitList[i].m_bIsSelect == true )
            {
                m_aUnitList[i].set_CheckGuildBattleSelect( false, false );
            }
        }
    }

    /// <summary>
    /// 슬롯 클릭시 리스트에 넣고 좌측 리스트 갱신
    /// </summary>
    public void set_InOutPartyUnit( Unit_IconObj _obj )
    {
        // A marked owned icon is taken out of its party. An unmarked one joins the first party
        // while it has fewer than five, then the backup while it has fewer than ten; otherwise a
        // popup shows StageUIText[4]. The new party icon is made from GameData.SelectedUnit.
        if( _obj.m_bIsSelect == true )
        {
            set_OutPartyUnit();
        }
        else
        {
            if( m_FirstPartyList.Count < 5 )
            {
                // In this branch m_bIsSelect is false, so the icon becomes selected.
                _obj.set_CheckGuildBattleSelect( !( _obj.m_bIsSelect ), true );
                make_FirstPartyIcon( GameData.SelectedUnit );
            }
            else if( m_BackupPartyList.Count < 10 )
            {
                _obj.set_CheckGuildBattleSelect( !( _obj.m_bIsSelect ), false );
                make_BackupPartyIcon( GameData.SelectedUnit );
            }
            else
            {
                PopUpManager.instance.addTimePopDialog( TextData.StageUIText[4] );
            }
        }

        set_PartyData();
    }

    // ----------------------------------------- 태그스킬 ------ //
    private void set_TapSpSkillData()
    {
        if (m_TapSlotObj == null)
            m_TapSlotObj = Resources.Load("UI_RH/TapUI/TapSpSkillIconUI");

        int iCount = 0;

        var enu = TableDataManager.instance.Dic_TapLimitSkTableData.GetEnumerator();
        Vector3 localPos = new Vector3(-80, 0, 0);
        // Creates one icon per Dic_TapLimitSkTableData entry, 80 apart from x -80 at scale
        // g0_7Vector, and the icon whose key equals GameData.battleTapSkillIDX starts selected.
        // Four skills sit at -80, 0, 80 and 160, with a content length of 320.
        while(enu.MoveNext())
        {
            var pObj = Instantiate(m_TapSlotObj) as GameObject;
            pObj.transform.parent = m_tapSkillTrans;
            pObj.transform.localPosition = localPos;
            pObj.transform.localScale = DefineClass.g0_7Vector;

            var pCom = pObj.GetComponent<TapSpSkillIconUI>();
            pCom.setData(enu.Current.Value, TapChangeDel, enu.Current.Key == GameData.battleTapSkillIDX);

            localPos.x += 80;
            m_tapSpSkillList.Add(pCom);
            iCount++;
        }

        m_tapSkillList.ContentLength = iCount * 80;
    }

    void TapChangeDel(TapSpSkillTableData _pData)
    {
        // Stores the chosen TapIdx globally, then selects only the icon showing that table entry.
        GameData.battleTapSkillIDX = _pData.TapIdx;
        for (int i = 0; i < m_tapSpSkillList.Count; ++i)
        {
            m_tapSpSkillList[i].selectIcon = m_tapSpSkillList[i].tableData == _pData;
        }
    }
    // ----------------------------------------- 태그스킬 ------ //
}
