using UnityEngine;
/// <summary>
/// Unit status.
/// </summary>
public enum StatusType
{
    /// <summary>
    /// None is zero; Max is one past RunAway.
    /// </summary>
    None = 0,
    Idle,// 대기
    Move,// 이동
    Attack,// 공격
    Skill,
    Die,// 유닛 사망, 기드라강만 예외(다른유닛을 부활시키고 본인은 사망)
    GetDmg,// 피격당하는 애니메이션을 재생시킬 때 사용
    ToBase,// 어설트맵이나 점령맵에서 몬스터 나가면 병영으로 보낼 때 사용
    Invisibility, // 유닛 보이지않음.
    RunAway,// 도망감
    Max
}
