using UnityEngine;

/// <summary>
/// Title display state.</summary>
public enum TITLESTATE
{
    /// <summary>
    /// Declaration order is the title flow: each step's value is one above the step before it.
    /// </summary>
    None,
    Init,               //초기화 단계
    VersionCheck,
    GameAgree,
    PlatformLogin,         //플레폼 로그인
    InitNet,            //네트웍최초설정, GoogleAnalytics 설정
    GameLoginWait,      //게임 로그인 입력대기
    ResourceDown,       //리소스 다운로드
    ResourceLoad,       //리소스 로드
    LoadTableData,      //테이블 정보 로딩
    GetServerTime,      //서버에 시간 요청
    MemberLogin,        //멤버 로그인 요청
    /// <summary>
    /// The four UserInfo steps are sequential member values before UserInfoResult.
    /// </summary>
    UserInfo_PmtMtrList,
    UserInfo_UpMtrList,
    UserInfo_EtcItLst,
    UserInfo_MonList,
    UserInfoResult,
    GetMissionData,
    GetEventData,
    DeteConCheck,
    GetPostData,
    GetChatBlc,
    GetGuildData,
    GetBroData,
    GetNotice,
    MenuMove,           //게임 메뉴로 이동
    /// <summary>
    /// End is the final state after MenuMove.
    /// </summary>
    End,
    Invalid,            //상태 표시 범위의 끝
}
