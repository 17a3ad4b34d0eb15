public enum JobType
{
	Tanker = 0,		//방어
	Dealer,			//공격
	Supporter,		//버프
	/// <summary>
	/// Max is 3, the number of job types.
	/// </summary>
	Max
}
