/*
 * Queues client requests to a game server, sends them one at a time and routes each JSON reply to
 * the caller's callbacks or to error popups. Each public Send/Get method fills a PacketForm with
 * key/value pairs and calls sendMessage, which only enqueues a NetData. Nothing is sent until
 * InitNet has run and getBaseURL has loaded a non-empty server list; updateServerList then picks
 * the server. From then on, each Update frame starts the next queued request, but only when none
 * is in flight and no retry popup is open. connectServer performs the request and checkReciveData
 * parses and dispatches the reply. Failed replies add entries to an error-log queue that is
 * uploaded only when the client is idle, and a heartbeat goes out after 360 idle seconds once the
 * game reaches the menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class NetManager : MonoBehaviour
{
	/// <summary>
	/// Backing field for the singleton; only the instance getter assigns it, and OnApplicationQuit
	/// clears it.
	/// </summary>
	private static NetManager netMain = null;

	public void Send_EvdafenEnter(bool _bReset, netReceiveDataDel del)
	{
		// Gameplay requests build their form with PacketForm(true), while the bootstrap and
		// account calls further down (InitNet, getAgree, getServerVersion, login, registerReq,
		// getTableData) use the parameterless constructor.
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.Reset, _bReset);

		sendMessage(NetRequest.EvdafenEnter, _data, del);
	}
	/// <summary>
	/// Hero status is sent under the MonStatus key and monster status under EvdafenMonStatus; the
	/// overload below sends the same four keys plus CheckID and CheckData.
	/// </summary>
	public void Send_EvdafenEnd(int _evdafenIndex,bool _bClear, List<object> _heroStatus, List<object> _monStatus, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.EvdafenIdx, _evdafenIndex);
		_data.AddData(NetJsonKey.EvdafenClr, _bClear);
		_data.AddData(NetJsonKey.MonStatus, _heroStatus);
		_data.AddData(NetJsonKey.EvdafenMonStatus, _monStatus);

		sendMessage(NetRequest.EvdafenEnd, _data, del);
	}
	/// <summary>
	/// Same request as the overload above, with the two check values appended to the payload; both
	/// overloads go to NetRequest.EvdafenEnd.
	/// </summary>
	public void Send_EvdafenEnd(int _evdafenIndex, bool _bClear, List<object> _heroStatus, List<object> _monStatus, int _checkID, List<int> _checkData, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.EvdafenIdx, _evdafenIndex);
		_data.AddData(NetJsonKey.EvdafenClr, _bClear);
		_data.AddData(NetJsonKey.MonStatus, _heroStatus);
		_data.AddData(NetJsonKey.EvdafenMonStatus, _monStatus);
		_data.AddData(NetJsonKey.CheckID, _checkID);
		_data.AddData(NetJsonKey.CheckData, _checkData);

		sendMessage(NetRequest.EvdafenEnd, _data, del);
	}
	public void Send_EvdafenReward(int _evdafenIndex, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.EvdafenIdx, _evdafenIndex);
		sendMessage(NetRequest.EvdafenReward, _data, del);
	}
	public void Send_EvdafenSntmBuf(int _evdafenIndex , netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.EvdafenIdx, _evdafenIndex);
		sendMessage(NetRequest.EvdafenSntmBuf, _data, del);
	}
	/// <summary>
	/// The party array goes under MonLst. When bPartySend is true the payload also carries SetPtFlg
	/// with the value 0; when it is false that key is left out.
	/// </summary>
	public void Send_StageStart(int _nStgIDX, int[] aPartyUnits, bool bPartySend, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.StgIdx, _nStgIDX);
		_data.AddData(NetJsonKey.MonLst, aPartyUnits);
		if (bPartySend)
		{
			_data.AddData(NetJsonKey.SetPtFlg, 0);
		}
		
		sendMessage(NetRequest.StgStart, _data, del);
	}

	//엘리트 입장횟수 리셋
	public void SendEliteEnterReset(int _nStgIDX, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.StgIdx, _nStgIDX);

		sendMessage(NetRequest.RsDgnCnt, _data, del);
	}
	/// <summary>
	/// Forwards to the five-argument overload with a null result callback, so a reply with a
	/// nonzero result code reaches only the generic popup handling in checkReciveData.
	/// </summary>
	public void Send_UseTicket(int _nStgIDX, int _nStgMode, int _nTicketCount, netReceiveDataDel del) 
	{ 
		Send_UseTicket(_nStgIDX, _nStgMode, _nTicketCount, del, null);
	}
	/// <summary>
	/// ClrTk is always sent as true, alongside the stage, mode and ticket count. _resultDel is
	/// stored on the NetData and runs only when the reply's ResultCode is nonzero.
	/// </summary>
	public void Send_UseTicket(int _nStgIDX, int _nStgMode, int _nTicketCount, netReceiveDataDel del, netReceiveDataDel _resultDel)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.StgIdx, _nStgIDX);
		_data.AddData(NetJsonKey.StgMd, _nStgMode);
		_data.AddData(NetJsonKey.ClkCnt, _nTicketCount);
		_data.AddData(NetJsonKey.ClrTk, true);

		sendMessage(NetRequest.ClrTk, _data, del, _resultDel);
	}

	/// <summary>
	/// Sends the star count under StgClr; the overload below adds CheckID and CheckData for the
	/// same request.
	/// </summary>
	public void Send_StageEnd(int _nStgIDX, int _nStgStarNum, netReceiveDataDel del) 
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.StgIdx, _nStgIDX);
		_data.AddData(NetJsonKey.StgClr, _nStgStarNum);

		sendMessage(NetRequest.StgEnd, _data, del);
	}
	public void Send_StageEnd(int _nStgIDX, int _nStgStarNum, int _checkID, List<int> _checkList, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.StgIdx, _nStgIDX);
		_data.AddData(NetJsonKey.StgClr, _nStgStarNum);
		_data.AddData(NetJsonKey.CheckID, _checkID);
		_data.AddData(NetJsonKey.CheckData, _checkList);

		sendMessage(NetRequest.StgEnd, _data, del);
	}
	//비지 전투 승패(전투종료후 던전이 비지인경우)
	public void Send_Adv(netReceiveDataDel del)
	{
		// The request has no body fields; the server decides the outcome from the session alone.
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.Adv, _data, del);
	}

	public void Send_RdCho(int nStgIndex, int nRdChoCnt, string sColor, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.StgIdx, nStgIndex);
		_data.AddData(NetJsonKey.RdChoCnt, nRdChoCnt);
		// The colour string is sent exactly as the caller passes it, under BlueORRed.
		_data.AddData(NetJsonKey.BlueORRed, sColor);

		sendMessage(NetRequest.RdCho, _data, del);
	}

	//pvp시작
	public void Send_PvpEnter(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		sendMessage(NetRequest.Enter, _data, del);
	}

	//랭킹전 시작
	public void Send_RankFight(long _enemyUserID, int _nRkIdx, int _nMonFP, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		// The opponent's user id is a long, while the rank index and power are ints.
		_data.AddData(NetJsonKey.PtnUserID, _enemyUserID);
		_data.AddData(NetJsonKey.PtnRkIdx, _nRkIdx);
		_data.AddData(NetJsonKey.PtnMonFP, _nMonFP);

		sendMessage(NetRequest.RkFight, _data, del);
	}

	//랭킹전 종료
	public void Send_RankFightEnd(int _nPtnNum,bool _bWin , netReceiveDataDel del , netReceiveDataDel resultDel)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.PtnNum, _nPtnNum);
		// The win flag is encoded as the integer 1 or 0, not as a JSON boolean. The same encoding
		// is used in Send_CbrEnd.
		_data.AddData(NetJsonKey.WinFlg, _bWin ? 1 : 0);

		sendMessage(NetRequest.RkEnd, _data, del, resultDel);
	}

	//상대 이름 선택했을대 데이타 요청
	public void Send_getRankMatchUsers(netReceiveDataDel del)
	{
		// Convenience overload that passes a null result callback.
		Send_getRankMatchUsers(del, null);
	}

	public void Send_getRankMatchUsers(netReceiveDataDel del, netReceiveDataDel resultDel)
	{
		PacketForm _data = new PacketForm(true);
		sendMessage(NetRequest.MatchPtn, _data, del, resultDel);
	}

	//싸우기 팝업에서 승패 기록을 볼때
	public void GetRankHis(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		sendMessage(NetRequest.RkHIs, _data, del);
	}

	//정크마크 클릭
	public void SendRankCoolReset(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		sendMessage(NetRequest.RsRkCTm, _data, del);
	}

	//티켓(별) 클릭
	public void SendRankEnterReset(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.RsRkCnt, _data, del);
	}

	//리스트 요청
	public void Send_RankList(NetRequest _type, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		sendMessage(_type, _data, del);
	}


	public void Send_GetDgnLst(DungeonType _type, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		// The DungeonType enum is sent as its integer value.
		_data.AddData(NetJsonKey.DgnTp, (int)_type);

		sendMessage(NetRequest.GetDgnLst, _data, del);
	}
	public void Send_ResetDungeonCnt(DungeonType _type, int _stgIdx, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.DgnTp, (int)_type);
		_data.AddData(NetJsonKey.StgIdx, _stgIdx);

		sendMessage(NetRequest.RsSpcDgnCnt, _data, del);
	}

	// 내려주는 데이터는 일반 스테이지와 동일하다.
	public void Send_CbrStart(int _enterLevel, int _worldNum, netReceiveDataDel del, netReceiveDataDel _resultDel)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.InUserLv, _enterLevel);
		_data.AddData(NetJsonKey.CbrIdx, _worldNum);

		sendMessage(NetRequest.CbrStart, _data, del, _resultDel);
	}

	/// <summary>
	/// The level and world values come from the RealRaidTableData row for
	/// RaidManager.instance.RaidStageIndex, not from the caller. This must therefore be called
	/// while that index still names the raid that just ended.
	/// </summary>
	public void Send_CbrEnd(bool _bWin, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		RealRaidTableData _table = TableDataManager.instance.get_RealRaidTableData(RaidManager.instance.RaidStageIndex);
		
		_data.AddData(NetJsonKey.WinFlg, _bWin ? 1 : 0);
		_data.AddData(NetJsonKey.InUserLv, _table.enterUserLevel);
		_data.AddData(NetJsonKey.CbrIdx, _table.worldNum);

		sendMessage(NetRequest.CbrEnd, _data, del);
	}

	public void Send_GetStgBns(int _stageIndex, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.StgIdx, _stageIndex);

		sendMessage(NetRequest.GetStgBns, _data, del);
	}

	public void GetUserInfoEtcItemList(netReceiveDataDel del)
	{
		PacketForm _pForm = new PacketForm(true);
		sendMessage(NetRequest.GetEtcItLst, _pForm, del);
	}

	public void GetUserInfoPmtMtrList(netReceiveDataDel del)
	{
		PacketForm _pForm = new PacketForm(true);
		sendMessage(NetRequest.GetPmtMtrList, _pForm, del);
	}

	public void GetUserInfoUpMtrList(netReceiveDataDel del)
	{
		PacketForm _pForm = new PacketForm(true);
		sendMessage(NetRequest.GetUpMtrList, _pForm, del);
	}

	public void GetUserInfoMonList(netReceiveDataDel del)
	{
		PacketForm _pForm = new PacketForm(true);

		sendMessage(NetRequest.GetMonLst, _pForm, del);
	}

	//가지고 있는 유닛의 경우 보유중인 unitID 를 보냄.
	//islead 
	//partyType Elite Party Main Party
	public void GetUserInfoMonPower(int _tableID, netReceiveDataDel del)
	{
		PacketForm _pForm = new PacketForm(true);
		_pForm.AddData(NetJsonKey.MonIdx, _tableID);
		// Sends an empty list under MonLst next to the unit's table index.
		_pForm.AddData(NetJsonKey.MonLst, new List<UnityEngine.Object>());

		sendMessage(NetRequest.GetMonPowerCheck, _pForm, del);
	}

	public void SendEvolutionUnit(int _nTableID, netReceiveDataDel del)
	{
		PacketForm _pForm = new PacketForm(true);
		_pForm.AddData(NetJsonKey.MonIdx, _nTableID);
		// The tutorial flag reflects TutoManager.instance.IsPlay at the moment the request is
		// built, not at the moment it is sent.
		_pForm.AddData(NetJsonKey.Tuto, TutoManager.instance.IsPlay);

		sendMessage(NetRequest.MonEv, _pForm, del);
	}

	public void SendUpgradeUnit(int _nTableID, netReceiveDataDel del)
	{
		PacketForm _pForm = new PacketForm(true);
		_pForm.AddData(NetJsonKey.Tuto, TutoManager.instance.IsPlay);
		_pForm.AddData(NetJsonKey.MonIdx, _nTableID);


		sendMessage(NetRequest.MonPmt, _pForm, del);
	}

	//장비 업그레이드
	public void Send_EquipMentUpgrade(int _nUnitTableID, int _nEquipSlotIdx, netReceiveDataDel del)
	{
		PacketForm _pForm = new PacketForm(true);
		_pForm.AddData(NetJsonKey.MonIdx, _nUnitTableID);
		_pForm.AddData(NetJsonKey.EquiSlotIdx, _nEquipSlotIdx);
		_pForm.AddData(NetJsonKey.Tuto, TutoManager.instance.IsPlay);

		sendMessage(NetRequest.EquiUp, _pForm, del);
	}

	public void Send_combinePmtMtr(int _nTableID, netReceiveDataDel del)
	{
		PacketForm _pForm = new PacketForm(true);
		_pForm.AddData(NetJsonKey.PmtMtrIdx, _nTableID);

		sendMessage(NetRequest.PmtMtrSnts, _pForm, del);
	}

	public void Send_EquipMaterial(int _nTableID, int _nSlotIdx, netReceiveDataDel del)
	{
		PacketForm _pForm = new PacketForm(true);
		_pForm.AddData(NetJsonKey.MonIdx, _nTableID);
		 
		_pForm.AddData(NetJsonKey.PmtMtrSlotIdx, _nSlotIdx);

		sendMessage(NetRequest.PmtMtrWr, _pForm, del);
	}

	//습득한 스킬 업그레이드
	public void Send_SkillLvUp(int _nTableID, int _nSkillSlotIdx, int _nSkillUpCnt, netReceiveDataDel del)
	{
		//몬IDX: 몬스터IDX
		//몬스킬IDX: 몬스터스킬 슬롯인덱스 (1,2,3,4)
		//사용스킬포인트: 사용한 스킬포인트 갯수

		PacketForm _pForm = new PacketForm(true);
		_pForm.AddData(NetJsonKey.MonIdx, _nTableID);
		// The caller's slot index is zero-based and the server expects 1 to 4, so 1 is added: slot
		// index 2 is sent as MonSkIdx 3.
		_pForm.AddData(NetJsonKey.MonSkIdx, _nSkillSlotIdx + 1);
		_pForm.AddData(NetJsonKey.UseSkPo, _nSkillUpCnt);

		sendMessage(NetRequest.MonSkLvUp, _pForm, del);
	}

	//기타 장비 팔기
	public void Send_ItemSale(int _nType, int _nTableID, long _nCount, netReceiveDataDel del)
	{
		PacketForm _pForm = new PacketForm(true);
		_pForm.AddData(NetJsonKey.ItTp, _nType);
		_pForm.AddData(NetJsonKey.ItIdx, _nTableID);
		// The count is a long, so quantities above int range can be sent.
		_pForm.AddData(NetJsonKey.ItNum, _nCount);
		//아이템 판매

		sendMessage(NetRequest.SaleItem, _pForm, del);
	}

	public void Send_SoStnSale(int _nTableID, long _nCount, netReceiveDataDel del)
	{
		PacketForm _pForm = new PacketForm(true);
		_pForm.AddData(NetJsonKey.MonIdx, _nTableID);
		// The count goes under SoStn while the request type is ChgSvBell.
		_pForm.AddData(NetJsonKey.SoStn, _nCount);

		sendMessage(NetRequest.ChgSvBell, _pForm, del);
	}

	public void Send_UseEtcIt(int _type, int _tableID, int _cnt, int _unitIDX, int _target, netReceiveDataDel del)
	{
		PacketForm _pForm = new PacketForm(true);

		_pForm.AddData(NetJsonKey.EtcItClssfctn, _type);
		_pForm.AddData(NetJsonKey.EtcItIdx, _tableID);
		_pForm.AddData(NetJsonKey.EtcItCnt, _cnt);
		_pForm.AddData(NetJsonKey.MonIdx, _unitIDX);
		_pForm.AddData(NetJsonKey.TarIdx, _target);
		// Every field is sent as given; _unitIDX and _target are included even when the item type
		// does not use them.
		_pForm.AddData(NetJsonKey.Tuto, TutoManager.instance.IsPlay);
		sendMessage( NetRequest.UseEtcIt, _pForm, del );
	}

	public void SendEquipmentReinforce(int _tableID, int _equipIDX, List<List<int>> _upmtrList, List<List<int>> _pmtmtrList, List<List<int>> _etcitList, int _GoBell, netReceiveDataDel del)
	{
		//몬IDX: 장비 몬스터IDX
		//대상IDX: 장비 장비슬롯 인덱스 (1,2,3)
		//사용재료: (업그레이드 재료IDX, 사용개수) 리스트
		//사용재료: (승급재료IDX, 슬롯IDX) 리스트
		//사용재료: (기타장비IDX, 사용개수) 리스트
		//강화적용골드
		PacketForm _pForm = new PacketForm(true);
		_pForm.AddData(NetJsonKey.MonIdx, _tableID);
        _pForm.AddData(NetJsonKey.TarIdx, _equipIDX); //대상 IDX
		_pForm.AddData(NetJsonKey.UpMtrLst, _upmtrList);//업그레이드에 필요한 재료
		_pForm.AddData(NetJsonKey.PmtMtrLst, _pmtmtrList);//승급재료
		_pForm.AddData(NetJsonKey.EtcItLst, _etcitList);//기타장비
		_pForm.AddData(NetJsonKey.GoBell, _GoBell);
		// The three material lists are nested lists of int pairs, as the header comments describe,
		// and are serialized as JSON arrays of arrays.
		_pForm.AddData(NetJsonKey.Tuto, TutoManager.instance.IsPlay);

		sendMessage(NetRequest.EquiRef, _pForm, del);
	}

	//그외에 유저 정보 요청
	public void GetPartyInfo(long _UserID, int nParyType, netReceiveDataDel del)
	{
		PacketForm _pForm = new PacketForm(true);

		_pForm.AddData(NetJsonKey.PtnID, _UserID);

		// The party type is sent as a plain int under MonPtTp, next to the other user's id under
		// PtnID.
		_pForm.AddData(NetJsonKey.MonPtTp, nParyType);

		sendMessage(NetRequest.GetMonParties, _pForm, del);
	}
	
	public void send_SetParties(int nParyType, List<int> _partyList, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.MonPtTp, nParyType);

		// The single party is wrapped in an outer list, so a party [a,b,c] is sent as [[a,b,c]]
		// under MonLst.
		List<List<int>> sendData = new List<List<int>>();
		sendData.Add(_partyList);

		_data.AddData(NetJsonKey.MonLst, sendData);
		sendMessage( NetRequest.SetParties, _data, del );
	}

	// 몬스터 유닛 잠재력 돌리기 .  
	// 1. => 몬IDX : 몬스터 테이블 인덱스
	//몬스터에볼루션 인덱스(int) 1~5
	//이벤트아이템 인덱스(유닛잠재력 기타아이템 번호) = 64 + 슬롯번호(1,2,3)
	//돌리는횟수
	public void send_UnitPolsRand(int _tableID, int _nStar, int _idx, int _cnt, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.MonIdx, _tableID);
		_data.AddData(NetJsonKey.EvIdx, _nStar);
        //1인경우에 64+1 , 2 64+2 , 3 64 +3
		_data.AddData(NetJsonKey.EtcItIdx, 64 + _idx);
		_data.AddData(NetJsonKey.EtcItCnt, _cnt);
		_data.AddData(NetJsonKey.Tuto, TutoManager.instance.IsPlay);
		sendMessage( NetRequest.MonPolsSetRand, _data, del );
	}


	//변경된 잠재력 확정
    //1. => 몬IDX : 몬스터 테이블 인덱스
    //몬스터에볼루션 인덱스(int) 1~5
    public void send_UnitPolsCommit(int _tableID, int _nStar, netReceiveDataDel del)
    {
        PacketForm _data = new PacketForm(true);
        
        //몬스터 테이블IDX
        _data.AddData(NetJsonKey.MonIdx, _tableID);
        //승급 테이블 IDX
        _data.AddData(NetJsonKey.EvIdx, _nStar);

        // Unlike send_UnitPolsRand, this carries no tutorial flag and no item fields.
        sendMessage(NetRequest.MonPolsComit, _data, del);
    }

	//미소트 스킨 구입
	public void send_BuySkin(int _nSkinIdx, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		_data.AddData(NetJsonKey.SknIdx, _nSkinIdx);

		sendMessage(NetRequest.BuySkn, _data, del);
	}
	
	//미소트 스킨 입기(교체)
	public void send_ChangeSkin(int _nSkinIdx, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.SknIdx, _nSkinIdx);

		sendMessage(NetRequest.ChgSkn, _data, del);
	}
	
	//몬스터 던진 말
	//몬IDX:monIDX
	//날짜: 서버 서클 time(time())
	//보드인덱스: 몬스터보드IDX (0이면 처음 가져오는것)
	public void Send_UnitBoardList(int _MonIdx, netReceiveDataDel del)
	{
		// Zero for both date and board index requests the first page.
		Send_UnitBoardList(_MonIdx,0,0,del);
	}

	public void Send_UnitBoardList(int _MonIdx, int _nDate,int _nBoardIDX,netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		_data.AddData(NetJsonKey.MonIdx, _MonIdx);
		_data.AddData(NetJsonKey.In_Date, _nDate);
		_data.AddData(NetJsonKey.BrdIdx, _nBoardIDX);

		sendMessage(NetRequest.BrdLst, _data, del);
	}

	//몬스터 말 쓰기
	//몬IDX: monIDX
	//BrdTxt: 글
	//IdxCd: 시스템 언어

	public void Send_writeBoard(int _nMonIdx , string _text , netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		_data.AddData(NetJsonKey.MonIdx, _nMonIdx);
		_data.AddData(NetJsonKey.BrdTxt, _text);
		// IdxCd carries the integer value of Unity's Application.systemLanguage, the device
		// language. It is not the in-game language setting used by registerReq.
		_data.AddData(NetJsonKey.IdxCd, (int)Application.systemLanguage);
		sendMessage(NetRequest.SetBrd, _data, del);
	}
	public void SendSetUnitStar(int _nMonIdx, int _nStar, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		_data.AddData(NetJsonKey.MonIdx, _nMonIdx);
		// The star value is sent under ItrNum, and the request type is ChkMon.
		_data.AddData(NetJsonKey.ItrNum, _nStar);

		sendMessage(NetRequest.ChkMon, _data, del);
	}

	//몬스터 말 삭제
	public void Send_DeleteUserBoard(int _nMonIdx, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		_data.AddData(NetJsonKey.MonIdx, _nMonIdx);

		sendMessage(NetRequest.DelBrd, _data, del);
	}
	//몬스터 반응
	//몬IDX: monIDX
	//inputDate: 날짜
	//idx: 보드인덱스
	//BrdFlg: 응원이면0, 걱정이면 1
	public void Send_ChkUnitBoard(int _nMonIdx, int _nInDate, int _nBoardIdx, int _nBrdFlag , int n_CalcFlg , netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		_data.AddData(NetJsonKey.MonIdx, _nMonIdx);
		_data.AddData(NetJsonKey.In_Date, _nInDate);
		_data.AddData(NetJsonKey.BrdIdx, _nBoardIdx);
		_data.AddData(NetJsonKey.BrdFlg, _nBrdFlag);
	    // CalcFlg is sent next to the cheer/worry flag; both are passed through unchanged.
	    _data.AddData(NetJsonKey.CalcFlg, n_CalcFlg);
		sendMessage(NetRequest.ChkBrd, _data, del);
	}

	/// <summary>
	/// Creates the manager on first access: a new GameObject gets the component and is marked
	/// DontDestroyOnLoad, so the same queue and state survive scene loads. A NetManager added to a
	/// scene any other way is not the one this getter returns.
	/// </summary>
	public static NetManager instance
	{
		get
		{
			if (NetManager.netMain == null)
			{
				GameObject cNetMainGameObject = new GameObject("NetManagerObject");

				NetManager.netMain = cNetMainGameObject.AddComponent(typeof(NetManager)) as NetManager;
				UnityEngine.Object.DontDestroyOnLoad(cNetMainGameObject);
			}

			return netMain;
		}
	}

	/// <summary>
	/// Clears the static reference when the application quits; any later access to instance would
	/// build a fresh object.
	/// </summary>
	public void OnApplicationQuit() { NetManager.netMain = null; }

	/// <summary>
	/// Lookup of text for error and result codes. InitNet creates it and releaseNetErrText drops
	/// it. checkReciveData reads it whenever a reply has an error or result code but no server
	/// message, so it must exist while requests are running.
	/// </summary>
	private NetErrData m_ErrText;
	public NetErrData ErrText { get { return m_ErrText; } }

    //서버로부터 데이터를 받을때 불렀던 함수
    private netReceiveDataDel resultDel = null;
	/// <summary>
	/// 초기 로그인에서 도메인 주소를 받아올때까지
	/// 네트워크 가능 여부를 판단하기 위해서
	/// </summary>
	private bool m_bInit = false;

    //네트워크가 연결 중인가?
    private WWW www = null;
	/// <summary>
	/// True while a request or an error-log upload is in flight. Update uses it to keep exactly one
	/// transfer going at a time.
	/// </summary>
	private bool m_bConnecting = false;
	public bool bConnecting { get { return m_bConnecting; } }

	private string m_sURL = string.Empty;
    /// <summary>
    /// Seconds since the current transfer started. connectServer and Send_ErrLog reset it; Update
    /// raises a timeout once it passes 20.
    /// </summary>
    private float m_nConnectTime = 0.0f;
	/// <summary>
	/// Idle seconds counted only on frames with no transfer while in the menu state; connectServer
	/// resets it, so any request postpones the next heartbeat.
	/// </summary>
	private float m_nHeartBitTime = 0.0f;
	/// <summary>
	/// Set while the timeout retry popup is open, so Update does not start queued requests until
	/// the player answers it.
	/// </summary>
	private bool m_bShowRetryPop = false;
	/// <summary>
	/// Tells Update's timeout branch that the stalled transfer is an error-log upload rather than a
	/// game request.
	/// </summary>
	private bool m_bSendingErrLog = false;

	void Start() {
		
    }

	public void releaseNetErrText() { m_ErrText = null; }

	public void InitNet(int nChannelID, netReceiveDataDel _comDel)
	{
		// init is cleared before the new server list is fetched, so Update stops sending until
		// getBaseURL finishes.
		m_bInit = false;

		if (m_ErrText == null) { m_ErrText = new NetErrData(); }
		m_serverList.Clear();
		
		PacketForm _data = new PacketForm();

		_data.AddData(NetJsonKey.Market, nChannelID);
		_data.AddData(NetJsonKey.Version, 5);
		_data.AddData(NetJsonKey.OS, (int)URLData.SystemOS);

		// The JSON is built here because this form is posted directly by getBaseURL instead of
		// going through the queue, where Update would build it.
		_data.MakeJsonData();
		StartCoroutine( getBaseURL( nChannelID, _data, _comDel ) );
	}

	/// <summary>
	/// Linear search of the loaded server list by Index. It returns false before getBaseURL has
	/// filled the list.
	/// </summary>
	public bool haveServerList(int nServerID)
	{
		for (int i = 0; i < m_serverList.Count; i++)
		{
			if (m_serverList[i].Index == nServerID)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Posts the bootstrap form straight to URLData.BaseURL, outside the request queue. The reply
	/// must be a JSON array of objects, each turned into a ServerData. init becomes true only when
	/// at least one entry was added. A reply that is not an array leaves the list empty and counts
	/// as a failure.
	/// </summary>
	private IEnumerator getBaseURL(int _nChannelID,  PacketForm _form, netReceiveDataDel _comDel )
	{
		www = new WWW(URLData.BaseURL, _form.form());

		if (TextData.debug)
			UnityEngine.Debug.Log("URLData.BaseURL : " + URLData.BaseURL +  ": " + _form.sendJsonData);

		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			if (TextData.debug)
				UnityEngine.Debug.Log("GetBase : " + www.text);

            List<object> baseURLDicList = MiniJSON.Json.Deserialize(www.text) as List<object>;

            for (int i = 0; baseURLDicList != null && i < baseURLDicList.Count; i++)
            {
                m_serverList.Add(new ServerData((Dictionary<string, object>)baseURLDicList[i]));
            }

            if (m_serverList.Count > 0)
            {
                m_bInit = true;
            }
            else
            {
                m_bInit = false;
            }

            
		}
		else
		{
			UnityEngine.Debug.Log(www.error);
		}
		www.Dispose(); www = null;

        if (m_bInit == false)
        {
			if(TextData.debug)
				UnityEngine.Debug.LogError("NetMain Init Fail");

            // On failure the coroutine restarts itself at once with the same form, with no delay
            // and no limit. _comDel is therefore called only after a successful load.
            StartCoroutine(getBaseURL(_nChannelID, _form, _comDel));
        }
        else
        {
            // On success the server choice is made before the callback runs, so the callback,
            // which receives null, can read URLData.ServerData.
            updateServerList(_nChannelID);
            _comDel(null);
        }
     
	}

    public List<ServerData> m_serverList = new List<ServerData>();

    /// <summary>
    /// 서버 리스트에서 접속할 서버 선택
    /// 최근 플레이한 적 있으면 최근 플레이한 서버
    /// 아니라면 상태 값에 따라서
    /// </summary>
	public void updateServerList(int _nChID)
	{
		int nLastPlayServer = URLData.LastPlayServer;
		URLData.ServerData = null;
        for (int i = 0; i < m_serverList.Count; i++)
        {
            //최근 플레이한 적이 있는
            if (URLData.ServerData == null)
                URLData.ServerData = m_serverList[i];

            if (nLastPlayServer > 0 )
            {
                //최근 플레이한 서버라면
                if (m_serverList[i].Index == nLastPlayServer)
                {
                    URLData.ServerData = m_serverList[i];
                    break;
                }
            }
            else
            {
                //처음 플레이 하는 사람일시 joinOnOff 가 1 이면서  Status 가 0 이면서
                //  또는 Status가 3일 경우
                if ((m_serverList[i].JoinOnOff > 0 && m_serverList[i].Status == 0) || (m_serverList[i].Status == 3))
                {
                    URLData.ServerData = m_serverList[i];
                    break;
                }
                
            }
           
        }
	}

	public bool init { get { return m_bInit; } }
	/// <summary>
	/// Drives the queue once per frame. It stays idle until init is true and a web server URL is
	/// set, then either starts the next request, uploads an error log, sends a heartbeat or
	/// measures the current transfer's timeout.
	/// </summary>
	void Update()
	{
		if(!m_bInit || string.IsNullOrEmpty(URLData.WebServerURL))
			return;

		if( waitQueue.Count > 0 && !m_bConnecting && !m_bShowRetryPop )
		{
			// The dequeued item becomes sendData, which the error and retry handlers use to find
			// the current request.
			sendData = waitQueue.Dequeue();
			// The JSON is built at dequeue time, so sendJsonData holds exactly what was sent.
			// addNetErrLog later copies that string.
			sendData.data.MakeJsonData();
			StartCoroutine( connectServer(sendData) );
		}
		else if(!m_bConnecting)
		{
			// Error logs go out only when no game request is waiting and no WWW is alive, so they
			// never delay gameplay traffic.
			if(waitQueue.Count == 0 && www == null && waitErrQueue.Count > 0)
			{
				StartCoroutine( Send_ErrLog( waitErrQueue.Dequeue() ) );
			}
			else if(Main.instance != null && Main.instance.mainState >= MainState.Menu)
			{
				if(!string.IsNullOrEmpty(URLData.SessionID))
				{
					m_nHeartBitTime += Time.deltaTime;
					// 360 seconds of idle menu time trigger a HeartBeat request, which goes
					// through the normal queue.
					if(m_nHeartBitTime > 360.0f)
					{
						m_nHeartBitTime = 0.0f;
						SendSessionUpdate();
					}
				}
			}
		}
		else
		{
			m_nConnectTime += Time.deltaTime;
            // After 20 seconds without a reply the transfer is abandoned. A game request goes to
            // setTimeOutError, which shows the retry popup.
            if (m_nConnectTime > 20.0f)
            {
                m_bConnecting = false;
 
                tk2dUIManager.Instance.InputEnabled = true;
                if (m_bSendingErrLog)
                {
                    // An error-log upload that runs out is dropped without a retry popup.
                    m_bSendingErrLog = false;
                    www.Dispose(); www = null;
                }
                else
                    setTimeOutError(sendData);
            }
		}
	}

	/// <summary>
	/// Returns the type of the current or last pending request, or NetRequest.BaseURL when none is
	/// held.
	/// </summary>
	public NetRequest getNowNetReq { get {
		if(sendData != null)
			return sendData.type;

		return NetRequest.BaseURL;
	} }

	/// <summary>
	/// Sends one queued request and hands the reply on. A null URL for the request type goes
	/// straight to the timeout path. A form marked as post data is sent as POST, any other as GET.
	/// While the request waits, the connecting indicator is shown and tk2d input is disabled.
	/// </summary>
	private IEnumerator connectServer(NetData pData)
	{
		string sUrlPage = URLData.getURL(pData.type);

		if(TextData.debug)
			UnityEngine.Debug.Log( string.Format("connectServer : {0}" , sUrlPage ));

		if (sUrlPage != null)
		{
			m_nConnectTime = 0.0f;
			m_bConnecting = true;
			m_bSendingErrLog = false;
			m_nHeartBitTime = 0.0f;

			UIManager.instance.showNetConnecting(true);
			tk2dUIManager.Instance.InputEnabled = false;

			if(pData.data.isPostData )
				www = new WWW(sUrlPage, pData.data.form());
			else
				www = new WWW(sUrlPage);

			yield return www;

			// www can be null here if a timeout or disconnectWWW disposed it during the wait; in
			// that case the reply is ignored.
			if (www != null)
			{
				// The connecting indicator stays visible when more requests are queued, so
				// back-to-back requests do not make it flicker.
				if(waitQueue.Count == 0)
					UIManager.instance.showNetConnecting(false);

				m_bConnecting = false;
 
				tk2dUIManager.Instance.InputEnabled = true;

				if (string.IsNullOrEmpty(www.error))
				{
					checkReciveData(pData, www.text);
				}
				else
				{
					// Transport errors take the same retry path as timeouts, passing sendData
					// rather than the pData parameter; the two are the same object when started
					// from Update or TimeOutPopResult.
					setTimeOutError(sendData);
				}

				// The reply handler may already have released www through disconnectWWW, hence the
				// second null check.
				if(www != null)
				{
					www.Dispose(); 
					www = null;
				}
			}
		}
		else
		{
			UnityEngine.Debug.Log("Can't Connect Server.. sUrlPage : " + sUrlPage );
			setTimeOutError(sendData);
		}

		// Clears the flag on every exit path, including the null-URL branch.
		m_bConnecting = false;
	}

	/// <summary>
	/// Handles a raw reply in a fixed order. CashBuyItem requests with no callback are ignored.
	/// HeartBeat replies and empty bodies are dropped. Text that is not a JSON object is logged and
	/// sent to the syntax-error path. An ErrCode key leads to an error popup that tears down the
	/// queue. Any other reply goes to the callbacks, according to the request type and ResultCode.
	/// </summary>
	private void checkReciveData(NetData data, string text)
	{
		if(TextData.debug)
			UnityEngine.Debug.Log(text);

		if( data.type == NetRequest.CashBuyItem && data.del == null )
		{
			return;
		}

		if(data.type == NetRequest.HeartBeat || string.IsNullOrEmpty(text))
		{
			return;
		}
        dic_reciveObject = MiniJSON.Json.Deserialize(text);
        dic_reciveData = (dic_reciveObject as Dictionary<string, object>);

		if( dic_reciveObject == null || dic_reciveData == null )
		{
			// Only the first 320 characters are kept for the log; a 500-character body is cut to
			// 320, a 100-character one stays whole.
			text = text.Substring(0, text.Length > 320 ? 320 : text.Length);
            addNetErrLog(sendData, text);
			setNetworkSytaxError(PopUpUI.BigPop, sendData, text);
			return;
		}
		
		if( dic_reciveData.ContainsKey(URLData.getKey(NetJsonKey.ErrCode)) )
		{
            addNetErrLog(sendData, text);
			// Convert.ToInt32 is used because MiniJSON returns JSON integers as long.
			int _errCode = System.Convert.ToInt32( dic_reciveData[URLData.getKey(NetJsonKey.ErrCode)]);

			string sServerMsg = GetServerMsg(dic_reciveData);
			// A message from the server takes priority over the local text for the code.
			if (!string.IsNullOrEmpty(sServerMsg))
			{
				setNetworkErrorCode(PopUpUI.NormalPop, sServerMsg);
			}
			else
			{
				setNetworkErrorCode(PopUpUI.NormalPop, m_ErrText.getErrMsg(_errCode));
			}
			
		}
		else
		{
			// Without a callback a successful reply is not processed further, so reciveUpdateMiEvt
			// is skipped as well.
			if(data.del != null)
			{
				if( dic_reciveData.ContainsKey(URLData.getKey(NetJsonKey.Data)))
				{
					var _dicData = (Dictionary<string,System.Object>)dic_reciveData[URLData.getKey(NetJsonKey.Data)];

					int nResultCode = 0;

					if(_dicData.ContainsKey( JsonKey.ResultCode ))
					{
						nResultCode = JsonDecode.toInt( JsonKey.ResultCode , _dicData );
					}

					// Request types with values 301 to 399 get the callback whatever the result
					// code; a type valued 350 with ResultCode 5 still reaches del, and its
					// resultDel is not called.
					if((int)data.type > 300 && (int)data.type < 400)
					{
						data.del(_dicData);
					}
					else if(nResultCode == 0)
					{
						// The callback runs before the shared mission, event, mail and team
						// updates in reciveUpdateMiEvt, so it sees the state as it was before
						// those updates.
						data.del(_dicData);

						//미션 보상일때는 업데이트에서 이펙트 연출 처리 해줌. 
						reciveUpdateMiEvt(_dicData);
					}
					else
					{
						// A nonzero result code calls resultDel instead of del. The queue is not
						// torn down, so later requests proceed.
						if (data.resultDel != null)
						{
							data.resultDel(_dicData);
						}
						
						UIManager.instance.showNetConnecting(false);

					
						// SetMemberCheck replies and result code 876 produce no popup.
						if (data.type != NetRequest.SetMemberCheck && nResultCode != 876  ) //네트워크 상태에 따른 것이므로, 무시한다. 
						{
							string sServerMsg = GetServerMsg(_dicData);
							if (!string.IsNullOrEmpty(sServerMsg))
							{
								PopUpManager.instance.addNetResultCodePopUp(sServerMsg);
							}
							else
							{
								PopUpManager.instance.addNetResultCodePopUp(m_ErrText.getResultCodeMsg(nResultCode));
							}
						}
					}
				}
				else
				{
					// A reply without a Data key still completes the request, with a null
					// argument.
					data.del(null);
				}
				
				// Clearing del means this NetData reaches its callback at most once through this
				// path.
				data.del = null;
			}
		}
    }

    /// <summary>
    /// Applies the optional shared sections of a successful reply; each key is checked and skipped
    /// when absent. Every TmLst entry is a list whose first element picks the handler: 1 and 3 go
    /// to GuildManager, 2 to BroManager, and other values are ignored.
    /// </summary>
    public void reciveUpdateMiEvt(Dictionary<string, object> _dicData)
    {
        if (_dicData.ContainsKey(JsonKey.MsnLst))
        {
			MissionManager.instance.updateMissionData(JsonDecode.toList(JsonKey.MsnLst, _dicData));
		}
		if (_dicData.ContainsKey(JsonKey.MsnEvLst)) {
			EventManager.instance.update_MissionEventCount( JsonDecode.toList( JsonKey.MsnEvLst , _dicData ) );
		}

		if (_dicData.ContainsKey(JsonKey.PostLastTime)) {
			UserMain.instance.set_PostTime( JsonDecode.toString( JsonKey.PostLastTime , _dicData ) );
		}

		if(_dicData.ContainsKey(JsonKey.TmLst))
		{
			List<object> _tmLst = JsonDecode.toList(JsonKey.TmLst, _dicData);
			for(int i=0; i<_tmLst.Count; ++i) {
				int type = System.Convert.ToInt32( ((List<object>)_tmLst[i])[0] );
				switch(type) {
				case 1:// 바달
					GuildManager.instance.check_UpdateGuildData( (List<object>)_tmLst[i] );
					break;
				case 2:// 브로
					BroManager.instance.check_UpdateBroData( (List<object>)_tmLst[i] );
					break;
				case 3:// 보스레이드
					GuildManager.instance.check_BossRaidReward( (List<object>)_tmLst[i] );
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns the Msg text or an empty string, so callers can fall back to the local code table.
	/// </summary>
	private string GetServerMsg(Dictionary<string, object> _DicRecData)
	{
		if(_DicRecData.ContainsKey( JsonKey.Msg ))
		{
			return JsonDecode.toString( JsonKey.Msg , _DicRecData );
		}

		return string.Empty;
	}

    /// <summary>
    /// Hold the most recent parsed reply; each reply overwrites them.
    /// </summary>
    Dictionary<string, object> dic_reciveData;
    object dic_reciveObject;

    /// <summary>
    /// 서버가 에러코드를 보낸 경우
    /// </summary>
	private void setNetworkErrorCode(PopUpUI _popUi, string param)
	{
 
		tk2dUIManager.Instance.InputEnabled = true;
		if(sendData.type == NetRequest.SetMemberCheck) {
			if(sendData.del != null) {
				sendData.del(null);
			}
		}
		else {
			PopUpManager.instance.addNetworkAlertPopDialog(param);
		}
		disconnectWWW();

		sendData.Destroy();
		sendData = null;
		TutoManager.instance.TutoEnd();
	}

	/// <summary>
	/// Used when the reply is not a JSON object. SetMemberCheck gets a null callback. For every
	/// other type no popup is shown, but the same teardown as setNetworkErrorCode runs.
	/// </summary>
	private void setNetworkSytaxError(PopUpUI _popUi, NetData data, string param)
	{
 
		tk2dUIManager.Instance.InputEnabled = true;

		if (data.type == NetRequest.SetMemberCheck) {
			if (data.del != null) {
				data.del(null);
			}
		}
		else
		{
			bool bErrFlag = false;

			if (bErrFlag)
			{
				//테스트 구간
				PopUpManager.instance.addNetworkAlertPopDialog(string.Format(TextData.PopUpText[1], data.type, param));
			}
		}
		disconnectWWW();

		sendData.Destroy();
		sendData = null;
		TutoManager.instance.TutoEnd();
	}

	/// <summary>
	/// 응답 시간 초과나 통신 실패시 재시도 팝업을 띄운다
	/// </summary>
	private void setTimeOutError(NetData data)
	{
		StopCoroutine("connectServer");
		if(www != null)
		{
			www.Dispose(); 
			www = null;
		}

		m_bConnecting = false;
		tk2dUIManager.Instance.InputEnabled = true;

		UIManager.instance.showNetConnecting(false);

		if( data != null && data.type == NetRequest.CashBuyItem && data.del == null )
		{
			return;
		}

		if (data == null)
		{
			TimeOutPopResult(PopResult.No , null);
		}
		else
		{
			if(data.type == NetRequest.SetMemberCheck || data.type == NetRequest.DrawItemNotice )
			{
				if(data.del != null)
				{
					data.del(null);
				}
			}
			else 
			{
				PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, null, TextData.PopUpText[2], this.TimeOutPopResult));
				TutoManager.instance.TutoEnd();

				m_bShowRetryPop = true;
			}
		}

		TutoManager.instance.TutoEnd();
    }

	/// <summary>
	/// Answer to the retry popup. Yes resends the same sendData, already serialized and with its
	/// callbacks intact. No clears the queue and drops the request. Failures of GetReferenceDB,
	/// GetVersion or GetNotice2 quit the application; any other failure asks Main for a relogin.
	/// </summary>
	private void TimeOutPopResult(PopResult res , object o)
	{
		m_bShowRetryPop = false;
		if(res == PopResult.Yes)
		{
			StartCoroutine( connectServer(sendData) );
		}
		else
		{
			bool bApplicationQuit = sendData.type == NetRequest.GetReferenceDB || sendData.type == NetRequest.GetVersion || sendData.type == NetRequest.GetNotice2;

			disconnectWWW();

			sendData.Destroy();
			sendData = null;

			tk2dUIManager.Instance.InputEnabled = true;
			if(bApplicationQuit)
			{
				Main.instance.ApplicationQuit();
			}
			else
			{
				Main.instance.NetErrorReLogin(PopResult.Yes, null);
			}
		}
	}

    /// <summary>
    /// 네트워크 통신2는 되었지만 패킷 에러시
    /// </summary>
	private void setNetworkError(NetData data, NetResult error)
	{
		TutoManager.instance.TutoEnd();
 
		tk2dUIManager.Instance.InputEnabled = true;
		PopUpManager.instance.addNetworkAlertPopDialog(string.Format(TextData.PopUpText[1], data.type, error));
		disconnectWWW();

		sendData.Destroy();
		sendData = null;

	}

	/// <summary>
	/// Clears every queued request and stops all coroutines on this component, including a running
	/// getBaseURL or Send_ErrLog. Entries in the error-log queue are kept.
	/// </summary>
	private void disconnectWWW()
	{
        waitQueue.Clear();
        StopAllCoroutines();
		if(www != null)
		{
			www.Dispose();
			www = null;
		}
		UIManager.instance.showNetConnecting(false);
		m_bConnecting = false;
	}

	private void connectErrorDel(PopResult res)
	{
		disconnectWWW();
	}

	/// <summary>
	/// sendMessage only appends to the FIFO queue; the request goes out on a later Update, after
	/// init is true and a web server URL is set.
	/// </summary>
	public void sendMessage(NetRequest type, PacketForm form)
	{
		sendMessage(type, form, null);
	}
	public void sendMessage(NetRequest type, PacketForm form, netReceiveDataDel del)
	{
        waitQueue.Enqueue(new NetData(type, form, del));
    }

    public void sendMessage(NetRequest type, PacketForm form, netReceiveDataDel del, netReceiveDataDel resultDel)
    {
        waitQueue.Enqueue(new NetData(type, form, del, resultDel));
    }

    /// <summary>
    /// Requests waiting to be sent, in call order.
    /// </summary>
    private Queue<NetData> waitQueue = new Queue<NetData>();
	/// <summary>
	/// The request currently in flight or awaiting a retry answer; the error handlers act on this
	/// field.
	/// </summary>
	NetData sendData = null;

	public void getAgree(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm();
		
		sendMessage(NetRequest.GetAgree, _data, del);
	}

	public void getServerVersion(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm();
		_data.AddData(NetJsonKey.Market, PlatformManager.instance.MarketID);

		sendMessage(NetRequest.GetVersion, _data, del);
	}

	//닉네임과 URL을 업데이트 합니다.
	public void getAccountInfo(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm();

        _data.AddData(NetJsonKey.KakaoID, PlatformManager.instance.userID);
		_data.AddData(NetJsonKey.Market, PlatformManager.instance.MarketID);
		_data.AddData(NetJsonKey.OS, (int)URLData.SystemOS);
		_data.AddData(NetJsonKey.LgnChn , PlatformManager.instance.LoginChID);
		sendMessage(NetRequest.SetMemberCheck, _data, del);
	}

	public void getNotice(int _nLanguageCode, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm();
		// This entry uses a literal string key instead of a NetJsonKey value.
		_data.AddData("PFIdx", PlatformManager.instance.MarketID);
		_data.AddData(NetJsonKey.Version, 5);
		_data.AddData(NetJsonKey.LggCd , _nLanguageCode);
		sendMessage(NetRequest.GetNotice2, _data, del);
	}

    /// <summary>
    /// 클라이언트 단에서 DB를 관리하려는 용이
    /// 해당 데이터베이스를 받기 위한 함수이며
    /// 태이블로의 문자열 인덱스,-1일경우 서버는 예외처리하고 있으니 참고후 호출
    /// </summary>
	public void getTableData(int _nLanguageCode, int _nMarketID, int id, netReceiveDataDel del)
	{
		// A single table id is sent under TableId; the overload below sends several ids as one
		// string under TableLst.
		PacketForm _data = new PacketForm();
		_data.AddData(NetJsonKey.TableId, id);
		_data.AddData(NetJsonKey.Market , _nMarketID );
        _data.AddData(NetJsonKey.Version, 5);
       	_data.AddData(NetJsonKey.LggCd , _nLanguageCode);
		sendMessage(NetRequest.GetReferenceDB, _data, del);
	}

	public void getTableData(int _nLanguageCode, int _nMarketID, List<int> IDList, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm();

		// The ids are joined with commas and no trailing comma: [3,7,9] becomes "3,7,9", and an
		// empty list sends an empty string.
		string sIDList = string.Empty;

		for (int i = 0; i < IDList.Count; i++)
		{
			sIDList += IDList[i];
			if( i < IDList.Count - 1 )
				sIDList += ",";
		}

		_data.AddData(NetJsonKey.TableLst, sIDList);
		_data.AddData(NetJsonKey.Market, _nMarketID);
        _data.AddData(NetJsonKey.Version, 5);
		_data.AddData(NetJsonKey.LggCd , _nLanguageCode);
		sendMessage(NetRequest.GetReferenceDB, _data, del);
	}


	public void getServerTime(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm();

 
		sendMessage(NetRequest.GetSerTm, _data, del);
	}

    /// <summary>
    /// Sent with no callback; checkReciveData discards HeartBeat replies without parsing them.
    /// </summary>
    private void SendSessionUpdate()
    {
		sendMessage(NetRequest.HeartBeat, new PacketForm(true));
    }

    /// <summary>
    /// Records the failed request's type, its sent JSON and the received text for later upload.
    /// SetMemberCheck failures are not logged. The entry waits in its own queue until Update finds
    /// the client idle.
    /// </summary>
    private void addNetErrLog(NetData _pSendData, string reciveData)
    {
		if(_pSendData.type == NetRequest.SetMemberCheck) return;

        PacketForm _data = new PacketForm();
        _data.AddData(NetJsonKey.UserID, UserMain.instance.UserID);
        _data.AddData(NetJsonKey.protocol, _pSendData.type);
        _data.AddData(NetJsonKey.send, _pSendData.data.sendJsonData);
        _data.AddData(NetJsonKey.receive, reciveData);

        waitErrQueue.Enqueue(new NetData(NetRequest.ErrLog, _data, null));
    }
    private Queue<NetData> waitErrQueue = new Queue<NetData>();
    /// <summary>
    /// Uploads one log entry through the shared www slot and sets m_bConnecting, so Update treats
    /// the upload like any other transfer. If the URL lookup returns null, the entry is dropped.
    /// logWWW detects a timeout that replaced or released www during the wait; the coroutine then
    /// exits without touching the shared state.
    /// </summary>
    private IEnumerator Send_ErrLog(NetData _pData)
    {
        string sUrlPage = URLData.getURL(_pData.type);

        if (sUrlPage != null)
        {
            m_nConnectTime = 0.0f;
            m_bConnecting = true;

            _pData.data.MakeJsonData();
            www = new WWW(sUrlPage, _pData.data.form());
            WWW logWWW = www;
            m_bSendingErrLog = true;


            yield return www;

            if (www != logWWW) yield break;

            if (www.error != null)
            {
                UnityEngine.Debug.Log(www.error);
            }

            m_bConnecting = false;
            m_bSendingErrLog = false;
            www.Dispose(); www = null;
        }
    }

	//////////////////////서버연결 관련
	public void SendLoadItemList(ShopType _type, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		// The ShopType enum is sent as its integer value.
		_data.AddData(NetJsonKey.ShopTp, (int)_type);
		
		sendMessage(NetRequest.ItemLst, _data, del);
	}

	public void SendRefreshItemList(ShopType _type, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.ShopTp, (int) _type);
		
		sendMessage(NetRequest.RsShop, _data, del);
	}

	public void SendBuyItem(ShopType _type, int _idx , netReceiveDataDel del, netReceiveDataDel resultDel)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.ShopTp, (int) _type);
		_data.AddData(NetJsonKey.ShopIdx, _idx);

		sendMessage(NetRequest.BuyItem, _data, del);
	}

	public void SendBuyWtBell(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		sendMessage(NetRequest.BuyWtBell, _data, del);
	}

	public void SendBuyGold(bool _IsMultiUse, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.MultiUse, _IsMultiUse);
		
		sendMessage(NetRequest.GoGs, _data, del);
	}

	public void SendBuySkPo(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.BuySkP, _data, del);
	}

	/// <summary>
	/// MoneyType is sent as an int under ItTp, and the tutorial flag is taken at build time.
	/// </summary>
	public void SendDrawItem(int _drawCnt, bool _isFree, MoneyType _goods , int _conFlg, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		_data.AddData(NetJsonKey.Tuto , TutoManager.instance.IsPlay);
        _data.AddData(NetJsonKey.DrawCnt, _drawCnt);
		_data.AddData(NetJsonKey.FreeFlg, _isFree);
        _data.AddData(NetJsonKey.ItTp, (int)_goods);
        _data.AddData(NetJsonKey.ConFlg, _conFlg);

		sendMessage(NetRequest.DrawItem, _data, del);
	}

	/// <summary>
	/// 캐쉬아이템 아이템 구입
	/// </summary>
	public void SendBuyCash(int _nEvtIdx, string _result, string _signature, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.EvIdx, _nEvtIdx);
        _data.AddData(NetJsonKey.Result, _result);
		_data.AddData(NetJsonKey.Signature, _signature);

		sendMessage(NetRequest.CashBuyItem, _data, del);
	}

	/// <summary>
	/// (개발용 베이스버전 사용) 캐시 충전 아이템 구입 (원스토어 인증 : X)
	/// </summary>
	public void SendBuyCashEditor(int _nEvtIdx, int _itType, int _itIDX, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.EvIdx, _nEvtIdx);
		_data.AddData(NetJsonKey.ItTp, _itType);
		_data.AddData(NetJsonKey.ItIdx, _itIDX);

		// Sends the item type and index directly under the dev request type, instead of the result
		// and signature strings used by SendBuyCash.
		sendMessage(NetRequest.CashBuyItem_dev, _data, del);
	}

	public void SendFirstBuyRewardList(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.FirstBuyRwdLst, _data, del);
	}

	public void SendGetShopEventList(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.ShopNumEvtLst, _data, del);
	}
	public void SendGetTradeEventList(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.ChgItemLst, _data, del);
	}
	public void SendBuyTradeEventItem(int _shopIdx, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.ShopIdx, _shopIdx);
		
		sendMessage(NetRequest.BuyChgItem, _data, del);
	}
	public void SendLoadVIPItemList(ShopType _type, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.ShopTp, (int)_type);
		
		sendMessage(NetRequest.VIPItemLst, _data, del);
	}
	public void SendBuyVIPItem(ShopType _type, int _shopIdx, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.ShopTp, (int)_type);
		_data.AddData(NetJsonKey.ShopIdx, _shopIdx);
		
		sendMessage(NetRequest.BuyVIPItem, _data, del);
	}
	public void SendDrawItemNotice(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		// On timeout this request's callback gets null and no retry popup is shown.
		sendMessage(NetRequest.DrawItemNotice, _data, del);
	}

	/// <summary>
	/// 바다르 생성
	/// </summary>
	public void SendCreateGuild(string _sName, string _sIntro, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		_data.AddData(NetJsonKey.GudNm, _sName);
		_data.AddData(NetJsonKey.GudDec, _sIntro);
		
		sendMessage(NetRequest.CreateBldAlc, _data, del);
	}

    /// <summary>
    /// 바다르 가입
    /// </summary>
    public void SendGuildJoin(int _nGudIdx, int _nMainPartyPower, netReceiveDataDel del)
    {
        PacketForm _data = new PacketForm(true);
        _data.AddData(NetJsonKey.GudIdx, _nGudIdx);
        _data.AddData(NetJsonKey.MainPtnFP, _nMainPartyPower);

        sendMessage(NetRequest.BldAlcJoin, _data, del);
    }

    /// <summary>
    /// 바다르 탈퇴(추방)
    /// </summary>
    public void SendGuildOut(long _lUserID, netReceiveDataDel del)
    {
        PacketForm _data = new PacketForm(true);
        _data.AddData(NetJsonKey.OutUserID, _lUserID);

        sendMessage(NetRequest.BldAlcOut, _data, del);
    }

    /// <summary>
    /// 바다르 옵션 변경 이름
    /// </summary>
    public void SendSetGuildName(string _name, netReceiveDataDel del)
    {
        // The name-change request resends the guild's current intro, notice, join type and level
        // limit from GuildManager, so that only the name changes.
        // GuildManager.instance.myGuildData must be set.
        GuildData _data = GuildManager.instance.myGuildData;
        PacketForm _sData = new PacketForm(true);
        _sData.AddData(NetJsonKey.GudNm, _name);
        _sData.AddData(NetJsonKey.GudDec, _data.info);
        _sData.AddData(NetJsonKey.GudNoti, _data.notice);
        _sData.AddData(NetJsonKey.NowJoinFlg , _data.joinType);
        _sData.AddData(NetJsonKey.MinUserLv, _data.limitLevel);

        sendMessage(NetRequest.BldAlcChgOpt, _sData, del);
    }

    /// <summary>
    /// 바다르 옵션 변경(GudNm 별도)
    /// </summary>
    public void SendSetGuildOption(string _intro, string _notice, int _joinType, int _minLv, netReceiveDataDel del)
    {
        // Keeps the current guild name and replaces the other options; both this method and
        // SendSetGuildName use BldAlcChgOpt.
        GuildData _MyGuildData = GuildManager.instance.myGuildData;

        PacketForm _data = new PacketForm(true);

        _data.AddData(NetJsonKey.GudNm, _MyGuildData.name );
        _data.AddData(NetJsonKey.GudDec, _intro);
        _data.AddData(NetJsonKey.GudNoti, _notice);
        _data.AddData(NetJsonKey.NowJoinFlg, _joinType);
        _data.AddData(NetJsonKey.MinUserLv, _minLv);

        sendMessage(NetRequest.BldAlcChgOpt, _data, del);
    }
	/// <summary>
	/// 바다르 권한 위임
	/// </summary>
	public void SendGuildLeaderLeave( long _userID , netReceiveDataDel del )
	{
		PacketForm _data = new PacketForm(true);

		_data.AddData(NetJsonKey.HeadUserID, _userID );
		
		sendMessage(NetRequest.ChgBldAlcHead, _data, del);
	}

    //바다르대장이 부대장 교체
    public void SendChgSubHeadUser(List<long> _userIDList, netReceiveDataDel del)
    {
        PacketForm _data = new PacketForm(true);

        _data.AddData(NetJsonKey.SubUserLst, _userIDList);

        sendMessage(NetRequest.ChgSubHeadUser, _data, del);
    }

	/// <summary>
	/// GudIdx 를 서버에서 추출 함
	/// </summary>
	public void SendRecommendGuildList(int _nCallCnt, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		_data.AddData(NetJsonKey.CallCnt, _nCallCnt);
		
		sendMessage(NetRequest.FindBldAlcLst, _data, del);
	}
	public void SendGuildInfo(int _nGudIdx, netReceiveDataDel del, netReceiveDataDel resultDel) 
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.BldAlcLobby, _data, del, resultDel);
	}
	public void SendGuildRecruitList(int _nGudIdx, netReceiveDataDel del) 
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.GudIdx, _nGudIdx);
		
		sendMessage(NetRequest.BldAlcJoinLst, _data, del);
	}
	public void SendGuildJoinAccept(long _nUserID, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.ApprvlUserID, _nUserID );
		
		sendMessage(NetRequest.BldAlcApprvl, _data, del);
	}
	public void SendGuildJoinReject(long _nUserID, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.RjctnUserID, _nUserID );
		
		sendMessage(NetRequest.BldAlcRjctn, _data, del);
	}
	public void SendGuildSearch(string _sGudName, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.GudNm, _sGudName);
		
		sendMessage(NetRequest.FindBldAlc, _data, del);
	}
	public void SendGuildDetailInfo(int _nGudIdx, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.GudIdx, _nGudIdx);

		sendMessage(NetRequest.BldAlcDetail, _data, del);
	}

	/// <summary>
	/// 바다르 레이드 순위 리스트
	/// </summary>
	public void SendGuildRankingList(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.BldAlcRank, _data, del);
	}

	/// <summary>
	/// 파견
	/// </summary>
	public void SendGuildDispatch(int _nMonIdx, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.MonIdx, _nMonIdx);
		
		sendMessage(NetRequest.MonDsp, _data, del);
	}

	/// <summary>
	/// 바다르 보스레이드 잔여시간
	/// </summary>
	public void SendGetGuildRaidInfo(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.BldAlcRaid, _data, del);
	}

	/// <summary>
	/// 바다르 유저 응원/걱정
	/// </summary>
	public void SendGuildEncourage(long _userID, int _kind, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.EncgUserID, _userID);
		_data.AddData(NetJsonKey.EncgKind, _kind);
		
		sendMessage(NetRequest.BldAlcUserEncg, _data, del);
	}

	public void SendGuildGetEncouragePoint(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.BldAlcGetEncg, _data, del);
	}

	/// <summary>
	/// 바다르 응원/걱정 답변 리스트
	/// </summary>
	public void Send_BldAlcEncgHis(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		sendMessage(NetRequest.BldAlcEncgHis, _data, del);
	}
	/// <summary>
	/// 바다르 레이드 시작
	/// </summary>
	public void Send_GuildRaidStart(int _nStgIdx, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.StgIdx, _nStgIdx);
		
		sendMessage(NetRequest.BldAlcRaidStart, _data, del);
	}

	/// <summary>
	/// 바다르 레이드 결과
	/// </summary>
	public void Send_GuildRaidEnd(int _nStgIdx, int _nDmg, netReceiveDataDel del)
	{
		// Damage is raised to at least 1, so 0 or -5 is sent as 1.
		if (_nDmg <= 0) {
			_nDmg = 1;
		}

		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.StgIdx, _nStgIdx);
		_data.AddData(NetJsonKey.RaidDmg, _nDmg);
		
		sendMessage(NetRequest.BldAlcRaidResult, _data, del);
	}

	/// <summary>
	/// 바다르 레이드 타겟 지정
	/// </summary>
	public void Send_GuildRaidTarget(int _nStgIdx, int _nNowStgIdx, netReceiveDataDel del, netReceiveDataDel resultDel)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.SetStgIdx, _nStgIdx);
		_data.AddData(NetJsonKey.NowStgIdx, _nNowStgIdx);
		
		sendMessage(NetRequest.BldAlcSetRaidStg, _data, del, resultDel);
	}

	public void Send_BldAlcRaidRwdRk(netReceiveDataDel del, netReceiveDataDel resultDel)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.BldAlcRaidRwdRk, _data, del, resultDel);
	}

	/// <summary>
	/// 바다르전 상대 후보 리스트
	/// </summary>
	public void Send_GuildBattleMatchList(netReceiveDataDel _del, netReceiveDataDel _resultDel)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.BldAlcMatchPtn, _data, _del, _resultDel);
	}

	/// <summary>
	/// 바다르전 상대 후보 리스트 초기화(1로 시작하고 싶을때)
	/// </summary>
	public void Send_GuildBattleMatchListReset(netReceiveDataDel _del)
	{
		PacketForm _data = new PacketForm(true);
		// The offset is fixed at 0.
		_data.AddData(NetJsonKey.Ofs, 0);

		sendMessage(NetRequest.BldAlcMatchReset, _data, _del);
	}

	/// <summary>
	/// 바다르전 시작
	/// </summary>
	public void Send_BldAlcFightStart(int _ptnNum, netReceiveDataDel _del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.PtnNum, _ptnNum);
		
		sendMessage(NetRequest.BldAlcFightStart, _data, _del);
	}

	/// <summary>
	/// 바다르전 종료
	/// </summary>
	public void Send_BldAlcFightEnd(int _ptnNum, int _winGudIdx, int _killCount, int _checkID, List<int> _checkData, netReceiveDataDel _del, netReceiveDataDel _resultDel)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.PtnNum, _ptnNum);
		_data.AddData(NetJsonKey.WinGudIdx, _winGudIdx);
		_data.AddData(NetJsonKey.KillMonCnt, _killCount);
		_data.AddData(NetJsonKey.CheckID, _checkID);
		_data.AddData(NetJsonKey.CheckData, _checkData);
		
		sendMessage(NetRequest.BldAlcFightEnd, _data, _del, _resultDel);
	}

	/// <summary>
	/// 바다르전 선봉 등록
	/// </summary>
	public void Send_BldAlcVanguard(List<int> _firstTeamLst, netReceiveDataDel _del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.GudMemLst, _firstTeamLst);
		
		sendMessage(NetRequest.BldAlcVanguard, _data, _del);
	}

	/// <summary>
	/// 바다르전 기록
	/// </summary>
	public void SendGuildBattleHistory(netReceiveDataDel _del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.BldAlcFightHis, _data, _del);
	}

	/// <summary>
	/// 브로 추천 리스트
	/// </summary>
	public void SendBroListRecommend(netReceiveDataDel _del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.BroLstRecm, _data, _del);
	}

	/// <summary>
	/// 닉네임 검색으로 브로 찾기
	/// </summary>
	public void SendBroSearch(string _name, netReceiveDataDel _del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.NickName, _name);
		
		sendMessage(NetRequest.BroNickFind, _data, _del);
	}

	/// <summary>
	/// 브로 초대 및 신청
	/// </summary>
	public void SendBroInvite(long _userID, netReceiveDataDel _del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.SBUserID, _userID);
		
		sendMessage(NetRequest.BroInvite, _data, _del);
	}

	/// <summary>
	/// 브로 취소
	/// </summary>
	public void SendBroCut(int _conIdx, netReceiveDataDel _del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.ConIdx, _conIdx);
		
		sendMessage(NetRequest.BroCut, _data, _del);
	}

	/// <summary>
	/// 내 브로 리스트
	/// </summary>
	public void SendMyBroList(netReceiveDataDel _del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.MyBroLst, _data, _del);
	}

	/// <summary>
	/// 브로 보상 정보보기
	/// </summary>
	public void SendBroRewardView(netReceiveDataDel _del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.BroRewardView, _data, _del);
	}

	/// <summary>
	/// 브로 보상 수령 하기
	/// </summary>
	public void SendGetBroReward(int _conIdx, int _rwdLv, netReceiveDataDel _del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.ConIdx, _conIdx);
		_data.AddData(NetJsonKey.RwdUserLv, _rwdLv);
		
		sendMessage(NetRequest.BroRewardRecv, _data, _del);
	}

	/// <summary>
	/// 브로 기록 보기
	/// </summary>
	public void Send_BroHis(netReceiveDataDel _del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.BroHis, _data, _del);
	}

	/// <summary>
	/// 브로 용쿠지 전투 파워선물
	/// </summary>
	public void Send_BroActPwGift(int _conIdx, netReceiveDataDel _del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.ConIdx, _conIdx);
		
		sendMessage(NetRequest.BroActPwGift, _data, _del);
	}

	/// <summary>
	/// 알바 진입
	/// </summary>
	public void Send_TownEnter(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm (true);
		sendMessage (NetRequest.AlbaEnter, _data, del);
	}

	/// <summary>
	/// 알바 시작
	/// </summary>
	public void Send_AlbaStart(TownType _type, int _albaIndex, int _makeHour, List<int> _monLst, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm (true);
		_data.AddData (NetJsonKey.AlbaKind, (int)_type);
		_data.AddData (NetJsonKey.AlbaIdx, _albaIndex);
		_data.AddData (NetJsonKey.AlbaHour, _makeHour);
		_data.AddData (NetJsonKey.MonLst, _monLst);
		sendMessage (NetRequest.AlbaStart, _data, del);
	}

	/// <summary>
	/// 알바 보상
	/// </summary>
	public void Send_AlbaReward(int _albaIndex, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm (true);
		_data.AddData (NetJsonKey.AlbaIdx, _albaIndex);
		sendMessage (NetRequest.AlbaReward, _data, del);
	}

	/// <summary>
	/// 약탈 대상 리스트
	/// </summary>
	public void Send_PlunderLst(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm (true);
		sendMessage (NetRequest.PlunderLst, _data, del);
	}

	/// <summary>
	/// 약탈 시작
	/// </summary>
	public void Send_PlunderStart(long _targetUserID, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm (true);
		_data.AddData (NetJsonKey.Target, _targetUserID);
		sendMessage (NetRequest.PlunderStart, _data, del);
	}

	/// <summary>
	/// 약탈 로그
	/// </summary>
	public void Send_PlunderLog(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm (true);
		sendMessage (NetRequest.PlunderLog, _data, del);
	}

	/// <summary>
	/// 전투시 자이언트 보스 진입
	/// </summary>
	public void Send_FreCmyEnter(bool _bReset, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.Reset, _bReset);

		sendMessage(NetRequest.FreCmyEnter, _data, del);
	}

	/// <summary>
	/// 전투시 자이언트 보스 대미지 기록 및 보상.
	/// </summary>
	public void Send_FreCmyRwd(int _listIndex, bool _bReward, double _damage, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.LstIdx, _listIndex);
		_data.AddData(NetJsonKey.Reward, _bReward);
		_data.AddData(NetJsonKey.TapDmg, _damage);

		sendMessage(NetRequest.FreCmyRwd, _data, del);
	}

	/// <summary>
	/// 전투시 자이언트 보스 시작
	/// </summary>
	public void Send_FreCmyStart(List<int> monList, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.MonLst, monList);

		sendMessage(NetRequest.FreCmyStart, _data, del);
	}

	/// <summary>
	/// 튜토리얼 이후 리셋 (초기화)
	/// </summary>
	public void FreCmyBossReset(bool _bCommit, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.Commit , _bCommit);
		// IsPlay is sent as the tutorial flag; the existing comment describes how the server
		// treats it.
		_data.AddData(NetJsonKey.Tuto , TutoManager.instance.IsPlay); // 튜토리얼에서 넘어온거면 True (서버에서는 True 이면 진입횟수만 되돌림 그 후 True는 무시할 것)
		sendMessage(NetRequest.FreCmyBossReset, _data, del);
	}

	/// <summary>
	/// 내정보를 서버에 SendData에 Set하여 회원을 등록한다.
	/// </summary>
    public void registerReq(string _nickname, netReceiveDataDel del)
    {
        PacketForm _data = new PacketForm();
		_data.AddData( NetJsonKey.KakaoID, PlatformManager.instance.userID );

		_data.AddData(NetJsonKey.Market, PlatformManager.instance.MarketID);

		// The push id is fetched from NativeBinding once and cached in URLData.PNID; later calls
		// here and in login reuse it.
		if( string.IsNullOrEmpty( URLData.PNID))   
			URLData.PNID = NativeBinding.getCUID();

		_data.AddData(NetJsonKey.PNID, URLData.PNID);
        _data.AddData(NetJsonKey.NickName, _nickname);
		_data.AddData(NetJsonKey.UserURL, string.Empty);
		_data.AddData(NetJsonKey.LggCd , Main.instance.language );
		_data.AddData(NetJsonKey.CtyCd, NativeBinding.getCountry().ToLower());
		_data.AddData(NetJsonKey.LgnChn , PlatformManager.instance.LoginChID);
		// DiffMin is the difference between local time and UTC, truncated to whole minutes.
		_data.AddData(NetJsonKey.DiffMin , (int)(DateTime.Now - DateTime.UtcNow).TotalMinutes);
		sendMessage(NetRequest.SetMemberJoin, _data, del);
    }

	public void GetUserInfo(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.GetUserInfo, _data, del);
	}

    public void setBinding(netReceiveDataDel del)
    {
        PacketForm _data = new PacketForm(true);

        _data.AddData(NetJsonKey.KakaoID, PlatformManager.instance.userID);
		_data.AddData(NetJsonKey.LgnChn , PlatformManager.instance.LoginChID);

		sendMessage(NetRequest.ChgLgnChn, _data, del);
    }

    /// <summary>
    /// DB에서 인식된 사용자인지 확인을 요청합니다.
    /// </summary>
    public void login(string _sID, netReceiveDataDel del)
    {
         
        // Login uses the parameterless form like the other bootstrap calls. It fills PNID the same
        // way registerReq does and sends the fixed version 5.
        PacketForm _data = new PacketForm();
		_data.AddData(NetJsonKey.KakaoID, PlatformManager.instance.userID);
		_data.AddData(NetJsonKey.Market, PlatformManager.instance.MarketID);

		if( string.IsNullOrEmpty( URLData.PNID))   
			URLData.PNID = NativeBinding.getCUID();

        _data.AddData(NetJsonKey.PNID, URLData.PNID);

		_data.AddData(NetJsonKey.UserURL, string.Empty);
        _data.AddData(NetJsonKey.Version, 5);
		_data.AddData(NetJsonKey.LgnChn , PlatformManager.instance.LoginChID);

		sendMessage(NetRequest.SetMemberLogin, _data, del);
    }

	public void GetPostData(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		sendMessage(NetRequest.GetPostLst, _data, del);
	}

	public void GetAddedItem(string _postIDX, int _month, netReceiveDataDel del, int _flag)
	{
		PacketForm _data = new PacketForm(true);

		_data.AddData(NetJsonKey.GbPstIdx, _postIDX);
		_data.AddData(NetJsonKey.Month, _month);
		// The post index is a string, while the month and flag are ints.
		_data.AddData(NetJsonKey.GetFlg , _flag );
		sendMessage(NetRequest.GetPostRecv, _data, del);
	}

	public void GetMissionData(MissionType _type ,netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.MsnTp, (int)_type );

		sendMessage(NetRequest.GetMsnLst, _data, del);
	}

    public void GetAllMissionData(netReceiveDataDel del)
    {
        PacketForm _data = new PacketForm(true);
        sendMessage(NetRequest.GetAllMsnLst, _data, del);
    }

	/// <summary>
	/// resultDel defaults to null, which matches the two-argument sendMessage behaviour.
	/// </summary>
	public void GetMissionReward( int _nIdx , netReceiveDataDel del , netReceiveDataDel resultDel = null)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.MsnIdx, _nIdx);

		sendMessage(NetRequest.GetMissionReward, _data, del, resultDel );
	}

	/// <summary>
	/// 일퀘,주퀘 전체 보상(Type 필수)
	/// </summary>
	public void GetSpComMissionReward( int _nType , netReceiveDataDel del , netReceiveDataDel resultDel = null)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.RwdMsnTp, _nType );

		sendMessage(NetRequest.GetMsnComRwd, _data, del, resultDel);
	}
	
    /// <summary>
    /// 유저 정보를 모두 제거 합니다.
    /// 해지 나 탈퇴시 호출 합니다.
    /// </summary>
	public void SendMemeberQuit( netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.SetMemberQuit, _data, del );
	}

	public void GetThumbnailList(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		sendMessage(NetRequest.GetTbnLst, _data, del);
	}

	/// <summary>
	/// 유저 정보 변경  언어는 SupportLanguage 으로 처리
	/// </summary>
	public void SendSetUserInfo(SupportLanguage _language = SupportLanguage.Max, netReceiveDataDel del = null)
	{
		// TbnTp is the representative unit index shifted right by 7: an index of 300 gives 2. PFlg
		// inverts the first notification option, so an enabled option is sent as 0.
		// SupportLanguage.Max is the default and means the current language in Main.
		PacketForm _data = new PacketForm(true);

		_data.AddData(JsonKey.TbnTp, UserMain.instance.RepMonIdx >> 7 );
		_data.AddData(JsonKey.RepMonIdx, UserMain.instance.RepMonIdx );
		_data.AddData(JsonKey.BdIdx, UserMain.instance.FrmIdx);
		_data.AddData(JsonKey.PFlg , UserMain.instance.NotificationOptionValue[0] ? 0 : 1 );
		if (_language == SupportLanguage.Max) {
			_language = Main.instance.supportLanguage;
		}
		_data.AddData(JsonKey.LggCd , (int)_language);
        
		sendMessage(NetRequest.SetUserInfo, _data, del);
	}

	public void SendGetChat(int _chatType , netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		_data.AddData(JsonKey.ChatTp , _chatType );

        sendMessage(NetRequest.GetChat, _data, del);
	}

	public void SendSetChat(int _chatType , int _sendUserID , string _msg , netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

//		sndUserID ---> 채팅(ChatTp)을 전송하는 유저고유 ID
//		msg ---> ChatUTF8 문자열 (서버에서 XSS문자열 처리후 Data로 돌려줌)

		_data.AddData(JsonKey.ChatTp , _chatType );
		_data.AddData(JsonKey.SndUserID , _sendUserID );
		_data.AddData(JsonKey.Msg , _msg );

		sendMessage(NetRequest.SetChat, _data, del);
	}

	public void SendGetChatBlock(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		sendMessage(NetRequest.GetChatBlc, _data, del);
	}

	public void SendSetChatBlock(bool _block, int _userID , netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);

		// BlcClrTp is 0 when blocking and 1 when clearing a block.
		_data.AddData(JsonKey.BlcClrTp , _block ? 0 : 1);
		_data.AddData(JsonKey.BlcClrUserID , _userID );

		sendMessage(NetRequest.SetChatBlc, _data, del);
	}

	public void SendChangeNick(string _sNickName , netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.NickName, _sNickName);
		sendMessage(NetRequest.ChgNkNm, _data, del);
	}
	//삼지창 스킬 상승시키기
	public void Send_LearnTapSkill( string _tapInfo , netReceiveDataDel del )
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.TapLst , _tapInfo);
		sendMessage(NetRequest.TapRfnmnt, _data, del);
    }
    /// <summary>
    /// 서버에 튜토리얼 삼지창 OPEN 처리
    /// _bit 에는 비트 번호를 세팅해서 보냄
    /// </summary>
    public void Send_SetTabUI(int _bit, netReceiveDataDel del)
    {
        PacketForm _data = new PacketForm(true);
        // The bit number is sent as given; the existing summary says it names the tutorial UI bit.
        _data.AddData(NetJsonKey.TutoBit, _bit);
        sendMessage(NetRequest.SetTabUI, _data, del);
    }
	
	//이벤트 제목 정보
	public void SendGetEventTitleInfo(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.GetMsnTitInfo, _data, del);
	}
	
	//모든 미션 이벤트 리스트
	public void SendGetAllEventList(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.GetAllMsnEvLst, _data, del);
	}
	
	//로그인 이벤트 리스트
	public void SendGetLoginEventList(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.GetLgnEvLst, _data, del);
	}
	
	//로그인 이벤트 보상 받기
	public void SendGetLoginEventReward(int _idx, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.EvIdx, _idx);
		
		sendMessage(NetRequest.GetLgnEvRwd, _data, del);
	}
	
	//미션 이벤트 제목정보
	public void SendGetEventMissionInfo(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.GetMsnEvInfo, _data, del);
	}
	
	//미션 이벤트 리스트
	public void SendGetEventMissionList(netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		
		sendMessage(NetRequest.GetMsnEvLst, _data, del);
	}
	//미션 이벤트 보상 받기
	public void SendGetEventMissionReward(int _idx, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.MsnEvIdx, _idx);
		
		sendMessage(NetRequest.GetMsnEvRwd, _data, del);
	}
	
    //실버&골드 패키지 이벤트 리스트
    public void SendGetPackageEventList(netReceiveDataDel del)
    {
        PacketForm _data = new PacketForm(true);

        sendMessage(NetRequest.GetPkgEvLst, _data, del);
    }
    
    //레벨패스 구입하기 
    public void SendBuyLevelEvent( netReceiveDataDel del )
    {
        PacketForm _data = new PacketForm(true);
        sendMessage(NetRequest.SetGwEvt, _data, del);
    }

    //쿠폰 리워드
    public void SendGetCouponReward( string _coupon , netReceiveDataDel del )
    {
        PacketForm _data = new PacketForm(true);
        _data.AddData(NetJsonKey.CpNum , _coupon);
        sendMessage(NetRequest.GetCooponReward, _data, del);
    }
	
	public void Send_GetAchiLst( netReceiveDataDel del )
	{
		PacketForm _data = new PacketForm(true);
		sendMessage(NetRequest.GetAchiLst, _data, del);
    }
	
	public void Send_GetAchiReward( int _achiIdx , netReceiveDataDel del )
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.AchiIdx , _achiIdx);
		sendMessage(NetRequest.GetAchiReward, _data, del);
    }

	public void TestOut(netReceiveDataDel del)
    {
		PacketForm _data = new PacketForm(true);
		sendMessage(NetRequest.TestOut, _data, del);
	}
	
	public void Send_SetMemberMon(string _UnitLst, netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		_data.AddData(NetJsonKey.ChoMonLst, _UnitLst);
		sendMessage(NetRequest.SetMemberMon, _data, del);
    }
	
	//ui 열었다는 RewardFlag Set
	public void Send_GetUIRwd( int _uiType,  netReceiveDataDel del)
	{
		PacketForm _data = new PacketForm(true);
		// The UI type is sent under MemIdx.
		_data.AddData(NetJsonKey.MemIdx, _uiType);
		sendMessage(NetRequest.GetUIRwd, _data, del);
    }
}
