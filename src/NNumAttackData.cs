using UnityEngine;

/// <summary>
/// 한 번의 공격에 여러 번 타격하는 유닛의 타격 프레임(30fps 프레임 번호). 공격 데이터에 붙는다.
/// </summary>
public class NNumAttackData : MonoBehaviour
{
	public float[] attackFrame = { 0f };
}
