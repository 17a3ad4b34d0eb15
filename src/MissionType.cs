/// <summary>
/// Values are implicit, from Daily at 0 to OneTime_3 at 12.
/// </summary>
public enum MissionType
{
    Daily = 0,         //일일 사냥             [시스템상으로 하루에 한번 초기화 되는 미션]
    Week,              //주간 모험             [시스템상으로 일주일에 한번 초기화 되는 미션]
    Month,             //월간 도전             [시스템상으로 월간 한번 초기화 되는 미션]
    OneTime,           //일회성 도전
    Always,            //상설 도전             [1회성과 같지만, 2회 이상 진행이 가능하도록 별도 처리된 미션]             
    Active,            //활성 미션             [정해진 기간이 존재하는 미션]             
    LogInMission,      //보상 이벤트           [로그인 시 확인 가능하여, 일시에 보상을 주는 형태].             
    DailyEvent,        //일일 이벤트           [갱신 주기에 해당하는 이벤트.  WT_Bell_12Hour 는 12:00~15:59 동안 클리어되며, 미션 active 여부에 관계없이 보상 활성화]
    OpenEvent,         //상시 업무             [최초 진입 시 만들어지는 퀘스트]
    Challenge7,        //도전 과제 7           [도전과제 1부터 해금되는 미션. 도전 과제 패스 시 도전 과제 사라짐.]
    Special,           //특별 미션             [미션을 만족할 때마다 금액이 늘어나는 미션]
    /// <summary>
    /// The one-time kinds are not contiguous. OneTime is 3, while OneTime_2 and OneTime_3 are 11
    /// and 12.
    /// </summary>
    OneTime_2,          //일회성 도전2
    OneTime_3          //일회성 도전3
}
