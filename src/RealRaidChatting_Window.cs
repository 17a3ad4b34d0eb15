/*
 * Raid room chat. Start registers Receive_Msg with NetSockets for RAID_ROOM_CHATTING, and Release
 * clears that handler. Each notification turns only the newest string in raidChattingList into a
 * row, trims the list to at most 31 rows and restacks them top to bottom. Sending uses the same 1
 * to 60 character check and word filter as the other chat windows.
 */
using UnityEngine;
using System.Collections.Generic;

public class RealRaidChatting_Window : MonoBehaviour
{	
	public tk2dUITextInput m_InputText;
	public tk2dUIItem m_SendBtn;
	
	public tk2dUIScrollableArea m_ScrollArea;
	public Transform m_Tr;


	private UnityEngine.Object m_MsgObj;
	//매시지 리스트 아이템 위치 계산용
	private float m_BottmY;
	private float m_StartY;
	private List<RealRaidMsgListItem> m_ChatList = new List<RealRaidMsgListItem>();

	void Start()
	{
		
		m_SendBtn.OnClick += send_Chatting;
		
		m_SendBtn.gameObject.SetActive(false);

		NetSockets.instance.AddEventCall(NETKIND.RAID_ROOM_CHATTING, Receive_Msg); // 채팅 인박스
		// Rows start half the visible length from the origin, and a Value of 1 scrolls to the end.
		m_StartY = m_ScrollArea.VisibleAreaLength / 2.0f;
		m_ScrollArea.Value = 1;
	}

	void Receive_Msg()
	{
		if(NetSockets.instance.raidChattingList.Count <= 0) return;
		// This is checked before the new row is added, so the view follows new messages only when
		// it was already at the bottom.
		bool lastViewFlag = false;
		//현재 스크롤이 제일 아래에 있다면 ture
		if(m_ScrollArea.Value >= 1.0f)
			lastViewFlag = true;

		//마지막 매시지만 받아서 처리
		make_Msg(NetSockets.instance.raidChattingList[NetSockets.instance.raidChattingList.Count-1]);
		if(m_ChatList.Count>30)
		{
			//ChatList 에서도 제거
			//list 첫번 삭제
			Destroy(m_ChatList[0].gameObject);
			m_ChatList.RemoveAt(0);
		}
		set_ChatListPos();
		if(lastViewFlag)
		{
			m_ScrollArea.Value = 1;
		}
	}

	void make_Msg(string _msg)
	{
		if(m_MsgObj == null)	m_MsgObj = Resources.Load("UI_RH/ChattingUI/RealRaidMsgListItem");
		
		GameObject obj = Instantiate(m_MsgObj) as GameObject;
		obj.transform.parent = m_Tr;
		
		RealRaidMsgListItem item = obj.GetComponent<RealRaidMsgListItem>();
		item.set_ListItem(_msg);
		m_ChatList.Add(item);
	}

	void set_ChatListPos()
	{
		m_BottmY = 0;
		
		for(int i = 0 ; i < m_ChatList.Count ; ++i)
		{
			// Each row sits below the previous one by that row's height. With m_StartY 100 and
			// heights 20 and 30, rows land at 100 and 80, and the content length is 60.
			m_ChatList[i].transform.localPosition = new Vector3(0,m_StartY - m_BottmY,0);
			m_BottmY += m_ChatList[i].listHei;
		}
		
		m_ScrollArea.ContentLength = m_BottmY + 10;
	}


	public void Release()
	{
		NetSockets.instance.AddEventCall(NETKIND.RAID_ROOM_CHATTING,null);
	}

	void Update()
	{
		if(m_InputText.KeyboardDone())
		{
			send_Chatting();
		}
	}

	void send_Chatting()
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
			inText = ChattingData.checkWords(inText);
			NetSockets.instance.SendRaidChattingMsg(inText);
			m_InputText.InputTextReset();
		}
	}


}
