using System;
using System.Collections.Generic;

/// <summary>
/// One of the player's town slots: what is built there, the heroes working in it, how long the
/// work runs and when it started.
/// </summary>
public class TownData
{
	private int m_nTownIndex;
	private TownType m_TownType;
	private int m_nMakeHour;
	private List<int> m_HeroList = new List<int>();
	private DateTime m_StartTime;
	private bool m_bMake = false;

	/// <summary>
	/// The slot's building kind is its index, as the town battle reads it ((TownType)townIndex).
	/// </summary>
	public TownData(int _townIndex)
	{
		m_nTownIndex = _townIndex;
		m_TownType = (TownType)_townIndex;
	}

	public int townIndex { get { return m_nTownIndex; } }
	public TownType townType { get { return m_TownType; } }
	public int makeHour { get { return m_nMakeHour; } }
	public List<int> heroList { get { return m_HeroList; } }
	public DateTime startTime { get { return m_StartTime; } }
	/// <summary>
	/// True while heroes are working (or have finished working) in this town.
	/// </summary>
	public bool bMake { get { return m_bMake; } }

	public DateTime endTime
	{
		get { return m_StartTime.AddHours(m_nMakeHour); }
	}

	/// <summary>
	/// True when the work has run its full time and the reward can be taken.
	/// </summary>
	public bool bComplete
	{
		get { return m_bMake && TimeManager.instance.Now >= endTime; }
	}

	public void set_MakeTime(int _makeHour)
	{
		m_nMakeHour = _makeHour;
	}

	public void set_MakeTownData(List<int> _heroList, TownType _type, string _startTime, int _makeHour, bool _bMake)
	{
		m_HeroList = _heroList;
		m_TownType = _type;
		m_StartTime = TimeManager.instance.ParseExact(_startTime);
		m_nMakeHour = _makeHour;
		m_bMake = _bMake;
	}

	/// <summary>
	/// Empties the slot after its reward was taken; its building kind stays.
	/// </summary>
	public void reset_TownData()
	{
		m_HeroList = new List<int>();
		m_TownType = (TownType)m_nTownIndex;
		m_bMake = false;
	}
}
