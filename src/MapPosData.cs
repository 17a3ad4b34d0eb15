using UnityEngine;

/// <summary>
/// 맵의 유닛 배치 위치. 맵 프리팹(MapInfo)에 붙어 있고 값은 인스펙터에서 정한다.
/// 히어로는 회차별 슬롯 위치, 몬스터는 회차별 배치 영역의 두 모서리(왼쪽 아래, 오른쪽 위)와 그 회전,
/// 시간차로 나오는 몬스터는 회차별 출현 위치를 쓴다.
/// </summary>
public class MapPosData : MonoBehaviour
{
	public Vector3[] StartPos = make_Line(-60f);
	public Vector3[] Battle1Pos = make_Line(-30f);
	public Vector3[] Battle2Pos = make_Line(-30f);
	public Vector3[] Battle3Pos = make_Line(-30f);

	public Vector3[] EnemyBattle1Pos = { new Vector3(-30f, 0f, 20f), new Vector3(30f, 0f, 50f) };
	public Vector3[] EnemyBattle2Pos = { new Vector3(-30f, 0f, 20f), new Vector3(30f, 0f, 50f) };
	public Vector3[] EnemyBattle3Pos = { new Vector3(-30f, 0f, 20f), new Vector3(30f, 0f, 50f) };
	public Vector3[] EnemyBattlePivot = { Vector3.zero, Vector3.zero, Vector3.zero };
	public Quaternion[] EnemyBattleRot = { Quaternion.identity, Quaternion.identity, Quaternion.identity };

	public Vector3[] EnemyBattle1TimePos = make_Line(60f);
	public Vector3[] EnemyBattle2TimePos = make_Line(60f);
	public Vector3[] EnemyBattle3TimePos = make_Line(60f);

	//기본값 : z 위치에 15 간격으로 8칸, 가운데가 2번 슬롯
	static Vector3[] make_Line(float _z)
	{
		Vector3[] arr = new Vector3[8];
		for (int i = 0; i < arr.Length; i++)
			arr[i] = new Vector3((i - 2) * 15f, 0f, _z);
		return arr;
	}
}
