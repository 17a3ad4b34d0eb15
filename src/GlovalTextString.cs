/// <summary>
/// TextData.GlovalText 번호.
/// </summary>
public enum GlovalTextString
{
	TEXT_COMBINE_RECIPE = 62,			// 조합법
	TEXT_OBTAINABLE_CHARACTOR = 63,		// 장착 가능 캐릭터
	TEXT_OBTAIN_PATH = 64,				// 획득 경로
}
