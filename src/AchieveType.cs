/// <summary>
/// Only two kinds exist: 0 for normal worlds and 1 for elite worlds.
/// </summary>
public enum AchieveType
{
    NormalWorldClear = 0,           // 일반 월드 클리어 업적
    EliteWorldClear                 // 정예 월드 클리어 업적
}
