using UnityEngine;
/// <summary>
/// skill damage calculation type.</summary>
public enum SkillDamageType
{
    /// <summary>
    /// ADPer is 2, equal to 1 &lt;&lt; 1, so all members are distinct single bits and can be
    /// OR-combined, although the enum has no Flags attribute.
    /// </summary>
    ADPer = 2,
    ADFixed = 1 << 2,
    APPer = 1 << 3,
    APFixed = 1 << 4,
    ADTargetHpPer = 1 << 5,//대상의 체력비율에 따르는 AD데미지
    APTargetHpPer = 1 << 6,//대상의 체력비율에 따르는 AP데미지
}
