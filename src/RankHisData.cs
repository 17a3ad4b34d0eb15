/*
 * Holds one row of the power rank battle history, parsed from a positional server list into the
 * result, point change, opponent and battle time.
 */
using System;
using System.Collections.Generic;


/*-------------------------------
 * 파워 랭킹전 대전 기록
 -------------------------------*/
public class RankHisData
{
    public bool isWin;
    public int addPoint;
    public int ptnID;

    public string ptnNickName;

    public DateTime battleTime;


    public RankHisData(List<object> _pData)
    {
        // Parsing starts at index 1, so element 0 is skipped; the row counts as a win only when
        // the value is 1.
        int idx = 1;
        isWin = Convert.ToInt32(_pData[idx++]) == 1;
        addPoint = Convert.ToInt32(_pData[idx++]);
        ptnID = Convert.ToInt32(_pData[idx++]);
        ptnNickName = Convert.ToString(_pData[idx++]);
        battleTime = TimeManager.instance.ParseExact(_pData[idx++].ToString());
    }
}
