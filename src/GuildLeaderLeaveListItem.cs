/*
 * Shows one guild member in the leader's list with a unit icon or a no-unit message, nickname,
 * level, power with VIP level, and time since last login. The kick button opens a yes-or-no popup,
 * and Yes sends the leave request with the member's user ID. The response releases the icon and
 * invokes the callback given to set_Data. Start subscribes the button once.
 */
using UnityEngine;

public class GuildLeaderLeaveListItem : MonoBehaviour {
    

    //렙연합대표마패
    public Transform m_UnitIconTr;
    Unit_IconObj m_UnitIcon;
    
    //텍스트들////////////////
    //닉네임
    public TextReSize m_UserName;
    //겔드레벨
    public TextMesh m_UserLv;
    //VIP
    public TextReSize m_BattlePointVip;
    //마지막로그인시간
    public TextReSize m_LastLoginTime;
    //NullUnit(유닛이 없을때 나오는 메세지)
    public TextMesh m_NullUnitText;
    //멤버강퇴버튼
    public tk2dUIItem m_LeaveBtn;
    /// <summary>
    /// Called after a successful kick; set_Data must assign it before the button is used.
    /// </summary>
    voidDel m_Del;
    
    GuildUserData m_UserData;
    
	// Use this for initialization
	void Start () {
        m_LeaveBtn.OnClick += this.Leave;
	}

	public void set_Data(GuildUserData _data, voidDel _del)
    {
        m_UserData = _data;
        m_Del = _del;
		// An icon is made only for a non-null unit with a non-zero table ID; otherwise the no-unit
		// message is shown.
		if(_data.guildUnitData.unitData != null && _data.guildUnitData.unitData.unitTableID != 0)
        {
            m_UnitIcon = UIManager.instance.MakeUnitIconObj(m_UnitIconTr, Vector3.zero);
            
            m_UnitIcon.set_UnitData(_data.guildUnitData.unitData);
            m_NullUnitText.gameObject.SetActive(false);
		}
		else {
			m_NullUnitText.gameObject.SetActive(true);
			m_NullUnitText.text = TextData.GuildUIText[15];
		}
		
		// 데이터 입력
		m_UserName.text = string.Format(TextData.StatInfoText[8], TextData.GlovalText[44], _data.userNick);//닉네임
		// Power falls back to 0 when the member has no unit data.
		int _bp = (_data.guildUnitData != null && _data.guildUnitData.unitData != null ? _data.guildUnitData.unitData.power : 0);
		m_BattlePointVip.text = TextData.FormatText(TextData.StatInfoText[9], _bp, TextData.FormatText(TextData.GuildUIText[18], m_UserData.userVIPLv) ); //전투력 + VIP
		m_UserLv.text = _data.userLv.ToString();//유저레벨
		m_LastLoginTime.text = string.Format(TextData.StatInfoText[8], TextData.GuildUIText[35], LastLoginTimeText());
	}
	
	//마지막 로그인시간 계산
	string LastLoginTimeText()
	{
		// Picks the largest whole unit: 2 days 3 hours reads as 2 days, and 50 minutes reads as 50
		// minutes.
		System.TimeSpan interval = TimeManager.instance.Now - m_UserData.lastLoginTime;
		
		if(interval.Days >= 1) {
			return string.Format(TextData.StatInfoText[0], 
			                     string.Format(TextData.StatInfoText[7], interval.Days, TextData.TimeText[8]),
			                     TextData.TimeText[12]);
		}
		
		if(interval.Hours >= 1) {
			return string.Format(TextData.StatInfoText[0],
			                     string.Format(TextData.StatInfoText[7], interval.Hours, TextData.TimeText[9]),
			                     TextData.TimeText[12]);
		}
		
		return string.Format(TextData.StatInfoText[0],
		                     string.Format(TextData.StatInfoText[7], interval.Minutes, TextData.TimeText[10]),
		                     TextData.TimeText[12]);
	}

	//강퇴하는 내용(as 지운다)
	private void Leave()
	{
		PopupData _p = new PopupData(PopupType.Choise, string.Empty, TextData.GuildUIText[79], LeavePopResult);//님을 강퇴하시겠습니까?
		PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, _p);
	}
	
	void LeavePopResult(PopResult _result, object _param)
	{
		//강퇴 ok
		if(_result == PopResult.Yes)
			NetManager.instance.SendGuildLeaderLeave(m_UserData.userID, LeaveReceive);
	}
	
	void LeaveReceive(System.Collections.Generic.Dictionary<string, object> data)
	{
		// Releases the unit icon before handing control back through m_Del.
		Release();
		
		m_Del.Invoke();
	}

	public void Release()
	{
		if(m_UnitIcon != null)
		{
			m_UnitIcon.Release();
		}
	}
}
