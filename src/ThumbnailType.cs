/// <summary>
/// 보유 썸네일 목록의 종류. UserMain 의 보유 목록 행 번호 (0 몬스터, 1 특수 배경(테두리), 2 몬스터 배경).
/// </summary>
public enum ThumbnailType
{
	Monster = 0,
	Border = 1,
}
