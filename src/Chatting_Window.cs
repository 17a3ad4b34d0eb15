/*
 * Main chat window with channel, whisper and guild tabs. BringIn subscribes to incoming messages,
 * picks the starting tab from GameData.LinkChatType and rebuilds the list, and backPopUp removes
 * the subscriptions. Tab switches reload rows from NetSockets.instance.GetListData, and live
 * messages are appended as they arrive. Sending passes a nickname and level check, then length
 * checks and word filtering, and is routed by the current tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chatting_Window : UIBase
{
	static public Chatting_Window instance;
	
	private ChattingKind m_CurrentTabType;
	
	public GameObject m_Window;

	/// <summary>
	/// The tab arrays are indexed by the integer value of ChattingKind, so their order must match
	/// the enum. set_TabButton treats index 0 as channel, 1 as whisper and 2 as guild.
	/// </summary>
	public tk2dUIItem[] m_aTabBtn;
	public tk2dSprite[] m_aTabBtnSprite;
	public tk2dSprite[] m_aTabBtnText;

	public tk2dUIScrollableArea m_Scroll;
	public Transform m_List;
	
	public tk2dUITextInput m_SubInputText;
	public tk2dUITextInput m_InputText;
	public TextLabel m_DefaultText;
	public tk2dUIItem m_SendBtn;
	public GameObject m_SendText;

	public tk2dUIItem m_OutBtn;
	public tk2dUIItem m_BlkListBtn;
	public tk2dUIItem m_ShotBtn;


	private System.DateTime m_LastChatTime;

	public GameObject Prefab_MsgItem;
	private List<object> m_ChatData = new List<object> ();

	private List<MsgListItem> m_ChatList = new List<MsgListItem>();

	/// <summary>
	/// Being static, the whisper target outlives this instance. MsgListItem writes it before
	/// switching to the whisper tab, and that tab copies it into the sub input.
	/// </summary>
	public static string SecretTalkNickSave = string.Empty;

	void Start()
	{
		Chatting_Window.instance = this;

		for(int i = 0 ; i < m_aTabBtn.Length ; ++i)
			m_aTabBtn[i].OnClickUIItem += set_TabButton;
		
		m_SendBtn.OnClick += check_ChattingGoods;
		m_SendBtn.gameObject.SetActive(false);
		m_OutBtn.OnClick += OutEvent;
		m_BlkListBtn.OnClick += BtnEventBlkList;
		m_ShotBtn.OnClick += BtnEventShot;
	}
	
	void Update()
	{
		if(m_InputText.KeyboardDone())
		{
			check_ChattingGoods();
		}

		// Finishing the sub input changes channel on the channel tab. On the whisper tab it
		// refreshes the hint text, which also stores the typed nickname.
		if(m_SubInputText.KeyboardDone())
		{
			if(m_CurrentTabType == ChattingKind.Chanel)
				ChanelMove();
			else if(m_CurrentTabType == ChattingKind.SecretTalk)
				set_DefaultText();
		}

		if(TutoManager.instance.IsPlay)
			OutEvent();
	}



	private void ChanelMove()
	{
		if(string.IsNullOrEmpty(m_SubInputText.Text)) return;
		
		// Text that is not a whole number makes Convert.ToInt32 throw a FormatException, so
		// nothing is sent and the input is not reset.
		NetSockets.instance.SendChanelMove(System.Convert.ToInt32(m_SubInputText.Text));
		m_SubInputText.InputTextReset();
	}
	
	private void ChannelMoveSuccess()
	{
		if(m_CurrentTabType != ChattingKind.Chanel) return;
		
		m_SubInputText.emptyDisplayText = string.Format (TextData.ChattingText [3], NetSockets.instance.ChanelPosSave);
		m_SubInputText.emptyDisplayLabel.text = m_SubInputText.emptyDisplayText;
		
	}
	
	public override void BringIn()
	{
		base.BringIn();
		instance = this;
		transform.localPosition = new Vector3(0.0f,0.0f,-1100.0f);

		// The requested tab is consumed and reset to channel, so later openings start on the
		// channel tab unless a caller sets it again.
		m_CurrentTabType = GameData.LinkChatType;
		GameData.LinkChatType = ChattingKind.Chanel;

		// This is added here and removed in backPopUp. The two must stay paired, or each reopening
		// adds another handler and every message is drawn more than once.
		NetSockets.instance.delServerMessage += Rec_Chatting;
		NetSockets.instance.delChanelMove = ChannelMoveSuccess;

		// set_Tab runs directly because m_CurrentTabType already equals the requested tab, which
		// makes set_TabButton return before reloading. set_TabButton still fills the sub input for
		// that tab.
		set_Tab ();
		set_TabButton (m_aTabBtn [(int)m_CurrentTabType]);
	}
	public override void backPopUp()
	{
		base.backPopUp();
		NetSockets.instance.delServerMessage -= Rec_Chatting;
		NetSockets.instance.delChanelMove = null;
	}

	public void set_TabButton(tk2dUIItem _Btn)
	{
		ChattingKind type = ChattingKind.Chanel;
		
		if(_Btn == m_aTabBtn[0])
		{
			type = ChattingKind.Chanel;
			m_SubInputText.Text = string.Empty;
			m_SubInputText.emptyDisplayText = string.Format (TextData.ChattingText [3], NetSockets.instance.ChanelPosSave);
		}
		else if (_Btn == m_aTabBtn [2])
		{
			if(UserMain.instance.GuildIdx!=0)
				type = ChattingKind.Guild;
			else
			{
				PopUpManager.instance.addTimePopDialog(TextData.PopUpText[88]);
				return;
			}
			m_SubInputText.Text = string.Empty;
			m_SubInputText.emptyDisplayText = GuildManager.instance.myGuildData.name;
		}
		else if (_Btn == m_aTabBtn [1])
		{
			type = ChattingKind.SecretTalk;
			m_SubInputText.Text = SecretTalkNickSave;

			if(!string.IsNullOrEmpty(SecretTalkNickSave))
			   m_SubInputText.inputLabel.ProcessText();

			m_SubInputText.emptyDisplayText = TextData.ChattingText[4];
			m_SubInputText.KeyboardTypeKind = TouchScreenKeyboardType.Default;
		}
		m_SubInputText.emptyDisplayLabel.text = m_SubInputText.emptyDisplayText;

		m_SubInputText.enabled = type != ChattingKind.Guild;

		// Pressing the active tab still refreshes the sub input above, but it does not rebuild the
		// list or reset the scroll.
		if(m_CurrentTabType == type) return;
		
		m_CurrentTabType = type;
		m_List.localPosition = new Vector3(0,0,0);
		
		set_Tab ();
	}
	
	private void set_Tab()
	{
		for(int i = 0 ; i < m_aTabBtn.Length ; ++i)
		{
			m_aTabBtnSprite[i].SetSprite(TextData.CommonButton_nOff);
		}
		
		m_aTabBtnSprite[(int)m_CurrentTabType].SetSprite(TextData.CommonButton_nOn);
		load_ChatList ();
	}

	private void load_ChatList()
	{
		set_DefaultText();
		ChattingListLoad();
	}
	
	private void set_DefaultText()
	{
		m_InputText.Text = string.Empty;
		if(m_CurrentTabType != ChattingKind.SecretTalk)
		{
			m_DefaultText.text = TextData.ChattingUIText[0];
			m_InputText.emptyDisplayText = TextData.ChattingUIText[0];
		}
		else
		{
			if(string.IsNullOrEmpty(m_SubInputText.Text))
			{
				m_DefaultText.text = TextData.ChattingUIText[1];
			}else
			{
				m_DefaultText.text = string.Format(TextData.ChattingUIText[2],TextData.UI_Orange(m_SubInputText.Text));
				m_InputText.emptyDisplayText = string.Format(TextData.ChattingUIText[2],TextData.UI_Orange(m_SubInputText.Text));
				SecretTalkNickSave = m_SubInputText.Text;
			}
		}
	}
	
	private void ChattingListLoad()
	{
		for(int i=0; i<m_ChatList.Count; ++i)
		{
			Destroy(m_ChatList[i].gameObject);
		}
		m_ChatList.Clear();

		List<ChattingData> list = NetSockets.instance.GetListData(m_CurrentTabType);
		for(int i=0 ; i < list.Count ; ++i ){
			CreateChattingObj(list[i]);
		}
		SetChattingListPosition ();
	}
	
	private void Rec_Chatting(ChattingData _chat)
	{
		CreateChattingObj(_chat);	
		SetChattingListPosition();
	}
	
	private void CreateChattingObj(ChattingData _chat)
	{
		MsgListItem item = null;
		// Once more than 30 rows exist, the oldest row is moved to the end and refilled instead of
		// a new one being instantiated, so the list never exceeds 31 rows.
		if(m_ChatList.Count>30)
		{
			item = m_ChatList[0];
			m_ChatList.RemoveAt(0);
		}else
		{
			GameObject Obj = Instantiate(Prefab_MsgItem) as GameObject;
			item = Obj.GetComponent<MsgListItem>();
		}
		item.transform.parent = m_List;
		item.transform.localScale = Vector3.one;
		//data setting
		item.set_Data(_chat);
		m_ChatList.Add(item);
	}

	
	private void SetChattingListPosition()
	{
		float start_pos = -264.0f;
		float hei_pos = 0;

		// Walks from the newest row to the oldest, stacking upward from -264 by each row's height
		// plus a 7 unit gap. With the newest row 30 high and the previous one 20 high, the newest
		// sits at -227 and the previous at -200, and content length becomes 64 + 160 = 224.
		for(int i = m_ChatList.Count -1 ; i >=0 ; --i)
		{
			hei_pos += m_ChatList[i].m_MsgText.GetHeightSize() + 7f;
			m_ChatList[i].transform.localPosition = new Vector3(0,start_pos+hei_pos,0);
		}
		m_Scroll.ContentLength = hei_pos + 160.0f;
	}
	private void check_ChattingGoods()
	{
		// This compares the sub input to the player's nickname on every tab, which stops a whisper
		// to oneself before the level check.
		if(m_SubInputText.Text == UserMain.instance.playerNickName)
		{
			PopUpManager.instance.addTimePopDialog(TextData.ChattingUIText[7]);
			return;
		}

		if(UserMain.instance.playerLv < 10)
		{
			PopUpManager.instance.addTimePopDialog(
					string.Format(TextData.PopUpText[4], 10));
			return;
		}

		send_Chatting();
	}

	private void PopupResultReceive(PopResult _result, object _param)
	{
		if(_result == PopResult.Yes)
		{
			send_Chatting();
		}
	}
	
	private void send_Chatting()
	{
		string inText = m_InputText.Text;
		if(inText.Length == 0){
			PopUpManager.instance.addTimePopDialog(TextData.ChattingUIText[0]);
		}
		else if(inText.Length > 60){
			PopUpManager.instance.addTimePopDialog(TextData.ChattingUIText[6]);
		}
		else
		{
			// Messages of 1 to 60 characters are filtered and sent on the current tab's route. The
			// input is cleared only after a send, so rejected text stays for editing.
			inText = ChattingData.checkWords(inText);
			if(m_CurrentTabType == ChattingKind.Chanel)
				NetSockets.instance.ChattingMessageSend(NETKIND.CHANEL_MESSAGE,inText);
			else if(m_CurrentTabType == ChattingKind.SecretTalk)
			{
				SecretTalkNickSave = m_SubInputText.Text;
				NetSockets.instance.SendSecretMessage(m_SubInputText.Text,inText);
			}
			else if(m_CurrentTabType == ChattingKind.Guild)
				NetSockets.instance.ChattingMessageSend(NETKIND.GUILD_MESSAGE,inText);
			
			m_InputText.InputTextReset();
		}
	}

	private void SendChattingReceive(Dictionary<string, object> data)
	{
		long point = JsonDecode.toLong(JsonKey.GoBell, data);
		UserMain.instance.updateSeverPoint(MoneyType.GoBell, point);
		UserMain.instance.FreeChatCnt = JsonDecode.toInt(JsonKey.Freechatcnt,data);
			
		m_LastChatTime = TimeManager.instance.Now;
		
		load_ChatList();
	}
	
	private void OutEvent()
	{
		UIManager.instance.release_UI ();
		UIManager.instance.BringIn_UI();
	}

	void BtnEventBlkList()
	{
		Instantiate(Resources.Load("UI_RH/ChattingUI/Chatting_BlockList"));		
	}

	void BtnEventShot()
	{
		if(UserMain.instance.playerLv < 10)
		{
			PopUpManager.instance.addTimePopDialog(
				string.Format(TextData.PopUpText[4], 10));
			return;
		}

		//ShoutChatting 
		Instantiate(Resources.Load("UI_RH/ChattingUI/Chatting_shout"));		
	}


}
