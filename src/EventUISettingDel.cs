/// <summary>
/// Callback receiving an EventBtnListItem and a bool flag for its UI.
/// </summary>
public delegate void EventUISettingDel(EventBtnListItem _Btn, bool _check);
