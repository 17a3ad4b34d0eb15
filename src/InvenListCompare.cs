using System.Collections.Generic;

/// <summary>
/// Orders the inventory icons: by item kind, then by the sort type's key and by grade, each high
/// first when its flag is true (flag 0 for the key, flag 1 for the grade), then by table idx.
/// </summary>
public class InvenListCompare : IComparer<Item_IconObj>
{
    SortType m_SortType;
    bool[] m_aSortFlag;

    public InvenListCompare(SortType _type, bool[] _sortFlag)
    {
        m_SortType = _type;
        m_aSortFlag = _sortFlag;
    }

    int get_Key(Item_IconObj _obj)
    {
        switch (m_SortType)
        {
            case SortType.Evolution:
                return _obj.isUnit ? _obj.evolNum : 0;
            case SortType.Index:
                return _obj.tableID;
        }
        return _obj.grade;
    }

    public int Compare(Item_IconObj x, Item_IconObj y)
    {
        int nCom = ((int)x.type).CompareTo((int)y.type);
        if (nCom != 0) return nCom;

        nCom = get_Key(x).CompareTo(get_Key(y));
        if (m_aSortFlag[0]) nCom = -nCom;
        if (nCom != 0) return nCom;

        nCom = x.grade.CompareTo(y.grade);
        if (m_aSortFlag[1]) nCom = -nCom;
        if (nCom != 0) return nCom;

        return x.tableID.CompareTo(y.tableID);
    }
}
