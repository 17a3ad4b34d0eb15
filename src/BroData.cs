/*
 * Holds another user's summary, filled from a positional value list whose layout depends on
 * BroDataType. The reward properties compare this user's levels against each level in the bro
 * reward table. LastLoginTimeText formats the time elapsed since LastLoginTime, and setUnitData
 * rebuilds unitList from a JSON dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BroData 
{
	public long	UserID = 0;						///< 유저ID
	public string UserName;						///< 유저명
	public int UserLv = 0;						///< 유저레벨
	public int UserVIPLv = 0;					///< 유저 VIP레벨
	public int RepMonIdx = 0;					///< 대표몬스터 인덱스(monsterTable.idx)
	public int BorderIdx = 0;					///< 유저 테두리 인덱스(userBorderTable.idx)
	public System.DateTime LastLoginTime;		///< 마지막 로그인시간
	public int ConnectionIdx = 0;				///< 브로 연결IDX
	public int TotalBuyGoBell = 0;				///< 누적 초인종 구입수
	public int StartBroLv = 0;					///< 브로 시작레벨
	public int RewardBroLv = 0;					///< 마지막 보상 받은 레벨
	public bool TodayPresent = false;			///< 오늘 초인종을 눌렀는지
	public string GuildNm;						///< 길드명
	public List<UnitData> unitList = new List<UnitData>();

	/// <summary>
	/// Each case reads columns in its own fixed order, and a list shorter than the case expects
	/// throws; GuildNm is optional only for RecommendBro. Fields a case does not read keep their
	/// defaults, so LastLoginTime stays default(DateTime) outside MyBro.
	/// </summary>
	public BroData(List<object> _value, BroDataType _type)
	{
		int i = 0;
		switch(_type)
		{
		case BroDataType.RecommendBro:
			UserID = Convert.ToInt64(_value[i++]);
			UserLv = Convert.ToInt32(_value[i++]);
			UserVIPLv = Convert.ToInt32(_value[i++]);
			BorderIdx = Convert.ToInt32(_value[i++]);
			RepMonIdx = Convert.ToInt32(_value[i++]);
			UserName = Convert.ToString(_value[i++]);
			if(_value.Count > i)
			{
				GuildNm = Convert.ToString(_value[i++]);
			}
			break;
		case BroDataType.MyBro:
			ConnectionIdx = Convert.ToInt32(_value[i++]);
			TotalBuyGoBell = Convert.ToInt32(_value[i++]);
			UserID = Convert.ToInt64(_value[i++]);
			StartBroLv = Convert.ToInt32(_value[i++]);
			RewardBroLv = Convert.ToInt32(_value[i++]);
			UserLv = Convert.ToInt32(_value[i++]);
			UserVIPLv = Convert.ToInt32(_value[i++]);
			BorderIdx = Convert.ToInt32(_value[i++]);
			RepMonIdx = Convert.ToInt32(_value[i++]);
			// Only the value 1 counts as true; any other number is false.
			TodayPresent = Convert.ToInt32(_value[i++]) == 1;
			UserName = Convert.ToString(_value[i++]);
			LastLoginTime = TimeManager.instance.ParseExact(Convert.ToString(_value[i++]));
			GuildNm = Convert.ToString(_value[i++]);
			break;
		case BroDataType.BroHistory:
			UserID = Convert.ToInt64(_value[i++]);
			UserLv = Convert.ToInt32(_value[i++]);
			BorderIdx = Convert.ToInt32(_value[i++]);
			RepMonIdx = Convert.ToInt32(_value[i++]);
			break;
		}
	}

	public string LastLoginTimeText
	{
		get
		{
			return calc_LastLoginTimeText();
		}
	}

	public bool GrowReward
	{
		get
		{
			return getGrowReward();
		}
	}

	public bool CheckReward
	{
		get
		{
			return check_BroReward();
		}
	}

	/// <summary>
	/// Returns true as soon as any reward level is above UserLv. For example, levels 10 and 20 with
	/// UserLv 15 give true, and an empty table gives false.
	/// </summary>
	private bool 	getGrowReward()
	{
		Dictionary<int, BroRewardTableData>.Enumerator iter = TableDataManager.instance.Dic_BroRewardTableData.GetEnumerator();
		while(iter.MoveNext())
		{
			int level = iter.Current.Value.level;
			if(UserLv < level)
				return true;
		}
		return false;
	}

	/// <summary>
	/// True if some reward level is above both StartBroLv and RewardBroLv and has already been
	/// reached by UserLv. For example, start 5, rewarded 10 and user 22 make level 20 qualify.
	/// </summary>
	private bool	check_BroReward()
	{
		Dictionary<int, BroRewardTableData>.Enumerator iter = TableDataManager.instance.Dic_BroRewardTableData.GetEnumerator();
		while(iter.MoveNext())
		{
			int level = iter.Current.Value.level;
			if(StartBroLv < level && RewardBroLv < level && UserLv >= level)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Picks the largest unit only: whole days if there is at least one, else whole hours, else
	/// minutes. A gap of 1 day and 5 hours shows just the days, and every wording comes from text
	/// tables.
	/// </summary>
	private string	calc_LastLoginTimeText()
	{
		TimeSpan dateTime = TimeManager.instance.Now - LastLoginTime;
		if(dateTime.Days >= 1)
		{
			return string.Format(TextData.StatInfoText[0],
			                     string.Format(TextData.StatInfoText[7],dateTime.Days, TextData.TimeText[8]),
			                     TextData.TimeText[12]);
		}
		else if(dateTime.Hours >= 1)
		{
			return string.Format(TextData.StatInfoText[0],
			                     string.Format(TextData.StatInfoText[7],dateTime.Hours, TextData.TimeText[9]),
			                     TextData.TimeText[12]);
		}
		else
		{
			return string.Format(TextData.StatInfoText[0],
			                     string.Format(TextData.StatInfoText[7],dateTime.Minutes, TextData.TimeText[10]),
			                     TextData.TimeText[12]);
		}
	}

	/// <summary>
	/// Clears first, so a repeated call replaces the list rather than appending to it. It looks up
	/// only the position keys "1" to "5", in order, so units keep slot order and missing slots are
	/// skipped.
	/// </summary>
	public void setUnitData(Dictionary<string,object> _pData)
	{
		unitList.Clear();
		if(_pData.ContainsKey(JsonKey.MonPartLst))
		{
			Dictionary<string, object>	dicMonPartLst = JsonDecode.toDic(JsonKey.MonPartLst, _pData);
			string nMonPosIdx = null;
			for(int i=0; i<5; i++)
			{
				nMonPosIdx = (i+1).ToString();
				if(dicMonPartLst.ContainsKey(nMonPosIdx))
				{
					unitList.Add(new UnitData((Dictionary<string,object>)dicMonPartLst[nMonPosIdx]));
				}
			}
		}
	}
}
