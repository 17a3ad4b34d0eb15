using UnityEngine;
using System.Collections.Generic;

public class RankUserDataCompare : IComparer<RankBattle_RivalListItem>
{
    #region IComparer implementation

    public int Compare (RankBattle_RivalListItem x, RankBattle_RivalListItem y)
    {
        // A null item, or one without userData, sorts after every valid item. When both are null,
        // or both lack userData, they compare as equal.
        if(null==y || null == y.userData)
        {
            return (null==x || null == x.userData) ? 0 : -1;
        }

        if(null==x || null == x.userData)
        {
            return 1;
        }

        // Orders by RkNum ascending, so the lowest rank number comes first.
        if(y.userData.RkNum < x.userData.RkNum)
        {
            return 1;
        }
        else if(y.userData.RkNum > x.userData.RkNum)
        {
            return -1;
        }
        else
        {
            return 0;
        }

    }
    #endregion
}
