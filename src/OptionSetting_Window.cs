/*
 * Runs the settings window with two tabs, an account panel and an options panel, which
 * TouchMenuToggle switches through setOptionMenu. The first BringIn sets texts, fills the system
 * option and notification toggles from SoundManager, Main and UserMain, and subscribes the
 * buttons; later BringIns only reset to the account tab and refresh the binding button and user
 * ID. Sound toggles take effect and persist in PlayerPrefs at once, while the low spec and
 * notification choices stay in local arrays until OutEvent hands them to Main and UserMain. The
 * account buttons open popups or external pages, or start platform login and logout flows.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptionSetting_Window : UIBase 
{
	/// <summary>
	/// True while the options tab is shown and false for the account tab; TouchMenuToggle reads it
	/// so that tapping the tab already open does nothing.
	/// </summary>
	bool m_bOpMode = false;

	public GameObject m_accPanel;
	public tk2dUIItem m_accBtn;
	public tk2dSlicedSprite m_accBtnBack;
	public tk2dSprite m_accBtnText;

	public GameObject m_opPanel;
	public tk2dUIItem m_opBtn;
	public tk2dSlicedSprite m_opBtnBack;
	public tk2dSprite m_opBtnText;
	
	public tk2dUIItem m_OutBtn;
	
	
	//===================== System Option ==================== // 게임설정
	public TextMesh m_systemOptionTitle;
	/// <summary>
	/// Local copy of the system settings, indexed by SystemOption and sized SystemOption.Max.
	/// </summary>
	bool[] m_aSystemOption;
	public tk2dUIItem[] m_aSystemOptionBtn;
	public tk2dSlicedSprite[] m_aSystemOptionBtnImg;
	public tk2dSprite[] m_aSystemOptionBtnText;
	public TextLabel[] m_aSystemOptionText;

	//===================== Notification Option ==================== //
	bool[] m_aNotification;
	public tk2dUIItem[] m_aNotificationBtn;
	public tk2dSlicedSprite[] m_aNotificationBtnImg;
	public tk2dSprite[] m_aNotificationBtnText;
	public TextMesh[] m_aNotificationText;


	public GameObject m_Window;
	
	public TextMesh m_userIDText;

	public tk2dUIItem m_LogOutBtn;

	public tk2dUIItem m_mailBtn;
	public tk2dUIItem m_bindingBtn;
	public tk2dUIItem m_languageBtn;
	public tk2dUIItem m_histroyBtn;
	public tk2dUIItem m_movieBtn;
	// 커뮤니티 추가
	public tk2dUIItem m_CommunityBtn;

	public TextMesh m_GameVerText;

	//쿠폰
	public tk2dUIItem m_couponBtn;

	/// <summary>
	/// Format string whose {0} receives the help desk ID chosen in TouchMail.
	/// </summary>
	string baseURL = "https://helpdesk.example/?game_name={0}";
	
	public override void BringIn()
	{
		base.BringIn();

		
		if(!m_bInit)
		{
			m_bInit = true;

			//init text
			m_systemOptionTitle.text = TextData.GlovalText[12];


			m_accBtn.OnClickUIItem += TouchMenuToggle;
			m_opBtn.OnClickUIItem += TouchMenuToggle;
			
			m_OutBtn.OnClick += OutEvent;
		
			// The options panel is switched on while its buttons are set up and off again
			// afterwards; setOptionMenu(false) below then shows the account tab.
			m_opPanel.SetActive(true);

			//System
			set_SystemOptionBtn();
			
			//Notification
			set_NotificationBtn();

			m_opPanel.SetActive(false);

			for(int i = 0 ; i < m_aSystemOptionBtn.Length ; i++)
			{
				m_aSystemOptionBtn[i].OnClickUIItem += ButtonToggle;
			}

			for(int i = 0 ; i < m_aNotificationBtn.Length ; i++)
			{
				m_aNotificationBtn[i].OnClickUIItem += ButtonToggle;
			}

			m_LogOutBtn.OnClick += TouchLogOut;
			m_couponBtn.OnClick += TouchCoupon;
			m_mailBtn.OnClick += TouchMail;
			m_bindingBtn.OnClick += TouchBinding;
			m_languageBtn.OnClick += TouchLanguage;
			m_histroyBtn.OnClick += TouchHistory;
			m_movieBtn.OnClick += TouchMovie;
			m_CommunityBtn.OnClick += TouchCommunity;

			int nVarMajor = 0;
			int nBuildNum = 5;

			TextData.commonStringBuilder.Remove(0, TextData.commonStringBuilder.Length);
			TextData.commonStringBuilder.Append("Ver 1.");
			TextData.commonStringBuilder.Append(nVarMajor);
			TextData.commonStringBuilder.Append(".");
			TextData.commonStringBuilder.Append(nBuildNum);
			TextData.commonStringBuilder.Append(".");
			TextData.commonStringBuilder.Append(1);
			TextData.commonStringBuilder.Append("a");
			m_GameVerText.text = TextData.commonStringBuilder.ToString();
		}

		setOptionMenu(false);

		checkGuestUser();
	}

	void checkGuestUser()
	{
		// The account binding button is shown only to players in guest mode.
		m_bindingBtn.gameObject.SetActive(PlatformManager.instance.isGuestMode);
		m_userIDText.text = "ID:"+UserMain.instance.UserID;
	}

	void setOptionMenu(bool _bOpMode)
	{
		m_bOpMode = _bOpMode;
		
		// The selected tab's button is drawn white and the other in DefineClass.DisableColor, so
		// with _bOpMode true the account button is dimmed.
		Color _normal = m_bOpMode ? DefineClass.DisableColor : Color.white;
		
		m_accBtnBack.color = _normal;
		m_accBtnText.color = _normal;
		
		_normal = m_bOpMode ? Color.white : DefineClass.DisableColor;
		
		m_opBtnBack.color = _normal;
		m_opBtnText.color = _normal;
		
		m_accPanel.SetActive(!_bOpMode);
		m_opPanel.SetActive(_bOpMode);
		
	}

	void TouchMenuToggle(tk2dUIItem _item)
	{		
		// Only a tap on the tab that is not already open switches the panels.
		if(m_bOpMode && m_accBtn == _item)
		{
			setOptionMenu(false);
		}
		else if(!m_bOpMode && m_opBtn == _item)
		{
			setOptionMenu(true);
		}
	}


	void set_SystemOptionBtn()
	{
		for (int i = 0; i < (int)SystemOption.Max; i++) 
		{
			// System option labels come from GlovalText starting at index 7, one for each
			// SystemOption value below Max.
			m_aSystemOptionText[i].text = TextData.GlovalText[7+i];
		}

		m_aSystemOption = new bool[(int)SystemOption.Max];

		m_aSystemOption[(int)SystemOption.BgmSound] = SoundManager.instance.BgSoundOn;
		m_aSystemOption[(int)SystemOption.EffSound] = SoundManager.instance.EffSoundOn;
		m_aSystemOption[(int)SystemOption.LowSpecMode] = Main.instance.isLowModeOption;

		for (int i = 0; i < (int)SystemOption.Max; i++) 
		{
			SystemOptionButtonSetting((SystemOption)i);
		}
	}



	void set_NotificationBtn()
	{
		for (int i = 0; i < (int)NotificationOption.Max; i++) 
		{
			// Notification labels come from GlovalText starting at index 26.
			m_aNotificationText[i].text = TextData.GlovalText[26+i];
		}
		
		// The local array takes its length from UserMain's NotificationOptionValue, but the button
		// loop below indexes it up to NotificationOption.Max, so that array needs at least that
		// many entries.
		int _count = UserMain.instance.NotificationOptionValue.Length;
		m_aNotification = new bool[_count];
		
		for (int i = 0; i < _count; i++) 
		{
			m_aNotification[i] = UserMain.instance.NotificationOptionValue[i];
		}
		
		for (int i = 0; i < (int)NotificationOption.Max; i++) 
		{
			NotificationButtonSetting((NotificationOption)i);
		}
	}



	void ButtonToggle(tk2dUIItem _Btn)
	{
		// The tapped button is compared with each system button in turn. BGM and effect toggles
		// are applied to SoundManager at once and stored in PlayerPrefs as 1 or 0, while low spec
		// mode only flips the local flag until OutEvent.
		if(_Btn == m_aSystemOptionBtn[(int)SystemOption.BgmSound])
		{
			
			m_aSystemOption[(int)SystemOption.BgmSound] = !m_aSystemOption[(int)SystemOption.BgmSound];		
			SystemOptionButtonSetting(SystemOption.BgmSound);
			
			SoundManager.instance.BgmOn(m_aSystemOption[(int)SystemOption.BgmSound]);
			PlayerPrefs.SetInt(TextData.BGSoundkey, SoundManager.instance.BgSoundOn ? 1 : 0);
		}
		else if(_Btn == m_aSystemOptionBtn[(int)SystemOption.EffSound])
		{
			m_aSystemOption[(int)SystemOption.EffSound] = !m_aSystemOption[(int)SystemOption.EffSound];		
			SystemOptionButtonSetting(SystemOption.EffSound);
			
			SoundManager.instance.EffectOn(m_aSystemOption[(int)SystemOption.EffSound]);
			PlayerPrefs.SetInt(TextData.FXSoundKey, SoundManager.instance.EffSoundOn ? 1 : 0);
		}
		else if(_Btn == m_aSystemOptionBtn[(int)SystemOption.LowSpecMode])
		{
			m_aSystemOption[(int)SystemOption.LowSpecMode] = !m_aSystemOption[(int)SystemOption.LowSpecMode];		
			SystemOptionButtonSetting(SystemOption.LowSpecMode);
		}
		// The notification buttons are checked next; flipping one shows a timed popup with today's
		// date followed by the agree or decline text.
		for (int i = 0; i < (int)NotificationOption.Max; i++)
		{
			if(_Btn == m_aNotificationBtn[i])
			{
				m_aNotification[i] = !m_aNotification[i];		
				NotificationButtonSetting((NotificationOption)i);
				
				PopUpManager.instance.addTimePopDialog(string.Format(TextData.PushAgreeBase, System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day) + (m_aNotification[i] ? TextData.PushAgreeOk : TextData.PushAgreeNo));
				
				break;
			}
		}
	}
	
	void SystemOptionButtonSetting(SystemOption _type)
	{
		// An option that is on gets the CommonButton_02_off background with ButtonText_on; one
		// that is off gets CommonButton_Disable with ButtonText_off.
		m_aSystemOptionBtnImg[(int)_type].SetSprite(m_aSystemOption[(int)_type] ?  TextData.CommonButton_02_off : TextData.CommonButton_Disable);
		m_aSystemOptionBtnText[(int)_type].SetSprite(m_aSystemOption[(int)_type] ? TextData.ButtonText_on : TextData.ButtonText_off);
	}

	void NotificationButtonSetting(NotificationOption _type)
	{
		m_aNotificationBtnImg[(int)_type].SetSprite(m_aNotification[(int)_type] ?  TextData.CommonButton_02_off : TextData.CommonButton_Disable);
		m_aNotificationBtnText[(int)_type].SetSprite(m_aNotification[(int)_type] ? TextData.ButtonText_on : TextData.ButtonText_off);
	}

	void OutEvent()
	{
		// The local notification and low spec choices are committed here, so they take effect only
		// when the window is closed through this button.
		UserMain.instance.set_NotificationOption(m_aNotification);
		Main.instance.setLowModeOption(m_aSystemOption[(int)SystemOption.LowSpecMode]);

		UIManager.instance.release_UI();
		UIManager.instance.BringIn_UI();
	}

	//log out
	public void TouchLogOut()
	{
		// Asks for confirmation first: logoutPopResult starts the platform logout only on Yes, and
		// Main.set_LogOut runs only when the platform reports success.
		PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, string.Empty, TextData.PopUpText[45]/*Logout Text*/, logoutPopResult));
	}
	
	void logoutPopResult(PopResult _res, object _param)
	{
		if(_res == PopResult.Yes)
		{
			PlatformManager.instance.Logout(platformLogoutResultDel);
		}
	}

	void platformLogoutResultDel(bool _result, string _msg)
	{
		if(_result)
		{	
			Main.instance.set_LogOut();
		}
	}
	

	//coupon
	void TouchCoupon()
	{
		PopupData _pData = new PopupData(PopupType.Choise, TextData.PopUpText[57]/*TitleText*/, TextData.PopUpText[58]/*SubText*/, TextData.PopUpText[59]/*yes no*/, null);

		// The coupon popup's input box starts empty, and its data carries no result callback.
		_pData.InputBoxDefaultText = string.Empty;

		PopUpManager.instance.addPopDialog(PopUpUI.CouponPop, _pData);
	}




	//mail
	void TouchMail()
	{
		// The help desk ID keeps this default unless the language is Korean, Japanese or
		// Traditional Chinese, and the chosen ID fills baseURL.
		int nQAID = 1473243496;

		switch (Main.instance.supportLanguage) {
		case SupportLanguage.ko:
			nQAID = 1473244628;
			break;
		case SupportLanguage.ja:
			nQAID = 1473243526;
			break;
		case SupportLanguage.zh_tw:
			nQAID = 1473243513;
			break;
		}

		Application.OpenURL(string.Format(baseURL, nQAID));
	}

	void TouchCommunity()
	{		
		string web_CommunityURL = "http://m.cafe.naver.com/examplecafe.cafe";

		// Korean players get the first community page; every other language opens the second.
		if(Main.instance.supportLanguage != SupportLanguage.ko)
		{
			web_CommunityURL = "https://m.facebook.com/ExampleGamePage";
		}

		Application.OpenURL(web_CommunityURL);
	}
	
	void TouchBinding()
	{
		// Binding runs as a chain: confirmation, then platform login, then NetManager.setBinding,
		// whose reply reaches reciveBinding.
		PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, string.Empty, TextData.PopUpText[33], bindingPopResult));
	}
	
	void bindingPopResult(PopResult _res, object _o)
	{
		if(_res == PopResult.Yes)
		{
			PlatformManager.instance.Login(platformLoginResultDel);
		}
	}
	
	
	void platformLoginResultDel(bool _result, string _msg)
	{
		if(_result)
		{	
			NetManager.instance.setBinding(reciveBinding);
		}
	}

	void reciveBinding(Dictionary<string, object> _pData)
	{
		// A reply without a result code counts as 0, the success case.
		int _resultCode = 0;

		if(_pData.ContainsKey(JsonKey.ResultCode))
		{
			_resultCode = JsonDecode.toInt(JsonKey.ResultCode, _pData);
		}

		string _text = string.Empty;

		PopupResultDelegate _delegate = null;

		// Code 0 shows PopUpText 34 and refreshes the binding button and ID. Code 104 shows
		// PopUpText 47 and logs out when dismissed. Any other code shows the message for code 1
		// and also logs out on dismissal.
		if(_resultCode == 0 /*success*/ || _resultCode == 104 /*already success*/)
		{
			_text = TextData.PopUpText[(_resultCode == 0 ? 34 : 47)];

			if(_resultCode == 0)
			{
				checkGuestUser();
			}
			else
			{
				_delegate = bindingErrPopResult;
			}
		}
		else
		{
			_text = NetManager.instance.ErrText.getResultCodeMsg(1);
			_delegate = bindingErrPopResult;
		}

		PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Notice, string.Empty, _text, _delegate));
	}

	void bindingErrPopResult(PopResult _res, object _o)
	{
		// Any popup result, not just Yes, starts the platform logout.
		PlatformManager.instance.Logout(platformLogoutResultDel);
	}
	
	//Language
	void TouchLanguage()
	{
		string sTitle = TextData.LanguageText[0];
		string sMsg = TextData.LanguageText[1];
		PopupData pData = new PopupData(PopupType.Choise, sTitle, sMsg, LaungePopResult);
		
		PopUpManager.instance.addPopDialog(PopUpUI.LanguagePop, pData);
	}
	
	void LaungePopResult(PopResult _res, object _o)
	{
		if(_res == PopResult.Yes)
		{
			// Confirming the language choice shows a notice, and dismissing that notice restarts
			// the game through Main.restartGame(true).
			PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Notice, null, TextData.PopUpText[20], restartPopResult));		
		}
	}
	
	void restartPopResult(PopResult _res, object _o)
	{
		Main.instance.restartGame(true);
	}
	
	
	void TouchHistory()
	{
		UIManager.instance.addUIMenu(UI_InfoType.HistoryUI);
	}
	
	void TouchMovie()
	{
		PopUpManager.instance.addPopDialog(PopUpUI.MoviePlayerPop, new PopupData(string.Empty));
	}
}
