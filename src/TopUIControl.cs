/*
 * Drives the top bar. It shows either the player's info (icon, name, level, experience, battle
 * power) or a menu title with a back button, along with currency counters. SetKind picks the
 * layout and which single extra counter is visible. userInfoUpdate redraws the parts chosen by
 * UpdateUserInfo and binds m_pUser to UserMain.instance on first use. OnDisable marks the bar
 * hidden so that OnEnable redraws everything, since updates can be missed while it is off.
 * OnEnable also starts a coroutine that refreshes the regen timers every half second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TopUIControl : MonoBehaviour {

	// Data
	public UserMain m_pUser;

	// UI_UserInfo
	public GameObject			m_UserInfoObj;
	public TextMesh				m_VIPLv;
	private User_IconObj		m_UserIcon;
	public tk2dSlicedSprite		m_UserNameBack;
	public Transform			m_UserIconTr;
	public TextReSize			m_UserName;
	public TextMesh				m_UserLevel;
	public tk2dTextMesh			m_UserExpPer;
	public tk2dUIProgressBar	m_UserExpBar;
	public tk2dUIItem			m_UserInfoBtn;
	private User_InfoWindow		m_pUserInfoWindow;

	// User_Menu (TopRightUI)
	public TopRightUIControl	m_pRightUI;

	// UI_Menu
	public GameObject			m_LeftMenuTitle;
	public TextLabel			m_menuTitleText;
	public tk2dUIItem			m_menuBackBtn;

	// Money
	public GameObject		m_GoBellObj;
	public TextMesh			m_GoBell;
	public tk2dUIItem		m_Btn_GoBell;
	public GameObject		m_GoldObj;
	public TextReSize		m_Gold;
	public tk2dUIItem		m_Btn_Gold;

	// WaitTime
	public GameObject		m_WtBellObj;
	public TextMesh			m_WtBell;
	public tk2dUIProgressBar m_WtBellBar;
	public TextMesh			m_WtBellRegenTime;
	public tk2dUIItem		m_Btn_WtBell;

	// GuildHunt
	public GameObject		m_PdCntObj;
	public TextMesh			m_PdCnt;
	public tk2dUIProgressBar m_PdCntBar;
	public TextMesh			m_PdCntRegenTime;

	// ActPw
	public GameObject		m_ActPwObj;
	public TextMesh			m_ActPw;
	public tk2dUIItem		m_Btn_ActPw;

	// RaidMedal
	public GameObject		m_RedCoObj;
	public TextMesh			m_RedCo;

	// ArenaMedal
	public GameObject		m_BlkCoObj;
	public TextMesh			m_BlkCo;

	// SvBell
	public GameObject		m_SvBellObj;
	public TextMesh			m_SvBell;

	// Battle Power
	public TextMesh			m_BPText;

	private bool m_bHide = false;

	/// <summary>
	/// Starts at MAX, so the first SetKind call with any other kind applies the layout.
	/// </summary>
	private TopUIType m_TopKind = TopUIType.MAX;

	/// <summary>
	/// Coroutines stop when the GameObject is deactivated, so the timer loop is started again on
	/// each enable once the main state value reaches 3.
	/// </summary>
	void OnEnable(){
		if(m_bHide){
			userInfoUpdate(UpdateUserInfo.All);
			m_bHide = false;
		}

		if((int)Main.instance.mainState >= 3){
			StartCoroutine(TimerTextUpdate(0.5f));
		}
	}

	void OnDisable(){
		m_bHide = true;
	}

	/// <summary>
	/// Chooses what userInfoUpdate redraws; All runs every part.
	/// </summary>
	public enum UpdateUserInfo{
		All = 0,
		Icon,
		Exp,
		Money,
		WtBell,
		PdCnt,
		Post,
	}

	/// <summary>
	/// Clears the cached user so the next userInfoUpdate binds to UserMain.instance again.
	/// </summary>
	public void init(){
		m_pUser = null;
	}

	// Use this for initialization
	void Start () {
		m_Btn_GoBell.OnClick += Touch_GoBell;
		m_Btn_Gold.OnClick += Touch_Gold;
		m_Btn_WtBell.OnClick += Touch_WtBell;
		m_UserInfoBtn.OnClick += pop_UserInfoWindow;
		m_menuBackBtn.OnClick += Touch_MenuBack;
		m_vipInfoBtn.OnClick += pop_VIPGuide;

		// Tuto
		TutoManager.instance.BtnAdd(5,m_menuBackBtn.gameObject);
		TutoManager.instance.BtnAdd(58,m_Btn_Gold.gameObject);
	}

	public void SetKind(TopUIType _kind){
		// The title updates on every call, even when the kind does not change, because the current
		// UI can change while the kind stays the same.
		if(UIManager.instance.NowUiBase() != null && TextData.getUIInfoText((int)UIManager.instance.NowUiBase().uiInfoType) != null){
			m_menuTitleText.text = TextData.getUIInfoText((int)UIManager.instance.NowUiBase().uiInfoType);
		}
		if(_kind == m_TopKind){return;}

		m_TopKind = _kind;

		m_UserInfoObj.SetActive(m_TopKind == TopUIType.Default);
		m_LeftMenuTitle.SetActive(m_TopKind != TopUIType.Default);

		// Every optional counter is hidden first, then the switch turns on at most one; kinds
		// missing from the switch show none.
		m_WtBellObj.SetActive(false);
		m_ActPwObj.SetActive(false);
		m_RedCoObj.SetActive(false);
		m_BlkCoObj.SetActive(false);
		m_SvBellObj.SetActive(false);
		m_PdCntObj.SetActive(false);

		bool _isRigth = true;

		switch(m_TopKind){
		// These three kinds share the wait-bell counter together with its regen time.
		case TopUIType.Default:
		case TopUIType.WorldMap:
		case TopUIType.GoBell_Gold_WtBell:
			m_WtBellObj.SetActive(true);
			m_WtBellRegenTime.gameObject.SetActive(true);
			break;
		case TopUIType.GoBell_Gold_ActPw:
			m_ActPwObj.SetActive(true);
			break;
		case TopUIType.GoBell_Gold_RedCo:
			m_RedCoObj.SetActive(true);
			break;
		case TopUIType.GoBell_Gold_PdCnt:
			m_PdCntObj.SetActive(true);
			break;
		case TopUIType.GoBell_Gold_BlkCo:
			m_BlkCoObj.SetActive(true);
			break;
		case TopUIType.GoBell_Gold_SvBell:
			m_SvBellObj.SetActive(true);
			break;
		}

		// _isRigth is never changed, so the right-side buttons are always shown here.
		m_pRightUI.gameObject.SetActive(_isRigth);
	}

	// Top UI Control
	public void userInfoUpdate(UpdateUserInfo type){
		if(m_pUser == null){
			m_pUser = UserMain.instance;
		}

		switch(type)
		{
		case UpdateUserInfo.All:
			UpdateAll();
			break;
		case UpdateUserInfo.Icon:
			UpdateUserIcon();
			break;
		case UpdateUserInfo.Exp:
			UpdateExp();
			UpdateLv();
			UpdatePartyPower();
			break;
		case UpdateUserInfo.Money:
			UpdateMoney();
			break;
		case UpdateUserInfo.WtBell:
			UpdateWtBell();
			break;
		case UpdateUserInfo.PdCnt:
			UpdatePdCnt();
			break;
		case UpdateUserInfo.Post:
			m_pRightUI.refreshUI();
			break;
		}
	}

	private void UpdateAll(){
		UpdateUserIcon();
		UpdateExp();
		UpdateLv();
		UpdatePartyPower();
		UpdateMoney();
		UpdateWtBell();
		UpdatePdCnt();
		m_pRightUI.refreshUI();
	}

	void UpdateUserIcon(){
		if(m_UserIcon == null){
			// The icon is created once; later calls release its assets and reuse it.
			m_UserIcon = UIManager.instance.MakeUserIconObj(m_UserIconTr,new Vector3(0f,0f,1f));
		}else{
			m_UserIcon.Release_Asset();
		}
		m_UserIcon.set_UserIcon(UserMain.instance.RepMonIdx, UserMain.instance.FrmIdx, 1f, false, null);
		// Turns off the border's collider so the icon itself does not take touches.
		m_UserIcon.m_UserBorder.collider.enabled = false;

		int _frameIdx = UserMain.instance.FrmIdx;
		// Frame 0 uses the base border sprite; any other frame formats a sprite name from the base
		// name and the frame index.
		m_UserNameBack.SetSprite((_frameIdx == 0)?TextData.LobbyBorderSprite:string.Format(TextData.StatInfoText[15],TextData.LobbyBorderSprite,_frameIdx));
		m_UserName.text = m_pUser.playerNickName;
		// Frames outside 0 to 7 keep this 197 by 84 size.
		Vector2 _size = new Vector2(197f, 84f);
		switch(_frameIdx){
		case 0:
		case 1:
			_size.x = 197f;
			_size.y = 77f;
			break;
		case 2:
			_size.x = 209f;
			_size.y = 84f;
			break;
		case 3:
		case 5:
		case 6:
		case 7:
			_size.x = 213f;
			_size.y = 83f;
			break;
		case 4:
			_size.x = 207f;
			_size.y = 83f;
			break;
		}
		m_UserNameBack.dimensions = _size;
	}

	void UpdateLv(){
		m_UserLevel.text = m_pUser.playerLv.ToString();
	}

	void UpdatePartyPower(){
		m_BPText.text = UserMain.instance.get_PartyPower(DungeonType.Normal).ToString();
	}

	void UpdateExp(){
		ExpTableData _pDta = TableDataManager.instance.get_ExpTableData(m_pUser.playerLv);
		float _fVal = _pDta.get_TeamExpPer(m_pUser.playerExp);
		// Hides the fill sprite below 1 percent; the text still shows the value times 100, so
		// 0.005 prints as 0.5.
		m_UserExpBar.slicedSpriteBar.gameObject.SetActive(_fVal >= 0.01f);
		m_UserExpBar.Value = _fVal;
		m_UserExpPer.text = string.Format(TextData.StatInfoText[26],_fVal*100f);
	}

	void UpdateMoney(){
		m_Gold.text = m_pUser.playerPoint(MoneyType.Gold).ToString();
		m_GoBell.text = m_pUser.playerPoint(MoneyType.GoBell).ToString();
		m_ActPw.text = m_pUser.playerPoint(MoneyType.ActPw).ToString();
		m_RedCo.text = m_pUser.playerPoint(MoneyType.RedCo).ToString();
		m_BlkCo.text = m_pUser.playerPoint(MoneyType.BlkCo).ToString();
		m_SvBell.text = m_pUser.playerPoint(MoneyType.SvBell).ToString();
		m_VIPLv.text = m_pUser.VIPLv.ToString();
	}

	void UpdateWtBell(){
		m_WtBell.text = string.Format(TextData.StatInfoText[11],m_pUser.playerPoint(MoneyType.WtBell),UserMain.instance.maxWtBellPoint);
		// Float division gives a 0 to 1 fill for normal values: 3 of 50 is 0.06, under the 0.1
		// threshold, so the fill sprite hides; 10 of 50 is 0.2 and shows.
		float _fVal = ((float)m_pUser.playerPoint(MoneyType.WtBell)/(float)UserMain.instance.maxWtBellPoint);
		m_WtBellBar.slicedSpriteBar.gameObject.SetActive(_fVal >= 0.1f);
		m_WtBellBar.Value = _fVal;
	}

	void UpdatePdCnt(){
		m_PdCnt.text = string.Format(TextData.StatInfoText[11],m_pUser.playerPoint(MoneyType.PdCnt),UserMain.instance.maxPdCtn);
		float _fVal = ((float)m_pUser.playerPoint(MoneyType.PdCnt)/(float)UserMain.instance.maxPdCtn);
		m_PdCntBar.slicedSpriteBar.gameObject.SetActive(_fVal >= 0.1f);
		m_PdCntBar.Value = _fVal;
	}

	IEnumerator TimerTextUpdate(float _nTime){
		// Loops until the coroutine is stopped, such as when the GameObject is deactivated.
		while(true){
			m_WtBellRegenTime.text = UserMain.instance.WtBellTimer();
			m_PdCntRegenTime.text = UserMain.instance.PdCntTimer();
			yield return new WaitForSeconds(_nTime);
		}
	}

	private void Touch_GoBell(){
		// With in-app purchases off, a timed popup shows instead. If the cash shop is already
		// open, it switches to its GoBell section; otherwise all UI is dismissed first and the
		// shop opens.
		if(!GameData.InAppOn){
			PopUpManager.instance.addTimePopDialog(TextData.PopUpText[39]);
		}else{
			if(UIManager.instance.NowUiBase().uiInfoType == UI_InfoType.CashShopUI){
				UIManager.instance.NowUiBase().GetComponent<CashShopUI>().goToGoBellShop();
			}else{
				UIManager.instance.Dismiss_AllUI();
				UIManager.instance.addUIMenu(UI_InfoType.CashShopUI);
			}
		}
	}

	private void Touch_Gold(){
		PopUpManager.instance.addPopDialog(PopUpUI.ChargeGoldPopUp,null);
	}

	private void Touch_WtBell(){
		PopUpManager.instance.addPopDialog(PopUpUI.ChargeWtBellPopUp,null);
	}

	private void pop_UserInfoWindow(){
		UIManager.instance.addUIMenu(UI_InfoType.User_InfoWindow);
	}

	private void Touch_MenuBack(){
		UIManager.instance.TouchBackUIBtn();
	}

	#region vip 정보 추가
	/// <summary>
	/// The field lives here, but Start hooks it to pop_VIPGuide along with the other buttons.
	/// </summary>
	public tk2dUIItem m_vipInfoBtn;
	private void pop_VIPGuide(){
		PopUpManager.instance.addPopDialog(PopUpUI.VIPBenefitGuide2,null);
	}
	#endregion
}
