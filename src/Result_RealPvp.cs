/*
 * Shows the end-of-match screen for a PvP battle whose outcome and result dictionary are already
 * held by ThreeBattleManager. BringIn runs the setup once: it lays out the party icons, shows the
 * win or fail art, applies the result dictionary to the user's level, experience and currencies,
 * and then builds reward icons from the parsed reward list. The OK button releases the battle and
 * moves the main state to EndGame, while backPopUp releases every icon this screen created.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Result_RealPvp : UIBase {
	public TextMesh m_GetTeamExpText;
	public Transform m_GetItemTr; //획득 아이템이 표시될 위치
	public Transform m_UnitListTr;
	public tk2dUIItem m_BtnOk;
	public GameObject m_pWinObj;
	public GameObject m_pFailObj;
	public tk2dSprite m_failSprite;


    private List<Unit_IconObj> m_pPartyUnitIcon = new List<Unit_IconObj>();   // 파티 유닛 아이콘들

    private List<Item_IconObj> m_GetItemList = new List<Item_IconObj>();   // 획득 아이템들
    /// <summary>
    /// Filled by Receive_PvpEnd from the GetUserData section and read by set_DropItem, so parsing
    /// must finish before the reward icons are built.
    /// </summary>
    private List<ItemIconData> m_GetItemDataList = new List<ItemIconData>();   // 획득 아이템 정보들

	/// <summary>
	/// Spacing for party icons, which are centred on m_UnitListTr; reward icons instead start at
	/// m_GetItemTr's origin with m_fItemListGap between them.
	/// </summary>
	private float m_fListGap = 150.0f;
	private float m_fItemListGap = 95.0f;

	public override void BringIn() {
		base.BringIn();
		// m_bInit limits this block to one run, so repeated BringIn calls neither re-apply the
		// rewards nor add a second OnClick handler.
		if(m_bInit == false) {
			m_bInit = true;
			set_PartyUnitList();
			m_pWinObj.SetActive( ThreeBattleManager.instance.pvpResult == BattleResult.Win );
			m_pFailObj.SetActive( ThreeBattleManager.instance.pvpResult != BattleResult.Win );
			// Any non-win result shows the fail object, and its sprite then tells Draw from Lose.
			if( ThreeBattleManager.instance.pvpResult != BattleResult.Win )
				m_failSprite.SetSprite( ThreeBattleManager.instance.pvpResult==BattleResult.Draw ? "DrawTextImg" : "LoseTextImg"  );
			m_BtnOk.OnClick += OkBtnUI;
			Receive_PvpEnd( ThreeBattleManager.instance.pvpResultDic );
			NetManager.instance.reciveUpdateMiEvt( ThreeBattleManager.instance.pvpResultDic );

			// Win and Draw share one sound and Lose has another; any other result plays none.
			switch( ThreeBattleManager.instance.pvpResult ) {
			case BattleResult.Win:
			case BattleResult.Draw:
				SoundManager.instance.playFxSound (SoundIndex.Gacha_hero);
				break;
			case BattleResult.Lose:
				SoundManager.instance.playFxSound (SoundIndex.in_fail);
				break;
			}
		}
	}

	void Receive_PvpEnd( Dictionary<string, object> _pData ) {
		UserMain.instance.updatePvpResult( _pData );
		
		if(_pData.ContainsKey(JsonKey.UserExp)) {
			int lv = JsonDecode.toInt(JsonKey.UserLv, _pData);
			int exp = JsonDecode.toInt(JsonKey.UserExp, _pData);
			// Taken before updatePlayerLvExp, so the gain is measured against the stored
			// experience: with 1200 stored and 1350 received, 150 is shown.
			int uppExp = exp-UserMain.instance.playerExp;
			UserMain.instance.updatePlayerLvExp(lv, exp);
			
			m_GetTeamExpText.text = TextData.FormatText(TextData.StatInfoText[4], uppExp);
		}
		
		MoneyType _type = MoneyType.None;
		int _id = 0;
		long _count = 0;
		
		// Each entry is a [type, id, count] list; these are only collected for display and are not
		// applied to the user here.
		if(_pData.ContainsKey(JsonKey.GetUserData)) {
			List<object> getItem = JsonDecode.toList(JsonKey.GetUserData, _pData);
			for(int i=0; i<getItem.Count; i++) {
				List<object> _listData = ((List<object>)getItem[i]);
				_type = (MoneyType)Convert.ToInt32(_listData[0]);
				_id = Convert.ToInt32(_listData[1]);
				int count = Convert.ToInt32(_listData[2]);
				m_GetItemDataList.Add(new ItemIconData(_type, _id, count));
			}
		}
		
		// Goods entries are [type, amount] pairs read as 64-bit values, while the three sections
		// below carry [id, count] pairs under a fixed MoneyType.
		if(_pData.ContainsKey(JsonKey.Goods)) {
			List<object> getItem = JsonDecode.toList(JsonKey.Goods, _pData);
			for(int i=0; i<getItem.Count; i++) {
				List<object> _listData = ((List<object>)getItem[i]);
				
				_type = (MoneyType)Convert.ToInt32(_listData[0]);
				_count = Convert.ToInt64(_listData[1]);
				UserMain.instance.updateSeverPoint(_type, _count);
			}
		}
		
		if(_pData.ContainsKey(JsonKey.SoStn)) {
			List<object> getItem = JsonDecode.toList(JsonKey.SoStn, _pData);
			for(int i=0; i<getItem.Count; i++) {
				List<object> _listData = ((List<object>)getItem[i]);
				
				_id = Convert.ToInt32(_listData[0]);
				_count = Convert.ToInt32(_listData[1]);
				UserMain.instance.updateSeverPoint(MoneyType.SoStn, _id, _count);
			}
		}
		
		if(_pData.ContainsKey(JsonKey.PmtMtrLst)) {
			List<object> getItem = JsonDecode.toList(JsonKey.PmtMtrLst, _pData);
			for(int i=0; i<getItem.Count; i++) {
				List<object> _listData = ((List<object>)getItem[i]);
				
				_id = Convert.ToInt32(_listData[0]);
				_count = Convert.ToInt32(_listData[1]);
				UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, _id, _count);
			}
		}
		
		if(_pData.ContainsKey(JsonKey.EtcItLst)) {
			List<object> getItem = JsonDecode.toList(JsonKey.EtcItLst, _pData);
			for(int i=0; i<getItem.Count; i++) {
				List<object> _listData = ((List<object>)getItem[i]);
				
				_id = Convert.ToInt32(_listData[0]);
				_count = Convert.ToInt32(_listData[1]);
				UserMain.instance.updateSeverPoint(MoneyType.EtcIt, _id, _count);
			}
		}
		
		set_DropItem();
	}

	public override void backPopUp() {
		Release();
		base.backPopUp();
	}

    private void set_PartyUnitList() {
        // The starting x centres n icons around zero: with 3 units and a 150 gap, x is -150,
        // giving -150, 0 and 150. Positions follow the party slot index, so a skipped slot leaves
        // its place empty.
        float x = (((float)GameData.battlePartyList.Count) / 2.0f) * -m_fListGap + m_fListGap / 2.0f;
        for (int i = 0; i < GameData.battlePartyList.Count; i++) {
            UnitData data = UserMain.instance.get_UnitData(GameData.battlePartyList[i]);
            if (data == null)
                continue;

            Unit_IconObj iconUi = UIManager.instance.MakeUnitIconObj(m_UnitListTr, new Vector3(x + (i * m_fListGap), 0.0f, 0.0f));
            iconUi.set_UnitData(data);
            m_pPartyUnitIcon.Add(iconUi);
        }
    }

    private void set_DropItem() {
        for (int i = 0; i < m_GetItemDataList.Count; i++) {
            // Reward i sits i*95 to the right of m_GetItemTr, and its scale is reset to one after
            // creation.
            Item_IconObj item = UIManager.instance.MakeItemIconObj(m_GetItemTr, new Vector3((float)i * m_fItemListGap, 0.0f, 0.0f));
            item.transform.localScale = Vector3.one;
            item.set_IconData(m_GetItemDataList[i]);
            item.set_HaveNum(m_GetItemDataList[i].count);
            m_GetItemList.Add(item);
        }
    }

	void GameGuideUI() {
		PopUpManager.instance.addPopDialog(PopUpUI.GameGuidePopUp, new PopupData(string.Empty, guidePopResult));
	}

	void guidePopResult(PopResult _res, object _param) {
		if(_res == PopResult.Yes) {
			OkBtnUI();
		}
	}

	void OkBtnUI() {
		BattleManager.instance.set_BattleState(BattleState.ReleaseBattle);
		
		Main.instance.set_State(MainState.EndGame);
		// Opens the lobby menu only when no UI is current after the state change.
		if(UIManager.instance.NowUiBase() == null)
			UIManager.instance.addUIMenu(UI_InfoType.Lobby_Menu);
	}

    /// <summary>
    /// Called from backPopUp before the base class closes the popup; clearing the lists leaves
    /// nothing to be released twice.
    /// </summary>
    private void Release() {
        for (int i = 0; i < m_GetItemList.Count; i++)
            m_GetItemList[i].Release();
        m_GetItemList.Clear();

        for (int i = 0; i < m_pPartyUnitIcon.Count; i++)
            m_pPartyUnitIcon[i].Release();
        m_pPartyUnitIcon.Clear();
    }
}
