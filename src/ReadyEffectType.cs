using UnityEngine;
/// <summary>
/// upbit ready effect type.</summary>
public enum ReadyEffectType
{
    /// <summary>
    /// Order sets the values; None is zero.
    /// </summary>
    None,                   //없음
    StaticObj,              //나의 현재 위치에서 시작되어 고정된 이펙트
    BipadChildren,          //나의 이펙트
    Special,                //나의 상대에 하위로 붙음
}
