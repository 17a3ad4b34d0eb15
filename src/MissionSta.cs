public enum MissionSta
{
    /// <summary>
    /// Values run in list order from Open at 0 to Close at 3.
    /// </summary>
    Open = 0,             //미션 공개
    Clear,                //미션 성공
    Complete,             //보상까지 수령완료
    Close,                //미션 비공개, 도전과제에서는 지렸다
    NoSta,                //상태 없음 (갱신으로만 받은 미션)
    None                  //미달성
}
