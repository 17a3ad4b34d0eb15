/*
 * Loads event data into a singleton and answers lookups and state checks on it. set_EventData
 * stores a callback and requests the full event list. EventAllReceive parses the titles first,
 * because every other parser resolves its title through get_EventTitleData, and then fills the
 * login, mission, cash, shop, trade and buff lists. BuffEventList fires the stored callback at the
 * end. Mission progress and package lists come from further requests sent during that pass.
 * Package pop-up choices are kept in a per-day map that is mirrored to PlayerPrefs.
 */
using System;
using System.Collections.Generic;

using MiniJSON;
using UnityEngine;

public class EventManager
{
	private static EventManager m_pData = null;
	public static EventManager instance{
		get{
			if(m_pData == null){
				m_pData = new EventManager();
			}
			return m_pData;
		}
	}
	
	/// <summary>
	/// Runs at the end of BuffEventList, the last step of EventAllReceive. It is null when the load
	/// was started through update_EventData.
	/// </summary>
	voidDel m_LoadEndDel = null;
	
	#region -- listBox --
	/// <summary>
	/// Filled first on each load. get_EventTitleData returns null for a code not found here, and
	/// that null is what InitEventData then receives.
	/// </summary>
	private List<EventTitleData> m_EventTItleList = new List<EventTitleData>();
	private List<LoginEventData> m_LoginEventList = new List<LoginEventData>();
	private List<MissionEventData> m_MissionEventList = new List<MissionEventData>();
	private List<BuyCashEventData> m_BuyCashEventList = new List<BuyCashEventData>();
	private List<ShopEventData> m_ShopEventList = new List<ShopEventData>();
	private List<TradeEventData> m_TradeEventList = new List<TradeEventData>();
	private List<BuffEventData> m_BuffEventList = new List<BuffEventData>();
	
    private LevelEventData m_LevelEventData;

    private List<VIPShopData> m_VIPShopList = new List<VIPShopData>();
    private List<VIPShopData> m_VIPSpecialShopList = new List<VIPShopData>();//중


    private DateTime m_RefreshTime;

    private List<PackageEventData> m_PackageEventList = new List<PackageEventData>();
    /// <summary>
    /// Maps a package save key to a flag, and a true flag makes isTodayOpenPackageEvt return false.
    /// It stays null until a package list arrives, so isTodayOpenPackageEvt and
    /// PackageEventOpenSave depend on ReceivePackageEventData having run.
    /// </summary>
    Dictionary<string, object> todayOpenPassPackageEvent;
    /// <summary>
    /// One PlayerPrefs key holds the day of month when the map was saved, and the other holds the
    /// map as JSON.
    /// </summary>
    private string pkgEvtDayKey = "pkgEvtDayKey";
    private string pkgEvtData = "pkgEvtData";






    #endregion

    /// <summary>
    /// Private, so the only instance comes from the instance property.
    /// </summary>
    private EventManager() { }

    #region -- property --

	public List<LoginEventData> loginEventList{
		get{ return m_LoginEventList;}
	}
	public List<MissionEventData> missionEventList{
		get{ return m_MissionEventList;}
	}
	public List<BuyCashEventData> buyCashEventList{
		get{ return m_BuyCashEventList;}
	}
	public List<ShopEventData> shopEventList{
		get{ return m_ShopEventList;}
	}
	public List<TradeEventData> tradeEventList{
		get{ return m_TradeEventList;}
	}
	public List<BuffEventData> buffEventList{
		get{ return m_BuffEventList;}
	}

    public LevelEventData levelEventData
    {
        get { return m_LevelEventData; }
    }

    public List<VIPShopData> VIPShopList
    {
        get { return m_VIPShopList; }
    }
    public List<VIPShopData> VIPSpecialShopList
    {
        get { return m_VIPSpecialShopList; }
    }

    public List<PackageEventData> packageEventList
    {
        get { return m_PackageEventList; }
    }

    public DateTime refreshTime
    {
        get { return m_RefreshTime; }
    }
    #endregion






    /// <summary>
    /// Leaves the title list, the VIP lists and the level data as they are.
    /// </summary>
    public void initEvent()
	{
		m_EventTItleList.Clear();
		m_LoginEventList.Clear();
		m_MissionEventList.Clear();
		m_BuyCashEventList.Clear();
		m_ShopEventList.Clear();
		m_TradeEventList.Clear();
		m_BuffEventList.Clear();
		m_PackageEventList.Clear();
    }
    public void set_EventData(voidDel _comDel)
    {
        // The callback runs only after the response has been parsed. refreshTime records when the
        // request was sent, not when the reply arrived.
        m_LoadEndDel = _comDel;
        NetManager.instance.SendGetAllEventList(EventAllReceive);
        m_RefreshTime = TimeManager.instance.Now;
    }

    public void update_EventData()
    {
        // Clearing first matters because every receive method appends, so without it a reload
        // would duplicate each event.
        initEvent();
        set_EventData(null);
    }

    public bool check_EventCount()
    {
        // Returns true as soon as any event counts as open. Login events must be enabled and not
        // Closed. Cash events must not be Closed and must not have EvTp 1. The other kinds only
        // need to be not Closed. Level, VIP and package data are not checked.
        for (int i = 0; i < m_LoginEventList.Count; i++)
        {
            if (!m_LoginEventList[i].isEventEnable() || m_LoginEventList[i].getEventState() == KEventComSta.Closed)
                continue;

            return true;
        }

        for (int i = 0; i < m_MissionEventList.Count; i++)
        {
            if (m_MissionEventList[i].getEventState() == KEventComSta.Closed)
                continue;

            return true;
        }

        for (int i = 0; i < m_BuyCashEventList.Count; i++)
        {
            if (m_BuyCashEventList[i].getEventState() == KEventComSta.Closed || m_BuyCashEventList[i].EvTp == 1)
                continue;

            return true;
        }

        for (int i = 0; i < m_ShopEventList.Count; i++)
        {
            if (m_ShopEventList[i].getEventState() == KEventComSta.Closed)
                continue;

            return true;
        }

        for (int i = 0; i < m_TradeEventList.Count; i++)
        {
            if (m_TradeEventList[i].getEventState() == KEventComSta.Closed)
                continue;

            return true;
        }

        for (int i = 0; i < m_BuffEventList.Count; i++)
        {
            if (m_BuffEventList[i].getEventState() == KEventComSta.Closed)
                continue;

            return true;
        }

        return false;
    }

    #region --네트워크수신--
    void EventAllReceive(Dictionary<string, object> data)
    {
		// Titles must come first, because each later parser resolves titles from that list.
		EventTItleReceive (data);

		LoginEventReceive	(data);		// 접속
        // Without the mission section, update_MissionEventData never runs, so the package list is
        // requested here instead. Either way, each load sends one package request.
        if (data.ContainsKey(JsonKey.MsnEvList))
            MissionEventInfoReceive (data);//(미션)
        else
            NetManager.instance.SendGetPackageEventList(ReceivePackageEventData);
		BuyCashEventReceive	(data);		// 캐쉬
		EventAllReceive_ShopEvent(data);// 교환
		TradeEventReceive	(data);		// 구매
		BuffEventList		();//버프
    }


	/// <summary>
	/// Items are positional arrays whose element 1 is the title code. Shop items go to the shop
	/// list and exchange items to the trade list. TradeEventReceive attaches items to those trade
	/// entries by index, so this has to run before it.
	/// </summary>
	void EventAllReceive_ShopEvent(Dictionary<string, object> data)
	{	
		Dictionary<string, object> tDic = JsonDecode.toDic (JsonKey.NumItemLst, data);
	
		List<object> tList = tDic[JsonKey.Data] as List<object>;
		for(int i = 0; i < tList.Count; i++)
		{
			ShopEventData eventData = new ShopEventData(KEventType.ShopEvent);

			List<object> childList = tList[i] as List<object>;
			eventData.InitEventData( childList 
				,get_EventTitleData(Convert.ToInt32(childList[1])) );

			m_ShopEventList.Add (eventData);
		}

		//아이템교환
		tDic = JsonDecode.toDic (JsonKey.ChgItemLst, data);
		 
		tList = tDic[JsonKey.Data] as List<object>;
		for(int i = 0; i < tList.Count; i++)
		{
			TradeEventData eventData = new TradeEventData(KEventType.TradeEvent);

			List<object> childList = tList[i] as List<object>;
			eventData.InitEventData( childList 
			                        ,get_EventTitleData( Convert.ToInt32(childList[1])) );

			m_TradeEventList.Add (eventData);
		}
	}
	
	/// <summary>
	/// Appends one title per array in the Data list without clearing first.
	/// </summary>
	public void EventTItleReceive(Dictionary<string, object> data)
	{
		Dictionary<string, object> tDic = JsonDecode.toDic (JsonKey.EvTxt, data);
		
		List<object> tList = tDic[JsonKey.Data] as List<object>;
		for(int i = 0; i < tList.Count; i++)
		{
			EventTitleData eventData = new EventTitleData( tList[i] as List<object> );
			
			m_EventTItleList .Add (eventData);
		}
	}
	public EventTitleData get_EventTitleData(int _code)
	{
		// Linear scan that returns the first title with this code, or null.
		for(int i = 0; i < m_EventTItleList.Count; i++)
		{
			if(_code == m_EventTItleList[i].code)
			{
				return m_EventTItleList[i];
			}
		}
		return null;
	}


	public void LoginEventReceive(Dictionary<string, object> data)
	{
		Dictionary<string, object> tDic = JsonDecode.toDic (JsonKey.LgnEvLst, data);
		
		// Each item is an array whose element 1 is the title code. Entries are appended in payload
		// order.
		List<object> tList = tDic[JsonKey.Data] as List<object>;
		for(int i = 0; i < tList.Count; i++)
		{
			LoginEventData eventData = new LoginEventData(KEventType.LoginEvent);

			List<object> childList = tList[i] as List<object>;
			eventData.InitEventData( childList 
				,get_EventTitleData(Convert.ToInt32(childList[1])) );
			
			m_LoginEventList.Add (eventData);
		}
	}
	
	public void MissionEventInfoReceive(Dictionary<string, object> data)
	{	
		Dictionary<string, object> tDic = JsonDecode.toDic (JsonKey.MsnEvList, data);
		
		List<object> tList = tDic[JsonKey.Data] as List<object>;
		for(int i = 0; i < tList.Count; i++)
		{
			MissionEventData eventData = new MissionEventData(KEventType.MissionEvent);

			List<object> childList = tList[i] as List<object>;
			eventData.InitEventData( childList 
				,get_EventTitleData( Convert.ToInt32(childList[1])) );
			m_MissionEventList.Add (eventData);
		}
		// The progress reply looks missions up by index, so the list must be filled before this
		// request is sent.
		update_MissionEventData();
	}
	void update_MissionEventData()
	{
		NetManager.instance.SendGetEventMissionList(ReceiveMissionEventData);
		NetManager.instance.SendGetPackageEventList(ReceivePackageEventData);
    }
	void ReceiveMissionEventData(Dictionary<string, object> data)
	{
		// A reply without this key leaves the missions unchanged. Otherwise each array holds
		// index, count and state in elements 0, 1 and 2, and both count and state go to the
		// mission with that index.
		if(!data.ContainsKey(JsonKey.InitEvMsnLst)){ return ;}
		Dictionary<string, object> tDic = JsonDecode.toDic (JsonKey.InitEvMsnLst, data);
		List<object> tList = JsonDecode.toList (JsonKey.Data, tDic);
		for(int i = 0; i < tList.Count; i++)
		{
			List<object> childList = tList[i] as List<object>;
			int nIDX = Convert.ToInt32(childList[0]);
			int nCount = Convert.ToInt32(childList[1]);
			KEventComSta comSta = (KEventComSta)Convert.ToInt32(childList[2]);
			get_MissionEventData(nIDX).updateMissionEventData (nCount);
			get_MissionEventData(nIDX).updateEventState((KEventComSta)comSta);
        }
	}
    void ReceivePackageEventData(Dictionary<string, object> data)
    {
        // The package list is replaced only when the key is present. If checkPackageOpenSaveData
        // loads nothing usable, an empty map is created, so the map is never null after this
        // point. An existing map is kept when nothing is saved for today.
        if(data.ContainsKey(JsonKey.PkgEvLst))
        {
            m_PackageEventList.Clear();
            Dictionary<string, object> tDic = JsonDecode.toDic(JsonKey.PkgEvLst, data);
            List<object> tList = JsonDecode.toList(JsonKey.Data, tDic);
            PackageEventData eventData = null;
            for (int i = 0; i < tList.Count; i++)
            {
                eventData = new PackageEventData(tList[i] as List<object>);
                m_PackageEventList.Add(eventData);
            }

            checkPackageOpenSaveData();

            if (todayOpenPassPackageEvent == null)
                todayOpenPassPackageEvent = new Dictionary<string, object>();
        }
    }

    void checkPackageOpenSaveData()
    {
        // Only the day of month is compared, using device time rather than TimeManager. A saved
        // day of 5 therefore matches any date whose Day is 5.
        if (PlayerPrefs.HasKey(pkgEvtDayKey) && PlayerPrefs.HasKey(pkgEvtData))
        {
            int day = DateTime.Now.Day;
            int savDay = PlayerPrefs.GetInt(pkgEvtDayKey);
            if (day == savDay)
            {
               string data = PlayerPrefs.GetString(pkgEvtData);
               todayOpenPassPackageEvent = (Json.Deserialize(data)) as Dictionary<string, object> ;
            }
        }
    }

    public void PackageEventOpenSave(string key, bool bCheck)
    {
        // Each call writes the whole map together with the current day of month, so the saved data
        // always belongs to the day of the last call.
        todayOpenPassPackageEvent[key] = bCheck;

        int day = DateTime.Now.Day; 
        PlayerPrefs.SetInt(pkgEvtDayKey, day);
        string data = Json.Serialize(todayOpenPassPackageEvent);
        PlayerPrefs.SetString(pkgEvtData, data);
    }

    public bool isTodayOpenPackageEvt(string _key)
    { 
        // Unknown keys count as openable. For a stored key the flag is inverted: a stored true
        // gives false, and a stored false gives true.
        if(todayOpenPassPackageEvent.ContainsKey(_key))
        {
            return (!(Convert.ToBoolean(todayOpenPassPackageEvent[_key])));
        }

        return true;
    }

	public void BuyCashEventReceive(Dictionary<string, object> data)
	{
		// Uses the same positional layout as the login list, with element 1 holding the title
		// code.
		Dictionary<string, object> tDic = JsonDecode.toDic (JsonKey.FirstBuyRwdLst, data);
		List<object> tList = tDic[JsonKey.Data] as List<object>;
		for(int i = 0; i < tList.Count; i++)
		{
			BuyCashEventData eventData = new BuyCashEventData(KEventType.BuyCashEvent);
			
			List<object> childList = tList[i] as List<object>;
			eventData.InitEventData( childList 
				,get_EventTitleData(Convert.ToInt32(childList[1])) );
			
			m_BuyCashEventList.Add (eventData);
		}
	}
	/// <summary>
	/// Parses the same two sections as EventAllReceive_ShopEvent, but here each item is a
	/// dictionary that carries its title code under JsonKey.EvTitCd.
	/// </summary>
	public void ShopEventReceive(Dictionary<string, object> data)
	{	
		List<object> tList = JsonDecode.toList (JsonKey.NumItemLst, data);
		for(int i = 0; i < tList.Count; i++)
		{
			ShopEventData eventData = new ShopEventData(KEventType.ShopEvent);

			Dictionary<string, object> childDic = tList[i] as Dictionary<string, object>;
			eventData.InitEventData( childDic 
				,get_EventTitleData(Convert.ToInt32(childDic[JsonKey.EvTitCd])) );
			
			m_ShopEventList.Add (eventData);
		}

		//아이템교환
		tList = JsonDecode.toList (JsonKey.ChgItemLst, data);

		for(int i = 0; i < tList.Count; i++)
		{
			TradeEventData eventData = new TradeEventData(KEventType.TradeEvent);

			Dictionary<string, object> childDic = tList[i] as Dictionary<string, object>;
			
			eventData.InitEventData( childDic 
				,get_EventTitleData( Convert.ToInt32(childDic[JsonKey.EvTitCd])) );

			m_TradeEventList.Add (eventData);
		}
	}
	
	public void TradeEventReceive(Dictionary<string, object> data)
	{
		// Each section is read only when it is not a List<object>. Its values are dictionaries
		// carrying ShopIdx, and each one is attached to every trade entry with that nIDX. Entries
		// with no matching trade entry are ignored.
		if(data[JsonKey.BuyItemLst].GetType() != new List<object>().GetType())
		{
			Dictionary<string, object> tDic = JsonDecode.toDic	(JsonKey.BuyItemLst, data);		
			Dictionary<string, object>.Enumerator enumer = tDic.GetEnumerator();
			Dictionary<string, object> Dic = null;

			while(enumer.MoveNext())
			{
				Dic = enumer.Current.Value as Dictionary<string, object>;
				int idx = JsonDecode.toInt(JsonKey.ShopIdx, Dic);
				
				for(int i = 0; i < m_TradeEventList.Count; i++)
				{
					if(m_TradeEventList[i].nIDX == idx)
					{
						m_TradeEventList[i].set_NeedItemList(Dic);
					}	
				}
			}
		}
		if(data[JsonKey.ItemLst].GetType() != new List<object>().GetType())
		{	
			Dictionary<string, object> tDic = JsonDecode.toDic	(JsonKey.ItemLst, data);
			
			Dictionary<string, object>.Enumerator enumer = tDic.GetEnumerator();
			
			while(enumer.MoveNext())
			{
				Dictionary<string, object> Dic = enumer.Current.Value as Dictionary<string, object>;
				int idx = JsonDecode.toInt(JsonKey.ShopIdx, Dic);
				
				for(int i = 0; i < m_TradeEventList.Count; i++)
				{
					if(m_TradeEventList[i].nIDX == idx)
					{
						m_TradeEventList[i].set_RewardItemList(Dic);
					}	
				}	
			}
		}
	}

    	
	void BuffEventList()
	{
		// Buff items come from UserMain rather than from this response, as dictionaries keyed like
		// the shop variant. The callback fires once every list is filled, but the mission and
		// package replies requested earlier may still be pending.
		List<object> tList = UserMain.instance.get_BuffEventData;
		for(int i = 0; i < tList.Count; i++)
		{		
			BuffEventData eventData = new BuffEventData(KEventType.BuffEvent);

			Dictionary<string, object> childDic = tList[i] as Dictionary<string, object> ;
			eventData.InitEventData( childDic,
				get_EventTitleData(Convert.ToInt32(childDic[JsonKey.EvTitCd])) );
			m_BuffEventList.Add (eventData);
		}

		if(m_LoadEndDel != null){m_LoadEndDel();}
	}
	
	public void update_EventDataComState(KEventType _type, int _nIDX, KEventComSta _comSta)
	{
		// Only login, mission, shop and trade types are handled, so any other type changes
		// nothing.
		switch(_type)
		{
		case KEventType.LoginEvent:
			get_LoginEventData(_nIDX).updateEventState (_comSta);	
			break;
			
		case KEventType.MissionEvent:
			get_MissionEventData(_nIDX).updateEventState (_comSta);	
			break;
		case KEventType.ShopEvent:
			get_ShopEventData(_nIDX).updateEventState (_comSta);	
			break;
		case KEventType.TradeEvent:
			get_TradeEventData(_nIDX).updateEventState (_comSta);	
			break;
		}
	}
	
	//접속
	public bool check_LoginEventAlram(int _nTitleCode)
	{
		// True when any login event with this title code is Complete. The shop and trade checks
		// below follow the same rule.
		for(int i = 0; i < m_LoginEventList.Count; i++)
		{
			if(m_LoginEventList[i].nTitleCode == _nTitleCode 
			   && m_LoginEventList[i].getEventState () == KEventComSta.Complete)
			{
				return true;
			}
		}
		return false;
	}
	public LoginEventData get_LoginEventData(int _nIndex)
	{
		for(int i = 0; i < m_LoginEventList.Count; i++)
		{
			if(m_LoginEventList[i].nIDX == _nIndex)
			{
				return m_LoginEventList[i];
			}
		}
		return null;
	}
	
//미션
	public MissionEventData get_MissionEventData(int _nIndex)
	{
		for(int i = 0; i < m_MissionEventList.Count; i++)
		{
			if(m_MissionEventList[i].nIDX == _nIndex)
			{
				return m_MissionEventList[i];
			}
		}
		return null;
	}
	public int get_MissionEventCount(string _key)
	{
		// Matches on get_MissionEventKey and returns 0 when no mission matches, so a missing
		// mission reads the same as zero progress.
		for(int i = 0; i < m_MissionEventList.Count; i++)
		{
			if(m_MissionEventList[i].get_MissionEventKey().Equals(_key) == true)
			{
				return m_MissionEventList[i].nCount;
			}
		}
		return 0;
	}
	public void update_MissionEventCount (List<object> _upDateList)
	{
		List<object> childList = null;
		// Each array holds index and then count. Null entries, empty arrays and unknown indexes
		// are skipped.
		for(int i = 0; i < _upDateList.Count; i++)
		{
			if(_upDateList[i] == null){ continue;}
			childList = _upDateList[i] as List<object>;
			if(childList.Count <= 0){ continue;}
			
			int nIDX = Convert.ToInt32(childList[0]);
			int Count = Convert.ToInt32(childList[1]);

			MissionEventData data = get_MissionEventData(nIDX);
			if(data != null)
			{
				data.updateMissionEventData( Count);
			}
		}
	}
	
//캐쉬
	public  BuyCashEventData get_BuyCashEventData(MoneyType _itTp, int _itIDX)
	{
		// Currency type and item index must both match, and the first match wins.
		for(int i = 0; i < m_BuyCashEventList.Count; i++)
		{
			if(m_BuyCashEventList[i].ItTp == (int)_itTp 
				&& m_BuyCashEventList[i].ItIdx == _itIDX)
			{
				return m_BuyCashEventList[i];
			}
		}
		return null;
	}

	public  void update_BuyCashEventBuyFlag(MoneyType _itTp, int _itIDX, int _buyFlg)
	{
		// Unlike the getter, this sets the flag on every matching entry, not only the first.
		for(int i = 0; i < m_BuyCashEventList.Count; i++)
		{
			if(m_BuyCashEventList[i].ItTp == (int)_itTp 
				&& m_BuyCashEventList[i].ItIdx == _itIDX)
			{
				m_BuyCashEventList[i].buyFlag = _buyFlg;
			}
		}
	}
	
//교환
	public bool check_ShopEventAlram(int _nTitleCode)
	{
		for(int i = 0; i < m_ShopEventList.Count; i++)
		{
			if(m_ShopEventList[i].nTitleCode == _nTitleCode 
				&& m_ShopEventList[i].getEventState () == KEventComSta.Complete)
			{
				return true;
			}
		}
		return false;
	}
	public ShopEventData get_ShopEventData(int _nIndex)
	{
		for(int i = 0; i < m_ShopEventList.Count; i++)
		{
			if(m_ShopEventList[i].nIDX == _nIndex)
			{
				return m_ShopEventList[i];
			}
		}
		return null;
	}
	
//구매
	
	public bool check_TradeEventAlram(int _nTitleCode)
	{
		for(int i = 0; i < m_TradeEventList.Count; i++)
		{
			if(m_TradeEventList[i].nTitleCode == _nTitleCode 
				&& m_TradeEventList[i].getEventState () == KEventComSta.Complete)
			{
				return true;
			}
		}
		return false;
	}
	public TradeEventData get_TradeEventData(int _nIndex)
	{
		for(int i = 0; i < m_TradeEventList.Count; i++)
		{
			if(m_TradeEventList[i].nIDX == _nIndex)
			{
				return m_TradeEventList[i];
			}
		}
		return null;
	}
	



    
	
//성장형 이벤트
	
	public void set_LevelEventData(Dictionary<string, object> data)
	{
        // Replaces the level data outright. check_LevelEventAlarm reads it, so this must run
        // before that check.
        m_LevelEventData = new LevelEventData(data);
	}
	public bool check_LevelEventAlarm()//확인용 경고
	{
		bool bAlarm = false;
		// Only when GwFlg is 1, the result is true if any Level-category daily mission has a goal
		// count the player level has reached and an idx above RwdIDX. At level 12 with RwdIDX 3, a
		// row with GlCount 10 and idx 4 sets it.
		if(m_LevelEventData.GwFlg == 1 ) 
		{	//열림여부
			Dictionary<int, MissionTableData> dic 
					= TableDataManager.instance.get_MissionTableDic(MissionType.DailyEvent); 
		
			foreach(KeyValuePair<int, MissionTableData> data in dic)
			{
				if(data.Value.mainCategory == (int)KEventCategoryType.Level)
				{	
					if(UserMain.instance.playerLv >= data.Value.GlCount)
					{										
						if(data.Value.idx > m_LevelEventData.RwdIDX)
						{
							bAlarm = true;
							break;
						}
					}			
				}					
			}				
		}	
		
		return bAlarm;
	}


    public void set_BuyVIPSpShop(int _shopIndex)
    {
        // Marks only the first special-shop entry with this shop index as bought.
        for (int i = 0; i < m_VIPSpecialShopList.Count; i++ )
        {
            if (m_VIPSpecialShopList[i].ShopIdx == _shopIndex)
            {
                m_VIPSpecialShopList[i].set_Buy();
                break;
            }
        }
    }
    public void set_VIPShopData()
    {
        // Both requests share VIPShopListReceive, which tells the replies apart by ShopTp. The
        // lists stay empty until each reply arrives, and stay empty when a reply's item list is a
        // List<object>.
        m_VIPShopList.Clear();
        m_VIPSpecialShopList.Clear();

        NetManager.instance.SendLoadVIPItemList(ShopType.VIPShop, VIPShopListReceive);
        NetManager.instance.SendLoadVIPItemList(ShopType.VIPSpecialShop, VIPShopListReceive);
    }

    public void VIPShopListReceive(Dictionary<string, object> data)
    {
        ShopType shopType = (ShopType)JsonDecode.toInt(JsonKey.ShopTp, data);

        if (data[JsonKey.ItemLst].GetType() == new List<object>().GetType())
            return;

        // A new list is built and swapped in through update_VIPShopData, so references taken
        // earlier keep pointing at the old list.
        List<VIPShopData> list = new List<VIPShopData>();
        Dictionary<string, object> indexDic = JsonDecode.toDic(JsonKey.ItemLst, data);
        Dictionary<string, object>.Enumerator enumer = indexDic.GetEnumerator();

        while (enumer.MoveNext())
        {
            list.Add(new VIPShopData(shopType, enumer.Current.Value as Dictionary<string, object>));
        }
        instance.update_VIPShopData(shopType, list);
    }



    public void send_VIPSpShopData(netReceiveDataDel del) 
    {
        // Sends the same request as the second one in set_VIPShopData, but with the caller's
        // handler. The lists here change only if that handler calls update_VIPShopData.
        NetManager.instance.SendLoadVIPItemList(ShopType.VIPSpecialShop, del);
    }
    public void update_VIPShopData(ShopType _type, List<VIPShopData> _list)
    {
        // Shop types other than the two VIP ones are ignored.
        switch (_type)
        {
            case ShopType.VIPShop:
                m_VIPShopList = _list;
                break;
            case ShopType.VIPSpecialShop:
                m_VIPSpecialShopList = _list;
                break;
        }
    }



    public bool check_NewEvent()
    {
        int i = 0;
        // Returns true when a login, mission or trade event is Complete, or when a cash event
        // started after the time stored under TextData.BuyCashEventKey. Shop and buff events are
        // not checked.
        for (i = 0; i < m_LoginEventList.Count; ++i)
        {
            if (m_LoginEventList[i].getEventState() == KEventComSta.Complete)
                return true;
        }


        for (i = 0; i < m_MissionEventList.Count; ++i)
        {
            if (m_MissionEventList[i].getEventState() == KEventComSta.Complete)
                return true;
        }


        for (i = 0; i < m_TradeEventList.Count; ++i)
        {
            if (m_TradeEventList[i].getEventState() == KEventComSta.Complete)
                return true;
        }

        // With no stored time this stays DateTime.MinValue, so every cash event that is not
        // skipped counts as new.
        DateTime evDate = DateTime.MinValue;
        if (PlayerPrefs.HasKey(TextData.BuyCashEventKey))
            evDate = DateTime.Parse(PlayerPrefs.GetString(TextData.BuyCashEventKey));


        for (i = 0; i < m_BuyCashEventList.Count; ++i)
        {
            if (m_BuyCashEventList[i].EvTp == 1)//퍼챠스타입은 무시한다.
                continue;

            if (evDate < m_BuyCashEventList[i].StartTime)
                return true;
        }
        return false;
    }

    public bool check_PackageEventPop()
    {
         
        // Only the first two packages can pop up, mapped to PackageUI1 and the following UI
        // type. At most one opens per call, and GameData.OpenPackageEvent stops it reopening.
        for (int i = 0; i < packageEventList.Count && i < 2; ++i)
        {
            // An entry qualifies when its comSta is 0, it is not yet flagged in
            // GameData.OpenPackageEvent, and isTodayOpenPackageEvt allows its save key. The
            // current UI is dismissed before the package UI is added.
            if((int)packageEventList[i].comSta == 0 && !GameData.OpenPackageEvent[i] && isTodayOpenPackageEvt(packageEventList[i].saveKey()))
            {
                GameData.OpenPackageEvent[i] = true;
                UIManager.instance.Dismiss_UI();
                UIManager.instance.addUIMenu((UI_InfoType)((int)(UI_InfoType.PackageUI1)+i));
                return true;
            }
        }

        return false;
    }
    #endregion
}
