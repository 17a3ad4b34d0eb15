/*
 * Wraps a unit icon with HP and skill gauges and a dead marker for one unit's state. The two setup
 * methods differ in the click delegate type they pass on. Only the click variant also sets the
 * dead marker from hpPer. Release frees the unit icon created during setup.
 */
using UnityEngine;

public class EvdafenUnitIconObj : MonoBehaviour
{
	private EvdafenUnitData m_EvdafenUnitData;
	private Unit_IconObj m_UnitIconObj;
	
	public tk2dUIProgressBar m_HpGaugeBar;
	public tk2dUIProgressBar m_SkillGaugeBar;
	public Transform m_UnitIconTr;
	public GameObject m_DeadObj;

	//============================================================
	// Property
	//============================================================
	public EvdafenUnitData evdafenUnitData
	{
		get{	return m_EvdafenUnitData;	}
	}
	
	public Unit_IconObj unitIconObj
	{
		get{	return m_UnitIconObj;	}
	}
	//============================================================
		// Func.
		//============================================================
	public void set_Die(bool _bDie)
	{
		m_DeadObj.SetActive(_bDie);
	}
	
	//유닛 선택용 아이콘으로 생성
	public void set_EvdafenClickUnitIcon(UnitData _unitData, EvdafenUnitData _evdafenUnitData, UnitIcon_ClickDel _del)
	{
		m_EvdafenUnitData = _evdafenUnitData;

		m_UnitIconObj = UIManager.instance.MakeUnitIconObj(m_UnitIconTr, Vector3.zero);
		m_UnitIconObj.set_UnitData(_unitData, _del);
		
		m_HpGaugeBar.Value = evdafenUnitData.hpPer;
		// The skill gauge shows only the first entry of skillCoolPerArr.
		m_SkillGaugeBar.Value = evdafenUnitData.skillCoolPerArr[0];
		
		// Alive is set first so a reused icon clears an old dead mark; hpPer of 0 or less then
		// marks it dead.
		set_Die(false);
		if (evdafenUnitData.hpPer <= 0)
			set_Die(true);
	}

	public void set_EvdafenUnitIcon(UnitData _unitData, EvdafenUnitData _evdafenUnitData, PartyIcon_ClickDel _del)
	{
		m_EvdafenUnitData = _evdafenUnitData;
		
		m_UnitIconObj = UIManager.instance.MakeUnitIconObj(m_UnitIconTr, Vector3.zero);
		m_UnitIconObj.set_UnitData(_unitData, _del);
		
		m_HpGaugeBar.Value = evdafenUnitData.hpPer;
		// Unlike the click variant, this leaves the dead marker as it was.
		m_SkillGaugeBar.Value = evdafenUnitData.skillCoolPerArr[0];
	}
		
	// Update is called once per frame
	void Update()
	{
		
	}
	
	public void Release()
	{
		if (unitIconObj != null)
			unitIconObj.Release();
	}
}
