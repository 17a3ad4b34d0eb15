public enum KEventComSta
{
    /// <summary>
    /// Complete (1) and Closed (3) share the same Korean note but are distinct values.
    /// </summary>
    Run = 0,              //진행중
    Complete,             //완료
    RewardCom,            //보상 수령완료
    Closed                //완료
}
