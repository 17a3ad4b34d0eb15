/*
 * Shows the result screen for a won real-time raid. BringIn runs once: it builds ranked icons for
 * the room's users, reports the win through Send_CbrEnd, and wires the OK and guide buttons. The
 * reply handler updates level, experience and currencies, collects the reward list and then
 * creates the reward icons. OK, or Yes in the guide dialog, releases the battle and sets the main
 * state to EndGame, while backPopUp releases every created icon.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Result_RealRaidWin : UIBase {
	public TextMesh m_GetTeamExpText;
	public Transform m_GetItemTr; //획득 아이템이 표시될 위치
	public Transform m_UnitListTr;   // 파티 유닛들이 표시될 곳
	public tk2dUIItem m_BtnOk;
	public tk2dUIItem m_GameGuideBtn;
	
	private List<RealRaidWinUserIcon> m_RealRaidWinUserIcon = new List<RealRaidWinUserIcon>();
	
	private List<Item_IconObj> m_GetItemList = new List<Item_IconObj>();   // 획득 아이템들
	/// <summary>
	/// Filled from GetUserData in Receive_CbrEnd, then turned into icons by set_DropItem.
	/// </summary>
	private List<ItemIconData> m_GetItemDataList = new List<ItemIconData>();   // 획득 아이템 정보들
	
	/// <summary>
	/// Spacing of the user icons; a 130 gap places 4 users at -195, -65, 65 and 195.
	/// </summary>
	private float m_fListGap = 130.0f;
	private float m_fItemListGap = 95.0f;
		
	public override void BringIn() {
		base.BringIn();
		if(m_bInit == false) {
			m_bInit = true;
			set_PartyUnitList();
			NetManager.instance.Send_CbrEnd(true, Receive_CbrEnd);
			m_BtnOk.OnClick += OkBtnUI;
			m_GameGuideBtn.OnClick += GameGuideUI;
		}
	}
	
	void Receive_CbrEnd(Dictionary<string, object> data) {
		
		int _lv = 0;
		int _exp = 0;
		
		JsonDecode.Decode(ref _lv, JsonKey.UserLv, data);
		JsonDecode.Decode(ref _exp, JsonKey.UserExp, data);

		UserMain.instance.updateRealRaidResult(data);

		// Measured before updatePlayerLvExp, against the stored experience; if the reply lacks
		// UserExp, _exp stays 0.
		int getExp = _exp-UserMain.instance.playerExp;
		UserMain.instance.updatePlayerLvExp(_lv, _exp);
		
		m_GetTeamExpText.text = TextData.FormatText(TextData.StatInfoText[4],getExp);
		
		MoneyType _type = MoneyType.None;
		int _id = 0;
		int _count = 0;
		// GetUserData entries are [type, id, count] lists kept only for display.
		if(data.ContainsKey(JsonKey.GetUserData)) {
			List<object> getItem = JsonDecode.toList(JsonKey.GetUserData, data);
			for(int i=0; i<getItem.Count; i++) {
				List<object> _listData = ((List<object>)getItem[i]);
				_type = (MoneyType)Convert.ToInt32(_listData[0]);
				_id = Convert.ToInt32(_listData[1]);
				_count = Convert.ToInt32(_listData[2]);
				m_GetItemDataList.Add(new ItemIconData(_type, _id, _count));
			}
		}
		
		// Goods entries are [type, amount] pairs read as 64-bit values into _count2, while SoStn,
		// PmtMtrLst and EtcItLst entries are [id, count] pairs applied under a fixed MoneyType.
		if(data.ContainsKey(JsonKey.Goods)) {
			List<object> getItem = JsonDecode.toList(JsonKey.Goods, data);
			for(int i=0; i<getItem.Count; i++) {
				List<object> _listData = ((List<object>)getItem[i]);
				
				_type = (MoneyType)Convert.ToInt32(_listData[0]);
				long _count2 = Convert.ToInt64(_listData[1]);
				UserMain.instance.updateSeverPoint(_type, _count2);
			}
		}
		
		if(data.ContainsKey(JsonKey.SoStn)) {
			List<object> getItem = JsonDecode.toList(JsonKey.SoStn, data);
			for(int i=0; i<getItem.Count; i++) {
				List<object> _listData = ((List<object>)getItem[i]);
				
				_id = Convert.ToInt32(_listData[0]);
				_count = Convert.ToInt32(_listData[1]);
				UserMain.instance.updateSeverPoint(MoneyType.SoStn, _id, _count);
			}
		}
		
		if(data.ContainsKey(JsonKey.PmtMtrLst)) {
			List<object> getItem = JsonDecode.toList(JsonKey.PmtMtrLst, data);
			for(int i=0; i<getItem.Count; i++) {
				List<object> _listData = ((List<object>)getItem[i]);
				
				_id = Convert.ToInt32(_listData[0]);
				_count = Convert.ToInt32(_listData[1]);
				UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, _id, _count);
			}
		}
		
		if(data.ContainsKey(JsonKey.EtcItLst)) {
			List<object> getItem = JsonDecode.toList(JsonKey.EtcItLst, data);
			for(int i=0; i<getItem.Count; i++) {
				List<object> _listData = ((List<object>)getItem[i]);
				
				_id = Convert.ToInt32(_listData[0]);
				_count = Convert.ToInt32(_listData[1]);
				UserMain.instance.updateSeverPoint(MoneyType.EtcIt, _id, _count);
			}
		}
		
		// Icons are built only after all sections are parsed, and the reward sound follows.
		set_DropItem();
		SoundManager.instance.playFxSound (SoundIndex.Gacha_hero);
	}
	
	public override void backPopUp() {
		Release();
		base.backPopUp();
	}
	
	void set_PartyUnitList() {
		
		
		UnityEngine.Object UIObj = Resources.Load("UI_RH/ListItem/RealRaidWinUserIcon");
		for(int i=0; i<RaidManager.instance.RoomUser.Length; i++) {

			RaidUserData pData = RaidManager.instance.RoomUser[ i ];
			if ( pData == null ) continue;

			GameObject pObj = (GameObject)Instantiate( UIObj );
			RealRaidWinUserIcon iconUi = pObj.GetComponent<RealRaidWinUserIcon>();
			iconUi.transform.parent			= m_UnitListTr;
			iconUi.transform.localPosition	= Vector3.zero;
			iconUi.transform.localScale		= Vector3.one;
			
			// The master and local-user flags use the RoomUser slot index i, taken before sorting
			// changes the order.
			iconUi.set_ListItem(pData, pData.RankNum, i == RaidManager.instance.RoomMasterIdx, i == RaidManager.instance.MyUnitIndex );
			m_RealRaidWinUserIcon.Add(iconUi);
		}
		
		// set_Rank numbers the icons from 1 upward in sorted order, and each icon is then moved to
		// its centred slot.
		m_RealRaidWinUserIcon.Sort( new RealRaidWinUserIconCompare() );
		
		float x = (((float)m_RealRaidWinUserIcon.Count) / 2.0f) * -m_fListGap + m_fListGap / 2.0f;
		for (int i = 0; i < m_RealRaidWinUserIcon.Count; i++) {
			
			m_RealRaidWinUserIcon[i].set_Rank( i + 1 );
			m_RealRaidWinUserIcon[i].transform.localPosition = new Vector3(x + (i*m_fListGap), 0.0f, 0.0f);
		}
	}

	void set_DropItem() {
		for(int i=0; i<m_GetItemDataList.Count; i++) {
			// Reward i is placed i*95 to the right of m_GetItemTr's origin.
			Item_IconObj item = UIManager.instance.MakeItemIconObj(m_GetItemTr, new Vector3((float)i*m_fItemListGap, 0,0));
			item.transform.localScale = Vector3.one;
			item.set_IconData(m_GetItemDataList[i]);
			item.set_HaveNum(m_GetItemDataList[i].count);
			m_GetItemList.Add(item);
		}
	}
	
	void GameGuideUI()
	{
		PopUpManager.instance.addPopDialog(PopUpUI.GameGuidePopUp, new PopupData(string.Empty, guidePopResult));
	}
	
	void guidePopResult(PopResult _res, object _param)
	{
		if(_res == PopResult.Yes)
		{
			OkBtnUI();
		}
	}
	
	void OkBtnUI() {
		BattleManager.instance.set_BattleState(BattleState.ReleaseBattle);
		
		Main.instance.set_State(MainState.EndGame);
	}

	/// <summary>
	/// Clearing both lists after releasing keeps a second call from touching released icons.
	/// </summary>
	void Release() {
		for(int i=0; i<m_GetItemList.Count; i++)
			m_GetItemList[i].Release();
		m_GetItemList.Clear();
		
		for(int i=0; i<m_RealRaidWinUserIcon.Count; i++)
			m_RealRaidWinUserIcon[i].Release();
		m_RealRaidWinUserIcon.Clear();
	}
}
