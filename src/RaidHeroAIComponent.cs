/*
 * Runs a raid hero whose behaviour depends on the RaidAIType given at construction. View units
 * take position, rotation, target and state from ReceiveGameData and ease toward the received
 * position. Other types ignore received data and run the base AI in update_Battle.
 */
using UnityEngine;

/// <summary>
/// 실시간 레이드의 히어로. 내 유닛(My)과 방장이 돌리는 AI 히어로(HeroAI)는 일반 AI 로 싸우고
/// 상태를 보내며, 다른 유저의 유닛(View)은 받은 상태를 따라한다.
/// </summary>
public class RaidHeroAIComponent : AIComponent
{
	RaidAIType m_RaidAIType;
	Vector3 m_netPos;
	bool m_bNetPos = false;
	const float NET_MOVE_LERP = 10f;

	public RaidHeroAIComponent(ComponentController _con, RaidAIType _type) : base(_con)
	{
		m_RaidAIType = _type;
	}

	public override RaidAIType get_RaidAIType()
	{
		return m_RaidAIType;
	}

	public override void ReceiveGameData(RaidPacketData data)
	{
		// Only View units follow packets.
		if (data == null || m_RaidAIType != RaidAIType.View) return;
		m_netPos = data.localPosition;
		m_bNetPos = true;
		controller.get_transform.localEulerAngles = data.localEulerAngles;
		// Unlike the PvP version, key 0 is also looked up, among the monster team's network units.
		if (data.targetKey >= 0)
			m_targetUnitCon = UnitManager.instance.get_NetHero(TeamType.Monster, data.targetKey);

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
			// DIE and every other unlisted state land here, so a reported death becomes the unit's
			// state directly, after any running skill is reset.
			default:
				if (m_aiState == AIState.SKILL)
					controller.Reset_Skill(false);
				set_AIState(data.AiState);
				break;
		}
	}

	protected override void update_Battle()
	{
		if (m_RaidAIType == RaidAIType.View)
		{
			if (!m_bNetPos) return;
			Transform tr = controller.get_transform;
			tr.localPosition = Vector3.Lerp(tr.localPosition, m_netPos, Mathf.Clamp01(Time.deltaTime * NET_MOVE_LERP));
			return;
		}
		base.update_Battle();
	}
}
