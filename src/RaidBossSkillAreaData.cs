using UnityEngine;

/// <summary>
/// 레이드 보스 캐스팅 스킬의 범위 하나 : 위치와 (따라다니는 경우) 대상 유닛.
/// </summary>
public class RaidBossSkillAreaData
{
	public int index;
	public Vector3 targetPos;
	public ComponentController targetCon;

	public RaidBossSkillAreaData(int _index, Vector3 _targetPos, ComponentController _targetCon)
	{
		index = _index;
		targetPos = _targetPos;
		targetCon = _targetCon;
	}
}
