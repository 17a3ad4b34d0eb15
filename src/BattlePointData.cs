/*
 * Parses one stat row from a list of raw values: a stat type, two columns that are stepped over,
 * and two integer columns stored as hundredths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattlePointData  
{
	private StatType m_StatType;
	private float m_fMultipleValue;
	private float m_fPerValue;

	public BattlePointData(List<object> values)
	{
		int nVal = 0;
		m_StatType 			= (StatType)Convert.ToInt32(values[nVal++]);
		nVal++;//min
		nVal++;//max
		// Dividing by 100f keeps the fraction, so a column value of 150 becomes 1.5 rather than 1.
		m_fMultipleValue 	= Convert.ToInt32(values[nVal++]) / 100f;
		m_fPerValue 		= Convert.ToInt32(values[nVal++]) / 100f;
    }

	public StatType statType
	{
		get
		{
			return m_StatType;
		}
	}

	public float multipleValue
	{
		get
		{
			return m_fMultipleValue;
		}
	}

	public float perValue
	{
		get
		{
			return m_fPerValue;
		}
	}
}
