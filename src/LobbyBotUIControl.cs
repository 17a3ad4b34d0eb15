/*
 * Drives the lobby's bottom menu bar. Every button in m_aMenu_ListButton goes through one click
 * handler that opens a bottom menu, a UI or nothing when a level or open check fails. Icons in
 * m_AlarmIcons are badges fed from three places: slots 3 and 4 by a polling coroutine restarted on
 * each enable, slot 2 by a mission callback, and slot 1 by check_UnitAlarm when something calls
 * it. update_ListButton shows buttons from index 3 up only while the lobby menu is the current UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbyBotUIControl : MonoBehaviour {
	public tk2dUIItem[] m_aMenu_ListButton;
	public GameObject[] m_AlarmIcons;

	bool m_bInit;

	#region ManagedMethod
	void Start () {
		for( int i = 0; i < this.m_aMenu_ListButton.Length; ++i ) {
			this.m_aMenu_ListButton[i].OnClickUIItem += click_MenuListBtn;
			// Tutorial ids are offset so button i registers as 6 + i, e.g. the guild button at
			// index 3 becomes id 9.
			TutoManager.instance.BtnAdd( 6 + i, this.m_aMenu_ListButton[i].gameObject );
		}
	}

	void OnEnable () {
		StartCoroutine( AlarmUpdate( 1.0f ) );
		MissionManager.instance.addAlramDelegate( MissionAlarmDelegate );
	}
	#endregion

	#region OtherMethod
	/// <summary>
	/// Loops until Unity stops the coroutine when the object is disabled, and OnEnable starts it
	/// again; _nTime is the wait between passes.
	/// </summary>
	IEnumerator AlarmUpdate ( float _nTime ) {
		while(true) {
			// 길드
			this.m_AlarmIcons[3].SetActive( 
				UserMain.instance.playerLv >= 20 &&
				( GuildManager.instance.check_GuildBossRaidTime() || GuildManager.instance.check_GuildBattleTime() )
			);

			// Once gacha is open, the badge is lit by any of three conditions, checked in order: a
			// due gold gacha with at least one ticket, a due bell gacha, or the event gauge time
			// still ahead.
			if( UserMain.instance.check_GachaOpen(false) == false ) {
				// 가챠오픈 기준이 안됬을 경우
				m_AlarmIcons[4].SetActive(false);
			} 
			else if( TimeManager.instance.Now >= UserMain.instance.GoldGachaTime && UserMain.instance.playerPoint(MoneyType.DwTk) > 0 ) {
				// 무료 골드 가챠, 보유 카드
				m_AlarmIcons[4].SetActive( true );
			}
			else if( TimeManager.instance.Now >= UserMain.instance.GoBellGachaTime ) {
				// 무료 륜가챠
				m_AlarmIcons[4].SetActive( true );
			}
			else if( TimeManager.instance.Now < UserMain.instance.MonEv4GageTm ) {
				// 이벤트 게이지 차는 중
				m_AlarmIcons[4].SetActive( true );
			}
			else {
				m_AlarmIcons[4].SetActive(false);
			}

			yield return new WaitForSeconds(_nTime);
		}
	}

	void click_MenuListBtn ( tk2dUIItem _btn ) {
		if( _btn == m_aMenu_ListButton[ 0 ] ) {
			UIManager.instance.addBotUIMenu(UI_InfoType.Inventory_Main);
		}

		else if( _btn == m_aMenu_ListButton[ 1 ] ) {
			if( UserMain.instance.check_UnitUIOpen() )
				UIManager.instance.addBotUIMenu( UI_InfoType.UnitUI );
		}

		else if( _btn == m_aMenu_ListButton[ 2 ] ) {
			UIManager.instance.addBotUIMenu( UI_InfoType.MissionList_Mission );
		}

		else if( _btn == m_aMenu_ListButton[ 3 ] ) {
			// Uses the same level 20 that gates the guild badge in AlarmUpdate.
			if(checkMenuEnter(20, 4)) {
				if(UserMain.instance.GuildIdx == 0) {
					UIManager.instance.addBotUIMenu(UI_InfoType.GuildList);
				}
				else {
					UIManager.instance.addBotUIMenu(UI_InfoType.GuildMain);
				}
			}
		}

		else if( _btn == m_aMenu_ListButton[ 4 ] ) {
			if( UserMain.instance.check_GachaOpen() )
				UIManager.instance.addBotUIMenu( UI_InfoType.GachaUI );
		}

		else if( _btn == m_aMenu_ListButton[ 5 ] ) {
			UIManager.instance.Dismiss_AllUI();
			UIManager.instance.addUIMenu(UI_InfoType.CashShopUI);
		}
	}

	bool checkMenuEnter (int nLimitLv, int nKeepOutIndex) {
		return PopUpManager.instance.checkMenuEnter( nLimitLv, nKeepOutIndex );
	}

	void MissionAlarmDelegate ( bool isActive ) {
		this.m_AlarmIcons[2].SetActive(isActive);
	}

	/// <summary>
	/// Lights the unit badge when the unit UI is open and any unit reports an active action,
	/// stopping at the first one; otherwise the badge goes off.
	/// </summary>
	public void check_UnitAlarm () {
		bool _active = false;
		if(UserMain.instance.check_UnitUIOpen(false)) {
			var e = UserMain.instance.get_UnitDataDic.GetEnumerator();
			while(e.MoveNext()) {
				UnitData _ud = e.Current.Value;
				if(_ud.check_ActiveAction()) {
					_active = true;
					break;
				}
			}
		}
		this.m_AlarmIcons[1].SetActive(_active);
	}

	public void update_ListButton () {
		UIBase _con = UIManager.instance.NowUiBase();
		if( _con != null ) {
			// Starting at 3 keeps the first three buttons visible on every screen; nothing changes
			// when no UI is current.
			for( int i = 3; i < this.m_aMenu_ListButton.Length; ++i ) {
				this.m_aMenu_ListButton[i].gameObject.SetActive( _con.uiInfoType == UI_InfoType.Lobby_Menu );
			}
		}
	}
	#endregion
}
