using System;
using System.Collections.Generic;

/// <summary>
/// One post of a unit's board, from a board list reply: the writer, the text and its good and bad
/// counts. In_Date and BrdIdx together name the post for the server.
/// </summary>
public class BoardData
{
	public int In_Date;
	public int BrdIdx;
	public long UserID;
	public string NkNm = string.Empty;
	public int UserLv;
	public string BrdTxt = string.Empty;
	public int NcNum;       // 좋아요
	public int BadNum;      // 싫어요

	public BoardData(Dictionary<string, object> _data)
	{
		JsonDecode.CheckDecode(ref In_Date, JsonKey.In_Date, _data);
		JsonDecode.CheckDecode(ref BrdIdx, JsonKey.BrdIdx, _data);
		JsonDecode.CheckDecode(ref UserID, JsonKey.UserID, _data);
		JsonDecode.CheckDecode(ref NkNm, JsonKey.NkNm, _data);
		JsonDecode.CheckDecode(ref UserLv, JsonKey.UserLv, _data);
		JsonDecode.CheckDecode(ref BrdTxt, NetJsonKey.BrdTxt.ToString(), _data);
		JsonDecode.CheckDecode(ref NcNum, JsonKey.NcNum, _data);
		JsonDecode.CheckDecode(ref BadNum, JsonKey.BadNum, _data);
	}

	public void set_GoodBad(int _nGood, int _nBad)
	{
		NcNum = _nGood;
		BadNum = _nBad;
	}
}
