using System;
using System.Collections.Generic;

/// <summary>
/// World table row. The world index packs dungeon type &lt;&lt; 12 and world number &lt;&lt; 6 (stage
/// number 0). The dungeon list reply sends rows in the same column order, with the user's entry
/// count as an extra last column that is not read here, so reset_WorldData takes either.
/// </summary>
public class WorldTableData
{
	public WorldTableData(List<object> values)
	{
		reset_WorldData(values);
	}

	/// <summary>
	/// Reads the row again, so the open days and hours the server sends replace the table's.
	/// </summary>
	public void reset_WorldData(List<object> values)
	{
		int nIdx = 0;
		m_nWorldIndex = Convert.ToInt32(values[nIdx++]);
		m_nEnterLevel = Convert.ToInt32(values[nIdx++]);
		m_nWeekValue = Convert.ToInt32(values[nIdx++]);
		m_nHourValue = Convert.ToInt32(values[nIdx++]);
		m_TribeType = (TribeType)Convert.ToInt32(values[nIdx++]);
		m_nSubType = Convert.ToInt32(values[nIdx++]);
		m_sWorldName = Convert.ToString(values[nIdx++]);
		m_sWorldInfo = Convert.ToString(values[nIdx++]);

		m_DungeonType = (DungeonType)(m_nWorldIndex >> 12);
		m_nWorldNum = (m_nWorldIndex - ((int)m_DungeonType << 12)) >> 6;
	}

	public int worldIndex { get { return m_nWorldIndex; } }
	public DungeonType dungeonType { get { return m_DungeonType; } }
	public int worldNum { get { return m_nWorldNum; } }

	public int enterLevel { get { return m_nEnterLevel; } }

	/// <summary>
	/// Day-of-week bits and hour bits of the times the world is open, as TimeManager checks them.
	/// </summary>
	public int weekValue { get { return m_nWeekValue; } }
	public int hourValue { get { return m_nHourValue; } }
	public int openTime { get { return m_nHourValue; } }

	public TribeType tribeType { get { return m_TribeType; } }

	/// <summary>
	/// The kind of world within its dungeon: the tower type of a time tower, the special dungeon
	/// type of an Sp world.
	/// </summary>
	public int subType { get { return m_nSubType; } }
	public SpDungeonType spType { get { return (SpDungeonType)m_nSubType; } }

	public string worldName { get { return m_sWorldName; } }
	public string worldInfo { get { return m_sWorldInfo; } }

	#region Private
	private int m_nWorldIndex;
	private DungeonType m_DungeonType;
	private int m_nWorldNum;
	private int m_nEnterLevel;
	private int m_nWeekValue;
	private int m_nHourValue;
	private TribeType m_TribeType;
	private int m_nSubType;
	private string m_sWorldName;
	private string m_sWorldInfo;
	#endregion
}
