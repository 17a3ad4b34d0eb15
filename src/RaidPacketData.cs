using UnityEngine;

/// <summary>
/// 실시간 레이드/대전에서 다른 유저가 보내오는 유닛 한 마리의 상태.
/// </summary>
public class RaidPacketData
{
	public int uniqueID;
	public int currentHp;
	public AIState AiState = AIState.None;
	public Vector3 localPosition;
	public Vector3 localEulerAngles;
	public int targetKey;
	public int skillIndex;
}
