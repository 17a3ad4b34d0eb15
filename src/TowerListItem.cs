/*
 * Shows one time-limited dungeon: its name sprite, whether it is open now according to the world's
 * week and hour bits, a countdown to closing or opening, and the enter count. Pressing it opens
 * level selection when the dungeon is open, and otherwise shows the world's info text.
 */
using UnityEngine;

public class TowerListItem : MonoBehaviour
{
	public tk2dSprite m_back;
	public tk2dSprite m_stageName;
	public tk2dUIItem m_btn;
	public TextReSize m_EnterCntText;
	public GameObject m_OpenTimeTitle;
	public TextMesh m_ClosedTimeText;
	public TextMesh m_OpenTimeText;
	/// <summary>
	/// MinValue means the time has not yet been looked up for the current open or closed phase.
	/// </summary>
	private System.DateTime openTime = System.DateTime.MinValue;
	private System.DateTime closeTime = System.DateTime.MinValue;

	private WorldTableData m_WorldTable;

	private bool m_bOpen;
	private int m_nListIndex;

	public void initItem( int _dungeonIndex )
	{
		m_btn.OnClick += EnterBtnUI;
		m_nListIndex = _dungeonIndex;
	}

	public void check_Time()
	{
		bool bOpen = TimeManager.instance.checkDayWeekHourBit(m_WorldTable.weekValue,m_WorldTable.hourValue);
		set_State(bOpen);
	}

	public void set_DungeonData( WorldTableData _pData )
	{
		m_WorldTable = _pData;

		// Name sprites follow subType, e.g. subType 2 uses index 57.
		m_stageName.SetSprite(TextData.getSpriteName( TextData.ImageText , 55 + m_WorldTable.subType));

		check_Time();

		m_EnterCntText.text = string.Format(TextData.StatInfoText[ 12 ],TextData.UnitUIText[ 33 ],UserMain.instance.get_DungeonEnterCount(m_WorldTable.worldIndex));
	}

	public void set_State(bool bOpen)
	{
		m_bOpen = bOpen;
		m_back.SetSprite( TextData.getSpriteName(TextData.Dungeon , m_bOpen? 22 : 23));
		m_EnterCntText.gameObject.SetActive(bOpen);
		m_OpenTimeText.gameObject.SetActive(bOpen);
		m_OpenTimeTitle.SetActive(!bOpen);
		if(bOpen)
		{
			openTime = System.DateTime.MinValue;
			// The close time is computed once per open phase and cleared when the dungeon closes,
			// so the next open phase fetches a new one; the open time works the same way in
			// reverse.
			if(closeTime == System.DateTime.MinValue)
				closeTime = TimeManager.instance.checkDayWeekHourCloseTime(m_WorldTable.weekValue,m_WorldTable.hourValue);

			m_OpenTimeText.text = TimeManager.instance.getCountDownText(closeTime);
		}
		else
		{
			closeTime = System.DateTime.MinValue;
			if(openTime == System.DateTime.MinValue)
				openTime = TimeManager.instance.checkDayWeekHourOpenTime(m_WorldTable.weekValue,m_WorldTable.hourValue);

			m_ClosedTimeText.text = TimeManager.instance.getCountDownText(openTime);
		}
	}

	void EnterBtnUI()
	{
		if(m_bOpen)
		{	
			GameData.SelectedDungeonType = m_WorldTable.dungeonType;
			// The list index, not the world index, becomes the selected detail type.
			GameData.SelectedDungeonDetailType = m_nListIndex;

			UIManager.instance.addUIMenu(UI_InfoType.Dungeon_SelectLevel);
		}
		else
		{
			PopUpManager.instance.addAlertPopDialog(m_WorldTable.worldInfo);
		}
	}
}
