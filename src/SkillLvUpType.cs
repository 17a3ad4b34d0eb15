using UnityEngine;

/// <summary>
/// skill levelup type.</summary>
public enum SkillLvUpType
{
    /// <summary>
    /// Damage is zero; order sets the stored values.
    /// </summary>
    Damage,
    Value1,
    Value2,
    Value3,
    CoolTime,
}
