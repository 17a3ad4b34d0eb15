using UnityEngine;

/// <summary>
/// 3:3(삼국) 맵의 팀별 시작 위치. 맵 프리팹 안에 붙어 있다.
/// </summary>
public class ThreeOnThreePosData : MonoBehaviour
{
	public Transform[] myTeamPos;
	public Transform[] enemyTeamPos;
}
