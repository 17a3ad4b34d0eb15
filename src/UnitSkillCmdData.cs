using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 시전된 스킬 명령 : 시전자, 스킬 목록(데미지 포함), 대상, 아군 스킬 여부. 스킬 이펙트가 이것을 들고 다니며 맞은 유닛에 전달한다.
/// </summary>
public class UnitSkillCmdData
{
	public ComponentController con;
	public List<UnitSkillData> unitSkillDataList;
	public AttackData attackData;
	public bool m_bHeroSkill;
	public bool m_bNormalAttack;
	public bool m_bBlind;
	public ComponentController m_target;
	public Vector3 skillPos;
	public int boundCount = 0;

	//레이드 보스 스킬 : 데미지는 보스 기준
	public UnitSkillCmdData(ComponentController _con, List<UnitSkillData> _skillDataList)
		: this(_con, _skillDataList, null, false, false)
	{
		m_bHeroSkill = (_con != null && _con.get_TeamType() == TeamType.Hero);
	}

	public UnitSkillCmdData(ComponentController _con, List<UnitSkillData> _skillDataList, AttackData _atkData, bool _bNormalAttack, bool _bBlind)
	{
		con = _con;
		unitSkillDataList = _skillDataList;
		attackData = _atkData;
		m_bNormalAttack = _bNormalAttack;
		m_bBlind = _bBlind;
		if (_con != null)
			skillPos = _con.get_Pos();
		for (int i = 0; i < unitSkillDataList.Count; i++)
			unitSkillDataList[i].set_DamageData(_con, _atkData, _bNormalAttack, _bBlind);
	}

	//이미 계산된 데미지를 쓰는 경우(위성)
	public UnitSkillCmdData(ComponentController _con, List<UnitSkillData> _skillDataList, AttackData _atkData, DamageData _damageData)
	{
		con = _con;
		unitSkillDataList = _skillDataList;
		attackData = _atkData;
		m_bNormalAttack = true;
		if (_con != null)
			skillPos = _con.get_Pos();
		for (int i = 0; i < unitSkillDataList.Count; i++)
			unitSkillDataList[i].set_DamageData(_damageData);
	}

	/// <summary>
	/// 연쇄 스킬의 최대 튕김 횟수 = 첫 스킬의 스킬 값 1 (최소 1).
	/// </summary>
	public int get_BoundCount()
	{
		if (unitSkillDataList == null || unitSkillDataList.Count == 0) return 1;
		int nCnt = (int)unitSkillDataList[0].get_SkillValue(1);
		return nCnt < 1 ? 1 : nCnt;
	}
}
