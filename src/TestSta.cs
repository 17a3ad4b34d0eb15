using UnityEngine;

public enum TestSta
{
    /// <summary>
    /// SkillEdit is zero, the default.
    /// </summary>
    SkillEdit,      //편집 모드
    PlayBattle      //플레이 모드
}
