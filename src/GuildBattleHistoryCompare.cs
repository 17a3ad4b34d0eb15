/*
 * Sorts guild battle history items newest first: a larger historyTime sorts earlier, and equal
 * times compare as equal.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildBattleHistoryCompare : IComparer<GuildBattleHistoryListItem>
{
    #region IComparer implementation
    public int Compare(GuildBattleHistoryListItem x, GuildBattleHistoryListItem y)
    {
		if(y.historyTime > x.historyTime)
		{
			return 1;
		}
		else if(y.historyTime < x.historyTime)
		{
			return -1;
		}
		else
		{
			return 0;
		}
    }
    #endregion

    public GuildBattleHistoryCompare ()
    {
    }
}
