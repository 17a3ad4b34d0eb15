using UnityEngine;
/// <summary>
/// skill object set position type.</summary>
public enum PosType
{
    /// <summary>
    /// Order sets the integer values; data stored as numbers depends on it.
    /// </summary>
    MyPos,                  //나의 위치
    TargetPos,              //지정된 타겟 위치
    BipadChildren,          //나의 하위에 붙힘
    TargetFront,            //지정된 타겟의 앞쪽
    WorldBoss,              //월드보스
    TargetCenter,           //타겟의 중심
}
