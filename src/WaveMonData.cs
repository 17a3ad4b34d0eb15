/*
 * Builds one wave monster entry, either from a server dictionary or from explicit values. The
 * dictionary constructor reads each number through get_Int, which falls back to a default when a
 * key is absent, null or a list. Skill levels come either from a list, one per slot, or from a
 * single number copied to every slot. Every drop field goes through add_Drop, which keeps only
 * entries with a positive count, so a monster may end up with no drops.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 스테이지 웨이브 몬스터 한 마리 : 서버의 WvLst 한 줄(회차, 위치, 몬스터, 레벨, 출현 지연 시간, 드랍).
/// </summary>
public class WaveMonData
{
	/// <summary>
	/// Missing keys take these defaults: round, position, level and evolution 1; table ID, upgrade
	/// and both equipment values 0; delay 0.
	/// </summary>
	public WaveMonData(Dictionary<string, object> _data)
	{
		round = (BattleRound)get_Int(JsonKey.Rnd, _data, 1);
		position = get_Int(JsonKey.MonLoc, _data, 1);
		tableID = get_Int(JsonKey.MonIdx, _data, 0);
		level = get_Int(JsonKey.MonLv, _data, 1);
		evolution = get_Int(JsonKey.EvIdx, _data, 1);
		upgrade = get_Int(JsonKey.PmtRare, _data, 0);
		equipmentGradeValue = get_Int(JsonKey.EquiGrds, _data, 0);
		equipmentUpgradeValue = get_Int(JsonKey.EquiRefs, _data, 0);
		delayTime = _data.ContainsKey(JsonKey.DlyTm) ? JsonDecode.toFloat(JsonKey.DlyTm, _data) : 0f;

		skillLevelArr = new ObscuredInt[UnitData.SKILL_SLOT_NUM];
		// A list fills the slots in order up to SKILL_SLOT_NUM; extra entries are ignored, and
		// slots past the list's end are left unset.
		if (_data.ContainsKey(JsonKey.SkLv) && _data[JsonKey.SkLv] is List<object>)
		{
			List<object> skList = (List<object>)_data[JsonKey.SkLv];
			for (int i = 0; i < skList.Count && i < skillLevelArr.Length; i++)
				skillLevelArr[i] = Convert.ToInt32(skList[i]);
		}
		else
		{
			// Reached when SkLv is missing or not a list: one number, default 1, goes into every
			// slot, so SkLv 3 gives 3 in each slot.
			int nSkLv = get_Int(JsonKey.SkLv, _data, 1);
			for (int i = 0; i < skillLevelArr.Length; i++)
				skillLevelArr[i] = nSkLv;
		}

		// Currency drops carry item ID 0 and use the amount as the count; a zero amount adds
		// nothing.
		add_Drop(MoneyType.Gold, 0, get_Int(JsonKey.DrGo, _data, 0));
		add_Drop(MoneyType.GoBell, 0, get_Int(JsonKey.DrGoBell, _data, 0));
		add_Drop(MoneyType.ClrTk, 0, get_Int(JsonKey.ClrTk, _data, 0));
		// Material, equipment (stored as UpMtr) and stone drops come as an item ID with the count
		// fixed at 1, and are added only when the ID is positive.
		int nMatID = get_Int(JsonKey.DrPmtMtr, _data, 0);
		if (nMatID > 0) add_Drop(MoneyType.PmtMtr, nMatID, 1);
		int nEquiID = get_Int(JsonKey.DrEqui, _data, 0);
		if (nEquiID > 0) add_Drop(MoneyType.UpMtr, nEquiID, 1);
		int nSoStnID = get_Int(JsonKey.DrSoStn, _data, 0);
		if (nSoStnID > 0) add_Drop(MoneyType.SoStn, nSoStnID, 1);
		// Each of the two EtcIt slots needs both a positive index and a positive count to become a
		// drop.
		add_Drop(MoneyType.EtcIt, get_Int(JsonKey.EtcIt1Idx, _data, 0), get_Int(JsonKey.EtcIt1Cnt, _data, 0));
		add_Drop(MoneyType.EtcIt, get_Int(JsonKey.EtcIt2Idx, _data, 0), get_Int(JsonKey.EtcIt2Cnt, _data, 0));
	}

	/// <summary>
	/// Builds an entry with no drops, evolution 1, upgrade and equipment values 0, and every skill
	/// level 1.
	/// </summary>
	public WaveMonData(BattleRound _round, int _position, int _tableID, int _level, float _delayTime)
	{
		round = _round;
		position = _position;
		tableID = _tableID;
		level = _level;
		evolution = 1;
		delayTime = _delayTime;
		skillLevelArr = new ObscuredInt[UnitData.SKILL_SLOT_NUM];
		for (int i = 0; i < skillLevelArr.Length; i++)
			skillLevelArr[i] = 1;
	}

	public BattleRound round;
	public int position;
	public int tableID;
	public int level;
	public int evolution;
	public int upgrade;
	public ObscuredInt[] skillLevelArr;
	public int equipmentGradeValue;
	public int equipmentUpgradeValue;
	public float delayTime;
	public List<GetItemData> dropItemList = new List<GetItemData>();

	/// <summary>
	/// Rejects a non-positive count for any type, and an EtcIt without a positive ID; every other
	/// type accepts ID 0.
	/// </summary>
	void add_Drop(MoneyType _type, int _itemID, int _nCount)
	{
		if (_nCount <= 0) return;
		if (_type == MoneyType.EtcIt && _itemID <= 0) return;
		dropItemList.Add(new GetItemData(_type, _itemID, _nCount));
	}

	static int get_Int(string _key, Dictionary<string, object> _data, int _default)
	{
		// A list value counts as absent, which is why SkLv can come as a list without breaking
		// this read; a non-numeric string makes Convert.ToInt32 throw.
		if (!_data.ContainsKey(_key) || _data[_key] == null || _data[_key] is List<object>) return _default;
		return Convert.ToInt32(_data[_key]);
	}
}
