/// <summary>
/// Callback that receives the AchieveTableData of a clicked achievement button.
/// </summary>
public delegate void AchieveBtnClickDel(AchieveTableData _table);
