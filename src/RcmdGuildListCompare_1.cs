using System.Collections.Generic;

/// <summary>
/// First pick of the recommended guilds: the strongest guilds first.
/// </summary>
public class RcmdGuildListCompare_1 : IComparer<GuildListItem>
{
	public int Compare(GuildListItem x, GuildListItem y)
	{
		int nCom = y.guildPower.CompareTo(x.guildPower);
		if (nCom != 0) return nCom;
		return x.guildIDX.CompareTo(y.guildIDX);
	}
}
