using System.Collections.Generic;

/// <summary>
/// Orders guild members: the leader, then the sub leaders, then by higher level, then by user id.
/// </summary>
public class GuildMemberCompare : IComparer<GuildUserData>
{
	public int Compare(GuildUserData x, GuildUserData y)
	{
		int nCom = y.bLeader.CompareTo(x.bLeader);
		if (nCom != 0) return nCom;
		nCom = y.bSubLeader.CompareTo(x.bSubLeader);
		if (nCom != 0) return nCom;
		nCom = y.userLv.CompareTo(x.userLv);
		if (nCom != 0) return nCom;
		return x.userID.CompareTo(y.userID);
	}
}
