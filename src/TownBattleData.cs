using System;
using System.Collections.Generic;

/// <summary>
/// One room of a plunder battle, from the PlunderStart reply (AlbaLst, keyed by town index): the
/// enemy's town there, its heroes and battle point, and whether the player won that room.
/// </summary>
public class TownBattleData
{
	public int townIndex;
	public TownType townType = TownType.Empty;
	public int enemyBattlePoint;
	public List<int> monList = new List<int>();
	public TownBattleResult townResult = TownBattleResult.None;

	public TownBattleData(int _townIndex, Dictionary<string, object> _data)
	{
		townIndex = _townIndex;
		townType = (TownType)JsonDecode.toInt(JsonKey.AlbaKind, _data);
		JsonDecode.CheckDecode(ref enemyBattlePoint, JsonKey.RivalPower, _data);

		if (_data.ContainsKey(JsonKey.MonLst))
		{
			List<object> list = JsonDecode.toList(JsonKey.MonLst, _data);
			for (int i = 0; i < list.Count; i++)
				monList.Add(Convert.ToInt32(list[i]));
		}

		// 1 이면 승리
		int winFlg = 0;
		JsonDecode.CheckDecode(ref winFlg, JsonKey.WinFlg, _data);
		townResult = winFlg == 1 ? TownBattleResult.Win : TownBattleResult.Lose;
	}
}
