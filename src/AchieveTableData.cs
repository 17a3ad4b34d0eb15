/*
 * Builds an achievement table row from a list of raw values read in a fixed order: index, count,
 * money type, item ID and item count. The index and count become an AchieveData that decodes the
 * packed index, and the achievement properties here pass through to it.
 */
using System;
using System.Collections.Generic;

public class AchieveTableData 
{
	private AchieveData 	m_AchieveData;
	private MoneyType		m_MoneyType;
	private int				m_nItemID;
	private int				m_nItemCount;

	/// <summary>
	/// Columns are read by position, so the list must hold at least five values that convert to
	/// int, or indexing or conversion throws.
	/// </summary>
	public AchieveTableData(List<object> values)
	{
		int nVal = 0;

		int nAchieveIndex	= Convert.ToInt32(values[nVal++]);
		int nAchieveCnt 	= Convert.ToInt32(values[nVal++]);
		m_AchieveData		= new AchieveData(nAchieveIndex, nAchieveCnt);
		m_MoneyType			= (MoneyType)Convert.ToInt32(values[nVal++]);
		m_nItemID			= Convert.ToInt32(values[nVal++]);
		m_nItemCount		= Convert.ToInt32(values[nVal++]);
	}

	public AchieveData achieveData
	{
		get
		{
			return m_AchieveData;
		}
	}

	public MoneyType moneyType
	{
		get
		{
			return m_MoneyType;
		}
	}

	public int itemID
	{
		get
		{
			return m_nItemID;
		}
	}
	
	public int itemCount
	{
		get
		{
			return m_nItemCount;
		}
	}

	public int achieveIndex
	{
		get
		{
			return achieveData.achieveIndex;
		}
	}

	public int achieveCnt
	{
		get
		{
			return achieveData.achieveCnt;
		}
	}

	public AchieveType achieveType
	{
		get
		{
			return achieveData.achieveType;
		}
	}

	public int bigNum
	{
		get
		{
			return achieveData.bigNum;
		}
	}
	
	public int smallNum
	{
		get
		{
			return achieveData.smallNum;
		
		}
	}

	public int worldNum
	{
		get
		{
			return achieveData.worldNum;
		}
	}
}
