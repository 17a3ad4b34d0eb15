using System.Collections.Generic;

/// <summary>
/// Orders item icons. SoStone puts soul stones first; every kind then goes by higher grade, then by
/// table idx. Index orders by higher table idx only.
/// </summary>
public class ItemIconCompare : IComparer<Item_IconObj>
{
    SortType m_SortType;

    public ItemIconCompare(SortType _type)
    {
        m_SortType = _type;
    }

    public int Compare(Item_IconObj x, Item_IconObj y)
    {
        int nCom = 0;
        switch (m_SortType)
        {
            case SortType.SoStone:
                nCom = (y.type == MoneyType.SoStn).CompareTo(x.type == MoneyType.SoStn);
                break;
            case SortType.Index:
                return y.tableID.CompareTo(x.tableID);
        }
        if (nCom != 0) return nCom;

        nCom = y.grade.CompareTo(x.grade);
        if (nCom != 0) return nCom;
        return x.tableID.CompareTo(y.tableID);
    }
}
