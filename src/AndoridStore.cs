/// <summary>
/// Store IDs sent as the market when the server list is asked for.
/// </summary>
public enum AndoridStore
{
	GoogleMarket = 1,
	NaverMarket = 2,
	GoogleReview = 3,	// 구글 심사용 빌드
}
