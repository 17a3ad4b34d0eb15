using UnityEngine;

/// <summary>
/// Top UI type.</summary>
public enum TopUIType
{
    /// <summary>
    /// None is zero, so an unset top bar shows no resources.
    /// </summary>
    None, //자원 숨김
    Default,    //기본 자원
    WorldMap,   //세계지도 용
    GoBell_Gold_WtBell, //기본 + 고벨 추가
    GoBell_Gold_ActPw,  //고벨, 행동력
    GoBell_Gold_RedCo,  //고벨, 레드코인
    GoBell_Gold_BlkCo,  //고벨, 블랙코인
    GoBell_Gold_SvBell, //고벨, 은벨
    GoBell_Gold_PdCnt,  //고벨, 개척코인
    MAX,                //설정 안됨
}
