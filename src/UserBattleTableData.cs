/*
 * Holds one battle row read from a value list starting at column 1, so column 0 is skipped.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;

public class UserBattleTableData
{
	public int Gold;
	public int GoBell;
	public int ActPw;
	public int UpGoBell;
	public int ClsID;
	public string RkNm;
	public int StarkRk;

	/// <summary>
	/// Starts at int.MaxValue, and nothing in this class changes it.
	/// </summary>
	public int FinRk = int.MaxValue;

    public UserBattleTableData(List<object> _value)
	{
		int nIdx = 1;
		StarkRk = Convert.ToInt32(_value[nIdx++]);
		Gold = Convert.ToInt32(_value[nIdx++]);
		GoBell = Convert.ToInt32(_value[nIdx++]);
		ActPw = Convert.ToInt32(_value[nIdx++]);
		// Uses integer division by ten, so 25 becomes 2.
		UpGoBell = Convert.ToInt32(_value[nIdx++]) / 10;
		ClsID = Convert.ToInt32(_value[nIdx++]);
		RkNm = Convert.ToString(_value[nIdx++]);
	}
}
