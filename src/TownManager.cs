using System;
using System.Collections.Generic;

/// <summary>
/// The player's towns and plunder: the town slots and their work, the players that can be
/// plundered, the battle of the current plunder and its loot, and the plunder log. Filled from the
/// AlbaEnter, PlunderLst, PlunderStart and PlunderLog replies.
/// </summary>
public class TownManager
{
	/// <summary>
	/// Town slots, numbered 0 to 3 like the building kinds.
	/// </summary>
	public const int MAX_TOWN = 4;

	private List<TownData> m_TownDataList = new List<TownData>();
	private TownData m_SelectTownData = null;
	private List<TownAttackData> m_TownAttackDataList = new List<TownAttackData>();
	private List<TownBattleData> m_TownBattleDataList = new List<TownBattleData>();
	private List<TownDefenceData> m_TownDefenceDataList = new List<TownDefenceData>();
	private TownBattleUserData m_TownBattleUserData = new TownBattleUserData();
	private List<GetItemData> m_GetItemDataList = new List<GetItemData>();

	/// <summary>
	/// When the first town work ends (FreFstComTime of the user data).
	/// </summary>
	public DateTime townCheckTime;

	private TownManager()
	{
		init_Town();
	}

	private static TownManager m_pData = null;
	public static TownManager instance
	{
		get
		{
			if (m_pData == null)
				m_pData = new TownManager();
			return m_pData;
		}
	}

	#region property
	public List<TownData> townDataList { get { return m_TownDataList; } }
	public TownData selectTownData
	{
		get { return m_SelectTownData; }
		set { m_SelectTownData = value; }
	}
	public List<TownAttackData> townAttackDataList { get { return m_TownAttackDataList; } }
	public List<TownBattleData> townBattleDataList { get { return m_TownBattleDataList; } }
	public List<TownDefenceData> townDefenceDataList { get { return m_TownDefenceDataList; } }
	public TownBattleUserData townBattleUserData { get { return m_TownBattleUserData; } }
	public List<GetItemData> getItemDataList { get { return m_GetItemDataList; } }
	#endregion

	public void init_Town()
	{
		m_TownDataList.Clear();
		for (int i = 0; i < MAX_TOWN; i++)
			m_TownDataList.Add(new TownData(i));

		m_SelectTownData = null;
		m_TownAttackDataList.Clear();
		m_TownBattleDataList.Clear();
		m_TownDefenceDataList.Clear();
		m_TownBattleUserData.init();
		m_GetItemDataList.Clear();
	}

	#region Receive
	/// <summary>
	/// AlbaEnter reply: AlbaLst holds, by town index, the heroes (MonLst), start time, hours and
	/// kind of each town at work. Towns missing from it are empty.
	/// </summary>
	public void Receive_Town(Dictionary<string, object> _data)
	{
		for (int i = 0; i < m_TownDataList.Count; i++)
			m_TownDataList[i].reset_TownData();

		if (_data.ContainsKey(JsonKey.AlbaLst) && _data[JsonKey.AlbaLst] is Dictionary<string, object>)
		{
			Dictionary<string, object> albaDic = JsonDecode.toDic(JsonKey.AlbaLst, _data);
			foreach (KeyValuePair<string, object> pair in albaDic)
			{
				TownData tData = get_UserTownData(Convert.ToInt32(pair.Key));
				if (tData == null) continue;

				Dictionary<string, object> albaData = (Dictionary<string, object>)pair.Value;
				List<object> monList = JsonDecode.toList(JsonKey.MonLst, albaData);
				List<int> heroList = new List<int>();
				for (int j = 0; j < monList.Count; j++)
					heroList.Add(Convert.ToInt32(monList[j]));

				tData.set_MakeTownData(heroList,
					(TownType)JsonDecode.toInt(JsonKey.AlbaKind, albaData),
					JsonDecode.toString(JsonKey.StartTime, albaData),
					JsonDecode.toInt(JsonKey.AlbaHour, albaData),
					true);
			}
		}

		set_TownAlarm();
	}

	public void Receive_TownUIOpen(Dictionary<string, object> _data)
	{
		Receive_Town(_data);

		UIManager.instance.Dismiss_UI();
		UIManager.instance.addUIMenu(UI_InfoType.TownUI);
	}

	/// <summary>
	/// PlunderLst reply: one row per player that can be plundered.
	/// </summary>
	public void Receive_PlunderLst(Dictionary<string, object> _data)
	{
		m_TownAttackDataList.Clear();

		List<object> list = new List<object>();
		JsonDecode.CheckDecode(ref list, JsonKey.PlunderLst, _data);
		for (int i = 0; i < list.Count; i++)
			m_TownAttackDataList.Add(new TownAttackData((Dictionary<string, object>)list[i]));
	}

	/// <summary>
	/// PlunderStart reply: the rooms of the battle (AlbaLst by town index) and the loot.
	/// </summary>
	public void Receive_PlunderStart(Dictionary<string, object> _data)
	{
		m_TownBattleDataList.Clear();
		m_GetItemDataList.Clear();

		if (_data.ContainsKey(JsonKey.AlbaLst) && _data[JsonKey.AlbaLst] is Dictionary<string, object>)
		{
			Dictionary<string, object> albaDic = JsonDecode.toDic(JsonKey.AlbaLst, _data);
			foreach (KeyValuePair<string, object> pair in albaDic)
			{
				m_TownBattleDataList.Add(new TownBattleData(Convert.ToInt32(pair.Key), (Dictionary<string, object>)pair.Value));
			}
			m_TownBattleDataList.Sort((_a, _b) => _a.townIndex.CompareTo(_b.townIndex));
		}

		add_DropItem(m_GetItemDataList, _data);

		long pdCnt = 0;
		JsonDecode.CheckDecode(ref pdCnt, JsonKey.PdCnt, _data);
		if (_data.ContainsKey(JsonKey.PdCnt))
			UserMain.instance.updateSeverPoint(MoneyType.PdCnt, pdCnt);
	}

	/// <summary>
	/// PlunderLog reply: the attacks the player made and suffered, newest first.
	/// </summary>
	public void Receive_PlunderLog(Dictionary<string, object> _data)
	{
		m_TownDefenceDataList.Clear();

		List<object> list = new List<object>();
		JsonDecode.CheckDecode(ref list, JsonKey.PlunderLst, _data);
		for (int i = 0; i < list.Count; i++)
			m_TownDefenceDataList.Add(new TownDefenceData((Dictionary<string, object>)list[i]));

		m_TownDefenceDataList.Sort((_a, _b) => _b.time.CompareTo(_a.time));
	}
	#endregion

	/// <summary>
	/// Reads the loot keys of a reply into the list: gold, clear tickets, and the lists of
	/// promotion materials, equipment, soul stones and other items as [idx, count] pairs. With _bGet
	/// the player gets them: gold as the reply's total (Gold), the items added to what the player holds.
	/// </summary>
	public static void add_DropItem(List<GetItemData> _list, Dictionary<string, object> _data, bool _bGet = true)
	{
		if (_bGet && _data.ContainsKey(JsonKey.Gold))
			UserMain.instance.updateSeverPoint(MoneyType.Gold, JsonDecode.toLong(JsonKey.Gold, _data));

		int gold = 0;
		JsonDecode.CheckDecode(ref gold, JsonKey.DrGold, _data);
		if (gold > 0) _list.Add(new GetItemData(MoneyType.Gold, 0, gold));

		int clrTk = 0;
		JsonDecode.CheckDecode(ref clrTk, JsonKey.DrClrTk, _data);
		if (clrTk > 0) _list.Add(new GetItemData(MoneyType.ClrTk, 0, clrTk));

		add_DropItemList(_list, MoneyType.PmtMtr, JsonKey.DrPmtMtr, _data);
		add_DropItemList(_list, MoneyType.Equip, JsonKey.DrEqui, _data);
		add_DropItemList(_list, MoneyType.SoStn, JsonKey.DrSoStn, _data);
		add_DropItemList(_list, MoneyType.EtcIt, JsonKey.DrEtcItLst, _data);

		for (int i = 0; _bGet && i < _list.Count; i++)
			UserMain.instance.set_UpdateItemCount(_list[i].itemIconType, _list[i].itemID, (int)(UserMain.instance.get_ItemCount(_list[i].itemIconType, _list[i].itemID) + _list[i].itemCount));
	}

	private static void add_DropItemList(List<GetItemData> _list, MoneyType _type, string _key, Dictionary<string, object> _data)
	{
		if (!_data.ContainsKey(_key) || !(_data[_key] is List<object>)) return;

		List<object> list = JsonDecode.toList(_key, _data);
		for (int i = 0; i < list.Count; i++)
		{
			List<object> item = (List<object>)list[i];
			int idx = Convert.ToInt32(item[0]);
			long cnt = Convert.ToInt64(item[1]);
			if (cnt > 0) _list.Add(new GetItemData(_type, idx, cnt));
		}
	}

	public TownData get_UserTownData(int _townIndex)
	{
		for (int i = 0; i < m_TownDataList.Count; i++)
		{
			if (m_TownDataList[i].townIndex == _townIndex)
				return m_TownDataList[i];
		}
		return null;
	}

	/// <summary>
	/// Sum of the battle points of the heroes working in the player's town at this index.
	/// </summary>
	public int get_TownBattlePointForIndex(int _townIndex)
	{
		TownData tData = get_UserTownData(_townIndex);
		if (tData == null) return 0;

		int total = 0;
		for (int i = 0; i < tData.heroList.Count; i++)
		{
			if (tData.heroList[i] == 0) continue;
			UnitData uData = UserMain.instance.get_UnitData(tData.heroList[i]);
			if (uData != null) total += uData.power;
		}
		return total;
	}

	/// <summary>
	/// Average battle point of the towns at work; 0 when none is.
	/// </summary>
	public int get_TownAverageBattlePoint()
	{
		int total = 0;
		int count = 0;
		for (int i = 0; i < m_TownDataList.Count; i++)
		{
			if (m_TownDataList[i].bMake == false) continue;
			total += get_TownBattlePointForIndex(m_TownDataList[i].townIndex);
			count++;
		}
		return count > 0 ? total / count : 0;
	}

	/// <summary>
	/// True when the unit already works in one of the towns.
	/// </summary>
	public bool check_UseUnit(int _unitTableID)
	{
		for (int i = 0; i < m_TownDataList.Count; i++)
		{
			if (m_TownDataList[i].bMake && m_TownDataList[i].heroList.Contains(_unitTableID))
				return true;
		}
		return false;
	}

	/// <summary>
	/// townCheckTime becomes the earliest end of the towns still at work.
	/// </summary>
	public void set_TownAlarm()
	{
		DateTime checkTime = DateTime.MaxValue;
		for (int i = 0; i < m_TownDataList.Count; i++)
		{
			if (m_TownDataList[i].bMake == false) continue;
			if (!m_TownDataList[i].bComplete && m_TownDataList[i].endTime < checkTime)
				checkTime = m_TownDataList[i].endTime;
		}
		if (checkTime != DateTime.MaxValue)
			townCheckTime = checkTime;
	}

	#region Image names
	/// <summary>
	/// Product icon of a building kind for a work time, e.g. "TownIcon_1_8" for a gold mine run
	/// for 8 hours.
	/// </summary>
	public static string get_IconSpName(TownType _type, int _makeHour)
	{
		return string.Format("TownIcon_{0}_{1}", (int)_type, _makeHour);
	}

	public static string get_TownTitleImgIconName(TownType _type)
	{
		return string.Format("TownTitle_{0}", (int)_type);
	}

	public static string get_TownLockImg()
	{
		return "Lab_Bg_Lock";
	}

	public static string get_TownRoomBackImgName(TownType _type)
	{
		return TextData.getSpriteName(TextData.TownImg, (int)_type);
	}
	#endregion
}
