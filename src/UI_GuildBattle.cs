/*
 * Runs the guild battle screen, which has two modes: during battle time it shows the enemy match
 * list, attack count, reset price and time left; otherwise it shows a countdown to the next
 * battle. BringIn picks the mode from GuildManager and computes the start and end times. On first
 * entry in battle time it asks the server for the match list, and the reply fills
 * GuildManager.battleEnemyList and builds one list item per enemy. Update refreshes the countdown
 * once a second. While m_bCheck is set, Update also re-requests guild info after the end time
 * passes, or re-runs BringIn when the mode flips.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UI_GuildBattle : UIBase 
{
	/// <summary>
	/// MenuBtnArrUI casts a button's index in m_BtnArr to this enum, so RuleInfo is 0, Top100 is 1
	/// and BattleLog is 2, and the array order must match.
	/// </summary>
	enum BtnType
	{
		RuleInfo,
		Top100,
		BattleLog,
	}

	public tk2dTextMesh	m_GuildBattlePointText;
	public tk2dTextMesh m_GuildRankingText;

	public GuildTopMenu m_GuildTopMenu;

	// battle end state
	public GameObject 	m_MoveObject;
	public GuildInfo	m_GuildInfo;
	public TextLabel	m_LeftCountText;
	public TextMesh		m_LeftTimeText ;	// Battle Time
	public TextMesh		m_ResetPointText;	// Reset Price
	/// <summary>
	/// set_EnemyGuildListItem parents the i-th enemy item under m_ListItemTr[i], so this needs at
	/// least as many slots as the server returns enemies.
	/// </summary>
	public Transform[]	m_ListItemTr ;
	public TextMesh		m_GuildBattlePointTitle;
	public TextLabel	m_GuildRankingTitle;

	// not battle time state
	public TextLabel	m_WaitGuildBattleTitleText;		// It's Not Guild Battle Time
	public TextMesh		m_WaitGuildBattleBlkCoText;		// It's Not Guild Battle Time BlkCo
	public TextMesh		m_WaitGuildBattleBlkCoCnt;		// It's Not Guild Battle Time BlkCoCnt
	public TextMesh		m_WaitTimeText ;	// Play 
	public GameObject	m_NotYetTimeObj;	// Not Yet Time State

	public GameObject	m_GuildListObj;

	public tk2dUIItem	m_FirstTeamBtn ;
	public tk2dUIItem	m_RewardRuleBtn ;
	public tk2dUIItem[]	m_BlkMakeInfoBtn ;	
	public tk2dUIItem	m_ListResetBtn ;
	public tk2dUIItem[] m_BtnArr;

	private List<GuildBattleListItem> m_GuildBattleList = new List<GuildBattleListItem>() ;
	private List<GuildBattleListItem> guildBattleList { get { return m_GuildBattleList ;}}

	private int		m_nResetCount ;
	private int		m_nResetPrice ;
	private int		m_nAttackCount ;
	/// <summary>
	/// Only used as the denominator of the attack count text in reset_BotUI.
	/// </summary>
	private int		m_nMaxAttackCount = DefineClass.gMax_GuildBattleCount ;
	private bool	m_bGuildBattleTime ;
	private bool	bGuildBattleTime { get { return m_bGuildBattleTime ; } set { m_bGuildBattleTime = value ; } }

	/// <summary>
	/// Refresh interval in seconds for the countdown text and the end-time and mode checks.
	/// </summary>
	const float m_fCheckTime = 1f ;
	/// <summary>
	/// set_WaitTime and set_EndTime set this to m_fCheckTime, so the next Update refreshes at once
	/// instead of after a full second.
	/// </summary>
	private float	m_fWaitRunTime = 0f ;
	private DateTime	checkStartTimeData ;
	private DateTime 	checkEndTimeData ;
	private TimeSpan	checkSpanTime ;

	private Vector3 movePos = Vector3.zero;

	/// <summary>
	/// When true, Update polls for the battle end and for a mode change. It is false while a
	/// match-list or guild-info request is pending, so each request goes out only once.
	/// </summary>
	bool	m_bCheck = false ;

	/// <summary>
	/// Counts guild-info requests sent after the end time has passed. The second one in a row
	/// closes the screen with an alert instead of asking again.
	/// </summary>
	int 	m_nRecheckSeverTimeCount = 0 ;

	/// <summary>
	/// Handlers are subscribed here once per component, so repeated BringIn calls do not add
	/// duplicates.
	/// </summary>
	void Start()
	{
		m_ListResetBtn.OnClick += ListResetBtnUI;
		m_FirstTeamBtn.OnClick += FirstTeamBtnUI;
		m_RewardRuleBtn.OnClick += RewardRuleBtnUI;
		for(int i = 0; i < m_BtnArr.Length; ++i)
		{
			m_BtnArr[i].OnClickUIItem += MenuBtnArrUI;	
		}
		for(int i = 0; i < m_BlkMakeInfoBtn.Length; ++i)
		{
			m_BlkMakeInfoBtn[i].OnClick += BlkInfoBtnUI ;
		}
	}

	public override void Save_UI ()
	{
		// Saves only the screen type, with page 0 and SortType.Max. Load_UI restores the screen by
		// calling BringIn.
		m_SaveFormData = new UISaveForm((UI_InfoType)m_uiInfoType, 0, SortType.Max);
		GameData.UISaveQueue.Add(m_uiInfoType, m_SaveFormData);		
	}

	public override void Load_UI ()
	{
		BringIn ();
	}

	void remove_List()
	{

	}

	public override void BringIn ()
	{
		base.BringIn ();

		UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_BlkCo);
		UIManager.instance.hide_BotBtn(true) ;

		m_bCheck = false ;
		// The end time is computed in both modes because the m_bCheck branch of Update compares
		// the current time against it whichever mode is shown.
		bGuildBattleTime = GuildManager.instance.check_GuildBattleTime();
		set_EndTime() ;

		if(bGuildBattleTime)
		{
			m_NotYetTimeObj.SetActive(false) ;
			m_GuildListObj.SetActive(true) ;
			// Shows looted minus lost, for example loot 500 and lost 200 gives 300.
			m_WaitGuildBattleBlkCoText.text = TextData.FormatText(TextData.GuildUIText[65], GuildManager.instance.lootBlk - GuildManager.instance.lostBlk) ;
		}
		else
		{
			m_NotYetTimeObj.SetActive(true) ;
			m_GuildListObj.SetActive(false) ;
			set_WaitTime() ;
		}

		// Shifts m_MoveObject 117 units along x in waiting mode and back to 0 in battle mode.
		movePos.x = bGuildBattleTime ? 0 : 117 ;
		m_MoveObject.transform.localPosition = movePos ;

		// m_bInit gates the one-time setup and the match-list request. Update and
		// GuildDataLoadReceive clear it to force both to run again.
		if(!m_bInit)
		{
			m_bInit = true;

			m_GuildTopMenu.init(GuildTabType.GuildBattle);
			m_GuildInfo.set_Data(GuildManager.instance.myGuildData);

			m_GuildBattlePointTitle.text = TextData.GuildUIText[13];
			m_GuildRankingTitle.text = TextData.GuildUIText[2];

			if(bGuildBattleTime)
			{
				// m_bCheck stays false here until one of the two callbacks sets it, so Update does
				// not poll during the request.
				NetManager.instance.Send_GuildBattleMatchList(Receive_GuildBattleMatchList, Receive_GuildBattleResultCode) ;
			}
			else
			{
				m_bCheck = true ;	
			}
		}
		else
		{
			m_bCheck = true ;
		}

		m_GuildTopMenu.BringIn();
		set_GuildMain() ;
	}

	private void set_GuildMain()
	{
		m_GuildBattlePointText.text = GuildManager.instance.myGuildData.totalBattlePoint.ToString() ;
		m_GuildRankingText.text 	= GuildManager.instance.myGuildData.rankNum.ToString() ;
	}

	void set_WaitTime()
	{
		m_WaitGuildBattleTitleText.text 	= TextData.GuildUIText[69];
		m_WaitGuildBattleBlkCoText.text 	= TextData.GuildUIText[0];
		m_WaitGuildBattleBlkCoCnt.text 		= GuildManager.instance.myGuildData.rankPoint.ToString() ;
		checkStartTimeData = GuildManager.instance.nextGuildBattleStartTime ;
		m_fWaitRunTime = m_fCheckTime;
	}

	void set_EndTime()
	{
		// The end time is the next start plus the battle length; for example, start hour 20 and
		// end hour 22 give the next start plus 2 hours.
		checkEndTimeData = GuildManager.instance.nextGuildBattleStartTime.AddHours(DefineClass.GuildBattleEndHour - DefineClass.GuildBattleStartHour) ;
		m_fWaitRunTime = m_fCheckTime;
	}

	string 	tempStr ;

	void Update()
	{
		m_fWaitRunTime += Time.deltaTime ;
		if(m_fWaitRunTime >= m_fCheckTime)
		{
			m_fWaitRunTime = 0f ;

			if(!bGuildBattleTime)
			{
				checkSpanTime = (checkStartTimeData - TimeManager.instance.Now) ;
				// A span of a day or more uses the day format, for example 1 day 3h 5m 0s. Shorter
				// spans show hours, minutes and seconds only.
				if(checkSpanTime.Days >= 1)
				{
					tempStr = string.Format(TextData.TimeInfoTextDay,checkSpanTime.Days, TextData.TimeText[8],checkSpanTime.Hours.ToString(TextData.TimeNumFormat), checkSpanTime.Minutes.ToString(TextData.TimeNumFormat), checkSpanTime.Seconds.ToString(TextData.TimeNumFormat)) ;	
				}
				else
				{
					tempStr = string.Format(TextData.TimeInfoText,checkSpanTime.Hours.ToString(TextData.TimeNumFormat), checkSpanTime.Minutes.ToString(TextData.TimeNumFormat), checkSpanTime.Seconds.ToString(TextData.TimeNumFormat)) ;					
				}
				m_WaitTimeText.text = TextData.FormatText(TextData.GuildUIText[1], tempStr) ;
			}
			else
			{
				checkSpanTime = (checkEndTimeData - TimeManager.instance.Now) ;
				// Battle mode shows only the Hours, Minutes and Seconds components of the span,
				// not Days.
				m_LeftTimeText.text = TextData.FormatText(TextData.TimeInfoText,checkSpanTime.Hours.ToString(TextData.TimeNumFormat), checkSpanTime.Minutes.ToString(TextData.TimeNumFormat), checkSpanTime.Seconds.ToString(TextData.TimeNumFormat)) ;
			}

			if(m_bCheck)
			{
				// 길드전 종료 시간이 지나면 정보 다시 요청 
				if(checkEndTimeData < TimeManager.instance.Now)
				{
					// Cleared first so only one request is sent. GuildDataLoadReceive re-enables
					// polling through BringIn.
					m_bCheck = false ;
					m_nRecheckSeverTimeCount ++;
					// If a refresh still left the end time in the past, the next pass reaches 2
					// and closes the screen with an alert.
					if (m_nRecheckSeverTimeCount >= 2) {
						UIManager.instance.TouchDeviceBackBtn ();
						PopUpManager.instance.addAlertPopDialog (TextData.RankBattleUIText [14]);
					} else {
						NetManager.instance.SendGuildInfo (UserMain.instance.GuildIdx, GuildDataLoadReceive, GuildLoadResultReceive);
					}
				}
				else if(GuildManager.instance.check_GuildBattleTime() != bGuildBattleTime)
				{
					// 유저는 길드전에 있는데 시간이 아닐경우 상황 새로고침
					m_bInit = false ;
					// Clearing m_bInit makes BringIn redo setup and, in battle time, request the
					// match list again.
					BringIn() ;
				}
			}
		}
	}

	private void GuildDataLoadReceive (Dictionary<string, object> data) {
		// 데이터 갱신
		GuildManager.instance.GuildDataLoadReceive (data);

		// 다시 리드로우
		m_bInit = false;
		BringIn ();
		// The counter resets only when the refreshed end time is still ahead; otherwise the next
		// expiry counts as a second attempt.
		if (checkEndTimeData >= TimeManager.instance.Now)
			m_nRecheckSeverTimeCount = 0;
	}

	private void GuildLoadResultReceive (Dictionary<string, object> data) {
		int resultCode = JsonDecode.toInt (JsonKey.ResultCode, data); 
		// On result 809 the guild index is set to 0 and the UI is released and brought in again.
		// Other codes do nothing here, so m_bCheck stays false and polling stops.
		if (resultCode == 809) {
			// 길드가 해체되었으므로 길드 미가입으로
			UserMain.instance.GuildIdx = 0;
			// 다시 리드로우
			UIManager.instance.release_UI ();
			UIManager.instance.BringIn_UI ();
		}
	}

	void remove_ListItem()
	{
		// Runs backwards so RemoveAt does not shift items not yet visited. Each item is released
		// before its GameObject is destroyed.
		for (int i = guildBattleList.Count - 1; i >= 0; -- i) {
			guildBattleList [i].Release ();
			UnityEngine.Object.Destroy (guildBattleList [i].gameObject);
			guildBattleList.RemoveAt (i);
		}
		guildBattleList.Clear ();
	}

	public void Release()
	{
		remove_ListItem() ;
	}

	void Receive_GuildBattleResultCode(Dictionary<string, object> _data)
	{
		// Re-enables polling after the match-list request ends with a result code and refreshes
		// the net loot text.
		m_bCheck = true ;
		if(bGuildBattleTime)
		{
			m_WaitGuildBattleBlkCoText.text = TextData.FormatText(TextData.GuildUIText[65], GuildManager.instance.lootBlk - GuildManager.instance.lostBlk) ;
		}
	}

	void Receive_GuildBattleMatchList(Dictionary<string, object> _data)
	{
		m_nAttackCount 	= JsonDecode.toInt(JsonKey.GudRkTk, _data) ;
		m_nResetCount 	= JsonDecode.toInt(JsonKey.RsCnt, _data) ;
		int tempMaxGold = GuildManager.instance.makeBlk ;
		int tempLootGold = GuildManager.instance.lootBlk ;
		int tempLostGold = GuildManager.instance.lostBlk ;
		// The current GuildManager values are passed in by ref and written back below.
		JsonDecode.CheckDecode(ref tempMaxGold, JsonKey.TotDayGudP, _data) ;
		JsonDecode.CheckDecode(ref tempLootGold, JsonKey.TotGetGudP, _data) ;
		JsonDecode.CheckDecode(ref tempLostGold, JsonKey.TotLosGudP, _data) ;
		GuildManager.instance.makeBlk = tempMaxGold ;
		GuildManager.instance.lootBlk = tempLootGold ;
		GuildManager.instance.lostBlk = tempLostGold ;
		GuildManager.instance.guildBattleCount = m_nAttackCount ;

		// The currency is updated only when both the item type and the amount are present.
		if(_data.ContainsKey(JsonKey.ItTp) && _data.ContainsKey(JsonKey.ItNum)) {
			MoneyType moneyType = (MoneyType) JsonDecode.toInt (JsonKey.ItTp, _data);
			long num = JsonDecode.toLong (JsonKey.ItNum, _data);
			UserMain.instance.updateSeverPoint (moneyType, num);
		}

		// The reset request also replies here, so the old enemy data and list items are cleared
		// before the list is rebuilt.
		GuildManager.instance.battleEnemyList.Clear() ;
		remove_ListItem() ;

		foreach(var data in JsonDecode.toDic(JsonKey.MatchBldAlcLst, _data))
		{
			GuildManager.instance.battleEnemyList.Add(new GuildData(data.Value as Dictionary<string, object>, true)) ;
		}
		set_EnemyGuildListItem() ;
		reset_BotUI() ;

		m_bCheck = true ;
		if(bGuildBattleTime)
		{
			m_WaitGuildBattleBlkCoText.text = TextData.FormatText(TextData.GuildUIText[65], GuildManager.instance.lootBlk - GuildManager.instance.lostBlk) ;
		}
	}

	void set_EnemyGuildListItem()
	{
		// The prefab is loaded once and instantiated once per enemy.
		UnityEngine.Object loadObj = Resources.Load("UI_RH/ListItem/GuildBattleListItem") ;
		for(int i=0;i<GuildManager.instance.battleEnemyList.Count;++i)
		{
			GameObject tempObj = Instantiate(loadObj) as GameObject ;
			GuildBattleListItem item = tempObj.GetComponent<GuildBattleListItem>() ;
			item.set_GuildBattleListItem(GuildManager.instance.battleEnemyList[i]) ;
			guildBattleList.Add(item) ;
			tempObj.transform.parent = m_ListItemTr[i] ;
			tempObj.transform.localPosition = Vector3.zero ;
			tempObj.transform.localScale = Vector3.one ;
		}
	}

	void reset_BotUI()
	{
		ShopTableData shopTableData = TableDataManager.instance.get_ShopTableData(ShopType.GuildBattleResetMoney) ;
		// The reset price comes from the shop table, looked up by how many resets the server
		// reports.
		m_nResetPrice = shopTableData.get_ResetNum(m_nResetCount) ;
		m_ResetPointText.text = m_nResetPrice.ToString() ;
		string attackStr = TextData.FormatText(TextData.StatInfoText[11], m_nAttackCount, m_nMaxAttackCount) ;
		// The attack count text, for example 3 of 5, is nested inside a second format together
		// with a unit label.
		attackStr = TextData.FormatText(TextData.StatInfoText[8] ,TextData.UnitUIText[33] ,attackStr) ;
		m_LeftCountText.text = attackStr ;
	}

	// 뒤로 가기UI
	public override void backPopUp ()
	{
		base.backPopUp() ;
	}

	void OpenChattingWindowUI()
	{
		// The chat type is set before the chat menu opens, so the chat opens on the guild channel.
		GameData.LinkChatType = ChattingKind.Guild ;
		UIManager.instance.addUIMenu(UI_InfoType.ChattingUI) ;
	}

	void reset_GuildBattleEnemyList()
	{
		// With no attacks left an alert is shown and no request is sent. The price check uses the
		// price set by the last reset_BotUI.
		if(GuildManager.instance.guildBattleCount <= 0)	
		{
			PopUpManager.instance.addAlertPopDialog(TextData.StageUIText[26]) ;
			return ;
		}

		if(UserMain.instance.checkPlayerPoint(MoneyType.GoBell, m_nResetPrice))
		{
			// The reset reply goes through Receive_GuildBattleMatchList, with no result-code
			// callback.
			NetManager.instance.Send_GuildBattleMatchListReset(Receive_GuildBattleMatchList) ;
		}
	}

	void ListResetBtnUI()
	{
		reset_GuildBattleEnemyList() ;
	}

	void FirstTeamBtnUI()
	{
		UIManager.instance.addUIMenu(UI_InfoType.GuildDefenseFirstTeamSet) ;
	}

	void RewardRuleBtnUI()
	{
		UIManager.instance.addUIMenu(UI_InfoType.GuildBattleUserReward) ;
	}

	void MenuBtnArrUI(tk2dUIItem _item)
	{
		for(int i = 0; i < m_BtnArr.Length ; ++i)
		{
			// The clicked item is matched by reference to find its index.
			if(_item == m_BtnArr[i])
			{
				set_MenuBtnEvent((BtnType)i) ;
				break ;
			}
		}

	}

	void BlkInfoBtnUI()
	{
		PopUpManager.instance.addPopDialog(PopUpUI.GuildBattleCoinInfoPopup);
	}

	void set_MenuBtnEvent(BtnType _type)
	{
		switch(_type)
		{
		case BtnType.RuleInfo:		UIManager.instance.addUIMenu(UI_InfoType.GuildBattleRule) 		;break;
		// BattleLog and Top100 dismiss this screen before opening the next one, while RuleInfo
		// opens on top of it. Top100 sets the ranking tab before opening the ranking screen.
		case BtnType.BattleLog:		UIManager.instance.Dismiss_UI() ;UIManager.instance.addUIMenu(UI_InfoType.GuildBattleHistory) ; break;
		case BtnType.Top100:		UIManager.instance.Dismiss_UI() ;GameData.LinkRankingType = RankingTabType.Guild ; UIManager.instance.addUIMenu(UI_InfoType.Ranking_Main) ; break;
		}
	}
}
