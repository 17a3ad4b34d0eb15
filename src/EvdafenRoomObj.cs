/*
 * Shows one floor of the tower with its floor label, a marker for its type and a completion mark.
 * Monster floors also show their units through LobbyRoomUnitCon. set_EvdafenRoom clears the
 * previous floor with Release before it applies new data. For a monster floor that is already
 * cleared, m_bDie lets Update knock all units down once they finish loading. A click passes this
 * object to the registered delegate.
 */
using UnityEngine;

/// <summary>
/// 에브다펜 탑의 방 하나(층). 몬스터 방은 상대 유닛들이 돌아다니고, 깨면 쓰러진다.
/// 방을 누르면 등록한 EvdafenRoomClickDel 로 자신을 넘긴다.
/// </summary>
public class EvdafenRoomObj : MonoBehaviour
{
	public LobbyRoomUnitCon m_EvdafenUnitCon;
	public Transform m_UnitTr;
	public tk2dUIItem m_RoomBtn;
	public TextMesh m_FloorText;

	public GameObject m_MonsterObj;
	public GameObject m_RewardObj;
	public GameObject m_HolyPlaceObj;
	public GameObject m_ComObj;								// 완료 표시

	private EvdafenData m_EvdafenData = null;
	private EvdafenRoomClickDel m_ClickDel = null;
	private bool m_bInit = false;
	private bool m_bDie = false;							// 유닛이 다 나오면 쓰러뜨린다

	public EvdafenData evdafenData
	{
		get { return m_EvdafenData; }
	}

	public void set_EvdafenRoom(EvdafenData _data, EvdafenRoomClickDel _del)
	{
		m_ClickDel = _del;

		// Added once, because set_EvdafenRoom runs again on every list refresh.
		if (!m_bInit)
		{
			m_bInit = true;
			m_RoomBtn.OnClick += TouchRoomBtn;
		}

		// Release clears the previous floor's units and nulls m_EvdafenData, so the new data must
		// be assigned after it.
		Release();

		m_EvdafenData = _data;

		m_FloorText.text = string.Format(TextData.EvdafenText[0], m_EvdafenData.floorNum);

		m_MonsterObj.SetActive(m_EvdafenData.evdafenType == EvdafenType.Monster);
		m_RewardObj.SetActive(m_EvdafenData.evdafenType == EvdafenType.Reward);
		m_HolyPlaceObj.SetActive(m_EvdafenData.evdafenType == EvdafenType.HolyPlace);
		m_ComObj.SetActive(m_EvdafenData.bCom);

		EvdafenMonsterData t_MonData = m_EvdafenData as EvdafenMonsterData;
		if (t_MonData != null)
		{
			m_EvdafenUnitCon.set_EvdafenUnit(t_MonData.monsterDataList, m_UnitTr);
			m_EvdafenUnitCon.load_EvdafenUnit();
			// Only cleared monster floors set m_bDie.
			m_bDie = m_EvdafenData.bCom;
		}
	}

	void Update()
	{
		if (!m_bDie)
			return;

		EvdafenMonsterData t_MonData = m_EvdafenData as EvdafenMonsterData;
		// Waits until loading is done and there is one unit controller per monster (3 monsters
		// need 3 entries). It then clears m_bDie so set_DieAll runs once.
		if (m_EvdafenUnitCon.bLoadCom && m_EvdafenUnitCon.uiUnitEvdafenConList.Count >= t_MonData.monsterDataList.Count)
		{
			m_bDie = false;
			m_EvdafenUnitCon.set_DieAll();
		}
	}

	/// <summary>
	/// 방이 다시 보일 때 유닛 동작을 새로 고른다.
	/// </summary>
	public void reset_Ani()
	{
		// Cleared floors are skipped so their fallen units stay down.
		if (m_EvdafenData != null && !m_EvdafenData.bCom)
			m_EvdafenUnitCon.reset_Ani();
	}

	void TouchRoomBtn()
	{
		// Clicks after Release are ignored because the data is null.
		if (m_ClickDel != null && m_EvdafenData != null)
			m_ClickDel(this);
	}

	public void Release()
	{
		m_EvdafenUnitCon.Release();
		m_EvdafenUnitCon.uiUnitEvdafenConList.Clear();
		m_bDie = false;
		m_EvdafenData = null;
	}
}
