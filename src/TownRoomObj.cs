/*
 * Shows one town slot and drives its work cycle. set_TownRoom wires the button handlers once and
 * passes the data to reset_TownData, which switches between the empty and working panels and
 * spawns the working heroes. While the slot works, Update refreshes the countdown about once a
 * second. A make button hands this slot and its hour count to the caller's delegate, and the
 * reward button asks the server for the reward, then clears the data and redraws the slot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One town slot on the town screen. An empty slot offers its work times; a slot at work shows its
/// heroes and the time left, and once the time is over a button takes the reward.
/// </summary>
public class TownRoomObj : MonoBehaviour
{
	public LobbyRoomUnitCon m_TownUnitCon;
	public Transform m_UnitTr;
	public tk2dSprite m_RoomBackImg;
	public TextMesh m_TitleText;

	public GameObject m_EmptyObj;
	/// <summary>
	/// TouchMakeBtn pairs these buttons with m_aMakeHour by index, so a button past the end of the
	/// shorter array does nothing when clicked.
	/// </summary>
	public tk2dUIItem[] m_aMakeBtn;
	// 버튼별 작업 시간
	public int[] m_aMakeHour = new int[] { 1, 4, 8 };

	public GameObject m_MakeObj;
	public TextMesh m_TimeText;
	public tk2dUIItem m_RewardBtn;

	private TownData m_TownData = null;
	private TownRoomMakeDel m_MakeDel = null;
	private bool m_bInit = false;
	private float m_fCheckTime = 0f;

	public TownData townData
	{
		get { return m_TownData; }
	}

	public bool bMake
	{
		get { return m_TownData != null && m_TownData.bMake; }
	}

	public void set_TownRoom(TownData _data, TownRoomMakeDel _del)
	{
		m_MakeDel = _del;

		// Handlers are added only on the first call, so reusing the slot does not fire
		// TouchMakeBtn twice per click; the delegate is still replaced on every call.
		if (!m_bInit)
		{
			m_bInit = true;
			for (int i = 0; i < m_aMakeBtn.Length; i++)
				m_aMakeBtn[i].OnClickUIItem += TouchMakeBtn;
			m_RewardBtn.OnClick += TouchRewardBtn;
		}

		reset_TownData(_data);
	}

	public void reset_TownData(TownData _data)
	{
		m_TownData = _data;
		if (m_TownData == null) return;

		m_TitleText.text = string.Format(TextData.TownText[24], m_TownData.townIndex);
		m_RoomBackImg.SetSprite(TownManager.get_TownRoomBackImgName(m_TownData.townType));

		m_EmptyObj.SetActive(!m_TownData.bMake);
		m_MakeObj.SetActive(m_TownData.bMake);

		// Release runs before every redraw, so heroes from the previous data disappear even when
		// the slot is now empty.
		m_TownUnitCon.Release();
		if (m_TownData.bMake)
			m_TownUnitCon.set_LobbyUnit(m_TownData.heroList, m_UnitTr);

		update_Time();
	}

	void Update()
	{
		if (m_TownData == null || !m_TownData.bMake) return;

		m_fCheckTime += Time.deltaTime;
		// The time shown is computed from endTime on each tick, so this accumulator only sets how
		// often the text is redrawn.
		if (m_fCheckTime >= 1f)
		{
			m_fCheckTime = 0f;
			update_Time();
		}
	}

	void update_Time()
	{
		if (!m_TownData.bMake) return;

		bool bComplete = m_TownData.bComplete;
		m_RewardBtn.gameObject.SetActive(bComplete);
		m_TimeText.gameObject.SetActive(!bComplete);
		if (!bComplete)
		{
			TimeSpan left = m_TownData.endTime - TimeManager.instance.Now;
			// TotalHours is cast so that hours above 23 keep counting instead of wrapping: 26
			// hours, 5 minutes and 9 seconds left shows 26:05:09.
			m_TimeText.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
		}
	}

	void TouchMakeBtn(tk2dUIItem _btn)
	{
		for (int i = 0; i < m_aMakeBtn.Length && i < m_aMakeHour.Length; i++)
		{
			if (m_aMakeBtn[i] == _btn)
			{
				if (m_MakeDel != null)
					m_MakeDel(this, m_aMakeHour[i]);
				break;
			}
		}
	}

	void TouchRewardBtn()
	{
		NetManager.instance.Send_AlbaReward(m_TownData.townIndex, Receive_AlbaReward);
	}

	void Receive_AlbaReward(Dictionary<string, object> _data)
	{
		List<GetItemData> itemList = new List<GetItemData>();
		TownManager.add_DropItem(itemList, _data);
		if (itemList.Count > 0)
			UIManager.instance.make_GetItemPopup(itemList);

		// The data object is reset before the view is redrawn, so reset_TownData reads its cleared
		// state.
		m_TownData.reset_TownData();
		reset_TownData(m_TownData);
		TownManager.instance.set_TownAlarm();
	}

	public void Release()
	{
		m_TownUnitCon.Release();
	}
}
