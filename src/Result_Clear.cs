/*
 * Shows the stage-clear result screen and applies the server's stage-end reply to local player
 * data. BringIn runs once: it hides the result panel, lays out the Retry, Next and Ok buttons, and
 * sends the stage-end request. receive_StageEnd then updates exp, gold and currencies in UserMain
 * and collects rewards into m_GetItemList. If the reply has a boss drop, a gamble popup plays
 * first and GambleEnd_Del builds the clear UI with the bonus; otherwise the clear UI is built at
 * once. Update then steps through UIState to reveal the reward icons and handle auto retry.
 */
using UnityEngine;
using System.Collections.Generic;

public class Result_Clear : UIBase
{
	/// <summary>
	/// Used both as the punch-scale duration of each reward icon and as the runTime value assigned
	/// right after entering GetItem.
	/// </summary>
	private const float waitEndTime = 0.5f;
	private const float itemPunchTime = 0.3f;
	private const float effectTime = 0.3f;

	public GameObject m_ResultObj;

	public GameObject m_TopObj;
	public GameObject m_BottomObj;

	public tk2dSprite[] m_aStar;
	public tk2dSprite[] m_aStarBack;

	public GameObject m_GoldIcon;
	public GameObject m_ExpIcon;

	public TextMesh m_getExp;
	public TextMesh m_getGold;
	public TextMesh m_getBonusGold;
	public TextMesh m_WtBell;

	public Transform m_UnitListTr;
	public Transform m_RewardListTr;
	public tk2dUIScrollableArea m_GetItemListScrollableArea;

	/// <summary>
	/// Icons built by set_PartyUnitList and set_GetItemList; backPopUp releases every entry.
	/// </summary>
	private List<StageClear_IconObj> m_aUnitList = new List<StageClear_IconObj>();
	private List<Item_IconObj> m_aItemList = new List<Item_IconObj>();
	/// <summary>
	/// Rewards parsed from the server reply; set_GetItemList turns each entry into one icon.
	/// </summary>
	private List<GetItemData> m_GetItemList = new List<GetItemData>();
	/// <summary>
	/// Per-unit table ID, exp and level from the reply, read by set_PartyUnitList at the same index
	/// as GameData.battlePartyList.
	/// </summary>
	private List<UnitData> m_UpUnitData = new List<UnitData>();
	/// <summary>
	/// Card colors parsed from the RdChoList string and handed to GambleData.
	/// </summary>
	private List<CardColor> m_RdColoLog = new List<CardColor>();

	private Result_Gamble m_ResultGamble;
	/// <summary>
	/// Non-null only when the reply held a recognised boss drop; this decides whether the gamble
	/// popup runs before the clear UI.
	/// </summary>
	private GetItemData m_BossItem;

	public tk2dUIItem m_Btn_Retry;
	public tk2dUIItem m_Btn_Next;
	public tk2dUIItem m_Btn_Ok;
	public tk2dUIItem m_GameGuideBtn;

	/// <summary>
	/// Reward slots are 90 wide plus a 5 gap, so each icon advances 95 units.
	/// </summary>
	private float getItemWid = 90f;
	private float getItemGap = 5f;
	/// <summary>
	/// Horizontal spacing between party unit icons.
	/// </summary>
	private float UNITLIST_GAP = 125f;

	private StageData m_StageData;
	private StageData stageData{get{return m_StageData;}}

	private UIState m_UIState;
	private UIState uiState{get{return m_UIState;}}

	private float m_fRunTime;
	private float runTime{get{return m_fRunTime;}
		set
		{
			m_fRunTime = value;
		}
	}

	/// <summary>
	/// Normal order is None, then WaitGetItem (set by set_GetItemList), then GetItem, EndWait and
	/// End; Update does nothing in None or End.
	/// </summary>
	private enum UIState
	{
		None, 
		WaitGetItem,
		GetItem,
		EndWait,
		End,
	}

	/// <summary>
	/// Every transition resets runTime to 0, so each state's timer starts fresh.
	/// </summary>
	void set_UIState(UIState _state)
	{
		runTime = 0f;
		m_UIState = _state;
		
		if(m_UIState == UIState.GetItem)
		{

			
		}
	}

 	public override void BringIn()
    {
		base.BringIn();
		
		// m_bInit guards the setup so the stage-end request and button hookups happen only on the
		// first BringIn.
		if(!m_bInit)
		{
			m_StageData = GameData.SelectStage;

			m_Btn_Ok.OnClick += OkBtnUI;
			m_Btn_Retry.OnClick += RetryBtnUI;
			m_Btn_Next.OnClick += NextBtnUI;
			m_GameGuideBtn.OnClick += GameGuideUI;
			
			if(stageData.dungeonType == DungeonType.Normal || stageData.dungeonType == DungeonType.Elite)
			{
				// 용사 분위기
				SoundManager.instance.playFxSound(SoundIndex.Gacha_hero);
			}
			else
			{
				// 효과음
				SoundManager.instance.playFxSound(SoundIndex.in_success);
			}
			
			m_bInit = true;

			if(stageData.dungeonType == DungeonType.Sp)
			{
				SpDungeonType spType = TableDataManager.instance.get_WorldTableData(stageData.worldIndex).spType;
				MissionManager.instance.missionSpDungeonEnter(spType);
			}
			
			// Stays hidden until the server reply arrives; set_ClearUI shows it.
			m_ResultObj.SetActive(false);

			// Random.Range with ints excludes the upper bound, so this picks a valid index only
			// when the battle party is not empty.
			int nPartyIdx = UnityEngine.Random.Range(0, GameData.battlePartyList.Count);

			// The reply is handled asynchronously by receive_StageEnd.
			NetManager.instance.Send_StageEnd(stageData.stageIndex, GameData.StageStarNum, 
			                                  UserMain.instance.get_UnitData(GameData.battlePartyList[nPartyIdx]).unitTableID, UserMain.instance.get_UnitData(GameData.battlePartyList[nPartyIdx]).get_CheckData(),
			                                  receive_StageEnd);
			
			// Tuto Check ====================================================
			bool bNext = false;
			// bNext set hides the Retry button and bRetry set hides the Next button; b gates the
			// game guide button.
			bool bRetry = false;
			bool b = true;
			
			if(stageData.dungeonType == DungeonType.Normal)
			{
				if(TableDataManager.instance.get_StageTableData(stageData.stageIndex).stageType == StageType.Boss)
				{
					bNext = true;
				}
			}
			
			if(stageData.dungeonType == DungeonType.Equip ||
			   stageData.dungeonType == DungeonType.Daily ||
			   stageData.dungeonType == DungeonType.TimeTower)
			{
				// A first entry (count 0 or 1) into these dungeons hides Retry.
				if(UserMain.instance.get_DungeonEnterCount(stageData.worldIndex) <= 1)
				{
					bNext = true;
				}
			}
			
			if(stageData.dungeonType == DungeonType.Sp)
			{
				bNext = true;
			}
			
			if(TutoManager.instance.CheckGet_CompulsionTuto())
			{
				bNext = true;
				bRetry = true;
			}
			
			// The key is the stage index plus "_0", e.g. stage 12 gives "12_0"; on a first clear
			// this hides both Retry and Next and suppresses the guide button.
			if(TutoManager.instance.StoryTutoPoint.ContainsKey(m_StageData.stageIndex + "_" + "0") && 
			   GameData.bFirstClear)
			{
				bNext = true;
				bRetry = true;
				b = false;
			}
			
			// Next is also hidden when UserMain reports no following stage.
			if(!bRetry)
			{
				StageData stage = UserMain.instance.get_NextStage(m_StageData);
				if(stage == null)
				{
					bRetry = true;
				}
			}
			// ===============================================================
			
			m_Btn_Retry.gameObject.SetActive(!bNext);
			m_Btn_Next.gameObject.SetActive(!bRetry);
			
			Vector3 vPos = Vector3.zero;
			
			// Layouts: Ok alone at 0; Retry and Ok at -104 and 114; Next and Ok at -114 and 114;
			// all three at -192, -5 and 174.
			if(bNext && bRetry)
			{
				m_Btn_Ok.transform.localPosition = Vector3.zero;
			}
			else if(!bNext && bRetry)
			{
				vPos.x = -104f;
				m_Btn_Retry.transform.localPosition = vPos;
				vPos.x = 114f;
				m_Btn_Ok.transform.localPosition = vPos;
			}
			else if(bNext && !bRetry)
			{
				vPos.x = -114f;
				m_Btn_Next.transform.localPosition = vPos;
				vPos.x = 114f;
				m_Btn_Ok.transform.localPosition = vPos;
			}
			else
			{
				vPos.x = -192f;
				m_Btn_Retry.transform.localPosition = vPos;
				vPos.x = -5f;
				m_Btn_Next.transform.localPosition = vPos;
				vPos.x = 174f;
				m_Btn_Ok.transform.localPosition = vPos;
			}
			
			// The guide button appears only below three stars and outside the story tutorial
			// first-clear case.
			m_GameGuideBtn.gameObject.SetActive ( GameData.StageStarNum < 3 && b );
		}
	}

	StageData get_NextStage(StageData _stageData)
	{
		return null;
	}

	/// <summary>
	/// Old exp and gold are read before the update calls so the shown gains are differences.
	/// Rewards go into m_GetItemList, then the gamble or clear UI is chosen. Star tutorial checks
	/// compare the world's star count before and after.
	/// </summary>
	private void receive_StageEnd(Dictionary<string, object> _pData)
	{
		// Captured before any update so the loop at the end can fire once for each star count
		// newly reached.
		int nPreStar = 0;
		
		if(GameData.AchieveWorldNum == 1 && GameData.AchieveDungeonType == DungeonType.Normal)
		{ 
			nPreStar = UserMain.instance.get_ClearWorldStarAchieveCount(DungeonType.Normal, GameData.AchieveWorldNum);
		}

		// 엘리트 스테이지일때 수정
		if(m_StageData.dungeonType == DungeonType.Elite)
		{
			UserMain.instance.add_EliteStageEnterCount(m_StageData.stageIndex, 1);
		}

		Dictionary<string, object> aUserInfo = (Dictionary<string, object>)_pData[JsonKey.UserInfo];

		int nULevel = 0;
 		int nUExp = 0;
 		long lUGold = 0;
 		int nUClearTk = 0;
 		int nUWtBell = 0;
		long lUGoBell = 0;
		
		// Snapshot taken before updatePlayerLvExp and the Gold update; e.g. a local exp of 1200
		// and a reply exp of 1350 shows 150.
		int i_uLvP = UserMain.instance.playerExp;
 		long l_uGoldP = UserMain.instance.playerPoint(MoneyType.Gold);

		JsonDecode.Decode(ref nULevel, JsonKey.UserLv, aUserInfo);
		JsonDecode.Decode(ref nUExp, JsonKey.UserExp, aUserInfo);
 		JsonDecode.Decode(ref lUGold, JsonKey.Gold, aUserInfo);
 		JsonDecode.Decode(ref nUClearTk, JsonKey.ClrTk, aUserInfo);
 		JsonDecode.Decode(ref nUWtBell, JsonKey.WtBell, aUserInfo);
		JsonDecode.Decode(ref lUGoBell, JsonKey.GoBell, aUserInfo);
		
		// GoBell becomes a reward entry only when the server total exceeds the local one; local 40
		// and server 55 gives an item count of 15.
		if(lUGoBell > UserMain.instance.playerPoint(MoneyType.GoBell))
		{
			long lItemCnt = lUGoBell-UserMain.instance.playerPoint(MoneyType.GoBell);
			m_GetItemList.Add(new GetItemData(MoneyType.GoBell, 0, lItemCnt));
			
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, lUGoBell);
		}

		// 팀 전투력 확인
		GameData.PreTeamWtBell = (int)UserMain.instance.playerPoint(MoneyType.WtBell);
		// This local stageData holds table data and hides the stageData property inside this
		// method.
		StageTableData stageData = TableDataManager.instance.get_StageTableData(m_StageData.stageIndex);
		// For Normal and Elite dungeons the stored pre-value is lowered by 1, e.g. 30 becomes 29.
		if(stageData.dungeonType == DungeonType.Normal || stageData.dungeonType == DungeonType.Elite)
		{
			int sum = 1;
			
			GameData.PreTeamWtBell -= sum;
		}
		// Applied only after PreTeamWtBell has captured the old value.
		UserMain.instance.updateSeverPoint(MoneyType.WtBell, nUWtBell);
		
		UserMain.instance.update_SpDoyeonData(aUserInfo);
		
		m_getExp.text = string.Format(TextData.StatInfoText[4], nUExp - i_uLvP);
 		m_getGold.text = string.Format(TextData.StatInfoText[4], lUGold - l_uGoldP);

		UserMain.instance.updatePlayerLvExp(nULevel, nUExp);
		UserMain.instance.updateSeverPoint(MoneyType.Gold, lUGold);

		// Shop close times change only when the reply includes their keys.
		if(_pData.ContainsKey(JsonKey.GoblinShopTime))
		{
			System.DateTime openTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.GoblinShopTime, _pData));
			UserMain.instance.GoblinShopCloseTime = openTime;
		}
		if(_pData.ContainsKey(JsonKey.BlackShopTime))
		{
			System.DateTime openTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.BlackShopTime, _pData));
			UserMain.instance.BlackMarketCloseTime = openTime;
		}

		// Each entry is a dictionary with the unit's table ID, exp and level.
		if(_pData.ContainsKey(JsonKey.MonLst))
		{
			List<object> uhUnitList = (List<object>)_pData[JsonKey.MonLst];
			for(int i = 0; i < uhUnitList.Count; ++i)
			{
				Dictionary<string, object> aUhUnits = (Dictionary<string, object>)uhUnitList[i];
				
				int tableID = 0;
				int exp = 0;
				int level = 0;
				
				JsonDecode.Decode(ref tableID, JsonKey.MonIdx, aUhUnits);
				JsonDecode.Decode(ref exp, JsonKey.MonExp, aUhUnits);
				JsonDecode.Decode(ref level, JsonKey.MonLv, aUhUnits);
				
				m_UpUnitData.Add(new UnitData(tableID, exp, level));
			}
		}

		int dif = nUClearTk - (int)UserMain.instance.playerPoint(MoneyType.ClrTk);
		// When the server count is higher than the local one, a ClrTk entry is added with
		// nUClearTk as its count.
		if(dif > 0)
		m_GetItemList.Add(new GetItemData(MoneyType.ClrTk, 0, nUClearTk));

		// Each element is a two-item list of table ID then count; Convert.ToInt32 accepts whatever
		// boxed numeric type the JSON decoder produced. The next three blocks use the same format.
		if(_pData.ContainsKey(JsonKey.PmtMtrLst))
		{
			List<object> hUnitList = (List<object>)_pData[JsonKey.PmtMtrLst];
			for(int i = 0; i < hUnitList.Count; ++i)
			{
				List<object> uhUnits = (List<object>)hUnitList[i];
				
				int tableID = System.Convert.ToInt32(uhUnits[0]);
				int count = System.Convert.ToInt32(uhUnits[1]);
				m_GetItemList.Add(new GetItemData(MoneyType.PmtMtr, tableID, count));
			}
		}

		if(_pData.ContainsKey(JsonKey.UpMtrLst))
		{
			List<object> uUnitList = (List<object>)_pData[JsonKey.UpMtrLst];
			for(int i = 0; i < uUnitList.Count; ++i)
			{
				List<object> uuUnits = (List<object>)uUnitList[i];
				
				int tableID = System.Convert.ToInt32(uuUnits[0]);
				int count = System.Convert.ToInt32(uuUnits[1]);
				m_GetItemList.Add(new GetItemData(MoneyType.UpMtr, tableID, count));
			}
		}
		
		if(_pData.ContainsKey(JsonKey.EtcItLst))
		{
			List<object> uEtcitList = (List<object>)_pData[JsonKey.EtcItLst];
			for(int i = 0; i < uEtcitList.Count; ++i)
			{
				List<object> uuEtourIt = (List<object>)uEtcitList[i];
				
				int tableID = System.Convert.ToInt32(uuEtourIt[0]);
				int count = System.Convert.ToInt32(uuEtourIt[1]);
				m_GetItemList.Add(new GetItemData(MoneyType.EtcIt, tableID, count));
			}
		}

		if(_pData.ContainsKey(JsonKey.SoStn))
		{
			List<object> uStoneList = (List<object>)_pData[JsonKey.SoStn];
			for(int i = 0; i < uStoneList.Count; ++i)
			{
				List<object> uuStone = (List<object>)uStoneList[i];
				
				int tableID = System.Convert.ToInt32(uuStone[0]);
				int count = System.Convert.ToInt32(uuStone[1]);
				m_GetItemList.Add(new GetItemData(MoneyType.SoStn, tableID, count));
			}
		}

		// Achievement progress is only stored in UserMain; nothing here displays it.
		if(_pData.ContainsKey(JsonKey.AchiLst))
		{
			List<object> uAchiList = JsonDecode.toList(JsonKey.AchiLst, _pData);
			
			for(int i = 0; i < uAchiList.Count; i++)
			{
				Dictionary<string, object> uAchiData = (Dictionary<string, object>)uAchiList[i];

				int nAchiIdx = JsonDecode.toInt(JsonKey.AchiIdx, uAchiData);
				int nRewardLv = JsonDecode.toInt(JsonKey.RwdAchiIdx, uAchiData);
				int nExeCnt = JsonDecode.toInt(JsonKey.ExeCnt, uAchiData);
				
				UserMain.instance.set_AchiData(nAchiIdx, nRewardLv, nExeCnt);
			}
		}

		// Colors are only parsed when the reply sets RdChoCheck true.
		if(_pData.ContainsKey(JsonKey.RdChoCheck))
		{
			bool bRFlag = JsonDecode.toBool(JsonKey.RdChoCheck, _pData);

			if(bRFlag)
			{
				int nPaitCount = JsonDecode.toInt(JsonKey.MaxRdCho, _pData);
				
				string m_aColorLog = JsonDecode.toString(JsonKey.RdChoList, _pData);
				
				// A string such as "B_R_B" yields Blue, Red, Blue; tokens other than "B" or "R"
				// are ignored.
				string[] aColorLog = m_aColorLog.Split(new char[]{'_'});
				for(int i = 0; i < aColorLog.Length; i++)
				{
					if(aColorLog[i] == "B")
					{
						m_RdColoLog.Add(CardColor.Blue);
					}
					else if(aColorLog[i] == "R")
					{
						m_RdColoLog.Add(CardColor.Red);
					}
				}
				
				// Without a boss drop the boss item parsing below is skipped and no gamble is set.
				if(_pData.ContainsKey(JsonKey.BossDrop))
				{
				
				// Each present key overwrites m_BossItem, so if several appear the last checked
				// one wins, with ClrTk last; only the first element of each list is read.
				Dictionary<string, object> hItemData = JsonDecode.toDic(JsonKey.BossDrop, _pData);
				
				if(hItemData.ContainsKey(JsonKey.PmtMtrLst))
				{
					List<object> pmtMtList = JsonDecode.toList(JsonKey.PmtMtrLst, hItemData);
					List<object> pmtMt = (List<object>)pmtMtList[0];
					
					int nTableID = System.Convert.ToInt32(pmtMt[0]);
					int nCount = System.Convert.ToInt32(pmtMt[1]);

					m_BossItem = new GetItemData(MoneyType.PmtMtr, nTableID, nCount);
				}
				if(hItemData.ContainsKey(JsonKey.UpMtrLst))
				{
					List<object> upMtList = JsonDecode.toList(JsonKey.UpMtrLst, hItemData);
					List<object> upMt = (List<object>)upMtList[0];
					
					int nTableID = System.Convert.ToInt32(upMt[0]);
					int nCount = System.Convert.ToInt32(upMt[1]);
					
					m_BossItem = new GetItemData(MoneyType.UpMtr, nTableID, nCount);
				}
				if(hItemData.ContainsKey(JsonKey.EtcItLst))
				{
					List<object> upMtList = JsonDecode.toList(JsonKey.EtcItLst, hItemData);
					List<object> upMt = (List<object>)upMtList[0];
					
					int nTableID = System.Convert.ToInt32(upMt[0]);
					int nCount = System.Convert.ToInt32(upMt[1]);
					
					m_BossItem = new GetItemData(MoneyType.EtcIt, nTableID, nCount);
				}
				if(hItemData.ContainsKey(JsonKey.SoStn))
				{
					List<object> upMtList = JsonDecode.toList(JsonKey.SoStn, hItemData);
					List<object> upMt = (List<object>)upMtList[0];
					
					int nTableID = System.Convert.ToInt32(upMt[0]);
					int nCount = System.Convert.ToInt32(upMt[1]);
					
					m_BossItem = new GetItemData(MoneyType.SoStn, nTableID, nCount);
				}

				if(hItemData.ContainsKey(JsonKey.DrGo))
				{
					int nCount = JsonDecode.toInt(JsonKey.DrGo, hItemData);
					
					m_BossItem = new GetItemData(MoneyType.Gold, 0, nCount);
				}
				if(hItemData.ContainsKey(JsonKey.ClrTk))
				{
					int nCount = JsonDecode.toInt(JsonKey.ClrTk, hItemData);
					
					m_BossItem = new GetItemData(MoneyType.ClrTk, 0, nCount);
				}

				// Stored globally with the pick count, the color list and the boss item.
				GameData.GambleData = new GambleData(nPaitCount, m_RdColoLog, m_BossItem);
				}
			}
		}

		// With a boss item the clear UI waits for GambleEnd_Del; without one it is built now with
		// no bonus.
		if(m_BossItem != null)
		{
			set_GambleUI();
		}
		else
		{
			set_ClearUI(null);
		}

		if(GameData.AchieveWorldNum == 1 && GameData.AchieveDungeonType == DungeonType.Normal)
		{
			int postStar = UserMain.instance.get_ClearWorldStarAchieveCount(DungeonType.Normal, GameData.AchieveWorldNum);
			
			// E.g. nPreStar 3 and postStar 5 calls TutoLvUpCheck for "STAR_4" and then "STAR_5".
			if(nPreStar < postStar)
			{
				for(int i = nPreStar + 1; i <= postStar; ++i)
				{ 
					TutoManager.instance.TutoLvUpCheck("STAR_" +i);
				}
			}
		}
	}

	/// <summary>
	/// Releases every created icon and destroys the gamble popup, if any, before the base class
	/// closes the screen.
	/// </summary>
	public override void backPopUp()
	{
		for(int i = 0; i < m_aUnitList.Count; ++i)
		{
			m_aUnitList[i].Release();
		}
		for(int i = 0; i < m_aItemList.Count; ++i)
		{
			m_aItemList[i].Release();
		}

		UserMain.instance.check_ActiveActionAllUnit();

		if(m_ResultGamble != null)
		{
			Destroy(m_ResultGamble.gameObject);
		}

		base.backPopUp();		
	}


	/// <summary>
	/// WaitGetItem runs until more than 1 second has passed. GetItem reveals all reward icons in
	/// one frame. EndWait handles auto retry in one frame, and End stays idle.
	/// </summary>
	void Update()
	{
		if(uiState == UIState.WaitGetItem)
		{
			runTime += Time.deltaTime;

			if(runTime > 1f)
			{
				set_UIState(UIState.GetItem);
				// Set after set_UIState has reset runTime to 0; GetItem does not read it.
				runTime = waitEndTime;
			}
		}
		else if(uiState == UIState.GetItem)
		{
			if(m_aItemList.Count > 0)
			{
				EffectManager.instance.addUIOneShotEffect("HorizonEffect", m_RewardListTr, new Vector3(0f, 0f, -10f));
				SoundManager.instance.playFxSound(SoundIndex.Skill_levup);
			}
			for(int i = 0; i < m_aItemList.Count; ++i)
			{
				m_aItemList[i].gameObject.SetActive(true);

				PunchScale.Do(m_aItemList[i].gameObject, Vector3.one * 2f, waitEndTime, 0f);
			}
			
			set_UIState(UIState.EndWait);
		}
		else if(uiState == UIState.EndWait)
		{
			if(GameData.bAutoRetry)
			{
				// Auto retry is turned off after 20 retries or while a tutorial is playing or
				// ready; otherwise the stage restarts.
				if(GameData.nAutoRetryCount >= 20 || TutoManager.instance.IsPlay || 
				   TutoManager.instance.CheckReadyTuto())
				{
					UIManager.instance.set_AutoRetry(false);
				}
				else
				{
					RetryBtnUI();
				}
			}
			set_UIState(UIState.End);
		}
	}

	void set_GambleUI()
	{
		// The popup scales from zero to full size over 0.3s with a spring ease; its end callback
		// starts the gamble, which reports back through GambleEnd_Del.
		m_ResultGamble = ((GameObject)Instantiate(Resources.Load("UI_RH/ResultUI/Result_Gamble"))).GetComponent<Result_Gamble>();
		m_ResultGamble.transform.localScale = Vector3.zero;
		
		TransAni.Scale(m_ResultGamble.gameObject)
			.set(Vector3.one, 0.3f, 0f, new EasingFunction(TransType.spring), 
			     null, null, GambleUIStartDel);
	}

	void GambleUIStartDel(Trans _tr)
	{
		m_ResultGamble.set_ResultGamble(m_BossItem, GambleEnd_Del);
	}

	void set_ClearUI(GetItemData _gambleData)
	{
		m_ResultObj.SetActive(true);

		set_StageClearStar();
		set_PartyUnitList();
		set_GetItemList(_gambleData);
		
		// The WtBell label shows the stage table's needPoint.
		int n_lp = TableDataManager.instance.get_StageTableData(stageData.stageIndex).needPoint;
		
		m_WtBell.text = n_lp.ToString();
	}

	/// <summary>
	/// The clear UI is built first so the reward icons exist before set_BonusUI searches
	/// m_aItemList.
	/// </summary>
	void GambleEnd_Del(GetItemData _getItemData)
	{
		set_ClearUI(_getItemData);
		set_BonusUI(_getItemData);
	}

	/// <summary>
	/// lCount is treated as the new total, not a gain. For gold, a current 1000 and lCount 1300
	/// shows a bonus of 300, placed to the right of the gold label by its rendered width. Other
	/// types add the difference to the matching icon's count.
	/// </summary>
	void set_BonusUI(GetItemData _bonusItemData)
	{
		if(_bonusItemData == null)
		{
			return;
		}
		
		MoneyType type = _bonusItemData.itemIconType;
		int nTableID = _bonusItemData.itemID;
		long lCount = _bonusItemData.itemCount;
		
		if(lCount <= 0)
		{
			return;
		}
		
		if(_bonusItemData.itemIconType == MoneyType.Gold)
		{
			m_getBonusGold.gameObject.SetActive(true);
			long gap = lCount - UserMain.instance.playerPoint(MoneyType.Gold);
			m_getBonusGold.text = string.Format(TextData.StatInfoText[4], gap);
			m_getBonusGold.transform.localPosition = new Vector3(m_getGold.renderer.bounds.size.x, 0f, 0f);
			m_getBonusGold.transform.localScale = Vector3.zero;
			
			TransAni.Scale(m_getBonusGold.gameObject)
				.set(Vector3.one, 0.5f, new EasingFunction(TransType.easeInBounce), 0f);
			
			UserMain.instance.updateSeverPoint(MoneyType.Gold, lCount);
		}
		else
		{
			bool bCheck = false;
			
			for(int i = 0; i < m_aItemList.Count; i++)
			{
				if(m_aItemList[i].type == type && m_aItemList[i].tableID == nTableID)
				{
					// Computed before updateSeverPoint so the gap is measured against the old
					// stored count.
					long lGap = lCount-UserMain.instance.get_ItemCount(type, nTableID);
					m_aItemList[i].set_HaveNum( (int)(m_aItemList[i].have+lGap) );
					m_aItemList[i].m_Have.transform.localScale = Vector3.zero;
					TransAni.Scale(m_aItemList[i].m_Have.gameObject)
						.set(Vector3.one, 0.5f, new EasingFunction(TransType.easeInBounce), 0f);
					
					UserMain.instance.updateSeverPoint(type, nTableID, lCount);
					
					bCheck = true;
					break;
				}
			}
			
			// Reached when no icon matches both type and table ID; the count is neither shown nor
			// stored.
			if(!bCheck)
			{
				Debug.LogError("Not Found GetItemList :" + type + " : " + nTableID + " : " + lCount);
			}
		}
	}
	
	
	/// <summary>
	/// Each earned star starts at 3x scale rotated 50 degrees and settles to 1x over 0.3s, with
	/// delays 0, 0.3 and 0.6 for stars 0 to 2. Star 0 is activated here, and the others in
	/// starStartDel. m_aStar needs at least StageStarNum entries.
	/// </summary>
	void set_StageClearStar()
	{
		for(int i = 0; i < GameData.StageStarNum; i++)
		{
			m_aStar[i].gameObject.transform.localScale = ( Vector3.one * 3f );
			m_aStar[i].gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 50f));
			
			TransAni.Scale(m_aStar[i].gameObject)
				.set(Vector3.one, 0.3f, i*0.3f, new EasingFunction(TransType.easeInOutQuint),
				     starStartDel, null, starEndDel);
			
			if(i == 0)
			{
				m_aStar[i].gameObject.SetActive(true);
				
				TransAni.Rotate(m_aStar[i].gameObject).set(Vector3.zero, 0.3f);
			}
		}
	}
	
	private void starStartDel(Trans _tr)
	{
		_tr.Obj.SetActive(true);
		TransAni.Rotate(_tr.Obj).set(Vector3.zero, 0.3f);
	}
	/// <summary>
	/// Fires as each star lands: sound, two one-shot effects and a punch scale.
	/// </summary>
	private void starEndDel(Trans _tr)
	{
		SoundManager.instance.playFxSound(SoundIndex.Star_result);
		EffectManager.instance.addUIOneShotEffect("star_ui_StgClear", _tr.Obj.transform, Vector3.zero);
		GameObject star = EffectManager.instance.addUIOneShotEffect("star_ui_00", _tr.Obj.transform, Vector3.zero);
		
		star.transform.localRotation = Quaternion.identity;
		
		PunchScale.Do(_tr.Obj, (Vector3.one * 2f), 0.7f, 0f);
	}
	
	void set_PartyUnitList()
	{
		Object o = Resources.Load("UI_RH/ResultUI/StageClear_IconObj");

		for(int i = 0; i < GameData.battlePartyList.Count; ++i)
		{
			int nTableId = m_UpUnitData[i].unitTableID;
			int nLevel = m_UpUnitData[i].level;
			int nExp = m_UpUnitData[i].exp;
			
			GameObject go = (GameObject)Object.Instantiate(o);
			StageClear_IconObj script = go.GetComponent<StageClear_IconObj>();
			script.transform.parent = m_UnitListTr;
			script.transform.localScale = Vector3.one;
			script.transform.localPosition = get_PartyListItemPos(i, GameData.battlePartyList.Count);
			script.set_Data(GameData.battlePartyList[i], true);
			
			// m_UpUnitData must hold at least as many entries as the battle party, in the same
			// order.
			script.testExpIncrease(m_UpUnitData[i].exp);
			
			m_aUnitList.Add(script);

			UserMain.instance.get_UnitData(nTableId).setUpdateExp(nLevel, nExp);
		}
	}

	/// <summary>
	/// Centers the row around 0: with 3 units wid is -125, giving -125, 0 and 125; with 4 units,
	/// -187.5, -62.5, 62.5 and 187.5.
	/// </summary>
	Vector3 get_PartyListItemPos(int _index, int _totalNum)
	{
		float wid = (float)(_totalNum - 1) * -UNITLIST_GAP / 2f;

		return new Vector3(wid + ((float)_index * UNITLIST_GAP), 0f, 0f);
	}


	void set_GetItemList(GetItemData _gambleData)
	{
		// The row starts at the left edge of the visible area, so longer lists scroll.
		Vector3 pos = new Vector3(-m_GetItemListScrollableArea.VisibleAreaLength / 2f + getItemGap + getItemWid / 2f, 0f, 0f);
		
		if(m_GetItemList.Count <= 5)
		{
			// Up to five icons are centered instead; 3 items give a start of -142.5 + 47.5 = -95,
			// so the slots are -95, 0 and 95.
			pos.x = ((getItemGap+getItemWid) * m_GetItemList.Count) / -2f + (getItemGap+getItemWid) / 2f;
		}
		
		for(int i = 0; i < m_GetItemList.Count; ++i)
		{
			// Read before set_UpdateItemCount changes the stored count for this entry.
			int count = UserMain.instance.get_AddItemCount(m_GetItemList[i]);
			
			Item_IconObj iobj = UIManager.instance.MakeItemIconObj(m_RewardListTr, new Vector3( pos.x + (float)i * (getItemWid+getItemGap), 0f, 0f));
			iobj.transform.localScale = Vector3.one;
			iobj.set_IconData(m_GetItemList[i].itemIconType, m_GetItemList[i].itemID);
			
			if(m_GetItemList[i].itemIconType == MoneyType.GoBell)
			{
				// GoBell icons show the gained amount, not a total.
				iobj.set_HaveNum((int)m_GetItemList[i].itemCount);
			}
			else
			{
				iobj.set_HaveNum(count);
			}
			
			m_aItemList.Add(iobj);
			UserMain.instance.set_UpdateItemCount(m_GetItemList[i]);
			
			// Hidden until the GetItem state reveals it with a punch-scale effect.
			iobj.gameObject.SetActive(false);
		}
		
		// E.g. 8 items give 8 * 95 + 5 = 765.
		m_GetItemListScrollableArea.ContentLength = m_GetItemList.Count * (getItemWid+getItemGap) + getItemGap;
		set_UIState(UIState.WaitGetItem);
	}


	// 결과 종료
	void OkBtnUI()
	{//다음 스테이지 월드 오픈이면 월드 오픈을 위한 UI출력 
		bool bF = true;
		// bNextWorld is set only when the next stage lies in a later world and has no stars yet.
		StageData stage = UserMain.instance.get_NextStage(m_StageData);
		if(stage != null)
		{
			if(stage.worldNum > m_StageData.worldNum && UserMain.instance.get_StageStarNum(stage.stageIndex) <= 0)
			{
				GameData.bNextWorld = true;
			}
		}
		BattleManager.instance.set_BattleState(BattleState.ReleaseBattle);
		Main.instance.set_State(MainState.EndGame);
		// On a first clear the story tutorial step keyed "stageIndex_0" is checked.
		bool b_FT = GameData.bFirstClear == bF;
		if(b_FT == true)
		{
			TutoManager.instance.TutoLvUpCheck(m_StageData.stageIndex + "_" +"0");
		}
	}
	void NextBtnUI()
	{
		// Does nothing when there is no next stage; otherwise the battle ends and the next stage's
		// info menu opens.
		StageData stage = UserMain.instance.get_NextStage(m_StageData);
			
		if(stage == null)
		{
			return;
		}
		
		if(stage.worldNum > m_StageData.worldNum)
		{
			GameData.bNextWorld = true;
		}
		// 현재 배틀 종료
		BattleManager.instance.set_BattleState(BattleState.ReleaseBattle);
		Main.instance.set_State(MainState.EndGame);
		GameData.SelectStage = stage;
		UIManager.instance.addUIMenu(m_StageData.dungeonType == DungeonType.Elite ? UI_InfoType.EliteStageInfoEnter : UI_InfoType.NormalStageInfoEnter);
	}

	// 게임 리트라이
	void RetryBtnUI()
	{
		BattleManager.instance.set_BattleState(BattleState.ReleaseBattle);
		Main.instance.set_State(MainState.EndGame);
		
		// 사용했던 파티 유지
		if(m_StageData.dungeonType == DungeonType.Daily || 
		   m_StageData.dungeonType == DungeonType.Equip ||
		   m_StageData.dungeonType == DungeonType.TimeTower)
		{
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(UI_InfoType.EliteStageInfoEnter);
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(UI_InfoType.EliteStageSetPartyEnter);
		}
		else
		{
			UIManager.instance.addUIMenu(m_StageData.dungeonType == DungeonType.Elite ? UI_InfoType.EliteStageInfoEnter : UI_InfoType.NormalStageInfoEnter);
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(m_StageData.dungeonType == DungeonType.Elite ? UI_InfoType.EliteStageSetPartyEnter : UI_InfoType.NormalStageSetPartyEnter);
		}
	}

	void GameGuideUI()
	{
		PopUpManager.instance.addPopDialog(PopUpUI.GameGuidePopUp, new PopupData(string.Empty,guidePopResult));
	}

	void guidePopResult(PopResult _res, object _param)
	{
		// Confirming the guide popup behaves like pressing Ok.
		if(_res == PopResult.Yes)
		{
			OkBtnUI();
		}
	}



	void make_InfoObj()
	{

	}

	// 보상 클릭
	void ItemIcon_TouchDownDel(Item_IconObj _obj)
	{
		// Null icons and ClrTk icons return at once; other types fall through with no action.
		if(_obj == null)
			return;
		
		MoneyType type = _obj.type;
		
		switch(type)
		{
		case MoneyType.ClrTk:
			return;
		}
	}
}
