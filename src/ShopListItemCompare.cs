using System.Collections.Generic;

/// <summary>
/// Orders shop items: event items first, then items on sale, then by item type and shop idx.
/// </summary>
public class ShopListItemCompare : IComparer<ShopListItem>
{
    public int Compare(ShopListItem x, ShopListItem y)
    {
        int nCom = y.isEventItem.CompareTo(x.isEventItem);
        if (nCom != 0) return nCom;
        nCom = y.isSale.CompareTo(x.isSale);
        if (nCom != 0) return nCom;
        nCom = ((int)x.itemType).CompareTo((int)y.itemType);
        if (nCom != 0) return nCom;
        return x.shopIDX.CompareTo(y.shopIDX);
    }
}
