/*
 * Describes one unit and works out its stats from table data. Every constructor calls init_Arr
 * first and sets its fields. It then calls reset_UnitData, which rebuilds all stat fields from the
 * unit table, level, evolution, upgrade, materials, equipment and polishing. Some constructors set
 * power, HP or attack after that call; those values hold only until the next reset_UnitData, which
 * every stat-changing setter calls. Skill levels, equipment slots and upgrade material slots are
 * fixed-size arrays that the server data and the UI read by slot index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 유저가 보유한 유닛(또는 전투에 나오는 몬스터) 한 마리의 정보.
/// 테이블 값(UnitTableData, GrowTableData, 강화 재료, 장비)과 레벨/진화/강화로 능력치를 계산한다.
/// </summary>
public class UnitData
{
	/// <summary>
	/// Size of the skill level array and the number of skill levels read from a packet or returned
	/// by get_CheckData.
	/// </summary>
	public const int SKILL_SLOT_NUM = 7;

	#region 생성자
	public UnitData(Dictionary<string, object> _data)
	{
		// The arrays must exist before set_Unit writes skill, equipment and material slots.
		init_Arr();
		set_Unit(_data);
	}

	public UnitData(Dictionary<string, object> _data, int _nPiece)
	{
		init_Arr();
		set_Unit(_data);
		// Only a positive count replaces the piece count read from the data.
		if (_nPiece > 0)
			m_nPiece = _nPiece;
	}

	//네트워크 패킷(레이드 유저)
	public UnitData(byte[] _data, ref int _dataindex)
	{
		init_Arr();
		int nTableID = 0;
		int nLevel = 0;
		int nEvolution = 0;
		int nUpgrade = 0;
		// Fields are read in a fixed order: table ID, level, evolution, upgrade, then seven skill
		// levels. The read order must match the packet.
		NETPACKET.OutPutVariable(_data, ref _dataindex, ref nTableID);
		NETPACKET.OutPutVariable(_data, ref _dataindex, ref nLevel);
		NETPACKET.OutPutVariable(_data, ref _dataindex, ref nEvolution);
		NETPACKET.OutPutVariable(_data, ref _dataindex, ref nUpgrade);
		for (int i = 0; i < SKILL_SLOT_NUM; i++)
		{
			int nSkLv = 0;
			NETPACKET.OutPutVariable(_data, ref _dataindex, ref nSkLv);
			m_SkillLevelArr[i] = nSkLv;
		}
		set_TableData(nTableID);
		m_nLevel = nLevel;
		m_nEvolutionNum = nEvolution;
		m_nUpgradeNum = nUpgrade;
		reset_UnitData();
	}

	//조각만 보유
	public UnitData(int _tableID, int _nPiece)
	{
		init_Arr();
		set_TableData(_tableID);
		m_nPiece = _nPiece;
		// Evolution stays 0, so the stat multiplier is 1.0 and haveSkillNum gives 1.
		m_nLevel = 1;
		reset_UnitData();
	}

	//전투 결과 경험치 표시용
	public UnitData(int _tableID, int _nExp, int _nLevel)
	{
		init_Arr();
		set_TableData(_tableID);
		m_nExp = _nExp;
		m_nLevel = _nLevel;
		m_nEvolutionNum = 1;
		reset_UnitData();
	}

	//보상 팝업 아이콘용
	public UnitData(int _tableID, int _nLevel, int _nEvolution, bool _bGetUnit)
	{
		init_Arr();
		set_TableData(_tableID);
		m_nLevel = _nLevel;
		m_nEvolutionNum = _nEvolution;
		reset_UnitData();
	}

	public UnitData(int _tableID, int _nEvolution, int _nLevel, int _nUpgrade)
	{
		init_Arr();
		set_TableData(_tableID);
		m_nEvolutionNum = _nEvolution;
		m_nLevel = _nLevel;
		m_nUpgradeNum = _nUpgrade;
		// All seven skill levels start at 1 whatever the table allows.
		for (int i = 0; i < SKILL_SLOT_NUM; i++)
			m_SkillLevelArr[i] = 1;
		reset_UnitData();
	}

	//다른 유저의 대표 유닛(길드, 랭킹)
	public UnitData(int _tableID, int _nLevel, int _nPower, int _nEvolution, int _nPolishing)
	{
		init_Arr();
		set_TableData(_tableID);
		m_nLevel = _nLevel;
		m_nEvolutionNum = _nEvolution;
		// Polishing points are added to the equipment bonus in reset_UnitData. The power given
		// afterwards replaces the computed one.
		m_nPolishingPoint = _nPolishing;
		reset_UnitData();
		m_nPower = _nPower;
	}

	//복사 유닛 : 공격력을 _fAttPer(%)만큼만 가진다
	public UnitData(int _tableID, int _nEvolution, int _nLevel, float _fAttPer, int _nUpgrade, ObscuredInt[] _skillLevelArr)
	{
		init_Arr();
		set_TableData(_tableID);
		m_nEvolutionNum = _nEvolution;
		m_nLevel = _nLevel;
		m_nUpgradeNum = _nUpgrade;
		copy_SkillLevel(_skillLevelArr);
		reset_UnitData();
		// The scale is applied after the stats are built: AD 500 with 30 gives 150. Any later
		// reset_UnitData brings back the full value.
		m_fAD = m_fAD * _fAttPer * 0.01f;
		m_fAP = m_fAP * _fAttPer * 0.01f;
	}

	//몬스터, 소환수 : 장비는 등급/강화 값으로만 들어온다
	public UnitData(int _tableID, int _nEvolution, int _nLevel, int _nUpgrade, ObscuredInt[] _skillLevelArr, int _nEquipGrade, int _nEquipUpgrade)
	{
		init_Arr();
		set_TableData(_tableID);
		m_nEvolutionNum = _nEvolution;
		m_nLevel = _nLevel;
		m_nUpgradeNum = _nUpgrade;
		copy_SkillLevel(_skillLevelArr);
		// These values stand in for equipment objects. Each equipment slot gets grade * 10 +
		// upgrade in reset_UnitData, so grade 2 with upgrade 3 adds 23 per slot.
		m_nEquipGradeValue = _nEquipGrade;
		m_nEquipUpgradeValue = _nEquipUpgrade;
		reset_UnitData();
	}

	//길드 배치 유닛
	public UnitData(int _tableID, int _nLevel, int _nPower, int _nExp, ObscuredInt[] _skillLevelArr, int _nHp, long _lTime, int _nUpgrade, List<object> _partList, int _nEvolution)
	{
		init_Arr();
		set_TableData(_tableID);
		m_nLevel = _nLevel;
		m_nExp = _nExp;
		m_nUpgradeNum = _nUpgrade;
		m_nEvolutionNum = _nEvolution;
		copy_SkillLevel(_skillLevelArr);
		m_lTimeStamp = _lTime;
		// The list holds pairs of equipment ID and upgrade. With at least three slots, [101, 2, 0,
		// 0, 105] gives slot 0 = 101 at upgrade 2, slot 1 empty, and slot 2 = 105 at upgrade 0,
		// because the last pair has no upgrade entry.
		for (int i = 0; _partList != null && i < _partList.Count && i < m_EquipmentArr.Length * 2; i += 2)
		{
			int nEquipID = Convert.ToInt32(_partList[i]);
			int nEquipUp = (i + 1 < _partList.Count) ? Convert.ToInt32(_partList[i + 1]) : 0;
			m_EquipmentArr[i / 2] = (nEquipID > 0) ? new EquipmentData(nEquipID, nEquipUp, m_nTableID) : null;
		}
		reset_UnitData();
		m_nPower = _nPower;
		// The given power always replaces the computed one. The given HP replaces it only when
		// positive.
		if (_nHp > 0)
			m_nMaxHp = _nHp;
	}
	#endregion

	#region Private
	private int m_nTableID;
	private UnitTableData m_UnitTableData;

	private int m_nLevel;
	private int m_nExp;
	private int m_nEvolutionNum;
	private int m_nUpgradeNum;
	private int m_nPiece;
	private int m_nPower;
	private long m_lTimeStamp;

	private ObscuredInt[] m_SkillLevelArr;
	private EquipmentData[] m_EquipmentArr;
	private UpgradeUnitMatData[] m_UpgradeUnitMat;
	/// <summary>
	/// Polishing values per key; keys start at 1 in the order of the MonPol list.
	/// </summary>
	private Dictionary<int, int[]> m_PolishingDic = new Dictionary<int, int[]>();
	/// <summary>
	/// Extra polishing points that are added once to the polishing total.
	/// </summary>
	private int m_nPolishingPoint;

	private int m_nEquipGradeValue;
	private int m_nEquipUpgradeValue;

	private int m_nUseSkinNo;
	private List<int> m_HaveSkinList = new List<int>();

	private List<GetItemData> m_DropItemDataList = new List<GetItemData>();

	//능력치
	private int m_nCon;
	private int m_nStr;
	private int m_nDex;
	private int m_nInt;

	private int m_nMaxHp;
	private float m_fAD;
	private float m_fAP;
	private float m_fAdDefence;
	private float m_fApDefence;
	private float m_fCri;
	private float m_fAdAvoid;
	private float m_fApAvoid;
	private float m_fReduceAdDefence;
	private float m_fReduceApDefence;
	private float m_fReflect;
	private float m_fLifeSteal;
	private int m_nRegenHp;
	private float m_fStunUnitAddDmg;
	private float m_fAttackSpeed;
	private float m_fAttackDelay;
	private float m_fMoveSpeed;
	private float m_fMainSkillDelay;
	#endregion

	#region Property
	public int unitTableID { get { return m_nTableID; } }
	public UnitTableData unitTableData { get { return m_UnitTableData; } }
	/// <summary>
	/// The skin number is added to the table's asset ID: asset 3000 with skin 2 gives 3002. With no
	/// table this is 0.
	/// </summary>
	public int assetID { get { return m_UnitTableData == null ? 0 : m_UnitTableData.assetID + m_nUseSkinNo; } }

	public int level { get { return m_nLevel; } }
	public int exp { get { return m_nExp; } }
	public int evolutionNum { get { return m_nEvolutionNum; } }
	public int upgradeNum { get { return m_nUpgradeNum; } }
	public int piece { get { return m_nPiece; } }
	public int power { get { return m_nPower; } }
	public long f_ts { get { return m_lTimeStamp; } }

	public ObscuredInt[] skillLevelArr { get { return m_SkillLevelArr; } }
	public EquipmentData[] equipmentArr { get { return m_EquipmentArr; } }
	public UpgradeUnitMatData[] upgradeUnitMat { get { return m_UpgradeUnitMat; } }
	public List<GetItemData> dropItemDataList { get { return m_DropItemDataList; } }

	public int useSkinNo { get { return m_nUseSkinNo; } set { m_nUseSkinNo = value; } }

	public int CON { get { return m_nCon; } }
	public int STR { get { return m_nStr; } }
	public int DEX { get { return m_nDex; } }
	public int INT { get { return m_nInt; } }

	public int maxHp { get { return m_nMaxHp; } }
	public float AD { get { return m_fAD; } }
	public float AP { get { return m_fAP; } }
	public float AdDefence { get { return m_fAdDefence; } }
	public float ApDefence { get { return m_fApDefence; } }
	public float cri { get { return m_fCri; } }
	public float adAvoid { get { return m_fAdAvoid; } }
	public float apAvoid { get { return m_fApAvoid; } }
	public float reduceAdDefence { get { return m_fReduceAdDefence; } }
	public float reduceApDefence { get { return m_fReduceApDefence; } }
	public float reflectDamage { get { return m_fReflect; } }
	public float lifeSteal { get { return m_fLifeSteal; } }
	public int regenHp { get { return m_nRegenHp; } }
	public float stunUnitAddDmg { get { return m_fStunUnitAddDmg; } }
	public float attackSpeed { get { return m_fAttackSpeed; } }
	public float attackDelay { get { return m_fAttackDelay; } }
	public float moveSpeed { get { return m_fMoveSpeed; } }
	public float mainSkillDelay { get { return m_fMainSkillDelay; } }
	public float attackRange { get { return m_UnitTableData == null ? 0f : m_UnitTableData.attackRange; } }

	/// <summary>
	/// 진화 단계에 따라 열린 스킬 개수. 진화 1에서 2개, 한 단계마다 하나씩 늘어난다.
	/// </summary>
	public int haveSkillNum
	{
		get
		{
			if (m_UnitTableData == null) return 0;
			// Evolution 0 gives 1, and evolution 5 with a table maximum of 4 gives 4.
			return Mathf.Clamp(m_nEvolutionNum + 1, 0, m_UnitTableData.maxSkillNum);
		}
	}
	#endregion

	void init_Arr()
	{
		m_SkillLevelArr = new ObscuredInt[SKILL_SLOT_NUM];
		// The equipment and material arrays have one slot per EquipmentType value below Max.
		m_EquipmentArr = new EquipmentData[(int)EquipmentType.Max];
		m_UpgradeUnitMat = new UpgradeUnitMatData[(int)EquipmentType.Max];
	}

	void set_TableData(int _tableID)
	{
		m_nTableID = _tableID;
		// If the table has no row for the ID this is null, and reset_UnitData then returns without
		// changing any stat.
		m_UnitTableData = TableDataManager.instance.get_UnitTable(_tableID);
	}

	void copy_SkillLevel(ObscuredInt[] _arr)
	{
		// A null or short source leaves the remaining slots as they were; a longer source is cut
		// at seven.
		for (int i = 0; _arr != null && i < _arr.Length && i < SKILL_SLOT_NUM; i++)
			m_SkillLevelArr[i] = _arr[i];
	}

	/// <summary>
	/// 서버의 유닛 정보(MonLst 한 줄)로 갱신한다.
	/// </summary>
	public void set_Unit(Dictionary<string, object> _data)
	{
		// Only keys that are present overwrite fields, so a partial update keeps every other
		// value. A level of 0 or less is raised to 1.
		if (_data.ContainsKey(JsonKey.MonIdx))
			set_TableData(JsonDecode.toInt(JsonKey.MonIdx, _data));
		if (_data.ContainsKey(JsonKey.SoStn)) m_nPiece = JsonDecode.toInt(JsonKey.SoStn, _data);
		if (_data.ContainsKey(JsonKey.MonLv)) m_nLevel = JsonDecode.toInt(JsonKey.MonLv, _data);
		if (_data.ContainsKey(JsonKey.MonExp)) m_nExp = JsonDecode.toInt(JsonKey.MonExp, _data);
		if (_data.ContainsKey(JsonKey.EvIdx)) m_nEvolutionNum = JsonDecode.toInt(JsonKey.EvIdx, _data);
		if (_data.ContainsKey(JsonKey.PmtRare)) m_nUpgradeNum = JsonDecode.toInt(JsonKey.PmtRare, _data);
		if (m_nLevel <= 0) m_nLevel = 1;

		if (_data.ContainsKey(JsonKey.SkLv))
		{
			List<object> skList = JsonDecode.toList(JsonKey.SkLv, _data);
			for (int i = 0; i < skList.Count && i < SKILL_SLOT_NUM; i++)
				m_SkillLevelArr[i] = Convert.ToInt32(skList[i]);
		}

		if (_data.ContainsKey(JsonKey.EquiGrds))
		{
			List<object> gradeList = JsonDecode.toList(JsonKey.EquiGrds, _data);
			List<object> refList = _data.ContainsKey(JsonKey.EquiRefs) ? JsonDecode.toList(JsonKey.EquiRefs, _data) : null;
			for (int i = 0; i < gradeList.Count && i < m_EquipmentArr.Length; i++)
			{
				int nEquipID = Convert.ToInt32(gradeList[i]);
				// The upgrade is read from EquiRefs at the same index, and is 0 when that list is
				// missing or shorter.
				int nUp = (refList != null && i < refList.Count) ? Convert.ToInt32(refList[i]) : 0;
				m_EquipmentArr[i] = (nEquipID > 0) ? new EquipmentData(nEquipID, nUp, m_nTableID) : null;
			}
		}

		if (_data.ContainsKey(JsonKey.PmtMtrGrds))
		{
			List<object> matList = JsonDecode.toList(JsonKey.PmtMtrGrds, _data);
			for (int i = 0; i < matList.Count && i < m_UpgradeUnitMat.Length; i++)
			{
				int nMatID = Convert.ToInt32(matList[i]);
				// Materials from the server are marked SET with a count of 1. The state reset
				// below skips SET slots and refills only the others.
				m_UpgradeUnitMat[i] = (nMatID > 0) ? new UpgradeUnitMatData(nMatID, UpgradeMatState.SET, 1) : null;
			}
			reset_UpgradeUnitMatState();
		}

		if (_data.ContainsKey(JsonKey.MonPol))
			updateUnitPolishingData(JsonDecode.toList(JsonKey.MonPol, _data));

		if (_data.ContainsKey(JsonKey.SknNumLst))
			updateSkin(JsonDecode.toInt(JsonKey.SknNumLst, _data));
		if (_data.ContainsKey(JsonKey.ApySknNum))
			m_nUseSkinNo = JsonDecode.toInt(JsonKey.ApySknNum, _data);

		// Stats are rebuilt once, after every field from the data has been applied.
		reset_UnitData();
	}

	/// <summary>
	/// 새 유닛 획득(소환) : 조각에서 유닛이 된다.
	/// </summary>
	public void set_NewUnit(int _tableID, int _evolutionNum)
	{
		if (m_nTableID != _tableID)
			set_TableData(_tableID);
		m_nEvolutionNum = _evolutionNum;
		if (m_nLevel <= 0) m_nLevel = 1;
		for (int i = 0; i < SKILL_SLOT_NUM; i++)
		{
			// Skill levels of 0 or less become 1; higher levels are kept.
			if (m_SkillLevelArr[i] <= 0) m_SkillLevelArr[i] = 1;
		}
		// The timestamp uses local time ticks.
		m_lTimeStamp = DateTime.Now.Ticks;
		reset_UnitData();
	}

	public void setUnitPiece(int _nPiece)
	{
		m_nPiece = _nPiece;
	}

	public void setUpdateExp(int _nLevel, int _nExp)
	{
		m_nLevel = _nLevel;
		m_nExp = _nExp;
		reset_UnitData();
	}

	public void setEvolutionUnit(int _nEvolution, int _nPiece)
	{
		m_nEvolutionNum = _nEvolution;
		m_nPiece = _nPiece;
		reset_UnitData();
	}

	/// <summary>
	/// 강화(승급) 성공 : 장착했던 강화 재료는 능력치에 흡수되고 슬롯이 비워진다.
	/// </summary>
	public void setUpgradeUnit(int _nUpgrade)
	{
		m_nUpgradeNum = _nUpgrade;
		for (int i = 0; i < m_UpgradeUnitMat.Length; i++)
			m_UpgradeUnitMat[i] = null;
		// The emptied slots are filled again as HAVE or None from the player's material counts.
		reset_UpgradeUnitMatState();
		reset_UnitData();
	}

	public void set_UnitSkillLevel(int _nSlot, int _nLevel)
	{
		if (_nSlot < 0 || _nSlot >= SKILL_SLOT_NUM) return;
		// The skill level changes without a stat rebuild; reset_UnitData does not read skill
		// levels.
		m_SkillLevelArr[_nSlot] = _nLevel;
	}

	/// <summary>
	/// 스킬 ID로 스킬 레벨을 찾는다. 유닛 스킬이 아니면(일반 공격, 소환 스킬 등) 1.
	/// </summary>
	public int getSkillLv(int _nSkillID)
	{
		if (m_UnitTableData == null) return 1;
		for (int i = 0; i < m_UnitTableData.aSkill.Length && i < SKILL_SLOT_NUM; i++)
		{
			// The skill's position in the table's aSkill array selects the slot, and a stored
			// level of 0 is reported as 1.
			if (m_UnitTableData.aSkill[i] == _nSkillID)
				return m_SkillLevelArr[i] > 0 ? (int)m_SkillLevelArr[i] : 1;
		}
		return 1;
	}

	/// <summary>
	/// 스킬 포인트를 쓸 수 있는(열린) 스킬 개수 : 유닛 레벨로 열리는 슬롯까지.
	/// </summary>
	public int get_UseSkillNum()
	{
		int nNum = 0;
		// Only the first haveSkillNum slots are checked, and the highest slot whose open level is
		// reached sets the count. With open levels 1, 10 and 20, three skills and level 15, the
		// result is 2.
		for (int i = 0; i < haveSkillNum && i < DefineClass.SKILL_OPEN_LV.Length; i++)
		{
			if (m_nLevel >= DefineClass.SKILL_OPEN_LV[i])
				nNum = i + 1;
		}
		return nNum;
	}

	#region 스킨
	public void updateSkin(int _nSkinBit)
	{
		m_HaveSkinList.Clear();
		// Bits 0 to 30 are read, so a value of 5 (binary 101) gives skins 0 and 2.
		for (int i = 0; i < 31; i++)
		{
			if ((_nSkinBit & (1 << i)) != 0)
				m_HaveSkinList.Add(i);
		}
	}

	public bool haveSkinNum(int _nSkinNum)
	{
		// Skin 0 counts as owned even when no bit is set.
		return _nSkinNum == 0 || m_HaveSkinList.Contains(_nSkinNum);
	}
	#endregion

	#region 연마
	public void updateUnitPolishingData(List<object> _list)
	{
		if (_list == null) return;
		for (int i = 0; i < _list.Count; i++)
		{
			List<object> values = _list[i] as List<object>;
			// A non-list entry is skipped but still takes up its position, so the keys follow list
			// order. Keys that are not in the new list keep their old values.
			if (values == null) continue;
			int[] arr = new int[values.Count];
			for (int j = 0; j < values.Count; j++)
				arr[j] = Convert.ToInt32(values[j]);
			m_PolishingDic[i + 1] = arr;
		}
	}

	public int getUnitPolishingData(int _nEvolNum, int _nIdx)
	{
		if (!m_PolishingDic.ContainsKey(_nEvolNum)) return 0;
		int[] arr = m_PolishingDic[_nEvolNum];
		// A missing key or an index past the end gives 0.
		return (_nIdx < arr.Length) ? arr[_nIdx] : 0;
	}

	int get_PolishingTotal()
	{
		int nTotal = m_nPolishingPoint;
		foreach (int[] arr in m_PolishingDic.Values)
		{
			for (int i = 0; i < arr.Length; i++)
				nTotal += arr[i];
		}
		return nTotal;
	}
	#endregion

	#region 장비, 강화 재료 상태
	/// <summary>
	/// 진화에 필요한 조각을 모두 모았는지.
	/// </summary>
	public bool Check_EvolutionHaveSoStn()
	{
		// At the maximum evolution, or with no table row for the next evolution, this returns
		// false.
		if (m_nEvolutionNum >= DefineClass.MAX_UNIT_EVOLUTION_NUM) return false;
		UnitEvolutionTableData evData = TableDataManager.instance.get_UnitEvolutionTableData(m_nEvolutionNum + 1);
		if (evData == null) return false;
		return m_nPiece >= evData.needPieceNum;
	}

	/// <summary>
	/// 강화 단계에서 장비 슬롯이 열렸는지 (DefineClass.UnLock_EquipUPGRADE).
	/// </summary>
	public bool check_UnLockEquipment(EquipmentType _type, int _nUpgrade)
	{
		return _nUpgrade >= DefineClass.UnLock_EquipUPGRADE[(int)_type];
	}

	/// <summary>
	/// 강화 재료 슬롯 상태를 보유 재료로 다시 정하고, 장착할 수 있는 재료가 있으면 true.
	/// </summary>
	public bool reset_UpgradeUnitMatState()
	{
		bool bHave = false;
		if (m_UnitTableData == null) return false;
		for (int i = 0; i < m_UpgradeUnitMat.Length; i++)
		{
			// Slots already marked SET keep their material; only the other slots are rebuilt.
			if (m_UpgradeUnitMat[i] != null && m_UpgradeUnitMat[i].state == UpgradeMatState.SET)
				continue;
			int nMatID = get_UpgradeMatID(i);
			if (nMatID <= 0)
			{
				m_UpgradeUnitMat[i] = null;
				continue;
			}
			bool bHaveMat = UserMain.instance.get_UpgradeUnitMatCount(nMatID) > 0;
			// A slot is HAVE when the player holds at least one of the slot's table material, and
			// None otherwise. The result is true if any rebuilt slot is HAVE.
			m_UpgradeUnitMat[i] = new UpgradeUnitMatData(nMatID, bHaveMat ? UpgradeMatState.HAVE : UpgradeMatState.None, 0);
			if (bHaveMat) bHave = true;
		}
		return bHave;
	}

	int get_UpgradeMatID(int _slot)
	{
		int[] aMat = m_UnitTableData.aEquipmentID;
		return (_slot < aMat.Length) ? aMat[_slot] : 0;
	}

	/// <summary>
	/// 장비 중 다음 단계로 올릴 수 있는(재료를 모두 가진) 장비가 있는지.
	/// </summary>
	public bool reset_EquipmentState()
	{
		for (int i = 0; i < m_EquipmentArr.Length; i++)
		{
			// Empty slots, slots with no table, and slots still locked at the current upgrade are
			// skipped.
			if (m_EquipmentArr[i] == null || m_EquipmentArr[i].table == null) continue;
			if (!check_UnLockEquipment(m_EquipmentArr[i].table.equipmentType, m_nUpgradeNum)) continue;
			if (m_EquipmentArr[i].table.nextTableID != 0 && m_EquipmentArr[i].state == UpgradeMatState.HAVE)
				return true;
		}
		return false;
	}

	/// <summary>
	/// 레벨업, 스킬업, 진화, 강화 중 할 수 있는 것이 있으면 true (알림 표시).
	/// </summary>
	public bool check_ActiveAction()
	{
		// A unit with evolution 0 is checked only for evolution pieces. Otherwise the checks run
		// in the order evolution, equipment, materials. The last check also rebuilds the material
		// slots.
		if (m_nEvolutionNum <= 0) return Check_EvolutionHaveSoStn();
		if (Check_EvolutionHaveSoStn()) return true;
		if (reset_EquipmentState()) return true;
		if (reset_UpgradeUnitMatState()) return true;
		return false;
	}
	#endregion

	public float get_ExpGaugeValue()
	{
		ExpTableData expData = TableDataManager.instance.get_ExpTableData(m_nLevel);
		// If the level has no row in the experience table, the gauge shows 0.
		if (expData == null) return 0f;
		return expData.get_UnitExpPer(m_nExp);
	}

	/// <summary>
	/// 드랍 아이템 : 웨이브 몬스터가 죽을때 떨어뜨린다.
	/// </summary>
	public void set_DropItem(WaveMonData _data)
	{
		m_DropItemDataList.Clear();
		if (_data == null) return;
		// The list holds the same GetItemData objects as the wave data. Null wave data leaves the
		// list empty.
		for (int i = 0; i < _data.dropItemList.Count; i++)
			m_DropItemDataList.Add(_data.dropItemList[i]);
	}

	public void setRaidBossHP(int _nHp)
	{
		// This lasts until the next reset_UnitData rebuilds HP.
		m_nMaxHp = _nHp;
	}

	public UnitStatData get_UnitStatData()
	{
		// Float stats are cut to whole numbers here.
		return new UnitStatData(m_nMaxHp, (int)m_fAD, (int)m_fAP, (int)m_fAdDefence, (int)m_fApDefence, m_fAdAvoid, m_fApAvoid, m_fCri);
	}

	/// <summary>
	/// 파티 조합(combie)이 켜진 경우 더해지는 전투력. 활성 조합 하나당 이 유닛 전투력의 5%.
	/// </summary>
	public int get_UnitCombieBattlePoint()
	{
		// Multiplying before dividing keeps small values: power 2000 with 2 active combinations
		// gives 200, and power 30 with 1 gives 1.
		return m_nPower * 5 * get_ActiveCombieNum() / 100;
	}

	int get_ActiveCombieNum()
	{
		if (m_UnitTableData == null) return 0;
		int nCnt = 0;
		for (int i = 0; i < m_UnitTableData.aPartyCombie.Length; i++)
		{
			// Entries of 0 or less are ignored, and a combination that appears twice in the table
			// counts twice.
			if (m_UnitTableData.aPartyCombie[i] > 0 && UserMain.instance.partyCombieList.Contains(m_UnitTableData.aPartyCombie[i]))
				nCnt++;
		}
		return nCnt;
	}

	/// <summary>
	/// 서버 검증용 값 : 레벨, 진화, 강화, 능력치, 스킬 레벨.
	/// </summary>
	public List<int> get_CheckData()
	{
		// The order is fixed at 15 values: level, evolution, upgrade, HP, AD, AP, the two
		// defences, then seven skill levels.
		List<int> list = new List<int>();
		list.Add(m_nLevel);
		list.Add(m_nEvolutionNum);
		list.Add(m_nUpgradeNum);
		list.Add(m_nMaxHp);
		list.Add((int)m_fAD);
		list.Add((int)m_fAP);
		list.Add((int)m_fAdDefence);
		list.Add((int)m_fApDefence);
		for (int i = 0; i < SKILL_SLOT_NUM; i++)
			list.Add(m_SkillLevelArr[i]);
		return list;
	}

	/// <summary>
	/// 공격 속도(1000 = 초당 1회)로 공격 간격(초)을 구한다.
	/// </summary>
	public float get_AttackDelay(float _fAttackSpeed)
	{
		if (_fAttackSpeed <= 0f) return 1f;
		// A speed of 2000 gives 0.5 seconds. Zero or a negative speed gives 1 second instead of a
		// division by zero.
		return 1000f / _fAttackSpeed;
	}

	#region 능력치 계산
	public void reset_UnitData()
	{
		// The default rebuild applies no party combination rate and no tribe rate.
		reset_UnitData(true, false, false, TribeType.None);
	}

	public void reset_UnitData(bool _bBase, bool _bPartyCombie)
	{
		reset_UnitData(_bBase, _bPartyCombie, false, TribeType.None);
	}

	public void reset_UnitData(bool _bBase, bool _bPartyCombie, bool _bBattle)
	{
		reset_UnitData(_bBase, _bPartyCombie, _bBattle, TribeType.None);
	}

	/// <summary>
	/// 테이블로부터 능력치를 다시 계산한다.
	/// 기본(CON/STR/DEX/INT) = 유닛 테이블 + 성장 테이블 * (레벨-1) + 강화 단계까지 누적된 강화 성장 테이블, 진화 한 단계마다 10% 상승,
	/// 강화 단계마다 흡수한 재료와 장착한 강화 재료, 장비 옵션, 연마 수치가 더해진다.
	/// _bPartyCombie 면 켜진 파티 조합마다 5%, _bBattle 이고 월드 종족이 정해져 있으면 같은 종족은 20% 상승, 다른 종족은 20% 하락.
	/// </summary>
	public void reset_UnitData(bool _bBase, bool _bPartyCombie, bool _bBattle, TribeType _tribe)
	{
		// Without a table, every stat keeps its earlier value.
		if (m_UnitTableData == null) return;

		int nCon = m_UnitTableData.CON;
		int nStr = m_UnitTableData.STR;
		int nDex = m_UnitTableData.DEX;
		int nInt = m_UnitTableData.INT;

		GrowTableData grow = TableDataManager.instance.get_GrowTableData(m_UnitTableData.growType);
		if (grow != null)
		{
			// Level 1 adds no growth; level 11 adds ten times the growth row.
			int nGrowCnt = Mathf.Max(0, m_nLevel - 1);
			nCon += grow.CON * nGrowCnt;
			nStr += grow.STR * nGrowCnt;
			nDex += grow.DEX * nGrowCnt;
			nInt += grow.INT * nGrowCnt;
		}

		UpgradeGrowTableData upgradeGrow = TableDataManager.instance.get_UpgradeGrowTableData(m_UnitTableData.growType, m_nUpgradeNum);
		if (upgradeGrow != null)
		{
			nCon += upgradeGrow.CON;
			nStr += upgradeGrow.STR;
			nDex += upgradeGrow.DEX;
			nInt += upgradeGrow.INT;
		}

		// Evolution 0 and 1 both give 1.0, and evolution 3 gives 1.2. Each stat is cut to a whole
		// number after multiplying.
		float fEvol = 1f + Mathf.Max(0, m_nEvolutionNum - 1) * 0.1f;
		nCon = (int)(nCon * fEvol);
		nStr = (int)(nStr * fEvol);
		nDex = (int)(nDex * fEvol);
		nInt = (int)(nInt * fEvol);

		for (int i = 0; i < m_UpgradeUnitMat.Length; i++)
		{
			//강화 단계마다 흡수한 재료
			UpgradeUnitMatTableData mat = TableDataManager.instance.get_UpgradeUnitMatTableData(get_UpgradeMatID(i));
			if (mat != null)
			{
				// Absorbed material is counted from the table material times the upgrade number,
				// so CON 5 at upgrade 3 adds 15. A SET material then adds its own table values
				// once.
				nCon += mat.CON * m_nUpgradeNum;
				nStr += mat.STR * m_nUpgradeNum;
				nDex += mat.DEX * m_nUpgradeNum;
				nInt += mat.INT * m_nUpgradeNum;
			}
			if (m_UpgradeUnitMat[i] == null || m_UpgradeUnitMat[i].table == null || m_UpgradeUnitMat[i].state != UpgradeMatState.SET) continue;
			nCon += m_UpgradeUnitMat[i].table.CON;
			nStr += m_UpgradeUnitMat[i].table.STR;
			nDex += m_UpgradeUnitMat[i].table.DEX;
			nInt += m_UpgradeUnitMat[i].table.INT;
		}

		int nEquipBonus = 0;
		for (int i = 0; i < m_EquipmentArr.Length; i++)
		{
			if (m_EquipmentArr[i] != null)
				nEquipBonus += m_EquipmentArr[i].get_StatBonus();
		}
		// The grade and upgrade values from the monster constructor count once per equipment slot.
		nEquipBonus += (m_nEquipGradeValue * 10 + m_nEquipUpgradeValue) * (int)EquipmentType.Max;

		nEquipBonus += get_PolishingTotal();

		float fRate = 1f;
		if (_bPartyCombie)
			fRate += get_ActiveCombieNum() * 0.05f;
		if (_bBattle && _tribe != TribeType.None)
			fRate += (m_UnitTableData.tribeType == _tribe) ? 0.2f : -0.2f;
		// The rate scales the four base stats but not the equipment bonus. Two active combinations
		// with a matching tribe in battle give 1.3; a different tribe gives 0.9.
		nCon = (int)(nCon * fRate);
		nStr = (int)(nStr * fRate);
		nDex = (int)(nDex * fRate);
		nInt = (int)(nInt * fRate);

		m_nCon = nCon;
		m_nStr = nStr;
		m_nDex = nDex;
		m_nInt = nInt;

		// The equipment bonus goes into HP, AD and AP only: CON 100 with a bonus of 20 gives 1200
		// HP.
		m_nMaxHp = (nCon + nEquipBonus) * 10;
		m_fAD = nStr + nEquipBonus;
		m_fAP = nInt + nEquipBonus;
		m_fAdDefence = nCon * 0.5f + nStr * 0.2f;
		m_fApDefence = nCon * 0.5f + nInt * 0.2f;
		m_fCri = nDex * 0.5f;
		m_fAdAvoid = nDex * 0.3f;
		m_fApAvoid = nDex * 0.3f;
		m_fReduceAdDefence = nStr * 0.1f;
		m_fReduceApDefence = nInt * 0.1f;
		m_fReflect = 0f;
		m_fLifeSteal = 0f;
		// Integer division: CON 59 regenerates 2.
		m_nRegenHp = nCon / 20;
		m_fStunUnitAddDmg = 0f;

		// Speed is capped at 4000, which gives an attack delay of 0.25 seconds.
		m_fAttackSpeed = Mathf.Min(m_UnitTableData.DefAtkSpd + nDex, 4000f);
		m_fAttackDelay = get_AttackDelay(m_fAttackSpeed);
		m_fMoveSpeed = m_UnitTableData.DefMoveSpd;
		// DEX 500 gives 10 / 1.5, about 6.67.
		m_fMainSkillDelay = 10f / (1f + nDex * 0.001f);

		// HP is divided as an integer before the float stats are added, and the sum is cut to a
		// whole number. This value replaces any power that was set earlier.
		m_nPower = (int)(m_nMaxHp / 10 + m_fAD + m_fAP + m_fAdDefence + m_fApDefence + m_fCri + m_fAdAvoid + m_fApAvoid);
	}
	#endregion
}
