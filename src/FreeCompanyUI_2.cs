/*
 * Runs the free company screen and mostly forwards to the FreeCompanyManager_2 singleton. BringIn
 * binds the manager and the buttons once. refreshValue rebuilds the hero team and sends the start
 * request, whose reply the manager handles, and Update drives the manager every frame. Buttons
 * open popups gated on the manager's freeCompanyState. The reset flow runs through a confirmation
 * popup, a server enter request and finally the manager's reset_FreeCompany.
 */
using UnityEngine;
using System.Collections.Generic;

public class FreeCompanyUI_2 : UIBase {
	public GameObject m_AllClearObj;
	public GameObject m_LeftCountObj;
	
	public tk2dUIItem m_PopupBtn;										// Popup Button
	public tk2dUIItem m_BackBtn;										// 돌아가기 버튼
	public tk2dUIItem m_GetItemBtn;										// 아이템 획득 버튼
	public tk2dUIItem m_ResetBtn;										// 리셋 버튼
	
	public TextLabel m_ResetCountText;
	
	public tk2dSprite m_GetItemIcon;									// 아이템 획득버튼 아이콘
	
	// 보스 관련
	public tk2dUIProgressBar m_BossHpBar;								// 보스 체력
	public TextMesh m_BossHpText;										// 보스 체력 총량 / 현재 체력
	public TextMesh m_BossNameText;										// 보스 이름
	
	public Transform[] m_HeroIconTrArr;									// 영웅 레이아웃
	
	public TextMesh m_DpsText;											// 전투력 텍스트
	public TextMesh m_DpsTextNum;
	public TextMesh m_TapAttackText;
	public TextMesh m_TapAttackNumText;
	public TextMesh m_HeroAttackText;
	public TextMesh m_HeroAttackNumText;
	
	public TextMesh m_LeftTimeText;										// 남은 시간 텍스트

	public Transform m_MonIconTr;										// 몬스터 아이콘 레이아웃
	
	public tk2dUIItem m_ResetBossBtn;									// 보스 리셋 버튼
	
	private FreeCompanyManager_2 m_FreeCompanyManager;
	

	private FreeCompanyMonIcon m_FreeCompanyMonIcon;

	public FreeCompanyManager_2 freeCompanyManager {
		get {
			return m_FreeCompanyManager;
		}
	}
	
	public List<FreeCompanyInGameUnitIconObj> ingameUnitList {
		get {
			return m_InGameUnitIconList;
		}
	}
	
	public FreeCompanyMonIcon freeCompanyMonIcon {
		get {
			return m_FreeCompanyMonIcon;
		}
		set {
			m_FreeCompanyMonIcon = value;
		}
	}
	
	List<FreeCompanyInGameUnitIconObj> m_InGameUnitIconList = new List<FreeCompanyInGameUnitIconObj>();
	
	public override void BringIn ()
	{
		base.BringIn ();
		
		// The m_bInit guard keeps repeated BringIn calls from subscribing the button handlers
		// twice. set_Start gives the manager this UI.
		if(!m_bInit) {
			m_bInit = true;
			
			m_FreeCompanyManager = FreeCompanyManager_2.instance;
			freeCompanyManager.set_Start(this);
			
			m_BackBtn.OnClick += BackBtnUI;
			m_ResetBtn.OnClick += ResetBtnUI;
			m_ResetBossBtn.OnClick += BossResetBtnUI;
			m_GetItemBtn.OnClick += GetItemBtnUI;
			
			EffectManager.instance.addUIOneShotEffect("mercenary_00",m_GetItemIcon.transform, new Vector3(0,1.5f,-5.0f));			

			TutoManager.instance.BtnAdd(50, m_ResetBossBtn.gameObject);
			TutoManager.instance.BtnAdd(74, m_BackBtn.gameObject);
		}
	}

	public override void refreshValue ()
	{
		base.refreshValue ();

		// The team and stats are reset first, then the manager's unit list is sent. The reply goes
		// to Receive_FreeCompanyStart on the manager.
		freeCompanyManager.make_HeroTeam();
		freeCompanyManager.reset_StatInfo();
		
		NetManager.instance.Send_FreCmyStart(freeCompanyManager.freeCompanyUnitList, freeCompanyManager.Receive_FreeCompanyStart);		// update UI
	}
	
	public override void backPopUp ()
	{
		base.backPopUp ();
	}
	
	///////////////////////////////////////////
	// Update

	public void Update () {
		freeCompanyManager.update_FreeCompany();
	}
	
	public void OnApplicationQuit() {
		// When the application quits, the manager is told to send its tap damage.
		FreeCompanyManager_2.instance.Send_TapDamage();
	}
	
	///////////////////////////////////////////
	// Btn
	
	void BackBtnUI () {
		freeCompanyManager.back_FreeCompany();
	}
	
	void BossResetBtnUI () {
		// The boss reset popup is offered only during battle; in any other state the click does
		// nothing.
		if(FreeCompanyManager_2.instance.freeCompanyState != FreeCompanyState.FreeCompanyBattle) {
			return;
		}
		
		UIManager.instance.addUIMenu(UI_InfoType.FreeCompanyBossResetUI);		// Boss Reset Ok Cancel Popup
	}
	
	void GetItemBtnUI () {
		// The item popup opens only in the battle or all-clear state. Any other state falls
		// through the switch with no effect.
		switch(FreeCompanyManager_2.instance.freeCompanyState) {
		case FreeCompanyState.FreeCompanyBattle:
		case FreeCompanyState.AllClear:
			UIManager.instance.addUIMenu(UI_InfoType.FreeCompanyGetItemUI);
			break;
		}
	}
	
	/// <summary>
	/// 리셋버튼 UI.
	/// </summary>
	void ResetBtnUI () {
		// Reset is allowed only after everything is cleared; otherwise a timed notice is shown.
		if(FreeCompanyManager_2.instance.freeCompanyState != FreeCompanyState.AllClear) {
			PopUpManager.instance.addTimePopDialog(TextData.FreeCompanyText[13]);
			return;
		}
		
		// Before the reset time, the wait is shown in its largest whole unit. For example, 1 day 5
		// hours shows 1 with the day text, 3 hours 20 minutes shows 3 with the hour text, and
		// anything under an hour shows minutes. The message also receives freeCompanyList.Count -
		// 1.
		if(TimeManager.instance.Now < FreeCompanyManager_2.instance.resetTimeData) {
			System.TimeSpan sampleTimeSpan = FreeCompanyManager_2.instance.resetTimeData - TimeManager.instance.Now;

			string timeStr = null;
			if(sampleTimeSpan.Days > 0)
				timeStr = string.Format(TextData.StatInfoText[7], sampleTimeSpan.Days, TextData.TimeText[8]);
			else if(sampleTimeSpan.Hours > 0)
				timeStr = string.Format(TextData.StatInfoText[7], sampleTimeSpan.Hours, TextData.TimeText[9]);
			else
				timeStr = string.Format(TextData.StatInfoText[7], sampleTimeSpan.Minutes, TextData.TimeText[10]);
			
			PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Notice, null, string.Format(TextData.FreeCompanyText[7], timeStr, FreeCompanyManager_2.instance.freeCompanyList.Count - 1)));
		}
		else
			PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, null, TextData.FreeCompanyText[8], ResetFreeCompanyPopResult));
	}

	void ResetFreeCompanyPopResult (PopResult res, object o) {
		if(res == PopResult.Yes) {
			// Loading stays on until Receive_FreCmyEnter turns it off and passes the reply to the
			// manager.
			UIManager.instance.showLoading(true);
			NetManager.instance.Send_FreCmyEnter(true, Receive_FreCmyEnter);
		}
	}

	void Receive_FreCmyEnter (Dictionary<string, object> _data) {
		UIManager.instance.showLoading(false);
		freeCompanyManager.reset_FreeCompany(_data);
	}
}
