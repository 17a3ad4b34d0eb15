/*
 * One chat row. set_Data shows a ChattingData message, adds a time label for guild messages and
 * wires clicks. Rows that share a unit, or that the player wrote, react to a click anywhere. Other
 * rows react to a text click by rebuilding the message, and to a nickname click by opening
 * Chatting_UserInfoPop. That popup's whisper callback switches the open Chatting_Window to the
 * whisper tab with the chosen name.
 */
using UnityEngine;

public class MsgListItem : MonoBehaviour
{
	public const bool TestMode = false;
	private ChattingKind m_ChatType;

	private string m_sMsg;

	private System.DateTime m_MsgTime;

	private User_IconObj m_UserIcon;
	public TextMesh m_NickText;
	public TextMesh m_MsgTimeText;
	public TextLabel m_MsgText;
	public tk2dUIItem m_Collider;
	public GameObject m_NickCollider;
	
	private ChattingData ChatData;
	private bool ColliderInitFlag = false;
	private bool TransLateFlag;

	public void set_Data(ChattingData _chat)
	{
		ChatData = _chat;

		m_MsgText.text = _chat.ViewText;
		
		m_MsgTime = _chat.time;
		m_MsgTimeText.gameObject.SetActive(_chat.NetKind == NETKIND.GUILD_MESSAGE);
		if(_chat.NetKind == NETKIND.GUILD_MESSAGE)
		{
			System.DateTime Today = TimeManager.instance.Now;
			// Days are truncated to whole days. A message 30 hours old has TotalDays 1.25 and
			// shows as 1 day, while anything under 24 hours shows hour and minute.
			int days = (int)(Today - m_MsgTime).TotalDays;
			if(days == 0)
				m_MsgTimeText.text = string.Format(TextData.StatInfoText[28],m_MsgTime.Hour,m_MsgTime.Minute);
			else	
				m_MsgTimeText.text = string.Format(TextData.StatInfoText[7],
				                                   days,
				                                   string.Format(TextData.StatInfoText[0],TextData.TimeText[8],TextData.TimeText[12]));

			Vector3 _tr = m_MsgTimeText.transform.localPosition;
			// The time label's x follows the message width, so a 300 wide message puts it at -140.
			_tr.x=(m_MsgText.GetWidthSize() - 440);
			m_MsgTimeText.transform.localPosition = _tr;
			
		}


		// Rows are reused by Chatting_Window and set_Data runs again, so the previous click
		// handlers and nickname hit area are cleared before wiring them for this message.
		if(ColliderInitFlag && m_Collider != null)
		{
			m_Collider.OnClick -= ClickDel;
			m_Collider.OnClick -= TextClickDel;
			if(m_NickCollider != null)
			{
				m_NickCollider.GetComponent<tk2dUIItem>().OnClick -= ClickDel;
				m_NickCollider.SetActive(false);
			}
		}
		ColliderInitFlag = false;
		if(!ColliderInitFlag)
		{
			ColliderInitFlag = true;
			
			if( m_Collider != null )
			{
				if((ChatData.UnitEvol != 0 && ChatData.UnitTableID != 0  )|| ChatData.UserID == UserMain.instance.UserID )
				{
					m_Collider.OnClick += ClickDel;
				}
				else {
					m_Collider.OnClick += TextClickDel;

					m_NickText.gameObject.SetActive(true);
					m_NickText.text = _chat.ViewNickName;
					// The nickname is briefly activated so its rendered width can be measured. The
					// hit box is that wide and 35 high, and it is centred at half the width so it
					// starts at the row origin.
					float wid = m_NickText.renderer.bounds.size.x;
					m_NickCollider.SetActive(true);
					BoxCollider col = m_NickCollider.GetComponent<BoxCollider>();
					col.size = new Vector3(wid,35,0);
					col.center = new Vector3(wid/2.0f,0,0);
					m_NickCollider.GetComponent<tk2dUIItem>().OnClick += ClickDel;
					
					m_NickText.gameObject.SetActive(false);
				}
			}
		}
	}
	
	void UserInfoPopDel(long _userID, int _userLv, int _borderIDX, int _monIDX, string _name, string _guidName)
	{
		if(string.IsNullOrEmpty(_name)) return;

		GameObject _obj = Instantiate(Resources.Load("UI_RH/ChattingUI/Chatting_UserInfoPop")) as GameObject;
		
		Chatting_UserInfoPop comp = _obj.GetComponent<Chatting_UserInfoPop>();
		// The long ID is cast to int for Initialize, and an empty name returns earlier without
		// opening anything.
		comp.Initialize((int)_userID, _userLv, _borderIDX, _monIDX, _name, _guidName,WhisperDel);

	}

	void WhisperDel(int _userID, string _name)
	{
		if(TextData.debug){
			Debug.Log("_userID :" + _userID);
			Debug.Log("_name :" + _name);
		}
		if(Chatting_Window.instance == null)
		{
			Debug.Log("Chatting_Window.instance : is NULL");
			return;
		}
		
		Chatting_Window.SecretTalkNickSave = _name;
		Chatting_Window.instance.set_TabButton(Chatting_Window.instance.m_aTabBtn[(int)ChattingKind.SecretTalk]);
	}

	void ClickDel()
	{
		// Order matters here: a unit share opens the unit popup even for the player's own message,
		// and own messages outside whisper do nothing.
		if(ChatData.UnitEvol != 0 && ChatData.UnitTableID != 0)
		{
			GameData.SelectedUnit = null;
			GameData.SelectedUnsummonedUnit = ChatData.UnitTableID;
			PopUpManager.instance.addPopDialog(PopUpUI.UnitPopup,new PopupData(string.Empty));
			return;
		}
		else if(ChatData.NetKind != NETKIND.USER_SECRET_TALK && ChatData.UserID == UserMain.instance.UserID)
		{
			return;
		}else if(ChatData.NetKind == NETKIND.USER_SECRET_TALK)
		{
			// In a whisper the player wrote, the popup shows the other party from the From fields
			// rather than the player.
			if(ChatData.UserID == UserMain.instance.UserID)//내가 한 채팅에
			{
				UserInfoPopDel(ChatData.FromUserID,0,0,0,
					ChatData.FromNickName,string.Empty);
			}
			else
				UserInfoPopDel(ChatData.UserID,0,0,0,
				               ChatData.NickName,string.Empty);
		}
		else
		{
			UserInfoPopDel(ChatData.UserID,0,0,0,
			               ChatData.NickName,string.Empty);
		}
	}

	void TextClickDel()
	{
		ChatData.makeChatMsg();
		// After makeChatMsg updates the data, set_Data runs again on this same row and relies on
		// its handler clearing to avoid double wiring.
		set_Data(ChatData);
	}
}
