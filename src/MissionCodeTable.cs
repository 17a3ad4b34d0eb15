using System;
using System.Collections.Generic;

/// <summary>
/// Mission code row: the text an event mission with this code shows.
/// </summary>
public class MissionCodeTable
{
	public MissionCodeTable(List<object> values)
	{
		int nIdx = 0;
		m_nCode = Convert.ToInt32(values[nIdx++]);
		m_sText = Convert.ToString(values[nIdx++]);
	}

	public int code { get { return m_nCode; } }
	public string text { get { return m_sText; } }

	#region Private
	private int m_nCode;
	private string m_sText;
	#endregion
}
