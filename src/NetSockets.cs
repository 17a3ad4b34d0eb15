using UnityEngine;
using System;
using System.Net.Sockets;
using System.Collections.Generic;

/// <summary>
/// 실시간 서버 소켓 (채팅, 실시간 레이드, 실시간 PvP). Every packet message starts with the
/// sender's user ID; answers the server addresses to one player (channel move, kick) are taken
/// only when that ID is this player's. Received packets are handled on the main thread in Update
/// and then handed to the screen that registered for their kind with AddEventCall.
/// </summary>
public class NetSockets : SocketBase
{
	private const int MaxChatCount = 30;
	private const int InviteWaitSec = 60;

	private static NetSockets m_Instance = null;
	public static NetSockets instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject obj = new GameObject("NetSockets");
				m_Instance = obj.AddComponent<NetSockets>();
				DontDestroyOnLoad(obj);
			}
			return m_Instance;
		}
	}

	private NETSTATE m_State = NETSTATE.NONE;
	private int m_nUserID = 0;
	private string m_sNickName = string.Empty;
	private int m_nChanelPos = 1;

	private bool m_bConnectDone = false;
	private bool m_bConnectFail = false;

	private byte[] m_SendBuffer = new byte[NETPACKET.MaxPacketSize - NETPACKET.HeaderSize];

	private Dictionary<ChattingKind, List<ChattingData>> m_ChatList = new Dictionary<ChattingKind, List<ChattingData>>();
	private Dictionary<NETKIND, DelNetReceiveCall> m_EventCall = new Dictionary<NETKIND, DelNetReceiveCall>();

	public Dictionary<long, string> BlockList = new Dictionary<long, string>();
	public List<string> raidChattingList = new List<string>();

	public DelServerMessage delServerMessage = null;
	public DelSocketRecv delChanelMove = null;

	public bool ResultUIOpen = false;
	public DateTime InvteTimer = DateTime.Now;

	public NETSTATE state { get { return m_State; } }
	public int ChanelPosSave { get { return m_nChanelPos; } }

	public void Init()
	{
		m_ChatList.Clear();
		m_ChatList[ChattingKind.Chanel] = new List<ChattingData>();
		m_ChatList[ChattingKind.SecretTalk] = new List<ChattingData>();
		m_ChatList[ChattingKind.Guild] = new List<ChattingData>();
		raidChattingList.Clear();
		lock (ReceiveDataList) { ReceiveDataList.Clear(); }
		SetState(NETSTATE.START);
	}

	public void SetState(NETSTATE _state)
	{
		m_State = _state;
	}

	/// <summary>
	/// Connects to the socket address of the chosen server (SocketData) and logs in with the
	/// player's ID and nickname once connected.
	/// </summary>
	public void ConnectServer(int _userID, string _nickName)
	{
		m_nUserID = _userID;
		m_sNickName = _nickName;

		if (ConnectCheck()) return;
		if (m_State == NETSTATE.SERVER_CONNENTING) return;

		SetState(NETSTATE.SERVER_CONNENTING);
		m_bConnectDone = false;
		m_bConnectFail = false;

		try
		{
			ClientSorket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			ClientSorket.NoDelay = true;
			ClientSorket.BeginConnect(SocketData.ServerIp, SocketData.ServerPort, new AsyncCallback(EndConnect), ClientSorket);
		}
		catch (Exception e)
		{
			Debug.Log("NetSockets.ConnectServer() == " + e.Message);
			m_bConnectFail = true;
		}
	}

	private void EndConnect(IAsyncResult _ar)
	{
		try
		{
			((Socket)_ar.AsyncState).EndConnect(_ar);
			m_bConnectDone = true;
		}
		catch
		{
			m_bConnectFail = true;
		}
	}

	public override void NetClose()
	{
		base.NetClose();
		SetState(NETSTATE.CLOSE);
	}

	void Update()
	{
		if (m_bConnectDone)
		{
			m_bConnectDone = false;
			SetState(NETSTATE.CONNECT);
			NetConnectInit();
			BeginReceive();
			SendLogin();
		}
		else if (m_bConnectFail)
		{
			m_bConnectFail = false;
			ClientSorket = null;
			SetState(NETSTATE.SERVER_DOWN);
		}

		NetConnectCheck();

		while (true)
		{
			NETPACKET packet = null;
			lock (ReceiveDataList)
			{
				if (ReceiveDataList.Count > 0)
					packet = ReceiveDataList.Dequeue();
			}
			if (packet == null) break;

			ReceiveProcess(packet);
		}
	}

	void OnApplicationQuit()
	{
		NetClose();
	}

	public void AddEventCall(NETKIND _kind, DelNetReceiveCall _del)
	{
		m_EventCall[_kind] = _del;
	}

	public List<ChattingData> GetListData(ChattingKind _kind)
	{
		if (!m_ChatList.ContainsKey(_kind))
			m_ChatList[_kind] = new List<ChattingData>();
		return m_ChatList[_kind];
	}

	public bool Check_BlockUser(long _userID)
	{
		return BlockList.ContainsKey(_userID);
	}

	#region Send
	private void Send(NETKIND _kind, int _lenth)
	{
		SendMessage(_kind, _lenth, m_SendBuffer);
	}

	/// <summary>
	/// Starts every message with this player's ID and returns the write position after it.
	/// </summary>
	private int BeginWrite()
	{
		int index = 0;
		NETPACKET.InPutByte(m_SendBuffer, ref index, m_nUserID);
		return index;
	}

	private int BeginWriteWithNick()
	{
		int index = BeginWrite();
		NETPACKET.InPutByte(m_SendBuffer, ref index, m_sNickName);
		return index;
	}

	private void SendLogin()
	{
		int index = BeginWriteWithNick();
		Send(NETKIND.LOGIN, index);
	}

	public void ChattingMessageSend(NETKIND _kind, string _msg)
	{
		int index = BeginWriteWithNick();
		NETPACKET.InPutByte(m_SendBuffer, ref index, _msg);
		Send(_kind, index);
	}

	public void ShoutMessageSend(string _msg)
	{
		ChattingMessageSend(NETKIND.SHOUT_MESSAGE, _msg);
	}

	public void SendSecretMessage(string _targetNick, string _msg)
	{
		int index = BeginWriteWithNick();
		NETPACKET.InPutByte(m_SendBuffer, ref index, _targetNick);
		NETPACKET.InPutByte(m_SendBuffer, ref index, _msg);
		Send(NETKIND.USER_SECRET_TALK, index);
	}

	public void SendChanelMove(int _chanel)
	{
		int index = BeginWrite();
		NETPACKET.InPutByte(m_SendBuffer, ref index, _chanel);
		Send(NETKIND.CHANEL_MOVE, index);
	}

	public void SendGuildJoin(string _guildName)
	{
		int index = BeginWrite();
		NETPACKET.InPutByte(m_SendBuffer, ref index, UserMain.instance.GuildIdx);
		NETPACKET.InPutByte(m_SendBuffer, ref index, _guildName);
		Send(NETKIND.GUILD_JOIN, index);
	}

	public void SendGuildOut()
	{
		int index = BeginWrite();
		Send(NETKIND.GUILD_OUT, index);
		m_ChatList[ChattingKind.Guild].Clear();
	}

	// 뽑기에서 나온 유닛 알림
	public void CardBuyMessageSend(GatchaKIND _kind, int _unitTableID, int _evol)
	{
		int index = BeginWriteWithNick();
		NETPACKET.InPutByte(m_SendBuffer, ref index, (int)_kind);
		NETPACKET.InPutByte(m_SendBuffer, ref index, _unitTableID);
		NETPACKET.InPutByte(m_SendBuffer, ref index, _evol);
		Send(NETKIND.BUYCARD_MESSAGE, index);
	}

	// ---- 실시간 레이드 ----
	public void RaidInit()
	{
		raidChattingList.Clear();
		RaidManager.instance.roomState = RoomState.NONE;
		RaidManager.instance.ConnectCount = 0;
		for (int i = 0; i < RaidManager.instance.RoomUser.Length; i++)
			RaidManager.instance.RoomUser[i] = null;
	}

	/// <summary>
	/// When the socket is down it starts connecting again and answers false; the caller tries
	/// again later.
	/// </summary>
	public bool Check_RaidConnect()
	{
		if (ConnectCheck()) return true;

		ConnectServer(m_nUserID, m_sNickName);
		return false;
	}

	public void Send_RaidJoin(NETKIND _kind, int _raidIndex)
	{
		int index = BeginWriteWithNick();
		NETPACKET.InPutByte(m_SendBuffer, ref index, (byte)UserMain.instance.playerLv);
		NETPACKET.InPutByte(m_SendBuffer, ref index, _raidIndex);
		NETPACKET.InPutByte(m_SendBuffer, ref index, RaidManager.instance.RaidUnitTableID);
		Send(_kind, index);
	}

	public void SendReadyFlag(bool _bReady)
	{
		int index = BeginWrite();
		NETPACKET.InPutByte(m_SendBuffer, ref index, _bReady);
		Send(NETKIND.RAID_READY, index);
	}

	public void SendRoomOut()
	{
		int index = BeginWrite();
		Send(NETKIND.ROOM_OUT, index);
	}

	public void SendLoadingEnd(NETKIND _kind)
	{
		int index = BeginWrite();
		Send(_kind, index);
	}

	public void SendHeroChange()
	{
		int index = BeginWrite();
		NETPACKET.InPutByte(m_SendBuffer, ref index, RaidManager.instance.RaidUnitTableID);
		Send(NETKIND.RAID_HEROCHANGE, index);
	}

	public void SendRaidChattingMsg(string _msg)
	{
		ChattingMessageSend(NETKIND.RAID_ROOM_CHATTING, _msg);
	}

	public void SendRaidRoomForceOut(int _targetUserID)
	{
		int index = BeginWrite();
		NETPACKET.InPutByte(m_SendBuffer, ref index, _targetUserID);
		Send(NETKIND.RAID_ROOM_FORCE_OUT, index);
	}

	// 비밀방 -> 일반 모집방 전환 요청
	public void ReceiveRaidRoomRecruit()
	{
		int index = BeginWrite();
		Send(NETKIND.ROOM_STATE_RECRUIT, index);
	}

	public void RaidBossTargetChange(float _fTime)
	{
		int index = BeginWrite();
		NETPACKET.InPutByte(m_SendBuffer, ref index, RaidManager.instance.MyUnitIndex);
		NETPACKET.InPutByte(m_SendBuffer, ref index, _fTime);
		Send(NETKIND.RAID_BOSS_TARGET, index);
	}

	public void SendFriendInvite(string _friendNick)
	{
		int index = BeginWriteWithNick();
		NETPACKET.InPutByte(m_SendBuffer, ref index, _friendNick);
		NETPACKET.InPutByte(m_SendBuffer, ref index, RaidManager.instance.RaidStageIndex);
		Send(NETKIND.ROOM_INVITE_FRIEND, index);
	}

	// ---- 실시간 PvP ----
	/// <summary>
	/// 1 win, 0 lose, 2 draw.
	/// </summary>
	public void Send_AiGameResult(int _result)
	{
		int index = BeginWrite();
		NETPACKET.InPutByte(m_SendBuffer, ref index, _result);
		Send(NETKIND.PVP_AIGAME_RESULT, index);
	}

	public void SendPvpMatchJoin()
	{
		int index = BeginWriteWithNick();
		NETPACKET.InPutByte(m_SendBuffer, ref index, (byte)UserMain.instance.playerLv);
		Send(NETKIND.PVP_MATCH_JOIN, index);
	}

	/// <summary>
	/// The friend has InviteWaitSec seconds to answer; ThreeBattle_SetParty counts down to
	/// InvteTimer.
	/// </summary>
	public void SendPvpFriendInvite(string _friendNick)
	{
		int index = BeginWriteWithNick();
		NETPACKET.InPutByte(m_SendBuffer, ref index, _friendNick);
		Send(NETKIND.PVP_INVITE_FRIEND, index);
		InvteTimer = DateTime.Now.AddSeconds(InviteWaitSec);
	}

	public void SendFriendPvpMatchUnitData()
	{
		int index = BeginWrite();
		List<int> party = GameData.battlePartyList;
		int nCount = (party == null) ? 0 : party.Count;
		NETPACKET.InPutByte(m_SendBuffer, ref index, nCount);
		for (int i = 0; i < nCount; i++)
			NETPACKET.InPutByte(m_SendBuffer, ref index, party[i]);
		Send(NETKIND.PVP_INVITE_SETUNIT, index);
	}

	public void PvpRoomOut()
	{
		int index = BeginWrite();
		Send(NETKIND.PVP_MATCH_OUT, index);
	}
	#endregion

	#region Receive
	private void ReceiveProcess(NETPACKET _packet)
	{
		byte[] data = _packet.Message;
		int index = 0;
		int senderID = 0;
		if (data.Length >= 4)
			NETPACKET.OutPutVariable(data, ref index, ref senderID);

		switch (_packet.Kind)
		{
			case NETKIND.CHANEL_MESSAGE:
			case NETKIND.GUILD_MESSAGE:
			case NETKIND.SHOUT_MESSAGE:
			case NETKIND.USER_SECRET_TALK:
			case NETKIND.BUYCARD_MESSAGE:
				ReceiveChatting(_packet.Kind, senderID, data, ref index);
				break;

			case NETKIND.CHANEL_MOVE:
				if (senderID == m_nUserID)
				{
					NETPACKET.OutPutVariable(data, ref index, ref m_nChanelPos);
					m_ChatList[ChattingKind.Chanel].Clear();
					if (delChanelMove != null) delChanelMove();
				}
				break;

			case NETKIND.RAID_ROOM_CHATTING:
				{
					string nick = string.Empty, msg = string.Empty;
					NETPACKET.OutPutVariable(data, ref index, ref nick);
					NETPACKET.OutPutVariable(data, ref index, ref msg);
					raidChattingList.Add(string.Format(TextData.StatInfoText[8], nick, msg));
				}
				break;

			case NETKIND.MATCH_SET_USER:
				ReceiveRoomUser(data, ref index);
				break;

			case NETKIND.ROOM_OUT:
				ReceiveRoomOut(senderID);
				break;

			case NETKIND.RAID_ROOM_FORCE_OUT:
				{
					int targetID = 0;
					NETPACKET.OutPutVariable(data, ref index, ref targetID);
					if (targetID != m_nUserID) return;
				}
				break;

			case NETKIND.GAME_START:
				BattleManager.instance.reciveSocketGameStart();
				break;

			case NETKIND.RAID_RESULT:
				ReceiveRaidResult(data, ref index);
				break;

			case NETKIND.PVP_MATCH_RESULT:
				if (senderID != m_nUserID) return;
				ReceivePvpMatchResult(data, ref index);
				break;

			// 서버가 정한 대전 결과 : result (1 win, 0 lose, 2 draw), then the reward data as JSON text.
			case NETKIND.PVP_GAME_RESULT:
				if (senderID != m_nUserID) return;
				{
					int result = 0;
					string rewardJson = string.Empty;
					NETPACKET.OutPutVariable(data, ref index, ref result);
					NETPACKET.OutPutVariable(data, ref index, ref rewardJson);
					ThreeBattleManager.instance.setPvpResult(result, (Dictionary<string, object>)MiniJSON.Json.Deserialize(rewardJson));
				}
				break;
		}

		if (m_EventCall.ContainsKey(_packet.Kind) && m_EventCall[_packet.Kind] != null)
			m_EventCall[_packet.Kind]();
	}

	/// <summary>
	/// Chat message: sender ID, sender nickname, then by kind the whisper target nickname, the
	/// drawn unit (kind, table ID, evolution) or the text. Messages of blocked players and
	/// whispers between two other players are dropped.
	/// </summary>
	private void ReceiveChatting(NETKIND _kind, int _senderID, byte[] _data, ref int _index)
	{
		if (Check_BlockUser(_senderID)) return;

		ChattingData chat = new ChattingData();
		chat.NetKind = _kind;
		chat.UserID = _senderID;
		chat.time = TimeManager.instance.Now;

		string nick = string.Empty;
		NETPACKET.OutPutVariable(_data, ref _index, ref nick);
		chat.NickName = nick;

		ChattingKind listKind = ChattingKind.Chanel;
		string msg = string.Empty;
		if (_kind == NETKIND.USER_SECRET_TALK)
		{
			string targetNick = string.Empty;
			NETPACKET.OutPutVariable(_data, ref _index, ref targetNick);
			if (_senderID != m_nUserID && targetNick != m_sNickName) return;

			chat.FromNickName = targetNick;
			NETPACKET.OutPutVariable(_data, ref _index, ref msg);
			listKind = ChattingKind.SecretTalk;
		}
		else if (_kind == NETKIND.BUYCARD_MESSAGE)
		{
			int gatchaKind = 0, unitTableID = 0, evol = 0;
			NETPACKET.OutPutVariable(_data, ref _index, ref gatchaKind);
			NETPACKET.OutPutVariable(_data, ref _index, ref unitTableID);
			NETPACKET.OutPutVariable(_data, ref _index, ref evol);
			chat.UnitTableID = unitTableID;
			chat.UnitEvol = evol;
		}
		else
		{
			NETPACKET.OutPutVariable(_data, ref _index, ref msg);
			if (_kind == NETKIND.GUILD_MESSAGE) listKind = ChattingKind.Guild;
		}

		chat.Msg = msg;
		chat.makeChatMsg();

		List<ChattingData> list = GetListData(listKind);
		list.Add(chat);
		if (list.Count > MaxChatCount) list.RemoveAt(0);

		if (delServerMessage != null) delServerMessage(chat);
	}

	/// <summary>
	/// Match found (addressed to this player): home flag, rival-is-AI flag, the rival's user ID,
	/// level (byte) and nickname, then three unit lists - the rival's party, this player's towers,
	/// the rival's towers - each a count followed by the units in UnitData's packet layout.
	/// Opens the game-enter screen, which counts down once it sees the rival's units.
	/// </summary>
	private void ReceivePvpMatchResult(byte[] _data, ref int _index)
	{
		ThreeBattleManager manager = ThreeBattleManager.instance;
		NETPACKET.OutPutVariable(_data, ref _index, ref manager.isHome);
		NETPACKET.OutPutVariable(_data, ref _index, ref manager.aiEnemy);

		RankUserData rival = new RankUserData();
		int rivalID = 0;
		byte level = 0;
		NETPACKET.OutPutVariable(_data, ref _index, ref rivalID);
		NETPACKET.OutPutVariable(_data, ref _index, ref level);
		NETPACKET.OutPutVariable(_data, ref _index, ref rival.NkNm);
		rival.UserID = rivalID;
		rival.UserLv = level;
		rival.unitList.AddRange(ReadUnitList(_data, ref _index));

		manager.myTowerList = ReadUnitList(_data, ref _index);
		manager.enemyTowerList = ReadUnitList(_data, ref _index);
		manager.battleEnemyUser = rival;

		if (UIManager.instance.NowUiBase().uiInfoType != UI_InfoType.ThreeBattle_GameEnter)
		{
			UIManager.instance.release_UI();
			UIManager.instance.addUIMenu(UI_InfoType.ThreeBattle_GameEnter);
		}
	}

	private List<UnitData> ReadUnitList(byte[] _data, ref int _index)
	{
		int count = 0;
		NETPACKET.OutPutVariable(_data, ref _index, ref count);
		List<UnitData> list = new List<UnitData>();
		for (int i = 0; i < count; i++)
			list.Add(new UnitData(_data, ref _index));
		return list;
	}

	/// <summary>
	/// 서버가 정한 레이드 결과 : result (RaidResult, 1 win, 2 lose), member count, then per member
	/// the user ID and the damage dealt, highest first (the order is the rank). Taken once a raid.
	/// </summary>
	private void ReceiveRaidResult(byte[] _data, ref int _index)
	{
		if (ResultUIOpen) return;
		ResultUIOpen = true;

		int result = 0, count = 0;
		NETPACKET.OutPutVariable(_data, ref _index, ref result);
		NETPACKET.OutPutVariable(_data, ref _index, ref count);
		RaidUserData[] roomUser = RaidManager.instance.RoomUser;
		for (int rank = 0; rank < count; rank++)
		{
			int userID = 0, damage = 0;
			NETPACKET.OutPutVariable(_data, ref _index, ref userID);
			NETPACKET.OutPutVariable(_data, ref _index, ref damage);
			for (int i = 0; i < roomUser.Length; i++)
			{
				if (roomUser[i] != null && roomUser[i].UserID == userID)
				{
					roomUser[i].ResultDmg = damage;
					roomUser[i].RankNum = rank;
				}
			}
		}

		RaidManager.instance.result = (RaidResult)result;
		BattleManager.instance.set_RaidBattleEnd();
	}

	/// <summary>
	/// Another member left: the slot with that user ID is emptied.
	/// </summary>
	private void ReceiveRoomOut(int _userID)
	{
		if (_userID == m_nUserID) return;

		RaidUserData[] roomUser = RaidManager.instance.RoomUser;
		for (int i = 0; i < roomUser.Length; i++)
		{
			if (roomUser[i] != null && roomUser[i].UserID == _userID)
			{
				roomUser[i] = null;
				RaidManager.instance.ConnectCount = RaidManager.instance.ConnectCount - 1;
			}
		}
	}

	/// <summary>
	/// Room members: room state, room master slot, member count, then per slot the user ID, the
	/// RaidUserData fields and the ready flag. This player's slot is the one with its ID.
	/// </summary>
	private void ReceiveRoomUser(byte[] _data, ref int _index)
	{
		int roomState = 0, masterIdx = 0, count = 0;
		NETPACKET.OutPutVariable(_data, ref _index, ref roomState);
		NETPACKET.OutPutVariable(_data, ref _index, ref masterIdx);
		NETPACKET.OutPutVariable(_data, ref _index, ref count);

		RaidUserData[] roomUser = RaidManager.instance.RoomUser;
		for (int i = 0; i < roomUser.Length; i++)
			roomUser[i] = null;

		int connect = 0;
		for (int i = 0; i < count && i < roomUser.Length; i++)
		{
			int userID = 0;
			NETPACKET.OutPutVariable(_data, ref _index, ref userID);
			if (userID == 0) continue;

			RaidUserData user = new RaidUserData();
			user.UserID = userID;
			user.SetData(_data, ref _index);
			NETPACKET.OutPutVariable(_data, ref _index, ref user.ReadyFlg);
			roomUser[i] = user;
			connect++;

			if (userID == m_nUserID)
				RaidManager.instance.MyUnitIndex = i;
		}

		RaidManager.instance.roomState = (RoomState)roomState;
		RaidManager.instance.RoomMasterIdx = masterIdx;
		RaidManager.instance.ConnectCount = connect;
	}
	#endregion
}
