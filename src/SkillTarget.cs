using UnityEngine;

/// <summary>
/// skill target type.</summary>
public enum SkillTarget
{
    /// <summary>
    /// None is zero, the default.
    /// </summary>
    None,   //없음
    MyTeam, //우리팀
    EnemyTeam,  //상대팀
    All,    //모두
}
