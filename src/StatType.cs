using UnityEngine;
/// <summary>
/// Data type to be included in the items.
/// </summary>
public enum StatType
{
    /// <summary>
    /// Values are explicit; new stats must take numbers not already used.
    /// </summary>
    None = 0,
    /// <summary>
    /// AD and AP carry the same comment but are different stats.
    /// </summary>
    AD = 1,             //데미지
    AP = 2,             //데미지
    AdDefence = 3,      //데미지 감소 
    ApDefence = 4,      //데미지 감소
    AttackSpeed = 5,    //공격속도
    ReduceCoolTime = 6, //쿨다운 감소
    Cri = 7,            //치명타 확률
    Reflect = 8,        //데미지 반사.
    AdAvoid = 9,        //회피율
    ApAvoid = 10,       //AD회피와 마찬가지
    AddMaxHp = 11,      //최대 체력
    RegenHp = 12,       //초당 체력 재생
    LifeSteal = 13,     //생명력 흡수
    ReduceAdDefence = 14,
    ReduceApDefence = 15,
    /// <summary>
    /// Hp and MaxHp carry the same comment but have different values.
    /// </summary>
    Hp = 16,            //체력 회복
    MaxHp = 17,            //체력 회복
    Range = 18,            //스킬 범위
    MoveSpeed = 19,            //이속
    SkillDelay = 20,            //스킬 충전 속도
    UnitRadius = 21,            //유닛 사이즈
    AtkCount = 22,              //공격 횟수
    MainSkillDelay = 23,        //메인 스킬 충전속도
    AttackDelay = 24,
    /// <summary>
    /// Members 25 to 31 have Per names alongside flat counterparts at lower numbers, for example
    /// AdDefence at 3 and AdDefencePer at 25.
    /// </summary>
    AdDefencePer = 25,
    ApDefencePer = 26,
    AdAvoidPer = 27,
    ApAvoidPer = 28,
    CriPer = 29,
    ReduceAdDefencePer = 30,
    ReduceApDefencePer = 31,
    /// <summary>
    /// SkillLevel1 to SkillLevel6 are consecutive, so SkillLevel1 + n - 1 gives the level stat for
    /// slot n, for example slot 3 gives 34.
    /// </summary>
    SkillLevel1 = 32,
    SkillLevel2 = 33,
    SkillLevel3 = 34,
    SkillLevel4 = 35,
    SkillLevel5 = 36,
    SkillLevel6 = 37,

    /// <summary>
    /// Numbering jumps from 37 to 50; 38 to 49 are unused.
    /// </summary>
    MainSkLvUP = 50,
    HpPer = 51,
    TotalDmg = 52,
    StunUnitAdDmg = 53,
    ReduceDmg=54,
   
}   
