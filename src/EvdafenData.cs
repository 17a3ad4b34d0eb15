/*
 * Holds the records for Evdafen floor entries and saved unit state. EvdafenData carries the
 * floor's type, stage index, floor number and completion flag, and each subclass passes its own
 * fixed EvdafenType to the base constructor. EvdafenMonsterData reads an opponent from a decoded
 * JSON dictionary, builds one UnitData per listed monster and sums their power. EvdafenUnitData
 * turns server integers into fractions by dividing by 10000, either at construction or later
 * through the refresh overloads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Base record for one Evdafen floor entry. Only the completion flag can change after construction.
/// </summary>
public class EvdafenData {

	EvdafenType m_EvdafenType;
	int m_nEvdafenStageIndex;
	int m_nFloorNum;

	bool m_bCom;
	
	public EvdafenData(EvdafenType _type, int _index, int _floorNum, bool _bCom) {
		m_EvdafenType = _type;
		m_nEvdafenStageIndex = _index;
		m_nFloorNum = _floorNum;
		m_bCom = _bCom;
	}
	
	public EvdafenType evdafenType {
		get { return m_EvdafenType; }
	}
	
	public int evdafenStageIndex {
		get { return m_nEvdafenStageIndex; }
	}

	public int floorNum {
		get { return m_nFloorNum; }
	}

	public bool bCom {
		get { return m_bCom; }

		set { m_bCom =value; }
	}
}

/// <summary>
/// Reward floor entry: the type is always Reward, and the entry adds the amount of gold dropped.
/// </summary>
public class EvdafenRewardData : EvdafenData
{
	int m_nDropGold;
	
	public EvdafenRewardData(int _index, int _floor, int _gold, bool _bCom) : base(EvdafenType.Reward, _index, _floor, _bCom)
	{
		m_nDropGold = _gold;
	}
	
	public int dropGold {
		get { return m_nDropGold; }
	}
}


/// <summary>
/// Holy place floor entry: the type is always HolyPlace, and the entry carries an Evdafen buff
/// index.
/// </summary>
public class EvdafenHolyPlace : EvdafenData
{
	int m_nEvdafenBuffIndex;
	
	public EvdafenHolyPlace(int _index, int _floor, int _evdafenBuffIndex, bool _bCom) : base(EvdafenType.HolyPlace, _index, _floor, _bCom)
	{
		m_nEvdafenBuffIndex = _evdafenBuffIndex;
	}
	
	public int evdafenBuffIndex {
		get { return m_nEvdafenBuffIndex; }
	}
}

public class EvdafenMonsterData : EvdafenData
{
	string m_sUserNick;
	int m_nUserLevel;
	int m_nRepMonIdx;
	List<UnitData> m_MonsterDataList = new List<UnitData>();
	int m_nBattlePoint;
	
	public EvdafenMonsterData(int _index, int _floor, Dictionary<string, object> _data, bool _bCom) : base(EvdafenType.Monster, _index, _floor, _bCom)
	{
		m_sUserNick = JsonDecode.toString(JsonKey.NkNm, _data);
		m_nUserLevel = JsonDecode.toInt(JsonKey.UserLv, _data);
		
		// RepMonIdx is optional. When the key is absent, or the server sends 0, the field ends up
		// as 1 through the check after the loop.
		if(_data.ContainsKey(JsonKey.RepMonIdx)) {
			m_nRepMonIdx = JsonDecode.toInt(JsonKey.RepMonIdx, _data);
		}
		
		//list형태로 받는 데이타
		List<object> monListData = JsonDecode.toList(JsonKey.PartMonLst, _data);
		
		monsterDataList.Clear();
		m_nBattlePoint = 0;
		// Every list element must be a Dictionary<string, object>, or the cast throws. battlePoint
		// is the sum of each unit's power: units with 1200 and 800 give 2000.
		for(int j = 0; j < monListData.Count; j++)
		{
			Dictionary<string, object> tDic = (Dictionary<string, object>)monListData[j];
			UnitData mData = new UnitData(tDic, 0);
			monsterDataList.Add(mData);
			m_nBattlePoint += mData.power;
		}
		
		if(m_nRepMonIdx == 0)
			m_nRepMonIdx = 1;
	}
	
	public string userNick {
		get { return m_sUserNick; }
	}
	
	public int userLevel {
		get { return m_nUserLevel; }
	}
	
	public int repMonIdx {
		get { return m_nRepMonIdx; }
	}
	
	public List<UnitData> monsterDataList {
		get { return m_MonsterDataList; }
	}
	
	public int battlePoint {
		get { return m_nBattlePoint; }
	}
}

/// <summary>
/// Saved Evdafen unit state: health and seven skill cooldowns stored as fractions. ObscuredFloat keeps
/// the values obscured in memory.
/// </summary>
public class EvdafenUnitData {
	/// <summary>
	/// The divisor maps the server's integer scale to a fraction: 5000 becomes 0.5 and 10000
	/// becomes 1.0.
	/// </summary>
	static CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat m_fDivNum = 10000f;
	
	CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat m_fHpPer;
	CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat[] m_fSkillCoolPerArr = new CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat[7];
	
	/// <summary>
	/// This sets only cooldown slot 0. Slots 1 to 6 keep the default value of zero.
	/// </summary>
	public EvdafenUnitData(float _hpPer, float _skillCoolPer)
	{
		m_fHpPer = _hpPer;
		m_fSkillCoolPerArr[0] = _skillCoolPer;
	}
	
	/// <summary>
	/// The list must have at least 8 entries. Indices 0 to 6 are the skill cooldowns, and index 7,
	/// which is i after the loop, is the HP value.
	/// </summary>
	public EvdafenUnitData(List<object> _objList)
	{
		int i = 0;
		for (i = 0; i < 7; i++)
		{
			m_fSkillCoolPerArr[i] = Convert.ToInt32(_objList[i]) / (float)m_fDivNum;
		}
		m_fHpPer = Convert.ToInt32(_objList[i++]) / (float)m_fDivNum;
	}
	
	public float hpPer {
		get { return m_fHpPer; }
	}
	
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat[] skillCoolPerArr {
		get { return m_fSkillCoolPerArr; }
	}
	
	public void refresh_EvdafenUnitData(float _hpPer, float _skillCoolPer)
	{
		m_fHpPer = _hpPer;
		m_fSkillCoolPerArr[0] = _skillCoolPer;
	}
	
	public void refresh_EvdafenUnitData(EvdafenUnitData _data)
	{
		m_fHpPer = _data.hpPer;
		// The loop runs over the source's array length. Both arrays are created with 7 slots, so
		// every slot is copied.
		for (int i = 0; i < _data.skillCoolPerArr.Length; i++) {
			m_fSkillCoolPerArr[i] = _data.skillCoolPerArr[i];
		}
	}
	
	
	/// <summary>
	/// This uses the same 8-entry layout as the list constructor and overwrites all seven cooldowns
	/// and the HP.
	/// </summary>
	public void refresh_EvdafenUnitData(List<object> _objList)
	{
		int i = 0;
		
		for (i = 0; i < 7; i++)
		{
			m_fSkillCoolPerArr[i] = Convert.ToInt32(_objList[i]) / (float)m_fDivNum;
		}
		m_fHpPer = Convert.ToInt32(_objList[i++]) / (float)m_fDivNum;
	}
}
