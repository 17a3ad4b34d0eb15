public enum KEventType
{
    /// <summary>
    /// LoginEvent is 0, so an unset field reads as a login event.
    /// </summary>
    LoginEvent = 0,       //로그인성 미션
    MissionEvent,         //일,주,월 미션 
    BuyCashEvent,         //원석구매 이벤트
    ShopEvent,            //물품 판매 이벤트
    TradeEvent,           //재화 획득 이벤트
    BuffEvent             //버프 이벤트
}
