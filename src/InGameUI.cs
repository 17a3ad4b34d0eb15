/*
 * Drives the in-battle HUD. Awake registers it with UIManager, and init_InGameUI then sets up the
 * buttons, the player panels and the daily-dungeon percent display for the current uiInfoType and
 * battle state before it wires the touch handlers. Update runs the percent counting animation each
 * frame, rewrites the time text when its whole-second value changes, and shows the hidden top bar
 * again once a boss phase starts. Per-unit events such as HP, cooldown, selection and kills go to
 * m_HeroInfoObjUI; in PvP-style modes, pvpPlayerInfo[1] is the player's panel and [0] is the
 * enemy's.
 */
using UnityEngine;

public class InGameUI : UIBase {
	#region Variable
	/// <summary>
	/// Length in seconds of the percent counting animation; update_WavePerAni clamps its elapsed
	/// time to this.
	/// </summary>
	private const float m_fCountingAniTime = 0.5f;

	public tk2dUIItem m_SkipBtn;

	public GameObject m_TopUIObj;
	public tk2dUIItem m_PauseBtn;
	public tk2dUIItem m_CameraBtn;
	public tk2dUIItem m_ChatBtn;

	public tk2dTextMesh m_CameraNumTextMesh;

	public tk2dTextMesh m_GoldNumTextMesh;
	public tk2dTextMesh m_ItemNumTextMesh;
	public tk2dTextMesh m_RoundTextMesh;
	public tk2dTextMesh m_LeftTimeTextMesh;
	/// <summary>
	/// Cached in Awake for Update's per-frame scaling; it stays null when m_LeftTimeTextMesh is
	/// unassigned, and Update checks the mesh before using it.
	/// </summary>
	private Transform m_LeftTimeTextTrans;
	public tk2dSprite m_GoldIconSp;
	public tk2dSprite m_BoxIconSp;
	public GameObject m_TimeInfoObj;
	public tk2dUIToggleButton m_AutoBtn;
	public tk2dUIToggleButton m_SpeedBtn;
	public HeroInfoObjUI m_HeroInfoObjUI;
	public tk2dUIItem m_NextBtn;
	public Transform m_NextArrowTrans;

	public PvPPlayerInfo[] pvpPlayerInfo;

	bool m_bDailyDungeon = false;
	/// <summary>
	/// Value the counting animation starts from; m_nAniPerNum is the value shown mid-animation and
	/// m_nPerNum is the target.
	/// </summary>
	int m_nPrePerNum = 0;
	int m_nAniPerNum = 0;
	int m_nPerNum = 0;
	bool m_bPerAni = false;
	float m_fPerAniTime = 0;
	/// <summary>
	/// True while the top bar is hidden for boss or raid modes; Update watches the battle state
	/// only while this is set.
	/// </summary>
	bool m_bTopHide = false;
	/// <summary>
	/// Set by the first set_TimeTowerDebuff call, so later calls return without replaying the
	/// effect.
	/// </summary>
	bool m_bShowEffect = false;

	#endregion

	void Awake() {
		UIManager.instance.m_pGameUI.set_InGameUI(this);

		if(m_LeftTimeTextMesh != null) {
			m_LeftTimeTextTrans = m_LeftTimeTextMesh.transform;
		}
	}
	
	public void set_DamageRank(int _raidIndex, int _rank, int _damage) {
		m_HeroInfoObjUI.set_DamageRank(_raidIndex, _rank, _damage);
	}

	/// <summary>
	/// Last whole-second roundPlayTime shown, for example 29 for 29.7; the text is rebuilt only
	/// when the truncated value changes.
	/// </summary>
	private int m_nUIRoundPlayTime = 0;

	#region Init

	/// <summary>
	/// Real raid mode wires none of pause, next or auto, raid mode hides pause, and guild mode
	/// wires only auto. The skip, speed, camera and chat buttons are hooked only when they are
	/// assigned.
	/// </summary>
	private void addTouchEvent() {
		if(m_SkipBtn != null) {
			m_SkipBtn.OnClick += SkipBtnUI;
		}

		if(uiInfoType == UI_InfoType.InGameRealRaidUI) {

		} else if(uiInfoType == UI_InfoType.InGameGuildUI) {
			m_AutoBtn.OnToggle += TouchAutoBtn;
		} else if(uiInfoType == UI_InfoType.InGameRaidUI) {
			m_PauseBtn.gameObject.SetActive(false);
			m_AutoBtn.OnToggle += TouchAutoBtn;
		} else { 
			m_PauseBtn.OnClick += PauseBtnUI;
			m_NextBtn.OnClick += NextBtnUI;
			m_AutoBtn.OnToggle += TouchAutoBtn;
		}

		if(m_SpeedBtn != null) {
			m_SpeedBtn.OnToggle += TouchSpeedBtn;
		}
		if(m_CameraBtn != null) {
			m_CameraBtn.OnClick += TouchCameraBtn;
		}
		if(m_ChatBtn != null) {
			m_ChatBtn.OnClick += TouchCahtBtn;
		}
	}

	public void addIngameUnit(int _index, ComponentController _pCon) {
		m_HeroInfoObjUI.add_HeroIcon(_pCon, true);
	}

	// 인게임 UI LOAD 전 기본 정보용
	public virtual void init_InGameUI() {
		// Guild battles build their icons through the virtual set_HeroUnitIcon and
		// set_MonUnitIcon, which do nothing in this class; every other mode fills hero icons
		// directly.
		if(BattleManager.instance.battleState == BattleState.InitGuildBattle) {
			set_HeroUnitIcon(UnitManager.instance.heroUnitList);
			set_MonUnitIcon(UnitManager.instance.monUnitList);
		} else {
			m_HeroInfoObjUI.set_HeroIcon(UnitManager.instance.heroUnitList, true);
		}

		// The speed button is hidden in guild, real raid and three-battle modes, in a raid boss
		// battle, and on the plain stage UI while get_StageStarNum(66) returns 0. Otherwise it
		// mirrors BattleManager.bSpeedUp, and change_Speed applies the time state from
		// GameData.bSpeedUp.
		if(m_uiInfoType != UI_InfoType.InGameGuildUI && m_uiInfoType != UI_InfoType.InGameRealRaidUI && m_uiInfoType != UI_InfoType.InGameThreeBattleUI) {
			if((uiInfoType == UI_InfoType.InGameBossUI && BattleManager.instance.isRaidBossBattle) || (uiInfoType == UI_InfoType.InGameUI && UserMain.instance.get_StageStarNum(66) == 0)) {
				set_SpeedBtnActive(false);
			} else {
				set_SpeedBtnActive(true);
				m_SpeedBtn.IsOn = BattleManager.instance.bSpeedUp;
				change_Speed();
			}
		} else {
			set_SpeedBtnActive(false);
		}
		
		// Pause is hidden while a compulsory tutorial runs. The plain stage UI also hides auto
		// under the same star check that hides speed.
		if(uiInfoType != UI_InfoType.InGameRaidUI && uiInfoType != UI_InfoType.InGameRealRaidUI) {
			m_AutoBtn.IsOn = BattleManager.instance.bAuto;
			if(uiInfoType == UI_InfoType.InGameUI && UserMain.instance.get_StageStarNum(66) == 0) {
				m_AutoBtn.gameObject.SetActive(false);
			}
			if(m_PauseBtn != null) {
				m_PauseBtn.gameObject.SetActive(!TutoManager.instance.CheckGet_CompulsionTuto());
			}
		}

		// Raid UI skips the block above but still shows the current auto state.
		if(uiInfoType == UI_InfoType.InGameRaidUI) {
			m_AutoBtn.IsOn = BattleManager.instance.bAuto;
		}

		// Chat takes the camera button's world position before the camera button moves into the
		// hidden pause slot; swapping these two lines would put both buttons in the same place.
		if(uiInfoType == UI_InfoType.InGamePvpUI) {
			pvpPlayerInfo[0].setPlayer(RankBattleManager.instance.battleEnemyUser, TeamType.Monster);
			pvpPlayerInfo[1].setPlayer(RankBattleManager.instance.myRankData, TeamType.Hero);
			m_PauseBtn.gameObject.SetActive(false);
			m_ChatBtn.transform.position = m_CameraBtn.transform.position;
			m_CameraBtn.transform.localPosition = m_PauseBtn.transform.localPosition;
		} else if(uiInfoType == UI_InfoType.InGameEvdafenUI) {
			EvdafenMonsterData evdafenEnemy = (EvdafenMonsterData)EvdafenManager.instance.selectEvdafenData;
			pvpPlayerInfo[0].setPlayer(evdafenEnemy.userNick, TeamType.Monster, evdafenEnemy.repMonIdx, 0);
			pvpPlayerInfo[1].setPlayer(UserMain.instance.playerNickName, TeamType.Hero, UserMain.instance.RepMonIdx, 0);

		} else if(uiInfoType == UI_InfoType.InGameBossUI || uiInfoType == UI_InfoType.InGameRaidUI) {
			m_TopUIObj.SetActive(false);
			m_bTopHide = true;
			if(m_SkipBtn != null) {
				m_SkipBtn.gameObject.SetActive(true);
			}

		} else if(uiInfoType == UI_InfoType.InGameThreeBattleUI) {
			pvpPlayerInfo[0].setThreeBattlePlayer(ThreeBattleManager.instance.battleEnemyUser, TeamType.Monster);
			pvpPlayerInfo[1].setThreeBattlePlayer(ThreeBattleManager.instance.myRankData, TeamType.Hero);
			m_PauseBtn.gameObject.SetActive(false);
			m_ChatBtn.transform.position = m_CameraBtn.transform.position;
			m_CameraBtn.transform.localPosition = m_PauseBtn.transform.localPosition;
		}

		addTouchEvent();

		set_selectHero(true, null);

		// Clears the counting state so values from a previous battle do not become the start point
		// of the first set_WavePerText.
		m_bPerAni = false;
		m_nAniPerNum = 0;
		m_nPrePerNum = 0;
		m_nPerNum = 0;
		m_fPerAniTime = 0.0f;


		// Daily dungeons show a percent in the round text at half scale, counting up from 0, and
		// remove_RoundMon leaves that text untouched.
		m_bDailyDungeon = GameData.SelectStage != null && GameData.SelectStage.dungeonType == DungeonType.Daily;
		if(m_bDailyDungeon) {
			set_WavePerText(0);
			if(m_RoundTextMesh != null) {
				m_RoundTextMesh.scale = new Vector3(0.5f, 0.5f, 1f);
			}
			if(m_TimeInfoObj != null) {
				m_TimeInfoObj.SetActive(false);
			}
		}

		// The camera index is shown 1-based, so index 0 displays "1".
		set_CameraNumText(GameData.MapCameraTransNo);
	}

	private void set_CameraNumText(int _num) {
		if(m_CameraNumTextMesh != null) {
			m_CameraNumTextMesh.text = (_num + 1).ToString();
		}
	}

	private void set_SpeedBtnActive(bool _bActive) {
		if(m_SpeedBtn == null) {
			return;
		}

		m_SpeedBtn.gameObject.SetActive(_bActive);
	}

	/// <summary>
	/// The effect plays on units in heroIconObjList at the same index as each left icon with an
	/// active debuff marker. That list therefore needs at least as many entries as
	/// leftHeroIconObjList.
	/// </summary>
	public void set_TimeTowerDebuff() {
		if(m_bShowEffect) {
			return;
		}

		m_bShowEffect = true;
		for(int i = 0; i < m_HeroInfoObjUI.leftHeroIconObjList.Count; i++) {
			if(m_HeroInfoObjUI.leftHeroIconObjList[i].m_TribeDebuffObj.activeSelf) {
				PunchScale.Do(m_HeroInfoObjUI.leftHeroIconObjList[i].m_TribeDebuffObj, Vector3.one * 2, 1f, 0.0f, null, null);
				GameObject effect = Instantiate(Resources.Load(TextData.StateEffectPath("skull_purple"))) as GameObject;
				EffectManager.instance.attachUnitEffect(effect, m_HeroInfoObjUI.heroIconObjList[i].con, UnitEffPos.Head);
			}
		}
	}

	public override void BringIn() {
		base.BringIn();
		UIManager.instance.hide_TopUI(true);
	}

	/// <summary>
	/// Releases every panel in pvpPlayerInfo, so each entry must be non-null.
	/// </summary>
	public override void backPopUp() {
		base.backPopUp();
		if(m_HeroInfoObjUI != null) {
			m_HeroInfoObjUI.remove_HeroIcon();
		}
		if(pvpPlayerInfo != null) {
			for(int i = 0; i < pvpPlayerInfo.Length; i++) {
				pvpPlayerInfo[i].Release();
			}
		}
	}

	public virtual void set_GuildBattleUnitDie(ComponentController _dieCon, ComponentController _changeCon, bool _bHero) {

	}

	/// <summary>
	/// Only the first icon bound to the attacker gets the new count. A null attacker leaves all
	/// counts unchanged.
	/// </summary>
	public virtual void set_GuildBattleKillInfo(ComponentController _dieCon, ComponentController _attackCon) {
		if(_attackCon == null) {
			return;
		}

		_attackCon.guildBattleKillCnt++;
		for(int i = 0; i < m_HeroInfoObjUI.heroIconObjList.Count; i++) {
			if(m_HeroInfoObjUI.heroIconObjList[i].con == _attackCon) {
				m_HeroInfoObjUI.heroIconObjList[i].set_KillCount(_attackCon.guildBattleKillCnt);
				break;
			}
		}
	}


	public virtual void set_HeroUnitIcon(System.Collections.Generic.List<ComponentController> _conList) {

	}

	public virtual void set_MonUnitIcon(System.Collections.Generic.List<ComponentController> _monList) {

	}

	#endregion

	public virtual void Update() {
		if(m_bPerAni) {
			update_WavePerAni();
		}

		if(m_LeftTimeTextMesh != null) {
			if(m_nUIRoundPlayTime != (int)BattleManager.instance.roundPlayTime) {
				m_nUIRoundPlayTime = (int)BattleManager.instance.roundPlayTime;
				// At 30 and at each second below 10, the scale jumps to DefineClass.gDoubleVector
				// and then eases back. At exactly 10 the text turns red, and set_RoundStart
				// restores white.
				if(m_nUIRoundPlayTime == 30 || m_nUIRoundPlayTime < 10) {
					m_LeftTimeTextTrans.localScale = DefineClass.gDoubleVector;
				} else if(m_nUIRoundPlayTime == 10) {
					m_LeftTimeTextMesh.color = Color.red;
				}
				m_LeftTimeTextMesh.text = TimeManager.instance.get_BattleTimeText(m_nUIRoundPlayTime);
			}
			// Unity compares Vector3 with a small tolerance, so easing stops once the scale is
			// close to one. The Slerp factor is deltaTime*10, about 0.17 per frame at 60 fps.
			if(m_LeftTimeTextTrans.localScale != Vector3.one) {
				m_LeftTimeTextTrans.localScale = Vector3.Slerp(m_LeftTimeTextTrans.localScale, Vector3.one, Time.deltaTime * 10);
			}
		}

		// While the bar is hidden, skip is visible except during Story. The first boss phase shows
		// the bar, hides skip and ends this check for good.
		if(m_bTopHide) {
			if(m_SkipBtn != null) {
				if(BattleManager.instance.battleState == BattleState.Story) {
					m_SkipBtn.gameObject.SetActive(false);
				} else {
					m_SkipBtn.gameObject.SetActive(true);
				}
			}

			if(BattleManager.instance.battleState == BattleState.GuildRaid || BattleManager.instance.battleState == BattleState.StgBossBattle) {
				m_TopUIObj.SetActive(true);
				m_bTopHide = false;
				if(m_SkipBtn != null) {
					m_SkipBtn.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Returns the box icon's position for every money type, or the zero vector when no box sprite
	/// is assigned.
	/// </summary>
	public Vector3 get_ItemIconPos(MoneyType _moneyType) {
		if(m_BoxIconSp == null) {
			return Vector3.zero;
		}

		return m_BoxIconSp.transform.position;
	}

	/// <summary>
	/// Gold updates the gold text; every other money type updates the item text.
	/// </summary>
	public void set_ItemText(MoneyType _moneyType, int _nTxt) {
		if(_moneyType == MoneyType.Gold) {
			m_GoldNumTextMesh.text = _nTxt.ToString();
		} else {
			m_ItemNumTextMesh.text = _nTxt.ToString();
		}
	}

	public void set_selectHero(bool bHero, ComponentController _pUnit) {
		if(bHero) {
			m_HeroInfoObjUI.set_selectHero(_pUnit);
		}
	}

	#region Per Score
	/// <summary>
	/// Restarts the animation from the value currently on screen, not from the old target. For
	/// example, if 0→50 is showing 20 when a call sets 80, the display counts 20→80 over 0.5 s.
	/// </summary>
	public void set_WavePerText(int _per) {
		m_nPrePerNum = m_bPerAni ? m_nAniPerNum : m_nPerNum;
		m_bPerAni = true;
		m_nPerNum = _per;

		m_fPerAniTime = 0.0f;
	}

	void update_WavePerAni() {
		m_fPerAniTime += Time.deltaTime;
		m_fPerAniTime = Mathf.Clamp(m_fPerAniTime, 0.0f, m_fCountingAniTime);
		// Linear value truncated to int; at 0.25 s on 20→80 it gives 20+60*0.5 = 50.
		m_nAniPerNum = (int)(Mathf.Lerp(m_nPrePerNum, m_nPerNum, (m_fPerAniTime / m_fCountingAniTime) ) );
		// The last frame snaps to the target because the truncated float could fall one short,
		// such as 79.999 becoming 79.
		if(m_fPerAniTime == m_fCountingAniTime) {
			m_nAniPerNum = m_nPerNum;
		}
		_set_WavePerText(m_nAniPerNum);

		if(m_fPerAniTime >= m_fCountingAniTime) {
			m_fPerAniTime = m_fCountingAniTime;
			m_bPerAni = false;
		}
	}

	private void _set_WavePerText(int _per) {
		if(m_RoundTextMesh != null) {
			m_RoundTextMesh.text = string.Format(TextData.StatInfoText[3], _per);
		}
	}

	public void set_RoundStart() {
		if(m_LeftTimeTextMesh != null) {
			m_LeftTimeTextMesh.color = Color.white;
		}
	}

	public void remove_RoundMon(BattleRound _round) {
		if(m_RoundTextMesh != null && !m_bDailyDungeon) {
			m_RoundTextMesh.text = string.Format(TextData.StatInfoText[9], (int)_round, "3");
		}
	}

	#endregion

	/// <summary>
	/// Enemy HP never reaches m_HeroInfoObjUI; only GameUnit owners refresh the PvP panels.
	/// </summary>
	public void update_Hp(float _hp, ComponentController _con) {
		if(_con.get_TeamType() == TeamType.Hero) {
			m_HeroInfoObjUI.update_Hp(_hp, _con);
			if(uiInfoType == UI_InfoType.InGamePvpUI || uiInfoType == UI_InfoType.InGameEvdafenUI || uiInfoType == UI_InfoType.InGameThreeBattleUI) {
				if(_con.unitOwnerType == UNIT_OWNER.GameUnit) {
					pvpPlayerInfo[1].update_Hp();
				}
			}
		} else {
			if(uiInfoType == UI_InfoType.InGamePvpUI || uiInfoType == UI_InfoType.InGameEvdafenUI || uiInfoType == UI_InfoType.InGameThreeBattleUI) {
				if(_con.unitOwnerType == UNIT_OWNER.GameUnit) {
					pvpPlayerInfo[0].update_Hp();
				}
			}
		}
	}

	public void skillCoolTimeEvent(ComponentController _pCon) {
		m_HeroInfoObjUI.skillCoolTimeEvent(_pCon);
	}

	public Vector3 get_UnitIconPos(ComponentController _pCon) {
		return m_HeroInfoObjUI.get_UnitIconPos(_pCon);
	}

	#region Touch
	/// <summary>
	/// Written to both BattleManager and GameData, so init_InGameUI sees the choice again later.
	/// </summary>
	void TouchAutoBtn(tk2dUIToggleButton btn) {
		bool bAuto = btn.IsOn;
		BattleManager.instance.bAuto = bAuto;
		GameData.bBattleAuto = bAuto;
	}

	/// <summary>
	/// Does nothing while a tutorial plays.
	/// </summary>
	void TouchCahtBtn() {
		if(TutoManager.instance.IsPlay) {
			return;
		}
		GameData.LinkChatType = ChattingKind.Chanel;
		UIManager.instance.addUIMenu(UI_InfoType.ChattingUI);
	}

	void TouchCameraBtn() {
		CastleManager.instance.CameraAniChange();
		set_CameraNumText(GameData.MapCameraTransNo);
	}

	void TouchSpeedBtn(tk2dUIToggleButton btn) {
		bool bSpeed = btn.IsOn;
		BattleManager.instance.bSpeedUp = bSpeed;
		GameData.bSpeedUp = bSpeed;
		change_Speed();
	}

	/// <summary>
	/// Reads GameData, so TouchSpeedBtn must store the flag before calling this.
	/// </summary>
	void change_Speed() {
		TimeManager.instance.set_TimeState(GameData.bSpeedUp ? TimeState.SpeedUp : TimeState.Normal);
	}

	void NextBtnUI() {
		BattleManager.instance.set_BattleState(BattleState.MoveBattle);
		set_ActiveNextBtn(false);
	}

	void PauseBtnUI() {
		BattleManager.instance.pauseGamePop();
	}

	void SkipBtnUI() {
		BattleManager.instance.skip_BossRaid();
	}

	#endregion

	/// <summary>
	/// Each icon's scale is reset to one before the punch, so a punch that starts during an earlier
	/// one begins from normal size.
	/// </summary>
	public void set_IconAni(MoneyType moneyType) {
		switch(moneyType) {
		case MoneyType.Gold:
			SoundManager.instance.playFxSound(SoundIndex.Menu_buy);
			m_GoldIconSp.gameObject.transform.localScale = Vector3.one;
			PunchScale.Do(m_GoldIconSp.gameObject, new Vector3(1.2f, 1.2f, 1.0f), 0.5f, 0.0f, null, null);
			break;

		default:
			SoundManager.instance.playFxSound(SoundIndex.In_count);
			m_BoxIconSp.gameObject.transform.localScale = Vector3.one;
			PunchScale.Do(m_BoxIconSp.gameObject, new Vector3(1.2f, 1.2f, 1.0f), 0.5f, 0.0f, null, null);
			break;
		}
	}

	public void set_ActiveNextBtn(bool _bActive) {
		if(m_NextBtn == null) {
			return;
		}

		m_NextBtn.gameObject.SetActive(_bActive);
	}

	/// <summary>
	/// Null units and monster units are ignored.
	/// </summary>
	public void set_SkillCondiFailActive(bool _bActive, ComponentController _con) {
		if(_con == null) {
			return;
		}

		if(_con.get_TeamType() == TeamType.Monster) {
			return;
		}
		m_HeroInfoObjUI.set_SkillCondiFailActive(_bActive, _con);
	}
}
