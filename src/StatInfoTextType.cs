/// <summary>
/// TextData.StatInfoText 형식 번호.
/// </summary>
public enum StatInfoTextType
{
	STAT_ITEM_NAME_HAS = 0,		// "{0} {1}"
	STAT_NUM_UNIT = 7,			// "{0}{1}"
	STAT_ITEM_SELL = 11,		// "{0}/{1}"
	STAT_GETTING = 36,			// "({0} {1})"
}
