using System.Collections.Generic;

/// <summary>
/// Orders the event buttons by title code, then by event kind.
/// </summary>
public class EventBtnListItemCompare : IComparer<EventBtnListItem>
{
    public int Compare(EventBtnListItem x, EventBtnListItem y)
    {
        int nCom = x.titleCode.CompareTo(y.titleCode);
        if (nCom != 0) return nCom;
        return ((int)x.eventType).CompareTo((int)y.eventType);
    }
}
