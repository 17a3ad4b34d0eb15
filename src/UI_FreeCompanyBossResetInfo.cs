/*
 * Screen for replacing the boss picked for a free company battle: it shows the selected boss and a
 * waiting boss, and offers a reset (FreCmyBossReset with false) or a change (with true). The reset
 * reply updates GoBell and the boss list and then redraws the waiting boss. The change reply also
 * resets the boss in FreeCompanyManager_2, rebuilds the in-game UI and closes the screen. The
 * texts and which panel is shown depend on selectFreeCompanyData.monResetCount compared with the
 * free reset count and the VIP limit. Update closes the screen as soon as the manager leaves the
 * battle state.
 */
using UnityEngine;
using System.Collections.Generic;


public class UI_FreeCompanyBossResetInfo : UIBase 
{
	public GameObject		m_FirstObj;
	public GameObject		m_ResetObj;
	
	// 1-1. 첫 보스 정보
	public TextLabel		m_FirstResetInfoText;
	public tk2dUIItem		m_FirstResetBtn;
	public TextLabel		m_FirstDiaResetInfoText;
	
	// 1-2. 보스 정보
	public FreeCompanyBossInfoWindow		m_NowBossInfoWindow;
	public FreeCompanyBossInfoWindow		m_BossInfoWindow;
	public tk2dUIItem		m_ResetBtn;
	public tk2dUIItem		m_ChangeBtn;
	public tk2dUIItem		m_CloseBtn;
	
	// 2-1. 다이아로 초기화
	public TextLabel		m_DiaResetInfoText;
	
	 
	
	
	private int				m_nGradeNum = -1;
	private int gradeNum	{ get { return m_nGradeNum; } }

	private Object				ItemIconObj;
	
	private bool		m_bFirst;
	
	public override void BringIn () 
	{
		base.BringIn ();
		UIManager.instance.hide_TopUI(true);
		UIManager.instance.hide_BotBtn(true);
		
		set_NowBoss();
		
		set_WaitBoss(false);
		
		// Handlers and tutorial buttons are registered only on the first BringIn, so reopening
		// does not stack OnClick subscriptions; both reset buttons share ResetBtnUI.
		if(m_bInit == false)
		{
			m_CloseBtn.OnClick += CloseBtnUI;
			m_ResetBtn.OnClick += ResetBtnUI;
			m_FirstResetBtn.OnClick += ResetBtnUI;
			m_ChangeBtn.OnClick += ChangeBtnUI;
			
			m_NowBossInfoWindow.m_GetItemTitleText.text = TextData.FreeCompanyText[10]; // 획득한 아이템 보상
			m_BossInfoWindow.m_GetItemTitleText.text = TextData.FreeCompanyText[10]; // 획득한 아이템 보상
			m_FirstResetInfoText.text = TextData.FreeCompanyText[17]; // 보스가 당신의 제안을 거절하였습니다\n다이아를 소비하여 다른 보스와 교체하시겠습니까?
			
			m_bInit = true;
			
			// 튜토리얼 리셋버튼
			TutoManager.instance.BtnAdd(TUTO_BTN.FCBoss_ResetBtn, m_FirstResetBtn.gameObject);
			// 튜토리얼 교체버튼
			TutoManager.instance.BtnAdd(TUTO_BTN.FCBoss_ChangeBtn, m_ChangeBtn.gameObject);
		}
	}
	
	private void set_NowBoss()
	{
		// monIndex is integer-divided by 10 to get the unit number passed to set_Unit, e.g. 1234
		// gives 123.
		m_NowBossInfoWindow.set_Unit(FreeCompanyManager_2.instance.selectFreeCompanyData.monIndex/10, FreeCompanyManager_2.instance.selectFreeCompanyData.monGradeNum, false);
	}
	// 초기화 하기 보스 정보
	private void set_WaitBoss(bool _bAni)
	{
		// 처음 보스는 보상이 아닌 선택한 보스를 보여준다.
		FreeCompanyData t_WaitBossData = FreeCompanyManager_2.instance.freeCompanyList[0];
		// Until the selected entry has been reset at least once (count 0 or less), the waiting
		// window shows the selected boss itself; after that it shows entry 0 of freeCompanyList.
		if(FreeCompanyManager_2.instance.selectFreeCompanyData.monResetCount <= 0)
		{
			t_WaitBossData = FreeCompanyManager_2.instance.selectFreeCompanyData;
		}
		m_BossInfoWindow.set_Unit(t_WaitBossData.monIndex/10, t_WaitBossData.monGradeNum, _bAni);
		
		set_BotBtn();
	}
	private void set_BotBtn()
	{
		// While free resets remain, the text shows how many are left, e.g. a free count of 3 with
		// 1 used gives 2. Otherwise it shows the dia price with the remaining total, VIP
		// maxCompUnitNum plus the free count minus the used count.
		if(DefineClass.FreeCompanyBossFreeResetCount > FreeCompanyManager_2.instance.selectFreeCompanyData.monResetCount)
		{
			int t_num = DefineClass.FreeCompanyBossFreeResetCount - FreeCompanyManager_2.instance.selectFreeCompanyData.monResetCount;
			// [%d/%d]보스가 당신의 제안을 거절하였습니다.\n다이아를 소비하여 다른 보스와 교체하시겠습니까?
			m_FirstDiaResetInfoText.text = string.Format(TextData.FreeCompanyText[9], t_num); 
			// [%d/%d]보스가 당신의 제안을 거절하였습니다.\n다이아를 소비하여 다른 보스와 교체하시겠습니까?
			m_DiaResetInfoText.text = string.Format(TextData.FreeCompanyText[9], t_num); 
		}
		else
		{
			// 초기화 횟수 문구 추가
			int t_num = TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).maxCompUnitNum 
				+ DefineClass.FreeCompanyBossFreeResetCount - FreeCompanyManager_2.instance.selectFreeCompanyData.monResetCount;
			
			// [%d]Dia를 지불하고 보스를 초기화합니다. [(보스 초기화 모두 소진)]
			m_FirstDiaResetInfoText.text = string.Format(TextData.StatInfoText[0], DefineClass.FreeCompanyBossResetDia, string.Format(TextData.StageUIText[32], t_num)); 
			// [%d]Dia를 지불하고 보스를 초기화합니다.
			m_DiaResetInfoText.text = string.Format(TextData.StatInfoText[0], DefineClass.FreeCompanyBossResetDia, string.Format(TextData.StageUIText[32], t_num));
		}
		
		// 무료 초기화로 다른 보스로 설정 한 보스는 골드지급 안함
		bool t_bObj = true;
		// m_FirstObj is shown when no reset has happened yet or entry 0 already has bGetItem set;
		// m_ResetObj is shown only after a reset whose entry 0 has no item taken.
		if(FreeCompanyManager_2.instance.selectFreeCompanyData.monResetCount == 0)
		{
			t_bObj = false;
		}
		else if(FreeCompanyManager_2.instance.freeCompanyList[0].bGetItem == true)
		{
			t_bObj = false;
		}
		
		m_FirstObj.SetActive(!t_bObj);
		m_ResetObj.SetActive(t_bObj);
		
		m_FirstDiaResetInfoText.ProcessText();
		m_DiaResetInfoText.ProcessText();
	}
	
	/// <summary>
	/// Polled every frame, so leaving the battle state from anywhere else closes this screen.
	/// </summary>
	void Update()
	{
		if(FreeCompanyManager_2.instance.freeCompanyState != FreeCompanyState.FreeCompanyBattle)
		{
			CloseBtnUI();
		}
	}
	
	private void Release()
	{
		m_BossInfoWindow.Release();
		m_NowBossInfoWindow.Release();
	}
	// 닫기
	private void CloseBtnUI()
	{
		Release();
		
		UIManager.instance.release_UI();
		UIManager.instance.BringIn_UI();
	}
	// 초기화
	private void ResetBtnUI()
	{
		if(FreeCompanyManager_2.instance.freeCompanyState != FreeCompanyState.FreeCompanyBattle)
		{
			CloseBtnUI();
		}
		
		// 골드보스 초기화시에만 팝업 출력
		if(FreeCompanyManager_2.instance.selectFreeCompanyData.monResetCount > 0 &&
			!FreeCompanyManager_2.instance.freeCompanyList[0].bGetItem &&
			FreeCompanyManager_2.instance.freeCompanyList[0].monGradeNum >= 3)
		{
			// The warning appears only when a reset has happened, entry 0 has no item taken and
			// its grade is 3 or more; a Yes answer rechecks the battle state before resetting.
			PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, null, TextData.FreeCompanyText[15], WarningResetPopResult));
		}
		else 
		{
			set_ResetWaitBoss();
		}
	}
	void WarningResetPopResult(PopResult res, object o)
	{
		if(res == PopResult.Yes)
		{
			if(FreeCompanyManager_2.instance.freeCompanyState != FreeCompanyState.FreeCompanyBattle)
			{
				// 타이머 팝업 출력
				PopUpManager.instance.addTimePopDialog(TextData.FreeCompanyText[16]);
			}
			else
			{
				set_ResetWaitBoss();
			}
		}
	}
	
	private void set_ResetWaitBoss()
	{
		int t_nCnt = FreeCompanyManager_2.instance.selectFreeCompanyData.monResetCount;
		
		// The reset limit is VIP maxCompUnitNum plus the free count. With 2 free and 3 VIP, counts
		// 0–1 reset for free, counts 2–4 need the dia check, and 5 or more show the limit notice.
		int t_nMaxResetCnt = TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).maxCompUnitNum + DefineClass.FreeCompanyBossFreeResetCount;
		
		// 무료로 초기화 하는 경우
		if(t_nCnt < DefineClass.FreeCompanyBossFreeResetCount)
		{
			NetManager.instance.FreCmyBossReset(false, Receive_FreCmyBossReset);
		}
		else if(t_nCnt >= t_nMaxResetCnt)
		{
			PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Notice, null, TextData.FreeCompanyText[14]));
		}
		else
		{
			// 유료로 초기화 하는 경우
			if(UserMain.instance.checkPlayerPoint(MoneyType.GoBell, DefineClass.FreeCompanyBossResetDia))
			{
				// This request is sent only when checkPlayerPoint passes for
				// FreeCompanyBossResetDia GoBell; otherwise nothing is sent.
				NetManager.instance.FreCmyBossReset(false, Receive_FreCmyBossReset);
			}
		}
	}
	
	private void Receive_FreCmyBossReset(Dictionary<string, object> _data)
	{
		SoundManager.instance.playFxSound(SoundIndex.Gacha_result);
		
		// The reply's GoBell total overwrites the local amount. The boss list is replaced before
		// set_WaitBoss redraws with animation, so the new entry 0 is the one shown.
		long t_GoBell = JsonDecode.toLong(JsonKey.GoBell, _data);
		
		// 튜토리얼 프로세스 추가
		TutoManager.instance.NetRecvNext();
		
		UserMain.instance.updateSeverPoint(MoneyType.GoBell, t_GoBell);
		
		FreeCompanyManager_2.instance.Recieve_FreeCompanyLst(JsonDecode.toList(JsonKey.FreCmyLst, _data));
		
		set_WaitBoss(true);
	}
	
	
	private void Receive_FreCmyBossResetCommit(Dictionary<string, object> _data)
	{
		long t_GoBell =	 JsonDecode.toLong(JsonKey.GoBell, _data);		
		UserMain.instance.updateSeverPoint(MoneyType.GoBell, t_GoBell);
		
		FreeCompanyManager_2.instance.Recieve_FreeCompanyLst(JsonDecode.toList(JsonKey.FreCmyLst, _data));
		
		// After the list is replaced, the manager resets the boss and rebuilds the in-game UI
		// before this screen closes.
		FreeCompanyManager_2.instance.reset_Boss();
		FreeCompanyManager_2.instance.set_FreeCompanyInGameUI();
		CloseBtnUI();
	}
	
	// 다음
	private void ChangeBtnUI()
	{
		if(FreeCompanyManager_2.instance.freeCompanyState != FreeCompanyState.FreeCompanyBattle)
		{
			CloseBtnUI();
		}
		
		NetManager.instance.FreCmyBossReset(true, Receive_FreCmyBossResetCommit);
	}
}
