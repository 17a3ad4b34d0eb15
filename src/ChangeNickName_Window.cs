/*
 * Lets the player type a new nickname and sends it to the server once the text passes
 * TextData.checkUserNickStr and the player holds 100 GoBell. The texts and button handlers are set
 * only on the first BringIn, guarded by m_bInit. ResultChangeNick applies the server's answer: on
 * success it stores the new name and the returned currency, records a time seven days ahead in
 * PlayerPrefs, reconnects the socket under the new name and closes the window.
 */
using UnityEngine;
using System.Collections.Generic;


public class ChangeNickName_Window : UIBase 
{
	public GameObject m_Window;

	public TextMesh m_InputText;
	public TextMesh m_MainText;
	public TextLabel m_SubText;
	
	public tk2dUIItem m_OKBtn;
	public tk2dUIItem m_CancelBtn;


	public override void BringIn()
	{
		base.BringIn();

		if(!m_bInit)
		{
			m_OKBtn.OnClick += check_ChangeNickName;
			m_CancelBtn.OnClick += OutEvent;

			m_MainText.text = TextData.UserInfoText[8];
			m_SubText.text = TextData.FormatText(TextData.UserInfoText[9], 100); //닉네임 변경시 필요한 유료재화
		}

		m_bInit = true;

		AnimateScale.Do(m_Window, ANIM_MODE.FromTo, DefineClass.g0_1Vector, Vector3.one,
		                EZAnimation.spring, 0.3f, 0.0f, null);
	}


	void check_ChangeNickName()
	{
		if(TextData.checkUserNickStr(m_InputText.text))
		{		
			//닉네임 변경 입력한 재화 체크
			if(UserMain.instance.checkPlayerPoint(MoneyType.GoBell,100))
			{			
				NetManager.instance.SendChangeNick(m_InputText.text, ResultChangeNick);
			}
		}
	}

	void ResultChangeNick(Dictionary<string,object> _pData)
	{
		int _result = 0;
		JsonDecode.Decode(ref _result, JsonKey.ResultCode, _pData);

		switch (_result)
		{
		case 0:
			//닉네임 변경 성공
			MoneyType _moneyType = (MoneyType)JsonDecode.toInt(JsonKey.ItTp,_pData);
			long _moneyValue = JsonDecode.toLong(JsonKey.ItNum,_pData);
			UserMain.instance.playerNickName = m_InputText.text;
			UserMain.instance.updateSeverPoint(_moneyType, _moneyValue);
			UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.All);


			// Written with TimeManager's m_sTimeParser format, so anything reading "ChgNickTime"
			// has to parse it with that same format.
			PlayerPrefs.SetString("ChgNickTime", TimeManager.instance.Now.AddDays(7).ToString(TimeManager.instance.m_sTimeParser));
			NetSockets.instance.NetClose();
			// ConnectServer is given the playerNickName set just above, so the reopened connection
			// uses the new name.
			NetSockets.instance.ConnectServer((int)UserMain.instance.UserID, UserMain.instance.playerNickName);
			
			OutEvent();

			break;
		// Result code 114 takes its own path: it saves a nick time of 6 and runs the nick-change
		// check again, with no popup and without closing the window.
		case 114:
			TimeManager.instance.saveNickTime(6);
			TimeManager.instance.isNickChange();
			
			break;
		default:
			PopUpManager.instance.addNetResultCodePopUp(NetManager.instance.ErrText.getResultCodeMsg(_result));
			break;
		}
	}

	void OutEvent()
	{
		UIManager.instance.release_UI();
		
		// After this window is released, the UI now on top is brought in again if it is inactive;
		// otherwise only the menu controls are refreshed.
		if(!UIManager.instance.NowUiBase().gameObject.activeSelf)
			UIManager.instance.BringIn_UI();
		
		else
			UIManager.instance.refreshMenuControl();
	}

}
