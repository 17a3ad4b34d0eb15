using UnityEngine;

public enum RaidSate
{
    /// <summary>
    /// RaidClose is zero, so an unset state reads as closed.
    /// </summary>
    RaidClose,      //닫힘
    RaidOpen,       //열림
    RaidClear,      //클리어
    RaidComplete,   //수행완료
    RaidLock        //잠금
}
