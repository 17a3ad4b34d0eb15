/*
 * Holds the client state of a staged dungeon run in a lazily created singleton. Receive_Evdafen
 * reads one server payload into the reset count, current stage index, reset time, a flat list of
 * floor entries and two sets of unit status records, and rebuilds the list before deriving the
 * current floor from it. Each stage in the payload expands into a monster entry, a reward entry
 * and, when its location value is positive, a third entry, all numbered by one running counter.
 * set_ComFloor marks entries complete and recomputes the floor, and init_Evdafen clears
 * everything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class EvdafenManager {

	private static EvdafenManager m_pEvdafen = null;
	public static EvdafenManager instance{
		get{
			if(m_pEvdafen == null){
				m_pEvdafen = new EvdafenManager();
			}
			return m_pEvdafen;
		}
	}
	

	
	private int m_nEvdafenLeftResetCount = 0;
	private int m_nCurrentEvdafenIndex = 0;//博굴暠회졍키
	private int m_nMaxFloor = 0;
	/// <summary>
	/// Set only from get_EvdafenFloor, so it is the floorNum of a list entry. Floors count entries,
	/// not stages: two stages that both have third entries give floors 1 to 6.
	/// </summary>
	private int m_nCurrentFloor = 0;//뎠품꿎쥬
	
	private DateTime m_EvdafenResetTime;

	private List<EvdafenData> m_EvdafenDataList = new List<EvdafenData>();
	private EvdafenData m_SelectEvdafenData = null;
	
	/// <summary>
	/// Keyed by element 8 of each status array. get_HeroEvdafenUnitData also adds default records
	/// here on demand.
	/// </summary>
	private Dictionary<int, EvdafenUnitData> m_UserEvdafenUnitDataDic = new Dictionary<int, EvdafenUnitData>();
	/// <summary>
	/// Kept in payload order and read by position through get_MonEvdafenUnitData.
	/// </summary>
	private List<EvdafenUnitData> m_MonEvdafenUnitDataList = new List<EvdafenUnitData>();	


	public DateTime evdafenResetTime{
		get{
			return m_EvdafenResetTime;
		}
	}
	public List<EvdafenData> evdafenDataList{
		get{
			return m_EvdafenDataList;
		}
	}
	public Dictionary<int, EvdafenUnitData> userEvdafenUnitDataDic{
		get{
			return m_UserEvdafenUnitDataDic;
		}
	}
	public List<EvdafenUnitData> monEvdafenUnitDataList{
		get{
			return m_MonEvdafenUnitDataList;
		}
	}

	
	public int evdafenLeftResetCount{
		get{
			return m_nEvdafenLeftResetCount;
		}
		set{
			m_nEvdafenLeftResetCount = value;
		}
	}
	public int currentEvdafenIndex{
		get{
			return m_nCurrentEvdafenIndex;
		}
	}
	public int maxFloor{
		get{
			return m_nMaxFloor;
		}
	}
	public int currentFloor{
		get{
			return m_nCurrentFloor;
		}
	}
	public EvdafenData selectEvdafenData{
		get{
			return m_SelectEvdafenData;
		}
		set{
			m_SelectEvdafenData = value;
		}
	}




	#region -- LobbyTablManager --

	public void init_Evdafen()
	{

		m_nEvdafenLeftResetCount = 0;
		m_nCurrentEvdafenIndex = 0;//박굴暠회
		m_nMaxFloor = 0;
		m_nCurrentFloor = 0;

		m_EvdafenDataList.Clear();
		m_SelectEvdafenData = null;

		m_UserEvdafenUnitDataDic.Clear();
		m_MonEvdafenUnitDataList.Clear();
		
		// Also empties the reward list held by PopUpManager, so a reset reaches state outside this
		// class.
		PopUpManager.instance.rewardItemList.Clear ();
	}

	/// <summary>
	/// 嶺怜칵깊죗깊쌈澗 졍잚諒죗깊
	/// </summary>
	public void Receive_EvdafenList(Dictionary<string, object> _data){


		// The list is rebuilt from scratch on every receive, so EvdafenData references held elsewhere
		// stop matching set_ComFloor after a reload.
		m_EvdafenDataList.Clear();

		int evdafenIdx = 0;
		// Pre-incremented before each Add, so floor numbers start at 1 and run without gaps across
		// stages.
		int nForCountIdx = 0;

		List<object> tList = JsonDecode.toList(JsonKey.EvdafenLst, _data);
		for(int i = 0; i < tList.Count; i++)
		{
			Dictionary<string, object> data = tList[i] as Dictionary<string, object>; 
			
			evdafenIdx = JsonDecode.toInt(JsonKey.EvdafenIdx, data);
			int drgo = JsonDecode.toInt(JsonKey.DrGo, data);
			int comFlg = JsonDecode.toInt(JsonKey.ComFlg, data);
			
			// comFlg counts the completed entries of a stage: 1 or more completes the monster
			// entry, 2 or more the reward entry, 3 or more the third. With comFlg 2 and a positive
			// location, the first two entries are complete and the third is not.
			m_EvdafenDataList.Add (new EvdafenMonsterData(evdafenIdx, ++nForCountIdx, data, comFlg >= 1));	//x층몬스터
			m_EvdafenDataList.Add (new EvdafenRewardData(evdafenIdx, ++nForCountIdx, drgo, comFlg >= 2));	//x층보물상자

			//x층성소
			int sntmLoc = JsonDecode.toInt(JsonKey.SntmLoc, data);
			// A location of zero or less gives the stage no third entry, so that stage adds only
			// two floors.
			if(sntmLoc > 0)
			{
				m_EvdafenDataList.Add (new EvdafenHolyPlace(evdafenIdx, ++nForCountIdx, sntmLoc, comFlg >= 3));
			}
		}
	}

	public void Receive_Evdafen(Dictionary<string, object> _data){
			
		m_nEvdafenLeftResetCount = JsonDecode.toInt(JsonKey.RelayDgnRst, _data);
		set_CurrentEvdafenIndex(JsonDecode.toInt(JsonKey.EvdafenIdx, _data));
		
		// The reset time is the parsed server time plus 24 hours and 10 seconds. A parsed 02:00:00
		// becomes 02:00:10 on the following day.
		m_EvdafenResetTime = TimeManager.instance.ParseExact( JsonDecode.toString(JsonKey.EvdafenRsTm, _data));
		//리셋시간추가
		m_EvdafenResetTime = m_EvdafenResetTime.AddHours(24);
		m_EvdafenResetTime = m_EvdafenResetTime.AddSeconds(10);
	

		// The stage list is rebuilt before get_EvdafenFloor runs at the end, because that method
		// searches it.
		Receive_EvdafenList(_data);
		
		// Clearing here also drops records that get_HeroEvdafenUnitData added. Each element 8
		// value may appear only once, because Dictionary.Add throws on a repeated key.
		userEvdafenUnitDataDic.Clear();
		List<object> tList = JsonDecode.toList(JsonKey.MonStatus, _data);

		for(int i = 0; i < tList.Count; i++)
		{
			List<object> monststatus = tList[i] as List<object>;

			int idx = Convert.ToInt32(monststatus[8]);	//몬스터 테이블IDX
			userEvdafenUnitDataDic.Add(idx, new EvdafenUnitData(monststatus));
		}

		
		monEvdafenUnitDataList.Clear();
		tList = JsonDecode.toList(JsonKey.EvdafenMonStatus, _data);

		for(int i = 0; i < tList.Count; i++)
		{
			List<object> monststatus = tList[i] as List<object>;

			monEvdafenUnitDataList.Add(new EvdafenUnitData(monststatus));
		}

		m_nCurrentFloor = get_EvdafenFloor();

	}


	/// <summary>
	/// Matches by reference, so _evdafenData must come from the current evdafenDataList. The floor is
	/// recomputed even when nothing matched.
	/// </summary>
	public void set_ComFloor(EvdafenData _evdafenData)
	{
		for(int i = 0; i < evdafenDataList.Count; i++)
		{
			if(evdafenDataList[i] == _evdafenData)
			{
				evdafenDataList[i].bCom = true;
				// Moves the current stage to the matched entry's stage, so the next floor search
				// looks first at that stage's remaining entries.
				set_CurrentEvdafenIndex(evdafenDataList[i].evdafenStageIndex);
				break;
			}
		}	
		m_nCurrentFloor = get_EvdafenFloor();
	}


	/// <summary>
	/// Mirrors the value into UserMain.instance.EvdafenIDX. init_Evdafen resets the field directly
	/// and leaves UserMain unchanged.
	/// </summary>
	public void set_CurrentEvdafenIndex(int _index)
	{
		m_nCurrentEvdafenIndex = _index;
		UserMain.instance.EvdafenIDX = currentEvdafenIndex;	// _index;
	}

	/// <summary>
	/// The floor is chosen in this order: index 0 gives floor 1, then the first incomplete entry of
	/// the current stage, then the first incomplete entry anywhere. For example, with stage 2 at
	/// floors 4 to 6 and floor 4 complete, the result is 5.
	/// </summary>
	public int get_EvdafenFloor()
	{
		if(currentEvdafenIndex == 0)
			return 1;
		
		
		
		///뎠품榴檄櫓路는왕몬斤뵀돨충
		for(int i = 0; i < evdafenDataList.Count; i++)
		{	
			if(evdafenDataList[i].evdafenStageIndex == currentEvdafenIndex && evdafenDataList[i].bCom == false)
			{
				return evdafenDataList[i].floorNum;
			}
		}
		
		//快빈路零槨命탰당혓莉榴檄
		for(int i = 0; i < evdafenDataList.Count; i++)
		{	
			// This search runs when the current stage has no incomplete entry left. List order
			// makes it return the lowest floor not yet done.
			if(evdafenDataList[i].bCom == false)
			{
				return evdafenDataList[i].floorNum;
			}
		}
		
		
		// When every entry is complete, index 13 returns the last entry's floor and any other
		// index falls back to 1.
		if(currentEvdafenIndex == 13)
		{	
			return evdafenDataList[evdafenDataList.Count - 1].floorNum;
		}
		else
			return 1;

	}
	
	

	public EvdafenUnitData get_HeroEvdafenUnitData(int _tableID)
	{
		// A missing table ID gets a new record built from 1 and 0, and that record is stored.
		// Repeat calls therefore return the same instance until Receive_Evdafen clears the
		// dictionary.
		if(!userEvdafenUnitDataDic.ContainsKey(_tableID))
		{
			userEvdafenUnitDataDic.Add(_tableID, new EvdafenUnitData(1f, 0f));
		}
		return userEvdafenUnitDataDic[_tableID];
		
	}
	
	public EvdafenUnitData get_MonEvdafenUnitData(int _index)
	{
		// An index past the end gets a fresh record built from 0 and 0 that is never stored, so
		// changes made to it are not kept.
		if(_index >= monEvdafenUnitDataList.Count)
			return new EvdafenUnitData(0f, 0f);
		
		return monEvdafenUnitDataList[_index];
		
	}
	
	#endregion
}
