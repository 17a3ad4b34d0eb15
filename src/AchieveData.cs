/*
 * Holds one achievement entry: a packed index, a progress count and a reward index. The
 * constructor unpacks the index once into a type, a big number and a small number, which are then
 * exposed read-only.
 */
using UnityEngine;

public class AchieveData 
{
	private int				m_nAchieveIndex;
	private int 			m_nAchieveCnt;
	private int				m_nAchieveRwdIndex;
	private AchieveType 	m_AchieveType;
	private int				m_nBigNum;
	private int				m_nSmallNum;

	public AchieveData(int _index, int _cnt)
	{
		m_nAchieveIndex = _index;
		m_nAchieveCnt	= _cnt;

		m_AchieveType 	= (AchieveType)(achieveIndex >> 13);
		m_nBigNum 		= ((achieveIndex - (((int)achieveType) << 13)) >> 7);
		m_nSmallNum		= (achieveIndex - (((int)achieveType) << 13)) - (m_nBigNum << 7);
	}
	
	public AchieveData(int _index, int _rwdIndex, int _cnt)
	{
		m_nAchieveIndex = _index;
		m_nAchieveRwdIndex = _rwdIndex;
		m_nAchieveCnt	= _cnt;
		
		m_AchieveType 	= (AchieveType)(achieveIndex >> 13);
		m_nBigNum 		= ((achieveIndex - (((int)achieveType) << 13)) >> 7);
		m_nSmallNum		= (achieveIndex - (((int)achieveType) << 13)) - (m_nBigNum << 7);
	}

	public int achieveIndex
	{
		get
		{
			return m_nAchieveIndex;
		}
	}

	public int achieveCnt
	{
		get
		{
			return m_nAchieveCnt;
		}

		set
		{
			m_nAchieveCnt = value;
		}
	}

	public AchieveType achieveType
	{
		get
		{
			return m_AchieveType;
		}
	}

	public int bigNum
	{
		get
		{
			return m_nBigNum;
		}
	}
	
	public int smallNum
	{
		get
		{
			return m_nSmallNum;	
		}
	}

	public int rwdIndex
	{
		get
		{
			return m_nAchieveRwdIndex;
		}

		set
		{
			m_nAchieveRwdIndex = value;
		}
	}

	/// <summary>
	/// Returns the same value as bigNum.
	/// </summary>
	public int worldNum
	{
		get
		{
			return m_nBigNum;
		}
	}
}
