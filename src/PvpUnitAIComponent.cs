/*
 * Drives an opponent's unit in real-time battle from received packets. ReceiveGameData stores the
 * target position, applies rotation and target at once, and maps the reported state to an attack,
 * a skill or a state change. update_Battle then moves the unit toward the stored position each
 * frame.
 */
using UnityEngine;

/// <summary>
/// 실시간 대전에서 상대 유저의 유닛. 스스로 판단하지 않고 네트워크로 받은 위치, 상태를 따라한다.
/// 죽음, 공격, 스킬 모션 처리는 기본 AI 와 같다.
/// </summary>
public class PvpUnitAIComponent : AIComponent
{
	Vector3 m_netPos;
	bool m_bNetPos = false;
	const float NET_MOVE_LERP = 10f;

	public PvpUnitAIComponent(ComponentController _con) : base(_con) { }

	public override RaidAIType get_RaidAIType()
	{
		return RaidAIType.View;
	}

	public override void ReceiveGameData(RaidPacketData data)
	{
		if (data == null) return;
		m_netPos = data.localPosition;
		m_bNetPos = true;
		controller.get_transform.localEulerAngles = data.localEulerAngles;

		// A key of 0 or less leaves the current target unchanged.
		if (data.targetKey > 0)
			m_targetUnitCon = UnitManager.instance.getPvpTargetUnit(data.targetKey);

		if (data.AiState == m_aiState || data.AiState == AIState.None)
			return;
		switch (data.AiState)
		{
			case AIState.ATTACK:
				controller.set_NormalAttack();
				break;
			case AIState.SKILL:
				if (data.skillIndex != 0)
				{
					controller.run_SkillRaidView(data.skillIndex);
					set_AIState(AIState.SKILL);
				}
				break;
			// Death states from the packet are not applied by this method.
			case AIState.DIE:
			case AIState.TombStone:
				break;
			default:
				if (m_aiState == AIState.SKILL)
					controller.Reset_Skill(false);
				set_AIState(data.AiState);
				break;
		}
	}

	protected override void update_Battle()
	{
		if (!m_bNetPos) return;
		Transform tr = controller.get_transform;
		// Each frame covers deltaTime * 10 of the remaining distance, about a sixth at 60 frames
		// per second. A frame of 0.1 s or longer snaps straight to the target.
		tr.localPosition = Vector3.Lerp(tr.localPosition, m_netPos, Mathf.Clamp01(Time.deltaTime * NET_MOVE_LERP));
	}
}
