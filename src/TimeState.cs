using UnityEngine;
/// <summary>
/// time state.</summary>
public enum TimeState
{
    /// <summary>
    /// Normal is zero, the default.
    /// </summary>
    Normal,         //기본
    GamePause,      //게임 일시정지
    GameResume,     //게임 재게
    Slow,           //느림모드
    SpeedUp,        //빠름모드
    UIFast,         //UI 빠른 처리
    UserControl,    //유저 컨트롤
}
