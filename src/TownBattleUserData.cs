/// <summary>
/// The player being plundered, kept from the attack list for the battle screen.
/// </summary>
public class TownBattleUserData
{
	public int userTeamLevel;
	public string userNickName = string.Empty;
	public int userOutLineNum;
	public int userRepMonIndex;

	public void init()
	{
		userTeamLevel = 0;
		userNickName = string.Empty;
		userOutLineNum = 0;
		userRepMonIndex = 0;
	}

	public void set_TownBattleUser(int _level, string _nickName, int _outLineNum, int _repMonIndex)
	{
		userTeamLevel = _level;
		userNickName = _nickName;
		userOutLineNum = _outLineNum;
		userRepMonIndex = _repMonIndex;
	}
}
