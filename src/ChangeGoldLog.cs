/*
 * Serializable read-only record of one exchange entry: the amount used, the gold obtained, a
 * multiple count and a timestamp, all set once in the constructor.
 */
using System;

[Serializable]
public class ChangeGoldLog
{
	private int		m_nUseDia;
	private int		m_nGetGold;
	private int		m_nMultipleNum;
	private DateTime	m_LogTime;
	
	public ChangeGoldLog(int _useDia, int _getGold, int _multiNum, DateTime _logTime) 
	{
		m_nUseDia			= _useDia;
		m_nGetGold			= _getGold;
		m_nMultipleNum		= _multiNum;
		m_LogTime			= _logTime;
	}
	
	public int useDia { get{return m_nUseDia;}}
	public int getGold { get{return m_nGetGold;}}
	public int multiNum { get{return m_nMultipleNum;}}
	public DateTime logTime { get{return m_LogTime;}}
}
