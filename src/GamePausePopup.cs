using UnityEngine;

/// <summary>
/// 전투 일시정지 팝업. BattleManager.pauseGamePop 이 시간을 멈춘(TimeState.GamePause) 뒤 연다.
/// 계속하기는 멈추기 전 속도로 돌아가고, 나가기는 전투를 끝내고 로비로 돌아간다.
/// </summary>
public class GamePausePopup : PopupControl
{
    public tk2dUIItem m_ResumeBtn;
    public tk2dUIItem m_OutBtn;

    public override void initPopUp(PopupData _popupData)
    {
        base.initPopUp(_popupData);

        m_ResumeBtn.OnClick += ResumeBtnUI;
        m_OutBtn.OnClick += OutBtnUI;

        BringIn();
    }

    // 기기 뒤로가기는 계속하기
    public override void TouchBackButton()
    {
        ResumeBtnUI();
    }

    void ResumeBtnUI()
    {
        TimeManager.instance.set_TimeState(TimeState.GameResume);
        Release();
    }

    // 사용자에 의한 나가기: 전투를 정리하면서 시간도 기본으로 돌아간다.
    void OutBtnUI()
    {
        Release();
        ThirdPartyManager.instance.setDungeonBattleEnd(DungeonResult.UserOut);
        BattleManager.instance.set_BattleState(BattleState.ReleaseBattle);
        Main.instance.set_State(MainState.EndGame);
    }
}
