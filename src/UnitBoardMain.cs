/*
 * Holds one unit board in a single lazily created instance. reciveBoardData empties the whole
 * state and loads the own post, the own like and dislike, a rating, the best list and the first
 * page of normal posts. addBoardData then appends later pages and moves the paging values. Posts
 * are matched by date plus index (isSame), not by object, so one post that appears in several
 * lists is found and updated in each. The like, dislike, write and delete replies change the
 * stored state in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 유닛 게시판(유닛별 한줄 평) 데이터 : 내 글, 베스트 글, 일반 글(페이지로 더 받기), 내 좋아요/싫어요, 유닛 별점.
/// </summary>
public class UnitBoardMain
{
	static UnitBoardMain m_pInstance = null;
	/// <summary>
	/// Created on first access; no other code shown assigns m_pInstance.
	/// </summary>
	public static UnitBoardMain instance
	{
		get
		{
			if (m_pInstance == null)
				m_pInstance = new UnitBoardMain();
			return m_pInstance;
		}
	}

	//한 번에 받는 일반 글 수. 이만큼 오면 더 받을 글이 있다.
	public const int BOARD_PAGE_NUM = 20;

	/// <summary>
	/// Board ID sent with the delete request in deleteMyWrite.
	/// </summary>
	public int nTableID = 0;
	/// <summary>
	/// Read from ItrInfo as a float. It is not cleared when a new board loads, so it keeps its old
	/// value when the reply has no ItrInfo.
	/// </summary>
	public float ItrNum = 0f;

	public BoardData myBoardData = null;
	public List<BoardData> bestList = new List<BoardData>();
	public List<BoardData> normalList = new List<BoardData>();

	// [0] 글 날짜, [1] 글 번호 (번호가 0이면 누른 글 없음)
	public int[] goodBoardInfo = new int[2];
	public int[] badBoardInfo = new int[2];

	/// <summary>
	/// True when the last page returned a full 20 posts.
	/// </summary>
	public bool isAddList = false;
	/// <summary>
	/// Date and index of the last normal post, set by addBoardData. m_nLastBrdIdx is zeroed when
	/// isAddList is false.
	/// </summary>
	public int m_nLastNorDate = 0;
	public int m_nLastBrdIdx = 0;

	/// <summary>
	/// 게시판 첫 목록 : 내 글, 내 평가, 별점, 베스트, 일반 글.
	/// </summary>
	public void reciveBoardData(Dictionary<string, object> _pData)
	{
		// Clears the previous board so that nothing from it remains when the reply lacks a key.
		myBoardData = null;
		bestList.Clear();
		normalList.Clear();
		goodBoardInfo[0] = goodBoardInfo[1] = 0;
		badBoardInfo[0] = badBoardInfo[1] = 0;

		if (_pData.ContainsKey(JsonKey.MyBrd) && _pData[JsonKey.MyBrd] is Dictionary<string, object>)
		{
			Dictionary<string, object> myDic = (Dictionary<string, object>)_pData[JsonKey.MyBrd];
			// An empty dictionary means the user has no own post, and myBoardData stays null.
			if (myDic.Count > 0)
				myBoardData = new BoardData(myDic);
		}

		if (_pData.ContainsKey(JsonKey.MyBrdInfo) && _pData[JsonKey.MyBrdInfo] is List<object>)
		{
			List<object> infoList = (List<object>)_pData[JsonKey.MyBrdInfo];
			for (int i = 0; i < infoList.Count; i++)
			{
				Dictionary<string, object> dic = infoList[i] as Dictionary<string, object>;
				if (dic == null) continue;
				int nFlag = JsonDecode.toInt(NetJsonKey.BrdFlg.ToString(), dic);
				// A flag equal to McType.Not marks a dislike; any other value is stored as a like.
				// When several entries share a kind, the last one wins.
				int[] info = (nFlag == (int)McType.Not) ? badBoardInfo : goodBoardInfo;
				info[0] = JsonDecode.toInt(JsonKey.In_Date, dic);
				info[1] = JsonDecode.toInt(JsonKey.BrdIdx, dic);
			}
		}

		if (_pData.ContainsKey(JsonKey.ItrInfo))
			ItrNum = JsonDecode.toFloat(JsonKey.ItrInfo, _pData);

		// Normal posts go through addBoardData so that the paging values are set. normalList was
		// emptied above, so this first page starts the list.
		add_List(bestList, _pData, JsonKey.BstLst);
		addBoardData(_pData);
		UIManager.instance.addUIMenu(UI_InfoType.UnitBoard);
	}

	/// <summary>
	/// 일반 글 다음 페이지.
	/// </summary>
	public void addBoardData(Dictionary<string, object> _pData)
	{
		int nAdd = add_List(normalList, _pData, JsonKey.BrdLst);
		// Only dictionary entries are counted: a 20-entry page gives true, and a 13-entry page
		// gives false.
		isAddList = nAdd >= BOARD_PAGE_NUM;
		if (normalList.Count > 0)
		{
			// The values come from the end of the whole list, not of this page. After an empty
			// page they still point at the last post received.
			m_nLastNorDate = normalList[normalList.Count - 1].In_Date;
			m_nLastBrdIdx = normalList[normalList.Count - 1].BrdIdx;
		}
		else
		{
			m_nLastNorDate = 0;
			m_nLastBrdIdx = 0;
		}
		// With no more pages, the index is zeroed but the date is kept.
		if (!isAddList)
			m_nLastBrdIdx = 0;
	}

	int add_List(List<BoardData> _list, Dictionary<string, object> _pData, string _key)
	{
		// A missing key or a value that is not a list adds nothing and returns 0.
		if (!_pData.ContainsKey(_key) || !(_pData[_key] is List<object>)) return 0;
		List<object> list = (List<object>)_pData[_key];
		int nAdd = 0;
		for (int i = 0; i < list.Count; i++)
		{
			Dictionary<string, object> dic = list[i] as Dictionary<string, object>;
			if (dic == null) continue;
			_list.Add(new BoardData(dic));
			nAdd++;
		}
		return nAdd;
	}

	static bool isSame(BoardData _a, BoardData _b)
	{
		// A null post matches nothing, so a board with no own post never counts any post as its
		// own.
		return _a != null && _b != null && _a.In_Date == _b.In_Date && _a.BrdIdx == _b.BrdIdx;
	}

	public bool checkBest(BoardData _pData)
	{
		for (int i = 0; i < bestList.Count; i++)
		{
			if (isSame(bestList[i], _pData))
				return true;
		}
		return false;
	}

	public bool checkMyBoard(BoardData _pData)
	{
		return isSame(myBoardData, _pData);
	}

	public bool checkMyGoodBoard(BoardData _pData)
	{
		// Both the date and the index must match. A stored index of 0 means no like, so this
		// returns false.
		return goodBoardInfo[1] != 0 && _pData.In_Date == goodBoardInfo[0] && _pData.BrdIdx == goodBoardInfo[1];
	}

	public bool checkMyBadBoard(BoardData _pData)
	{
		return badBoardInfo[1] != 0 && _pData.In_Date == badBoardInfo[0] && _pData.BrdIdx == badBoardInfo[1];
	}

	/// <summary>
	/// 같은 글이 여러 목록(내 글, 베스트, 일반)에 있을 수 있어 모두 고친다.
	/// </summary>
	public void updateGoodBad(BoardData _pData, int _nGood, int _nBad)
	{
		// The post passed in is updated first, then every stored copy of it. If the passed object
		// is itself in a list, it is set twice to the same values.
		_pData.set_GoodBad(_nGood, _nBad);
		if (isSame(myBoardData, _pData)) myBoardData.set_GoodBad(_nGood, _nBad);
		for (int i = 0; i < bestList.Count; i++)
		{
			if (isSame(bestList[i], _pData)) bestList[i].set_GoodBad(_nGood, _nBad);
		}
		for (int i = 0; i < normalList.Count; i++)
		{
			if (isSame(normalList[i], _pData)) normalList[i].set_GoodBad(_nGood, _nBad);
		}
	}

	/// <summary>
	/// 좋아요/싫어요 결과 : 누른 평가를 기록(취소면 지움)하고, 베스트에 오른 글이면 베스트 목록에 넣는다.
	/// </summary>
	public bool setCheckBoardResult(BoardData _pData, Dictionary<string, object> _result)
	{
		// When the reply has no flag, it counts as a like; when it has no calc flag, the rating is
		// recorded and not cleared.
		int nFlag = _result.ContainsKey(NetJsonKey.BrdFlg.ToString()) ? JsonDecode.toInt(NetJsonKey.BrdFlg.ToString(), _result) : (int)McType.Nice;
		int nCalc = _result.ContainsKey(NetJsonKey.CalcFlg.ToString()) ? JsonDecode.toInt(NetJsonKey.CalcFlg.ToString(), _result) : (int)McButtonType.Btn;
		int[] info = (nFlag == (int)McType.Not) ? badBoardInfo : goodBoardInfo;
		// A clear or a new record touches only the kind named by nFlag, and a new record replaces
		// that kind's earlier post.
		if (nCalc == (int)McButtonType.BtnOnOff)
		{
			info[0] = 0;
			info[1] = 0;
		}
		else
		{
			info[0] = _pData.In_Date;
			info[1] = _pData.BrdIdx;
		}

		// The same object is added to bestList, so later updates to it show in both places. A post
		// that is already in the list is not added twice.
		if (_result.ContainsKey(JsonKey.InsBstFlg) && JsonDecode.toInt(JsonKey.InsBstFlg, _result) == 1 && !checkBest(_pData))
			bestList.Add(_pData);
		return true;
	}

	public void setWriteResult(string _text, Dictionary<string, object> _pData)
	{
		if (_pData.ContainsKey(JsonKey.MyBrd) && _pData[JsonKey.MyBrd] is Dictionary<string, object>)
		{
			// A reply that holds MyBrd is taken as the full post. Otherwise the post is built from
			// the reply itself and the author fields are filled from UserMain.
			myBoardData = new BoardData((Dictionary<string, object>)_pData[JsonKey.MyBrd]);
		}
		else
		{
			myBoardData = new BoardData(_pData);
			myBoardData.UserID = UserMain.instance.UserID;
			myBoardData.NkNm = UserMain.instance.playerNickName;
			myBoardData.UserLv = UserMain.instance.playerLv;
		}
		// If the reply carries no text, the text that was sent is kept.
		if (string.IsNullOrEmpty(myBoardData.BrdTxt))
			myBoardData.BrdTxt = _text;
	}

	public void deleteMyWrite()
	{
		// With no own post, no request is sent.
		if (myBoardData == null) return;
		NetManager.instance.Send_DeleteUserBoard(nTableID, reciveDelete);
	}

	void reciveDelete(Dictionary<string, object> _pData)
	{
		// Both lists are filtered before myBoardData is cleared, because isSame needs it to find
		// the copies.
		bestList.RemoveAll(b => isSame(b, myBoardData));
		normalList.RemoveAll(b => isSame(b, myBoardData));
		myBoardData = null;
		UIManager.instance.NowUiBase().refreshValue();
	}

	/// <summary>
	/// 보낼 글 : 앞뒤 공백과 줄바꿈을 없앤다.
	/// </summary>
	public string EncodeBoardText(string _text)
	{
		if (_text == null) return string.Empty;
		// Carriage returns are removed and newlines become spaces before trimming: " a\r\nb "
		// becomes "a b". A null text becomes an empty string.
		return _text.Replace("\r", string.Empty).Replace("\n", " ").Trim();
	}
}
