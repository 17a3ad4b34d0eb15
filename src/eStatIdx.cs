/// <summary>
/// 기본 능력치 배열의 인덱스 (UpgradeGrowTableData.add_PreData).
/// </summary>
public enum eStatIdx
{
	Con = 0,
	Str,
	Dex,
	Int,
	Max
}
