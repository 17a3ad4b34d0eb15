using System;
using System.Collections.Generic;

/// <summary>
/// One line of the plunder log, from a PlunderLog row: whether the player attacked or was attacked,
/// the other player, the result, the time and the items that changed hands.
/// </summary>
public class TownDefenceData
{
	public KindAtkDef AtkFlag = KindAtkDef.Def;
	public long userID;
	public int userLevel;
	public string userNickName = string.Empty;
	public int userOutLineNum;
	public int userRepMonIndex;
	public bool bWin;
	public DateTime time;
	public List<GetItemData> itemList = new List<GetItemData>();

	public TownDefenceData(Dictionary<string, object> _data)
	{
		AtkFlag = (KindAtkDef)JsonDecode.toInt(JsonKey.Type, _data);
		JsonDecode.CheckDecode(ref userID, JsonKey.UserID, _data);
		JsonDecode.CheckDecode(ref userLevel, JsonKey.UserLv, _data);
		JsonDecode.CheckDecode(ref userNickName, JsonKey.NkNm, _data);
		JsonDecode.CheckDecode(ref userOutLineNum, JsonKey.TbnTp, _data);
		JsonDecode.CheckDecode(ref userRepMonIndex, JsonKey.RepMonIdx, _data);

		int winFlg = 0;
		JsonDecode.CheckDecode(ref winFlg, JsonKey.WinFlg, _data);
		bWin = winFlg == 1;

		string sTime = null;
		JsonDecode.CheckDecode(ref sTime, JsonKey.StartTime, _data);
		time = TimeManager.instance.ParseExact(sTime);

		TownManager.add_DropItem(itemList, _data, false);
	}
}
