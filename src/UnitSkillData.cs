using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 스킬 하나를 쓸 때의 정보 : 스킬 테이블, 스킬 레벨, 시전자의 능력치로 계산된 데미지.
/// 데미지는 UnitSkillCmdData 가 만들어질 때 시전자 기준으로 정해진다.
/// </summary>
public class UnitSkillData
{
	public UnitSkillData(int _nSkillID, int _nSkillLv)
	{
		m_nTableID = _nSkillID;
		m_nSkillLv = _nSkillLv;
		m_Table = TableDataManager.instance.get_SkillTableData(_nSkillID);
	}

	#region Private
	private int m_nTableID;
	private int m_nSkillLv;
	private SkillTableData m_Table;
	private DamageData m_DamageData;
	private int m_nCasterLevel;
	#endregion

	public int tableID { get { return m_nTableID; } }
	public int skillLv { get { return m_nSkillLv; } set { m_nSkillLv = value; } }
	public SkillTableData table { get { return m_Table; } }

	public SkillCommandType cmdType { get { return m_Table == null ? SkillCommandType.Damage : m_Table.cmdType; } }
	public SkillDamageType damageType { get { return m_Table == null ? (SkillDamageType)0 : m_Table.damageType; } }
	public SkillTarget target { get { return m_Table.target; } }
	public SkillTargetCondi targetCondi { get { return m_Table.targetCondi; } }

	/// <summary>
	/// 지속 시간(초)은 스킬 값 0.
	/// </summary>
	public float timeValue { get { return get_SkillValue(0); } }

	public DamageData damageData { get { return m_DamageData; } }

	/// <summary>
	/// 데미지가 있는 스킬(클린, 마법방어막 등)은 그만큼 회복도 시킨다.
	/// </summary>
	public bool isDmgHeal { get { return m_Table != null && m_Table.skillDamage > 0 && get_Damage() > 0; } }

	/// <summary>
	/// 보호막 양 = 계산된 스킬 데미지.
	/// </summary>
	public int shildDamage { get { return get_Damage(); } }

	public float get_SkillValue(int _index)
	{
		if (m_Table == null) return 0f;
		return m_Table.get_SkillValue(_index, m_nSkillLv);
	}

	/// <summary>
	/// 스킬 레벨이 반영된 재사용 시간(반복 스킬의 간격).
	/// </summary>
	public float get_coolTime
	{
		get { return m_Table == null ? 0f : m_Table.get_coolTime(m_nSkillLv); }
	}

	public float get_SkillArea()
	{
		if (m_Table == null) return 0f;
		return m_Table.skillArea;
	}

	/// <summary>
	/// 회복/보호막 등에 쓰는 양 : 데미지의 AD + AP.
	/// </summary>
	public int get_Damage()
	{
		if (m_DamageData == null) return 0;
		return m_DamageData.AD + m_DamageData.AP;
	}

	/// <summary>
	/// 메인 스킬 강화 : 같은 슬롯의 스킬을 강화된 스킬로 바꾼다.
	/// </summary>
	public void setMainUpData(int _nSkillID, int _nSkillLv)
	{
		m_nTableID = _nSkillID;
		m_nSkillLv = _nSkillLv;
		m_Table = TableDataManager.instance.get_SkillTableData(_nSkillID);
	}

	/// <summary>
	/// 시전자의 AD/AP 로 이 스킬의 데미지를 만든다. 시전자가 없으면(탭 스킬) 고정 수치만 들어간다.
	/// </summary>
	public void set_DamageData(ComponentController _con, AttackData _atkData, bool _bNormalAttack, bool _bBlind)
	{
		if (m_Table == null)
		{
			m_DamageData = null;
			return;
		}
		int nBaseAD = 0;
		int nBaseAP = 0;
		SubDamageData subData = new SubDamageData(0f, 0f, 0f, 0f, 0f);
		m_nCasterLevel = 1;
		if (_con != null)
		{
			nBaseAD = (int)_con.get_UnitData(StatType.AD);
			nBaseAP = (int)_con.get_UnitData(StatType.AP);
			subData = _con.get_SubDamageData();
			if (_con.get_UnitData() != null)
				m_nCasterLevel = _con.get_UnitData().level;
		}
		int nAD = m_Table.get_ADSkillDamage(nBaseAD, m_nSkillLv);
		int nAP = m_Table.get_APSkillDamage(nBaseAP, m_nSkillLv);

		DamageData.DamageType dmgType = DamageData.DamageType.Normal;
		if ((m_Table.damageType & SkillDamageType.ADTargetHpPer) != 0 || (m_Table.damageType & SkillDamageType.APTargetHpPer) != 0)
			dmgType = DamageData.DamageType.TargetHpPer;

		string effType = (_atkData != null) ? _atkData.damageEffect : null;
		int nMaxAtkCnt = (_atkData != null && _atkData.m_pNNumAtk != null && _atkData.m_pNNumAtk.attackFrame.Length > 0) ? _atkData.m_pNNumAtk.attackFrame.Length : 1;
		m_DamageData = new DamageData(_con, nAD, nAP, _bBlind, _bNormalAttack, subData, effType, nMaxAtkCnt, dmgType);
	}

	public void set_DamageData(DamageData _damageData)
	{
		m_DamageData = _damageData;
	}

	/// <summary>
	/// 디버프 적중 판정 : 시전자 레벨이 대상보다 낮으면 한 레벨에 5%씩 떨어진다(최소 30%).
	/// </summary>
	public bool checkSkillHit(int _nTargetLevel)
	{
		int nRate = 100 - Mathf.Max(0, _nTargetLevel - m_nCasterLevel) * 5;
		if (nRate < 30) nRate = 30;
		return Random.Range(0, 100) < nRate;
	}
}
