using UnityEngine;
/// <summary>
/// SkillTargetConditions.</summary>
public enum SkillTargetCondi
{
    /// <summary>
    /// None is zero, the default.
    /// </summary>
    None,
    CurrentTarget, // 기존 타겟
    /// <summary>
    /// Values follow declaration order from None at zero.
    /// </summary>
    All, // 모두. 현재 적진영 타겟은 모두를 의미. 추후에 조건을 부여해 특정 타겟만 골라줄수 있음.
    HpLow, // 체력이 낮은 적(적의 현재 체력 / 적의 최대 체력 비율)
    HpHigh, // 체력이 높은 적
    ADLow, //가장 낮은 AD아처
    ADHigh, // AD가 가장 높은 대상
    APLow, //가장 낮은 AP아처
    ApHigh, // AP가 가장 높은 대상
    Totem, //탱킹한 대상의  타겟
    Random,//Range(0, ~) 내에 몬스터
    Die, //죽어있는 몬스터
    NowHpLow,//현재 체력이 낮음
    NoControl, //CC기가 없는 몬스터
}
