using UnityEngine;

/// <summary>
/// skill state.</summary>
public enum SkillState
{
    /// <summary>
    /// Wait is zero, the default.
    /// </summary>
    Wait,           //대기
    Run             //실행
}
