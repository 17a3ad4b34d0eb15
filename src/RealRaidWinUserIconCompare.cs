using System.Collections.Generic;

/// <summary>
/// Orders the raid result players by the damage they dealt, most first; ties keep the rank the
/// server gave.
/// </summary>
public class RealRaidWinUserIconCompare : IComparer<RealRaidWinUserIcon>
{
	public int Compare(RealRaidWinUserIcon x, RealRaidWinUserIcon y)
	{
		int nCom = y.raidUserData.ResultDmg.CompareTo(x.raidUserData.ResultDmg);
		if (nCom != 0) return nCom;
		return x.rankNum.CompareTo(y.rankNum);
	}
}
