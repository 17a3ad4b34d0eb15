public enum AttackType
{
	Tanker = 0,			//탱커
    DealTanker,         //딜탱    
	ShortDealer,        //근접 딜러
	MiddleDealer,       //중거리 딜러
	LongDealer,			//원거리 딜러
    Healer,             //힐러
	Supporter,			//서폿

	/// <summary>
	/// Max is 7, one past Supporter.
	/// </summary>
	Max
}
