/// <summary>
/// Implicit values follow the listed order, from Init at 0 to ReleaseFreeCompany at 8.
/// </summary>
public enum FreeCompanyState
{
    Init = 0,
    LoadMap,            // 이동부터 처리한다
    LoadUnit,           // 유닛 데이터 로딩
    FreeCompanyBattle,       // 레이드 전투 진행
    SendFreeCompanyReward,       // 서버 보상 연결    
    DropItem,           // 아이템 드랍
    ShowResult,         // 전투 결과 연출
    AllClear,           // 전투 종료
    ReleaseFreeCompany        // 마무리 처리
}
