/// <summary>
/// Market of this build; PlatformManager.MarketID holds one of these values.
/// </summary>
public enum PlatformType
{
	Android_GoogleMarket = 1,
	Android_NaverMarket = 2,
}
