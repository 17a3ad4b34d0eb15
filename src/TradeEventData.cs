/*
 * Trade event in which required items are exchanged for reward items, gated by a date window and
 * minimum player and VIP levels. Basic fields come from InitEventData in either dictionary or
 * positional form. The required items and buy flag come separately from set_NeedItemList, and the
 * rewards from set_RewardItemList. updateEventState compares the player's item counts with the
 * required amounts to choose between Run and Complete.
 */
using System;
using System.Collections.Generic;

public class TradeEventData : GSEventData
{
	public int	BuyFlag = 0;		// 구매 완료 여부
    public int nMinVIPLv;
    public int nMinUserLv;
    public List<EventRewardData> needItemList = new List<EventRewardData>();

	public TradeEventData(KEventType _type) :base(_type)
	{

	}

    /// <summary>
    /// Unlike the list overload, this one neither sets nor evaluates the state. The state keeps its
    /// previous value until updateEventState runs.
    /// </summary>
    public override void InitEventData(Dictionary<string, object> _values, EventTitleData _titleData)
    {
        nIDX = JsonDecode.toInt(JsonKey.EvIdx, _values);
        nTitleCode = JsonDecode.toInt(JsonKey.EvTitCd, _values);

        nMinUserLv = JsonDecode.toInt(JsonKey.OpenUserLv, _values);
        nMinVIPLv = JsonDecode.toInt(JsonKey.OpenVIPLv, _values);

        StartTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.Event_Stime, _values));
        EndTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.Event_Etime, _values));

        if (_titleData != null)
        {
            Title = _titleData.title;
            Text = _titleData.text;
            URL = _titleData.URL;
        }
    }

	public override void InitEventData(List<object> _values, EventTitleData _titleData)
	{
		int i = 0;
		nIDX = System.Convert.ToInt32(_values[i++]);		//이벤트 IDX
		nTitleCode = System.Convert.ToInt32(_values[i++]);

        // After the index and title code the list holds minimum user level, minimum VIP level,
        // start time and end time.
        nMinUserLv = System.Convert.ToInt32(_values[i++]);
        nMinVIPLv = System.Convert.ToInt32(_values[i++]);

		StartTime = TimeManager.instance.ParseExact(System.Convert.ToString(_values[i++]));
		EndTime = TimeManager.instance.ParseExact(System.Convert.ToString(_values[i++]));

		if (_titleData != null)
		{
			Title = _titleData.title;
			Text = _titleData.text;
			URL = _titleData.URL;
		}

        m_ComSta = KEventComSta.Run;
        updateEventState();
    }

    public void set_NeedItemList(Dictionary<string, object> _values)
    {
        // The dictionary is keyed by the strings "1" to "3", one nested dictionary per slot. Slots
        // with type 0 or count 0 are skipped.
        for (int i = 1; i <= 3; i++)
        {
            Dictionary<string, object> _obj = (Dictionary<string, object>)_values[i.ToString()];
            int nType = JsonDecode.toInt(JsonKey.ItTp, _obj);     // 이벤트 아이템 종류
            int nIDX = JsonDecode.toInt(JsonKey.ItIdx, _obj);      // 이벤트 아이템 인덱스
            int nNum = JsonDecode.toInt(JsonKey.ItNum, _obj);      // 이벤트 아이템 갯수

            if (nType == 0 || nNum == 0) continue;

            needItemList.Add(new EventRewardData(nType, nIDX, nNum));
        }
        // The buy flag is read from the same outer dictionary that holds the slots.
        BuyFlag = JsonDecode.toInt(JsonKey.Buyflg, _values);
    }

    /// <summary>
    /// Like set_NeedItemList, this appends to its list without clearing it first.
    /// </summary>
    public void set_RewardItemList(Dictionary<string, object> _values)
    {
        for (int i = 1; i <= 3; i++)
        {
            Dictionary<string, object>  _obj = (Dictionary<string, object>)_values[i.ToString()];
            int nType   = JsonDecode.toInt(JsonKey.ItTp, _obj);     // 이벤트 아이템 종류
            int nIDX    = JsonDecode.toInt(JsonKey.ItIdx, _obj);      // 이벤트 아이템 인덱스
            int nNum    = JsonDecode.toInt(JsonKey.ItNum, _obj);      // 이벤트 아이템 갯수

            if (nType == 0 || nNum == 0) continue;

			rewardItemList.Add(new EventRewardData(nType, nIDX, nNum));
        }
    }

    public override void updateEventState()
    {
        // 기간 만료 된 이벤트는 이벤트 상태 Closed로 마크
        if (StartTime > TimeManager.instance.Now || EndTime < TimeManager.instance.Now)
        {
            m_ComSta = KEventComSta.Closed;
            return;
        }

        // 이벤트 조건 레벨 만족 못하는 이벤트는 상태 Closed로 마크
        int pLv = UserMain.instance.playerLv;
        int vipLv = UserMain.instance.VIPLv;

        // Only minimum levels apply here, unlike the login event, which also checks maximum
        // levels.
        if (pLv < nMinUserLv || vipLv < nMinVIPLv)
        {
            m_ComSta = KEventComSta.Closed;
            return;
        }

        // BuyFlag 0 yields RewardCom before any item check. The state overload sets BuyFlag to 0
        // whenever it stores RewardCom or Closed.
        if (BuyFlag == 0)
        {
            m_ComSta = KEventComSta.RewardCom;
            return;
        }

        // 교환조건 만족 시 완료 상태로 마크
        m_ComSta = KEventComSta.Complete;
        // Starts from Complete and drops to Run if any required amount exceeds what the player
        // holds. Needing 5 of an item while holding 3 gives Run, and an empty need list stays
        // Complete.
        for (int i = 0; i < needItemList.Count; i++)
        {
            EventRewardData item = needItemList[i];

            if (item.ItNum > UserMain.instance.get_ItemCount((MoneyType)item.ItTp, item.ItIdx))
                m_ComSta = KEventComSta.Run;
        }
    }

    public override void updateEventState(KEventComSta _ComSta)
    {
        // Stores the state without re-evaluating it. Clearing BuyFlag for RewardCom or Closed
        // makes a later in-window evaluation report RewardCom.
        m_ComSta = _ComSta;

        if (_ComSta == KEventComSta.RewardCom || _ComSta == KEventComSta.Closed)
            BuyFlag = 0;
    }
}
