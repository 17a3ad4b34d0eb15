/// <summary>
/// Main category of an event mission in the mission table.
/// </summary>
public enum KEventCategoryType
{
    Level = 8,          //성장형(레벨) 이벤트
}
