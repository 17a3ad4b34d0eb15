/*
 * The comparer is passed to List.Sort by the exp item window, once when the list is first built
 * and again on each resort. The sort type and direction come from GameData.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Compares unit cards by level then exp, by upgrade number, or by evolutionNum. The last two break
/// ties on f_ts. m_Flag picks descending order.
/// </summary>
public class UseEtcIt_UnitListCompare : IComparer<UseExpItemUnit_CardObj>
{
    SortType m_Type;
    bool m_Flag;
    public UseEtcIt_UnitListCompare(SortType _type, bool _flag)
    {
        m_Type = _type;
        m_Flag = _flag;
    }

    /// <summary>
    /// A true flag reverses the operands, so larger values come first. Ties on level fall back to
    /// exp in the same direction. Ties on upgrade or evolution fall back to f_ts, also in the same
    /// direction.
    /// </summary>
    public int Compare(UseExpItemUnit_CardObj x, UseExpItemUnit_CardObj y)
    {
        switch (m_Type)
        {
            case SortType.Lv:
                //내림차순정렬
                if (m_Flag)
                {
                    if (x.m_Data.level == y.m_Data.level)
                        return (y.m_Data.exp.CompareTo(x.m_Data.exp));

                    return (y.m_Data.level.CompareTo(x.m_Data.level));
                }
                //오름차순정렬
                else
                {
                    if (x.m_Data.level == y.m_Data.level)
                        return (x.m_Data.exp.CompareTo(y.m_Data.exp));

                    return (x.m_Data.level.CompareTo(y.m_Data.level));
                }
            case SortType.Upgrade:
                //내림차순정렬
                if (m_Flag)
                {
                    if (x.m_Data.upgradeNum == y.m_Data.upgradeNum)
                        return (y.m_Data.f_ts.CompareTo(x.m_Data.f_ts));

                    return (y.m_Data.upgradeNum.CompareTo(x.m_Data.upgradeNum));
                }
                //오름차순정렬
                else
                {
                    if (x.m_Data.upgradeNum == y.m_Data.upgradeNum)
                        return (x.m_Data.f_ts.CompareTo(y.m_Data.f_ts));

                    return (x.m_Data.upgradeNum.CompareTo(y.m_Data.upgradeNum));
                }
            case SortType.Evolution:
                //내림차순정렬
                if (m_Flag)
                {
                    if (x.m_Data.evolutionNum == y.m_Data.evolutionNum)
                        return (y.m_Data.f_ts.CompareTo(x.m_Data.f_ts));

                    return (y.m_Data.evolutionNum.CompareTo(x.m_Data.evolutionNum));
                }
                //오름차순정렬
                else
                {
                    if (x.m_Data.evolutionNum == y.m_Data.evolutionNum)
                        return (x.m_Data.f_ts.CompareTo(y.m_Data.f_ts));

                    return (x.m_Data.evolutionNum.CompareTo(y.m_Data.evolutionNum));
                }
        }
        return -1;
    }
}
