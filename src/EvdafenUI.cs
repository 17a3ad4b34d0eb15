/*
 * Builds the tower screen from EvdafenManager.evdafenDataList, with one EvdafenRoomObj per floor
 * stacked upward, and sends the action for the floor the user touches. On the first open, the
 * screen asks the server with Send_EvdafenEnter. If a saved form exists, it instead uses the list
 * already held, after check_BattleFloor. Every server reply updates EvdafenManager and then calls
 * set_RoomList, which reuses, adds or destroys room objects to match the list. Update refreshes
 * the reset countdown about once a second after the first list is shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 에브다펜 탑 화면. 층마다 EvdafenRoomObj 하나(몬스터, 보물상자, 성소)를 아래층부터 쌓는다.
/// 지금 층(EvdafenManager.currentFloor)만 누를 수 있고, 남은 초기화 횟수와 초기화 시간을 보인다.
/// </summary>
public class EvdafenUI : UIBase {
	public Transform				m_RoomListTr;
	public tk2dUIScrollableArea		m_Scroll;

	public tk2dUIItem				m_RuleBtn;
	public tk2dUIItem				m_ResetBtn;
	public TextMesh					m_ResetCountText;
	public TextMesh					m_ResetTimeText;

	/// <summary>
	/// Floor index 4 sits at y = 1000, and 10 floors give a scroll length of 2500.
	/// </summary>
	private const float				ROOM_TERM = 250f;		// 층 사이 간격

	private List<EvdafenRoomObj>	m_RoomList = new List<EvdafenRoomObj>();
	private EvdafenRoomObj			m_SelectRoom = null;

	/// <summary>
	/// Stays false until set_RoomList first runs, so Update shows no countdown before data arrives.
	/// </summary>
	private bool					m_bReceive = false;
	private float					m_fCheckTime = 0f;

	public override void Save_UI()
	{
		// A stored form makes m_SaveFormData non-null, which BringIn reads as a return rather than
		// a first entry.
		m_SaveFormData = new UISaveForm(m_uiInfoType, 0, SortType.Max, null, null, Vector3.zero, null);
		GameData.UISaveQueue.Add(m_uiInfoType, m_SaveFormData);
	}

	public override void BringIn()
	{
		base.BringIn();
		UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_RedCo);
		UIManager.instance.hide_BotBtn(true);

		// Setup and the data load happen only on the first BringIn. Later openings just restart
		// the room animations.
		if (!m_bInit)
		{
			m_bInit = true;
			m_RuleBtn.OnClick	+= RuleBtnUI;
			m_ResetBtn.OnClick	+= ResetBtnUI;

			// 전투에서 돌아오면 층 목록은 EvdafenEnd 응답으로 이미 갱신되어 있다.
			if (m_SaveFormData == null)
			{
				NetManager.instance.Send_EvdafenEnter(false, Receive_EvdafenEnter);
			}
			else
			{
				check_BattleFloor();
				set_RoomList();
			}
		}
		else
		{
			for (int i = 0; i < m_RoomList.Count; i++)
			{
				m_RoomList[i].reset_Ani();
			}
		}
	}

	public override void backPopUp()
	{
		base.backPopUp();
		// Room objects are kept but their units are cleared, and set_RoomList reuses them.
		Release();
	}

	void Release()
	{
		for (int i = 0; i < m_RoomList.Count; i++)
		{
			m_RoomList[i].Release();
		}
	}

	void Update()
	{
		if (!m_bReceive)
			return;

		// The text updates once the total passes 1 second, then the timer restarts from 0.
		m_fCheckTime += Time.deltaTime;
		if (m_fCheckTime > 1f)
		{
			m_fCheckTime = 0f;
			m_ResetTimeText.text = TimeManager.instance.getCountDownText(EvdafenManager.instance.evdafenResetTime);
		}
	}

	/// <summary>
	/// 층 목록은 EvdafenEnd 응답으로 새로 만들어지므로, 싸운 층이 깨졌으면 새 목록의 같은 층으로 현재 층을 넘긴다.
	/// </summary>
	void check_BattleFloor()
	{
		EvdafenData select = EvdafenManager.instance.selectEvdafenData;
		if (select == null)
			return;

		// Matches by floorNum because the list holds new objects. If that floor is cleared,
		// set_ComFloor moves the current floor on.
		List<EvdafenData> list = EvdafenManager.instance.evdafenDataList;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].floorNum == select.floorNum)
			{
				if (list[i].bCom)
					EvdafenManager.instance.set_ComFloor(list[i]);
				break;
			}
		}
	}

	void set_RoomList()
	{
		m_bReceive = true;

		List<EvdafenData> list = EvdafenManager.instance.evdafenDataList;
		UnityEngine.Object prefab = Resources.Load("UI_RH/EvdafenUI/EvdafenRoomObj");
		for (int i = 0; i < list.Count; i++)
		{
			// Existing room objects are reused, and new ones are made only when the list is
			// longer.
			if (i >= m_RoomList.Count)
			{
				GameObject go = Instantiate(prefab) as GameObject;
				go.transform.parent = m_RoomListTr;
				go.transform.localScale = Vector3.one;
				// 1층이 맨 아래
				go.transform.localPosition = new Vector3(0f, i * ROOM_TERM, 0f);
				m_RoomList.Add(go.GetComponent<EvdafenRoomObj>());
			}
			m_RoomList[i].set_EvdafenRoom(list[i], TouchRoom);
		}

		// Removal runs backward so RemoveAt does not shift entries not yet visited. With 12
		// objects and 10 floors, indices 11 and then 10 go.
		for (int i = m_RoomList.Count - 1; i >= list.Count; i--)
		{
			m_RoomList[i].Release();
			Destroy(m_RoomList[i].gameObject);
			m_RoomList.RemoveAt(i);
		}

		m_Scroll.ContentLength = list.Count * ROOM_TERM;

		// The reset button is hidden when no resets are left.
		m_ResetBtn.gameObject.SetActive(EvdafenManager.instance.evdafenLeftResetCount > 0);
		m_ResetCountText.text = EvdafenManager.instance.evdafenLeftResetCount.ToString();
		m_ResetTimeText.text = TimeManager.instance.getCountDownText(EvdafenManager.instance.evdafenResetTime);
	}

	/// <summary>
	/// 아직 깨지 않은 지금 층만 들어간다.
	/// </summary>
	void TouchRoom(EvdafenRoomObj _room)
	{
		EvdafenData data = _room.evdafenData;
		// Touches on cleared floors or on any floor other than currentFloor do nothing.
		if (data.bCom || data.floorNum != EvdafenManager.instance.currentFloor)
			return;

		// Remembered so the reward and holy-place replies know which floor they belong to.
		m_SelectRoom = _room;
		switch (data.evdafenType)
		{
		case EvdafenType.Monster:
			// This is the selection that check_BattleFloor reads on the return from battle.
			EvdafenManager.instance.selectEvdafenData = data;
			UIManager.instance.addUIMenu(UI_InfoType.EvdafenEnterInfoUI);
			break;
		case EvdafenType.Reward:
			NetManager.instance.Send_EvdafenReward(data.evdafenStageIndex, Receive_EvdafenReward);
			break;
		case EvdafenType.HolyPlace:
			NetManager.instance.Send_EvdafenSntmBuf(data.evdafenStageIndex, Receive_EvdafenSntmBuf);
			break;
		}
	}

	#region ButtonClick
	void RuleBtnUI()
	{
		UIManager.instance.addUIMenu(UI_InfoType.EvdafenRuleUI);
	}

	void ResetBtnUI()
	{
		// A reset uses the same enter request with true, and its reply is handled like the first
		// entry.
		NetManager.instance.Send_EvdafenEnter(true, Receive_EvdafenEnter);
	}
	#endregion

	#region NetCallback
	void Receive_EvdafenEnter(Dictionary<string, object> _data)
	{
		EvdafenManager.instance.Receive_Evdafen(_data);
		set_RoomList();
	}

	void Receive_EvdafenReward(Dictionary<string, object> _data)
	{
		// Gold is updated only when the reply carries it.
		if (_data.ContainsKey(JsonKey.Gold))
			UserMain.instance.updateSeverPoint(MoneyType.Gold, JsonDecode.toLong(JsonKey.Gold, _data));

		EvdafenRewardData reward = m_SelectRoom.evdafenData as EvdafenRewardData;
		// The popup shows the floor's dropGold.
		UIManager.instance.make_GetItemPopup(new GetItemData(MoneyType.Gold, 0, reward.dropGold));

		// The floor is marked cleared before the rebuild, so its completion mark and the current
		// floor update.
		EvdafenManager.instance.set_ComFloor(reward);
		set_RoomList();
		UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.All);
	}

	/// <summary>
	/// 성소 효과를 받은 영웅들의 상태(MonStatus)를 갱신한다.
	/// </summary>
	void Receive_EvdafenSntmBuf(Dictionary<string, object> _data)
	{
		List<object> tList = new List<object>();
		JsonDecode.CheckDecode(ref tList, JsonKey.MonStatus, _data);
		for (int i = 0; i < tList.Count; i++)
		{
			List<object> monststatus = tList[i] as List<object>;
			// Item 8 of each status row is the hero key used for the lookup, and the whole row is
			// passed on.
			EvdafenManager.instance.get_HeroEvdafenUnitData(Convert.ToInt32(monststatus[8])).refresh_EvdafenUnitData(monststatus);
		}

		EvdafenManager.instance.set_ComFloor(m_SelectRoom.evdafenData);
		set_RoomList();
	}
	#endregion
}
