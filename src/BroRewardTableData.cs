/*
 * One bro reward table row: a level and a reward read by position from the first two values.
 */
using UnityEngine;
using System.Collections.Generic;

public class BroRewardTableData 
{
	public int level;
	public int reward;

	public BroRewardTableData(List<object> _value)
	{
		int i = 0;
		level = System.Convert.ToInt32(_value[i++]);
		reward = System.Convert.ToInt32(_value[i++]);
	}
}
