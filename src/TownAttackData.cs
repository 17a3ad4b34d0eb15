using System;
using System.Collections.Generic;

/// <summary>
/// One player that can be plundered, from a PlunderLst row: who it is, its average battle point,
/// and per town slot what is built there and how many items it holds.
/// </summary>
public class TownAttackData
{
	public long userID;
	public int userLevel;
	public string userNickName;
	public int userOutLineNum;
	public int userRepMonIndex;
	public int battlePoint;
	public TownType[] townTypeArr;
	public int[] itemCountArr;

	public TownAttackData(Dictionary<string, object> _data)
	{
		userID = JsonDecode.toLong(JsonKey.UserID, _data);
		userLevel = JsonDecode.toInt(JsonKey.UserLv, _data);
		userNickName = JsonDecode.toString(JsonKey.NkNm, _data);
		JsonDecode.CheckDecode(ref userOutLineNum, JsonKey.TbnTp, _data);
		JsonDecode.CheckDecode(ref userRepMonIndex, JsonKey.RepMonIdx, _data);
		JsonDecode.CheckDecode(ref battlePoint, JsonKey.RivalPower, _data);

		townTypeArr = new TownType[TownManager.MAX_TOWN];
		itemCountArr = new int[TownManager.MAX_TOWN];
		for (int i = 0; i < TownManager.MAX_TOWN; i++)
			townTypeArr[i] = TownType.Empty;

		if (_data.ContainsKey(JsonKey.AlbaLst) && _data[JsonKey.AlbaLst] is Dictionary<string, object>)
		{
			Dictionary<string, object> albaDic = JsonDecode.toDic(JsonKey.AlbaLst, _data);
			foreach (KeyValuePair<string, object> pair in albaDic)
			{
				int index = Convert.ToInt32(pair.Key);
				if (index < 0 || index >= TownManager.MAX_TOWN) continue;

				Dictionary<string, object> albaData = (Dictionary<string, object>)pair.Value;
				townTypeArr[index] = (TownType)JsonDecode.toInt(JsonKey.AlbaKind, albaData);
				JsonDecode.CheckDecode(ref itemCountArr[index], JsonKey.ItNum, albaData);
			}
		}
	}
}
