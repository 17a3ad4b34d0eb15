/// <summary>
/// Callback receiving the sub-category number of a claimed mission reward.
/// </summary>
public delegate void GetMissionRewardDel(int _subCat);
