/*
 * Flies out along its facing for m_nMoveLen units, levelled to the target's center height, then
 * comes back to the caster. It sends skill events to anything it touches on either leg and
 * releases itself on return.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class BoomerangSkillControl : BaseSkillControl {
	public float		m_nTime = 1f;
	public float		m_nMoveLen = 125f;
	private Vector3		m_shotPos;
	private Vector3		m_targetPos;
	private Vector3		m_movePos;
	private float		m_nSpeed;
	private bool		returning;
	private bool		isSend;

	public override void InitSkill(UnitSkillCmdData _data)
	{
		base.InitSkill(_data);

		ComponentController pCon = _data.con.get_TargetUnit();
		if(pCon != null)
		{
			m_Trans.LookAt(_data.con.get_TargetUnit().get_UnitCenterPos());
		}
		initPosData();
	}

	void initPosData()
	{
		m_shotPos = m_Trans.position;
		m_targetPos = m_shotPos + (m_Trans.forward * m_nMoveLen);
		if(m_pUnitSkillData != null && m_pUnitSkillData.con.get_TargetUnit() != null)
		{
			m_targetPos.y = m_pUnitSkillData.con.get_TargetUnit().get_UnitCenterPos().y;
		}

		// Run time goes from 0 to 1 on the way out and from 1 to 0 on the way back, so each leg
		// takes half of m_nTime: an m_nTime of 1 gives speed 2 and two legs of 0.5 seconds.
		m_nSpeed = (1.0f/m_nTime) * 2;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		if(!m_bDestroy)
		{
			if(!returning)
			{
				m_nRunTime += Time.deltaTime * m_nSpeed;

				m_Trans.LookAt(m_targetPos);
				m_movePos = Vector3.Lerp(m_shotPos, m_targetPos, m_nRunTime);

				// Height lerps from the current height rather than the start height, so it eases
				// toward the target height.
				m_movePos.y = Mathf.Lerp(m_Trans.position.y, m_targetPos.y, m_nRunTime);

				m_Trans.position = m_movePos;

				if(m_nRunTime >= 1)
				{
					if(m_pUnitSkillData != null)
					{
						// The return leg lerps from the caster's center at turn time toward the
						// far point, so the falling run time brings the object back to the caster.
						m_shotPos = m_pUnitSkillData.con.get_UnitCenterPos();
						m_Trans.LookAt(m_shotPos);
					}

					returning = true;
				}
			}
			else
			{
				m_nRunTime -= Time.deltaTime * m_nSpeed;
				m_Trans.position = Vector3.Lerp(m_shotPos, m_targetPos, m_nRunTime);

				if(m_nRunTime <= 0)
				{
					Release();
				}
			}
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(m_bDestroy || !m_bUpdateOn)
			return;

		sendSkillEventUnit(col.gameObject);
	}
    void OnCollisionEnter(Collision col)
    {
        OnTriggerEnter(col.collider);
    }
}
