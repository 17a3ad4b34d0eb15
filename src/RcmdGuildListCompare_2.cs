using System.Collections.Generic;

/// <summary>
/// The rest of the recommended guilds: the guilds with the most members first, then the stronger.
/// </summary>
public class RcmdGuildListCompare_2 : IComparer<GuildListItem>
{
	public int Compare(GuildListItem x, GuildListItem y)
	{
		int nCom = y.userCnt.CompareTo(x.userCnt);
		if (nCom != 0) return nCom;
		nCom = y.guildPower.CompareTo(x.guildPower);
		if (nCom != 0) return nCom;
		return x.guildIDX.CompareTo(y.guildIDX);
	}
}
