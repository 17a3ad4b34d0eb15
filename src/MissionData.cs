/*
 * Holds the player's missions in memory, grouped by mission type, and keeps the alarm icon,
 * completion popups and tutorial checks in step with them. A full load resets every list, asks the
 * server for all missions and files each parsed row into its type's list. It then sorts the lists,
 * recomputes the alarm and closes Challenge7 missions that are not yet reachable. Later server
 * updates arrive as idx and count pairs whose type is taken from the idx bits. A count that
 * finishes a mission shows a popup or queues one while certain screens are open. Special dungeon
 * progress is kept per dungeon type, and MissionCompare orders the non-periodic list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// There is a single shared instance, and every list survives until initMission or a type-specific
/// reload clears it.
/// </summary>
public class MissionManager
{
	private AlramIconStateDelegate m_alramDel = null;
    private Dictionary<MissionType, List<MissionData>> m_DialyMissionList = new Dictionary<MissionType, List<MissionData>>();
    private List<MissionData> m_TotalMissionList = new List<MissionData>();
    private List<MissionData> m_LoginMissionList = new List<MissionData>();
    private List<MissionData> m_DailyEventMissionList = new List<MissionData>();
    private List<MissionData> m_Challenge7MissionList = new List<MissionData>();
	private List<MissionData> m_SpecialMissionList = new List<MissionData>();
	/// <summary>
	/// Rank of each MissionSta, indexed by its integer value and used by MissionCompare. A lower
	/// rank sorts first, so status 1 (rank 0) comes before status 0 (rank 1), and statuses 4 to 6
	/// tie at rank 4. A status value above 6 has no slot.
	/// </summary>
	public int[] SortValue = new int[]{1,0,3,2,4,4,4};

	/// <summary>
	/// Callback for the login mission reload: updateLoginMission sets it, and it is called once
	/// that reply has been filed.
	/// </summary>
	private voidDel m_DailyEventMissionUpdateDel = null;

	/// <summary>
	/// True when any Challenge7 mission is still Clear after updateChallengeDay; it is read through
	/// onChallengeAlram.
	/// </summary>
	private bool m_bChallenge7Alram = false;
    private Dictionary<SpDungeonType, MissionSpDungeonData> m_MissionSpDungeonDic = new Dictionary<SpDungeonType, MissionSpDungeonData>();

	/// <summary>
	/// Day of the month on which the last full load was requested.
	/// </summary>
	public int AllMissionReciveDay = 0;
	/// <summary>
	/// Per-slot completion flags rebuilt by check_MissionAlramState. Each periodic type sets the
	/// slot equal to its integer value, daily events also use slot 0, and the non-periodic and
	/// special lists use slot 3.
	/// </summary>
	public bool[] isComMissionTypes = {false,false,false,false};
	/// <summary>
	/// Completion popups held back while a rank battle entry or gacha screen is current;
	/// showUIEndAlertPop flushes them.
	/// </summary>
	public List<PopupData> UICompletePopList = new List<PopupData>();

	/// <summary>
	/// Completion callback of get_AllEventData, called after the full reply has been filed.
	/// </summary>
	private voidDel m_LoadEndDel = null;
    private MissionManager()
	{
    }
    private static MissionManager m_pData = null;
    /// <summary>
    /// Created on first access; the private constructor makes this the only way to obtain a
    /// MissionManager.
    /// </summary>
    public static MissionManager instance
	{
        get
		{
            if (m_pData == null)
			{
                m_pData = new MissionManager();
            }
            return m_pData;
        }
    }

    /// <summary>
    /// Empties every mission list and drops the alarm callback, then puts an empty list under each
    /// periodic type from Daily through Month so later lookups by those keys find a list. Special
    /// dungeon data is not cleared here.
    /// </summary>
    public void initMission()
	{
		m_alramDel = null;
		m_DialyMissionList.Clear();
		m_TotalMissionList.Clear();
		m_LoginMissionList.Clear();
		m_DailyEventMissionList.Clear();
		m_Challenge7MissionList.Clear();
		m_SpecialMissionList.Clear();
        
		for (MissionType i = MissionType.Daily; i <= MissionType.Month; ++i) 
			m_DialyMissionList.Add(i, new List<MissionData>());
		
	
	}	

    /// <summary>
    /// Full reload: it clears state first so nothing from a previous load survives, stores the
    /// callback for ReceiveAllMissionData and remembers today's day of the month.
    /// </summary>
    public void get_AllEventData(voidDel _comDel)
	{
		initMission();
        m_LoadEndDel = _comDel;

		AllMissionReciveDay = TimeManager.instance.Now.Day;
		NetManager.instance.GetAllMissionData(ReceiveAllMissionData);
    }

    /// <summary>
    /// Reply of the full load. Mission rows sit under InitMsnLst.Data, and special dungeon progress
    /// under ProcMsnLst.Data is optional. TimeManager is told only after the data is filed, and
    /// then the stored completion callback runs.
    /// </summary>
    private void ReceiveAllMissionData(Dictionary<string, object> _data)
	{
		Dictionary<string, object> missionData = (Dictionary<string, object>) _data[JsonKey.InitMsnLst];
		instance.setMissionData((List<object>) missionData[JsonKey.Data]);

		if (_data.ContainsKey(JsonKey.ProcMsnLst)) 
		{
			instance.set_MissionSpDungeonData((List<object>)((Dictionary<string, object>)_data[JsonKey.ProcMsnLst])[JsonKey.Data]);
		}





		TimeManager.instance.reciveDayMissionEventData();

        if (m_LoadEndDel != null) m_LoadEndDel();
	}
    
    /// <summary>
    /// Parses each row into a MissionData and appends it to the list for its table type; rows whose
    /// idx has no table entry are dropped. It never clears a list, so reload callers first clear
    /// the list they refill. Afterwards the periodic and non-periodic lists are resorted, the alarm
    /// is pushed and Challenge7 missions are re-gated by join day.
    /// </summary>
    public void setMissionData(List<object> _data)
    {
        MissionData pData = null;
    
        for (int i = 0; i < _data.Count; ++i)
        {
            pData = new MissionData((List<object>)_data[i]);
            if (pData.table != null)
            {
                switch (pData.table.type)
                {
                    case MissionType.Daily :
				    case MissionType.Week :
				    case MissionType.Month:
							m_DialyMissionList[pData.table.type].Add(pData);
						break;
					case MissionType.LogInMission :
						m_LoginMissionList.Add(pData);
						break;
					case MissionType.DailyEvent :
						// Daily event rows whose main category is 8 are not kept.
						if (pData.table.mainCategory != 8)
							m_DailyEventMissionList.Add(pData);
						break;
                    case MissionType.OneTime:
                    case MissionType.Always:
                    case MissionType.Active:
                    case MissionType.OneTime_2:
                    case MissionType.OneTime_3:
                        m_TotalMissionList.Add(pData);
                        break;
				    case MissionType.OpenEvent :
							// OpenEvent rows are only logged, not stored.
							makeOpenMissionList(pData);
						break;
				    case MissionType.Challenge7:
							m_Challenge7MissionList.Add(pData);
						break;
					case MissionType.Special:
							m_SpecialMissionList.Add(pData);
						break;
                    default :
						break;
                }
            }
        }
    
        sortingDialyList();
        sortingTotalList();
		updateAlramState();
		updateChallengeDay();
    }

	void makeOpenMissionList(MissionData pTmpData)
	{
		Debug.LogError("makeOpenMissionList : "+pTmpData.idx+" : "+pTmpData.missionTable.missionText);
	}

	/// <summary>
	/// Merges dungeon progress by dungeon type. A known type is updated in place, so a
	/// MissionSpDungeonData reference taken earlier stays current; a new type is added.
	/// </summary>
	public void set_MissionSpDungeonData(List<object> _data)
	{
		MissionSpDungeonData pData = null;

		for (int i = 0; i < _data.Count; ++i)
		{
			pData = new MissionSpDungeonData((List<object>) _data[i]);
			if (m_MissionSpDungeonDic.ContainsKey(pData.m_DungeonType))
			{
				m_MissionSpDungeonDic[pData.m_DungeonType].updateData(pData);
			}
			else
			{
				m_MissionSpDungeonDic.Add(pData.m_DungeonType, pData);
			}
		}
	}

	/// <summary>
	/// Returns null for a dungeon type the server has not reported.
	/// </summary>
	public MissionSpDungeonData get_MissionSpDungeonData(SpDungeonType _type)
	{
		if (m_MissionSpDungeonDic.ContainsKey(_type))
			return m_MissionSpDungeonDic[_type];

		return null;
	}

	/// <summary>
	/// Marks the dungeon as entered. For SpDaily it also stores today's day of the month in memory
	/// and in PlayerPrefs under the user id plus SpcDgnFlg key. This keeps isEnterEnable false for
	/// the rest of that day, even after a reload.
	/// </summary>
	public void missionSpDungeonEnter(SpDungeonType _type)
	{
		MissionSpDungeonData mData = get_MissionSpDungeonData(_type);
		if (mData != null)
		{
			mData.m_bEnterOn = false;
			if (_type == SpDungeonType.SpDaily)
			{
				mData.m_nComDay = TimeManager.instance.Now.Day;
				PlayerPrefs.SetInt(UserMain.instance.UserID + JsonKey.SpcDgnFlg, mData.m_nComDay);
			}
		}
	}

    /// <summary>
    /// Orders each periodic list by status, highest MissionSta value first. The lists must exist,
    /// which initMission ensures.
    /// </summary>
    private void sortingDialyList()
    {
        for (MissionType i = MissionType.Daily; i <= MissionType.Month; ++i)
            m_DialyMissionList[i].Sort((_a, _b) => _b.sta.CompareTo(_a.sta));
    }

	/// <summary>
	/// Uses the Always comparer, so ties in status rank put soul stone rewards first.
	/// </summary>
	private void sortingTotalList()
	{
		m_TotalMissionList.Sort(new MissionCompare(MissionType.Always));
	}

	/// <summary>
	/// Closes Challenge7 missions whose main category, read as a day number, is beyond the player's
	/// days since joining plus one; only NoSta and Clear missions are closed. Example: if
	/// getJoinAfterDay returns 2, joinday is 3, so a mission with main category 5 is closed and one
	/// with 3 is kept. The alarm flag is set if any mission is still Clear afterwards.
	/// </summary>
	public void updateChallengeDay()
	{
		

		int joinday = TimeManager.instance.getJoinAfterDay()+1;
		m_bChallenge7Alram = false;
		for (int i = 0; i < m_Challenge7MissionList.Count; i++) 
		{
			if (m_Challenge7MissionList[i].sta == MissionSta.NoSta || m_Challenge7MissionList[i].sta == MissionSta.Clear) {
				if (joinday < m_Challenge7MissionList[i].table.mainCategory)
					m_Challenge7MissionList[i].sta = MissionSta.Close;
			}

			if (m_Challenge7MissionList[i].sta == MissionSta.Clear)
				m_bChallenge7Alram = true;


		}
	}

	/// <summary>
	/// Applies a batch of server updates, each a list of idx and count. Empty entries are skipped,
	/// and completion popups are allowed.
	/// </summary>
	public void updateMissionData(List<object> _upDateList)
    {
		List<object> tmpList = null;
		for (int i = 0; i < _upDateList.Count; i++) {
			tmpList = (List<object>)_upDateList[i];
			if (tmpList.Count <= 0)
				continue;
			
			updateMissionData(Convert.ToInt32(tmpList[0]),Convert.ToInt32(tmpList[1]),true);
		}

    }

    /// <summary>
    /// Applies one count to the mission with this idx. The type is the idx shifted right 13 bits,
    /// e.g. 16389 &gt;&gt; 13 = 2, the MissionType with value 2. Periodic, daily event and
    /// non-periodic missions not yet held are created, while Challenge7 missions are only updated
    /// if present. A true result from upDateMissionCount drives the popup and tutorial steps below.
    /// </summary>
    public void updateMissionData(int nIDX, int nCount, bool bShowTimePop)
	{
		MissionType mission_type = (MissionType)((nIDX >> 13 ));
		MissionData mdata = null;
		bool bUpdateEnd = false;
		switch (mission_type) {
		case MissionType.Daily:
		case MissionType.Week:
		case MissionType.Month:
			mdata = getDialyMissionData (mission_type, nIDX);
			if (mdata == null) {
				mdata = new MissionData (nIDX);
				m_DialyMissionList [mission_type].Add (mdata);
			}
			bUpdateEnd = mdata.upDateMissionCount (nCount);
			sortingDialyList ();
			updateAlramState ();
			break;
		case MissionType.LogInMission:				
			break;
		case MissionType.DailyEvent:				
			// A newly made daily event mission with main category 8 is neither stored nor counted,
			// matching setMissionData.
			mdata = getDialyEvtMissionData (nIDX);
			if (mdata == null) {
				mdata = new MissionData (nIDX);
				if (mdata.table.mainCategory != 8)
					m_DailyEventMissionList.Add (mdata);
			}
			if (mdata.table.mainCategory != 8)
				bUpdateEnd = mdata.upDateMissionCount (nCount);
			break;
		case MissionType.OneTime:
		case MissionType.Always:
		case MissionType.Active:
		case MissionType.OneTime_2:
		case MissionType.OneTime_3:
			mdata = getTotalMissionData (nIDX);
			if (mdata == null) {
				mdata = new MissionData (nIDX);
				m_TotalMissionList.Add (mdata);
			}
			bUpdateEnd = mdata.upDateMissionCount (nCount);
			sortingTotalList ();
			updateAlramState ();
			break;
		case MissionType.OpenEvent:				
			Debug.LogError("updateMissionData OpenEvent : "+nIDX);
			break;
		case MissionType.Challenge7:				
			mdata = getChallengeMissionData(nIDX);
			if (mdata != null) {
				// The completion result is not kept here, so a finished Challenge7 mission raises
				// no popup or tutorial check.
				mdata.upDateMissionCount(nCount);
				updateChallengeDay();
			}
			break;
		case MissionType.Special:				
			mdata = getSpecialMissionData(nIDX);
			if (mdata != null) {
				bUpdateEnd = mdata.upDateMissionCount(nCount);
				updateAlramState ();
			}
			else {
				// An update for an unknown special mission is dropped while another special
				// mission is held. A newly created one never raises the popup.
				if (get_SpecialMission () == null) {
					mdata = new MissionData (nIDX);
					m_SpecialMissionList.Add (mdata);
					mdata.upDateMissionCount(nCount);
				}
			}
			break;
		}

		// Needs bShowTimePop and a current UI. Rank battle entry and gacha screens queue the popup
		// in UICompletePopList, the total mission list screen shows none, and any other screen
		// shows it at once.
		if (bShowTimePop && bUpdateEnd && UIManager.instance.NowUiBase() != null)
		{
			PopupData pData = new PopupData(string.Empty);
			pData.set_Object(mdata.table.idx);
			if (UIManager.instance.NowUiBase().uiInfoType == UI_InfoType.RankBattle_GameEnter)
			{
				addUIEndAlertPop(pData);
			}
			else if (UIManager.instance.NowUiBase().uiInfoType == UI_InfoType.GachaUI)
			{
				addUIEndAlertPop(pData);
			}
			else if (UIManager.instance.NowUiBase().uiInfoType == UI_InfoType.MissionList_TotalMission)
			{

			}else
			{
                PopUpManager.instance.addPopDialog(PopUpUI.MissionComPopup, pData);
            }
		}

        // For idx 897 and 1025 the tutorial step runs only if Get_TutoFlagCheck returns true, and
        // the flag is then set; other missions always reach it. The key is MSNIDX_ plus the idx,
        // sent as a level-up check while a tutorial plays or for 897, and otherwise as a story
        // start check.
        if (bUpdateEnd)
        {
            bool bTutoCheck = true;
            if (mdata.idx == 897)
            {
                bTutoCheck = TutoManager.instance.Get_TutoFlagCheck(TutoBitFlag.TUTO_MISSION_897);
                if (bTutoCheck) TutoManager.instance.Set_TutoFlag(TutoBitFlag.TUTO_MISSION_897);
            }
            else if (mdata.idx ==1025)
            {
                bTutoCheck = TutoManager.instance.Get_TutoFlagCheck(TutoBitFlag.TUTO_MISSION_1025);
                if (bTutoCheck) TutoManager.instance.Set_TutoFlag(TutoBitFlag.TUTO_MISSION_1025);
            }

            if (bTutoCheck)
            {
                if (TutoManager.instance.IsPlay || mdata.idx == 897) TutoManager.instance.TutoLvUpCheck("MSNIDX_" + mdata.idx);
                else TutoManager.instance.TutoStoryStartCheck("MSNIDX_" + mdata.idx);
            }
        }
	}


	/// <summary>
	/// Linear search by idx that returns null if the idx is absent; the other lookups below work
	/// the same way on their own lists.
	/// </summary>
	private MissionData getDialyEvtMissionData(int nIdx)
	{
		for(int i=0; i<m_DailyEventMissionList.Count; ++i)
		{
			if(m_DailyEventMissionList[i].idx==nIdx)
				return m_DailyEventMissionList[i];
		}

		return null;
	}

    public MissionData getTotalMissionData(int nIdx)
	{
		for(int i=0; i<m_TotalMissionList.Count; ++i)
		{
			if(m_TotalMissionList[i].idx==nIdx)
				return m_TotalMissionList[i];
		}

		return null;
	}

	public MissionData getSpecialMissionData(int nIdx)
	{
		for(int i=0; i<m_SpecialMissionList.Count; ++i)
		{
			if(m_SpecialMissionList[i].idx==nIdx)
				return m_SpecialMissionList[i];
		}

		return null;
	}

    /// <summary>
    /// The type must be one of the periodic keys added by initMission, or the dictionary indexer
    /// throws.
    /// </summary>
    public MissionData getDialyMissionData(MissionType _type, int nIdx)
	{
        for (int i = 0; i < m_DialyMissionList[_type].Count; ++i)
		{
            if (m_DialyMissionList[_type][i].idx == nIdx)
                return m_DialyMissionList[_type][i];
		}
        return null;
	}

	private MissionData getChallengeMissionData(int nIdx)
	{
		for(int i=0; i<m_Challenge7MissionList.Count; ++i)
		{
			if(m_Challenge7MissionList[i].idx==nIdx)
				return m_Challenge7MissionList[i];
		}
		
		return null;
	}




    /// <summary>
    /// Reloads only daily event missions; the reply handler clears that list before refilling it.
    /// </summary>
    public void updateDailyEventMission()
    {
        NetManager.instance.GetMissionData(MissionType.DailyEvent, ReceiveMissionData);
    }

    /// <summary>
    /// The rows go through setMissionData, which also resorts, re-alarms and re-gates the other
    /// lists; TimeManager is notified afterwards.
    /// </summary>
    private void ReceiveMissionData(Dictionary<string, object> _data)
	{
		m_DailyEventMissionList.Clear();
        Dictionary<string, object> missionData = (Dictionary<string, object>)_data[JsonKey.InitMsnLst];
        instance.setMissionData((List<object>)missionData[JsonKey.Data]);

        TimeManager.instance.reciveDayMissionEventData();
    }


    /// <summary>
    /// Reloads login missions and stores the callback to run once the reply is filed. The reply
    /// handler calls it directly, so pass a non-null callback.
    /// </summary>
    public void updateLoginMission(voidDel _del)
    {

        m_DailyEventMissionUpdateDel = _del;
		NetManager.instance.GetMissionData(MissionType.LogInMission, ReceiveLoginMissionData);

    }
    private void ReceiveLoginMissionData(Dictionary<string, object> _data)
    {        
        m_LoginMissionList.Clear();
        Dictionary<string, object> missionData = (Dictionary<string, object>)_data[JsonKey.InitMsnLst];
        instance.setMissionData((List<object>)missionData[JsonKey.Data]);

        m_DailyEventMissionUpdateDel();
    }


	/// <summary>
	/// Returns the list itself, not a copy, so callers see later changes, and all non-periodic
	/// types share one list. OpenEvent and unlisted types give null.
	/// </summary>
	public List<MissionData> get_MissionList(MissionType _type)
	{
		switch (_type) 
		{
		case MissionType.Daily :
		case MissionType.Week :
		case MissionType.Month:
			return m_DialyMissionList[_type];
		case MissionType.LogInMission :
			return m_LoginMissionList;
		case MissionType.DailyEvent :
			return m_DailyEventMissionList;
		case MissionType.OneTime :
		case MissionType.Always :
		case MissionType.Active :
		case MissionType.OneTime_2 :
		case MissionType.OneTime_3 :
			return m_TotalMissionList;
		case MissionType.OpenEvent :
			Debug.LogError("Get Mission List OpenEvent");
			break;
		case MissionType.Challenge7 :
			return m_Challenge7MissionList;
		case MissionType.Special:
			return m_SpecialMissionList;
		}
		return null;
	}

	/// <summary>
	/// The first special mission, or null when none is held.
	/// </summary>
	public MissionData get_SpecialMission()
	{
		return m_SpecialMissionList.Count > 0 ? m_SpecialMissionList[0] : null;
	}


	/// <summary>
	/// Removes the mission from its type's list and pushes the alarm. Login, OpenEvent and
	/// Challenge7 missions are left in place.
	/// </summary>
	public void removeMission(MissionData _pData)
	{
		switch (_pData.table.type) 
		{
		case MissionType.Daily :
		case MissionType.Week :
		case MissionType.Month:
			m_DialyMissionList[_pData.table.type].Remove(_pData);
			break;
		case MissionType.LogInMission :
			break;
		case MissionType.DailyEvent :
			m_DailyEventMissionList.Remove(_pData);
			break;
        case MissionType.OneTime:
        case MissionType.Always:
        case MissionType.Active:
        case MissionType.OneTime_2:
        case MissionType.OneTime_3:
            m_TotalMissionList.Remove(_pData);
			break;
		case MissionType.OpenEvent :
			break;
		case MissionType.Challenge7 :
			break;
		case MissionType.Special:
			m_SpecialMissionList.Remove(_pData);
			break;
		}
		updateAlramState();
	}

	/// <summary>
	/// Last stage index of the normal dungeon in the given world, or 0 if that world has no stages.
	/// </summary>
	int get_WorldLastStageIndex(int _worldNum)
	{
		List<int> stageList = TableDataManager.instance.get_WorldStageList(DungeonType.Normal, _worldNum);
		if (stageList.Count <= 0)
		{
			return 0;
		}
		else
		{
			return stageList[stageList.Count - 1];
		}
	}
	
	/// <summary>
	/// Opens the screen or request tied to a mission's move code. Most codes pick a UI type. Some
	/// send a network request or show a popup instead and leave the type at Max, which opens
	/// nothing. Codes 6, 12, 13 and 17 need checkMenuEnter to pass, and codes without a case do
	/// nothing.
	/// </summary>
	public void moveTermMissionUI(int _code)
    {
		UI_InfoType u_code = UI_InfoType.Max;
		switch (_code)
        {
			case 1 :
				GameData.WorldUIData = new WorldUIData (WorldOpenType.Scenario,DungeonType.Normal);
				u_code = UI_InfoType.NormalWorld;
				break;
			case 2 :
				// The elite world needs at least one star on the last stage of world 1; otherwise
				// a notice popup appears and nothing opens.
				int lastIndex = get_WorldLastStageIndex(1);
				if (UserMain.instance.get_StageStarNum(lastIndex) <= 0)
				{
					PopUpManager.instance.addTimePopDialog(TextData.StageUIText[12]);	        					
				}
				else
				{
					GameData.WorldUIData = new WorldUIData (WorldOpenType.Scenario,DungeonType.Elite);
					u_code = UI_InfoType.EliteWorld;
				}
				break;
		case 3 :
			u_code = UI_InfoType.DailyDungeon;
			break;
		case 4 :
			u_code = UI_InfoType.EquipDungeon;
			break;
		case 5 :
			NetManager.instance.Send_PvpEnter(RankBattleManager.instance.setRankUserBattleDataOpenUI);
			break;
		case 6 :
		case 13 :
			if (PopUpManager.instance.checkMenuEnter(25,UIButtonBar.EncounterButton)){
 				u_code = UI_InfoType.EvdafenUI;
			}
			break;
		case 7 :
		case 16 :
			u_code = UI_InfoType.GachaUI;
			break;
		case 8 :
			u_code = UI_InfoType.UnitUI;
			break;
		case 9 :
			NetManager.instance.Send_TownEnter(TownManager.instance.Receive_TownUIOpen);
			break;
		case 10 :
			u_code = UI_InfoType.UnitUI;
			break;
		case 11 :
			PopUpManager.instance.addPopDialog(PopUpUI.ChargeGoldPopUp, null);
			break;
		case 12 :
			if (PopUpManager.instance.checkMenuEnter(20,UIButtonBar.GuildButton))
			{
				u_code = (UserMain.instance.GuildIdx == 0? UI_InfoType.GuildList : UI_InfoType.GuildMain);
			}
			break;
		case 14 :
			break;
		case 15 :
			break;

		case 17 :
			if (PopUpManager.instance.checkMenuEnter(17,UIButtonBar.TimeButton))
			{
				u_code = UI_InfoType.TimeTowerUI;
			}
			break;

		// Sends the entry request only when stage 68 has at least one star.
		case 324 :
			if (UserMain.instance.get_StageStarNum(68) > 0)
			{
				NetManager.instance.Send_FreCmyEnter(false,Receive_FreeCmyEnter);
			}
			break;

		}

		// Gacha and unit screens are dropped when the user has not unlocked them.
		if (u_code == UI_InfoType.GachaUI)
		{
			if (UserMain.instance.check_GachaOpen() == false)
				u_code = UI_InfoType.Max;
		}
		else if (u_code == UI_InfoType.UnitUI)
		{
			if (UserMain.instance.check_UnitUIOpen() == false)
				u_code = UI_InfoType.Max;
		}

		
		// The current UI is dismissed before the new one is added.
		if (u_code != UI_InfoType.Max)
		{
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(u_code);
		}
	}
		
	/// <summary>
	/// Reply to the entry request of code 324: it hands the data over, then starts the run.
	/// </summary>
	void Receive_FreeCmyEnter(Dictionary<string, object> _data)
	{
		FreeCompanyManager_2.instance.Receive_FreeCompanyEnter(_data);
		FreeCompanyManager_2.instance.startFreeCompany();
	}

    /// <summary>
    /// Only the first delegate is kept, and later ones are ignored until initMission clears it. A
    /// new delegate receives the current state at once.
    /// </summary>
    public void addAlramDelegate(AlramIconStateDelegate _del)
    {
        if (m_alramDel == null)
        {
            m_alramDel = _del;
            updateAlramState();
        }
    }


    /// <summary>
    /// Rebuilds isComMissionTypes and reports whether any mission waits in Clear status. Daily
    /// events are checked only while slot 0 is still false. The special list is checked only when
    /// nothing else raised the alarm.
    /// </summary>
    public bool check_MissionAlramState()
    {

		bool bAlram = false;
		for (int j = 0; j < isComMissionTypes.Length; ++j) {
			isComMissionTypes [j] = false;
		}
        for (MissionType i = MissionType.Daily; i <= MissionType.Month; ++i)
        {
            for (int j = 0; j < m_DialyMissionList[i].Count; ++j)
            {
                if (m_DialyMissionList[i][j].sta == MissionSta.Clear)
                {
					bAlram = true;
					isComMissionTypes [(int)i] = true;
                    break;
                }
            }
        }

		if (!isComMissionTypes [0]) {
			for (int j = 0; j < m_DailyEventMissionList.Count; ++j) {
				if (m_DailyEventMissionList [j].sta == MissionSta.Clear) {
					bAlram = true;
					isComMissionTypes [0] = true;
				}
			}
		}

		for (int j = 0; j < m_TotalMissionList.Count; ++j)
		{
			if (m_TotalMissionList[j].sta == MissionSta.Clear)
			{
				isComMissionTypes[3] = true;
				bAlram = true;
				break;
			}
		}

		if (!bAlram) {
			for (int j = 0; j < m_SpecialMissionList.Count; ++j)
			{
				if (m_SpecialMissionList[j].sta == MissionSta.Clear)
				{
					isComMissionTypes[3] = true;
					bAlram = true;
					break;
				}
			}
		}
		

        return bAlram;
    }

    /// <summary>
    /// Pushes the alarm state to the registered delegate; without one, nothing is computed.
    /// </summary>
    private void updateAlramState()
    {
		if (m_alramDel != null)
		{
			m_alramDel(check_MissionAlramState());
		}
    }


	public bool onChallengeAlram
	{
		get{return m_bChallenge7Alram;}
	}

	/// <summary>
	/// First login mission of the even or odd daily login type, or null.
	/// </summary>
	public MissionData getLoginDayMissionData()
	{
		for (int i = 0; i < m_LoginMissionList.Count; ++i) 
		{
			if (m_LoginMissionList[i].table.isLoginMissionType(LoginMissionType.EvenDailyLogin) || 
				m_LoginMissionList[i].table.isLoginMissionType(LoginMissionType.OddDailyLogin) )
			{
				return m_LoginMissionList[i];
			}
		}
		return null;
	}

	private void addUIEndAlertPop(PopupData _pData)
	{
		UICompletePopList.Add(_pData);
	}

	/// <summary>
	/// Shows each queued completion popup in order, then empties the queue.
	/// </summary>
	public void showUIEndAlertPop()
	{
		for (int i = 0; i < UICompletePopList.Count; ++i) {
			PopUpManager.instance.addPopDialog(PopUpUI.MissionComPopup,UICompletePopList[i]);
		}

		UICompletePopList.Clear();

	}

}
/// <summary>
/// Progress of one special dungeon: a count toward a total, a server entry flag and, for SpDaily,
/// the day of the month it was last entered.
/// </summary>
public class MissionSpDungeonData
{
	public int m_nTotalCnt;
	public int m_nNowCnt;
	public bool m_bEnterOn;
	public SpDungeonType m_DungeonType;
	public int m_nComDay;

	/// <summary>
	/// Reads a server row by position: type, total, current count, entry flag. A total of 0 becomes
	/// 1 so SpDungeonGauge never divides by zero, and the entry flag is on when the fourth value is
	/// 0. The dungeon type is the server value plus one, e.g. 0 gives the SpDungeonType with value
	/// 1.
	/// </summary>
	public MissionSpDungeonData(List<object> _data)
	{
		int nIdx = 0;
		int nType = Convert.ToInt32(_data[nIdx++]);
		m_nTotalCnt = Convert.ToInt32(_data[nIdx++]);
		if (m_nTotalCnt == 0) m_nTotalCnt = 1;
		m_nNowCnt = Convert.ToInt32(_data[nIdx++]);
		m_bEnterOn = Convert.ToInt32(_data[nIdx++]) == 0;	

		m_DungeonType = (SpDungeonType)(1 + nType);

		// A stored SpDaily entry day is kept only if it equals today's day of the month; otherwise
		// the key is deleted and the day resets to 0.
		if (m_DungeonType == SpDungeonType.SpDaily) 
		{
			m_nComDay = 0;
			if (PlayerPrefs.HasKey(UserMain.instance.UserID + JsonKey.SpcDgnFlg))
			{
				m_nComDay = PlayerPrefs.GetInt(UserMain.instance.UserID + JsonKey.SpcDgnFlg);

				if (TimeManager.instance.Now.Day != m_nComDay)
				{
					m_nComDay = 0;
					PlayerPrefs.DeleteKey(UserMain.instance.UserID + JsonKey.SpcDgnFlg);
				}
			}
		}
	}

	/// <summary>
	/// Copies the counts and flag from a freshly parsed row and reloads the SpDaily entry day the
	/// same way the constructor does. The dungeon type is kept.
	/// </summary>
	public void updateData(MissionSpDungeonData _data)
	{
		m_nTotalCnt = _data.m_nTotalCnt;
		if (m_nTotalCnt == 0) m_nTotalCnt = 1;
		m_nNowCnt = _data.m_nNowCnt;
		m_bEnterOn = _data.m_bEnterOn;

		if (_data.m_DungeonType == SpDungeonType.SpDaily) 
		{
			m_nComDay = 0;
			if (PlayerPrefs.HasKey(UserMain.instance.UserID + JsonKey.SpcDgnFlg))
			{
				m_nComDay = PlayerPrefs.GetInt(UserMain.instance.UserID + JsonKey.SpcDgnFlg);

				if (TimeManager.instance.Now.Day != m_nComDay)
				{
					m_nComDay = 0;
					PlayerPrefs.DeleteKey(UserMain.instance.UserID + JsonKey.SpcDgnFlg);
				}
			}
		}
	}

	/// <summary>
	/// Fraction of the total reached, e.g. 2 of 4 gives 0.5; it goes above 1 if the count passes
	/// the total.
	/// </summary>
	public float SpDungeonGauge
	{
		get {
			return (float)m_nNowCnt/(float)m_nTotalCnt;
		}
	}

	/// <summary>
	/// Enterable only when the flag is on, the count has reached the total and the dungeon was not
	/// entered today.
	/// </summary>
	public bool isEnterEnable
	{
		get
		{
			return m_bEnterOn && m_nNowCnt >= m_nTotalCnt && m_nComDay != TimeManager.instance.Now.Day;
		}
	}
}



/// <summary>
/// Orders missions by SortValue rank, lower first. Ties go by ascending mission idx for OpenEvent
/// and Special comparers, and otherwise put soul stone rewards first.
/// </summary>
public class MissionCompare : IComparer<MissionData>
{
	MissionType m_miType;
	
	public MissionCompare(MissionType _type)
	{
		m_miType = _type;
	}
	
	public int Compare(MissionData x, MissionData y)
	{
		int nCom = sortComplete(x, y);
		if (nCom == 0)
		{
			if (m_miType == MissionType.OpenEvent || m_miType == MissionType.Special)
			{
				nCom = sortMissionIndex(x, y);
			}
			else
			{
				nCom = sortRewardSoulStonr(x, y);
			}
		}
		return nCom;
		
	}
	
	int sortComplete(MissionData x, MissionData y)
	{
		if (MissionManager.instance.SortValue[(int)y.sta] < MissionManager.instance.SortValue[(int)x.sta])
			return 1;
		if (MissionManager.instance.SortValue[(int)y.sta] > MissionManager.instance.SortValue[(int)x.sta])
			return -1;
		return 0;
	}
	
	int sortRewardSoulStonr(MissionData x, MissionData y)
	{
		// Two missions with the same reward kind tie.
		if (y.missionTable.moneyType == MoneyType.SoStn && x.missionTable.moneyType != MoneyType.SoStn)
			return 1;
		if (y.missionTable.moneyType != MoneyType.SoStn && x.missionTable.moneyType == MoneyType.SoStn)
			return -1;
		return 0;
	}
	
	int sortMissionIndex(MissionData x, MissionData y)
	{
		if (y.missionTable.idx < x.missionTable.idx)
			return 1;
		if (y.missionTable.idx > x.missionTable.idx)
			return -1;
		return 0;
	}
}

/// <summary>
/// One mission of the player: its table row, progress count and status. A server row is read by
/// position: mission idx, count, status.
/// </summary>
public class MissionData
{
	private int m_nIdx;
	private int m_nCount;
	private MissionTableData m_Table;
	public MissionSta sta = MissionSta.NoSta;

	/// <summary>
	/// Reads a server row by position and looks up its table row. The table is null when the idx
	/// has no entry, and setMissionData filters those out.
	/// </summary>
	public MissionData(List<object> _data)
	{
		int nIdx = 0;
		m_nIdx = Convert.ToInt32(_data[nIdx++]);
		m_nCount = Convert.ToInt32(_data[nIdx++]);
		sta = (MissionSta)Convert.ToInt32(_data[nIdx++]);
		m_Table = TableDataManager.instance.get_MissionTableData(m_nIdx);
	}

	/// <summary>
	/// A mission the server reported only by an update; it has no status until its count is set.
	/// </summary>
	public MissionData(int _nIdx)
	{
		m_nIdx = _nIdx;
		m_nCount = 0;
		sta = MissionSta.NoSta;
		m_Table = TableDataManager.instance.get_MissionTableData(m_nIdx);
	}

	public int idx
	{
		get { return m_nIdx; }
	}

	public int Count
	{
		get { return m_nCount; }
	}

	public MissionTableData table
	{
		get { return m_Table; }
	}

	/// <summary>
	/// Same object as table.
	/// </summary>
	public MissionTableData missionTable
	{
		get { return m_Table; }
	}

	/// <summary>
	/// Sets the progress count. Returns true only when this count finishes a mission that was not
	/// finished yet; a received or closed mission keeps its status.
	/// </summary>
	public bool upDateMissionCount(int _nCount)
	{
		// The count is stored before the status check, so a locked mission still shows the new
		// count.
		m_nCount = _nCount;

		if (sta == MissionSta.Clear || sta == MissionSta.Complete || sta == MissionSta.Close)
			return false;

		// Example: with GlCount 10, a count of 10 sets Clear and returns true, while a count of 7
		// sets Open. A mission with no table row always ends Open.
		if (m_Table != null && m_nCount >= m_Table.GlCount)
		{
			sta = MissionSta.Clear;
			return true;
		}

		sta = MissionSta.Open;
		return false;
	}
}
