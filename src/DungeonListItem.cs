/*
 * One dungeon entry whose open or closed look follows a weekly day-and-hour schedule from its
 * world table data. When OnUpdate is called, it counts down to the next close time while open, or
 * to the next open time while closed. Each target is computed once and cached, and the schedule is
 * checked again when that time passes. Clicking an open entry stores the selection in GameData and
 * opens level selection. A closed Equip entry shows the world's info text instead.
 */
using UnityEngine;
using System;

public class DungeonListItem : MonoBehaviour 
{	
	private DungeonType m_Type;
	private int m_nWorld;
	private bool m_bIsOpen;

	public tk2dSprite m_TextImg;
	public tk2dSprite m_BackImg;
	public tk2dUIItem m_EnterBtn;
	public TextMesh m_EnterInfoText;
	public tk2dSprite m_OpenText;
	
	private WorldTableData m_pWorldData;
	/// <summary>
	/// MinValue marks a time as not yet computed; checkDungeon resets both so the next OnUpdate
	/// computes the target for the new state.
	/// </summary>
	private DateTime openTime = DateTime.MinValue;
	private DateTime closeTime = DateTime.MinValue;

	//============================================================
	// Property
	//============================================================
	public DungeonType type
	{
		get { return m_Type; }
	}
	public int worldIDX
	{
		get { return m_nWorld; }
	}
	public bool isOpen
	{
		get { return m_bIsOpen; }
	}
	//============================================================
	// Unity Func.
	//============================================================
	// Use this for initialization
	void Start()
	{
		// Content Click
		m_EnterBtn.OnClick += pop_SelectLevelWindow;

		// Clears the countdown text until OnUpdate writes one.
		set_DungeonInfo(string.Empty);
	}
	
	public void OnUpdate()
	{
		// Nothing happens until set_DungeonData supplies table data.
		if (m_pWorldData != null)
		{
			if (m_bIsOpen == true)
			{
			    // The time check is an else-if, so it starts on the call after the target is
			    // computed.
			    if (closeTime == DateTime.MinValue)
			    {
			        closeTime = TimeManager.instance.checkDayWeekHourCloseTime(m_pWorldData.weekValue, m_pWorldData.hourValue);
			    }
				else if (TimeManager.instance.Now >= closeTime)
				{
			        // Close time reached: re-check the schedule, which clears both cached times
			        // and may switch the entry to closed.
			        checkDungeon();
				}
			    set_DungeonInfo(TimeManager.instance.getCountDownText(closeTime));
			}
			else
			{
			    if (openTime == DateTime.MinValue)
			    {
			        openTime = TimeManager.instance.checkDayWeekHourOpenTime(m_pWorldData.weekValue, m_pWorldData.hourValue);
			    }
				else if (TimeManager.instance.Now >= openTime)
				{
			        checkDungeon();
				}
			    set_DungeonInfo(TimeManager.instance.getCountDownText(openTime));
			}
		}
	}

	void checkDungeon()
	{
        openTime = DateTime.MinValue;
        closeTime = DateTime.MinValue;
        // Open or closed comes from the schedule bits for the current time, not from the cached
        // times.
        bool bIsActive = TimeManager.instance.checkDayWeekHourBit(m_pWorldData.weekValue, m_pWorldData.hourValue);
		set_Active(bIsActive);
	}


	//============================================================
	// Func.
	//============================================================
	public void set_DungeonData(WorldTableData _pData, DungeonType _type, int _world)
	{
		m_pWorldData = _pData;
		m_Type = _type;
		m_nWorld = _world;

        checkDungeon();
    }

	void set_DungeonInfo(string _infoStr)
	{	// 글자 갱신
		if (m_EnterInfoText == null)
			return;
		
		m_EnterInfoText.text = _infoStr;
	}

	void set_Active(bool _isActive)
	{
		m_bIsOpen = _isActive;
		
		m_TextImg.color = _isActive ? Color.white : DefineClass.DisableColor;
		m_BackImg.color = _isActive ? Color.white : DefineClass.DisableColor;
		
		if (m_OpenText != null)
		{
			// Image text sprite 73 when open, 313 when closed.
			m_OpenText.SetSprite(TextData.FormatText(TextData.ImageText, _isActive ? 73 : 313));
		}
	}
		
	//============================================================
	// UI Function.
	//============================================================
	/// <summary>
	/// 던전 선택 이벤트.
	/// </summary>
	private void pop_SelectLevelWindow()
	{
		if(m_bIsOpen == true)
		{
			GameData.SelectedDungeonType = m_Type;
			GameData.SelectedDungeonDetailType = m_nWorld;

			UIManager.instance.addUIMenu(UI_InfoType.Dungeon_SelectLevel);
		}
		else if (m_Type == DungeonType.Equip)
		{
			// The table entry read is m_nWorld * 8 + 1, e.g. world 2 reads entry 17.
			PopUpManager.instance.addAlertPopDialog(TableDataManager.instance.get_WorldTableData(m_Type, m_nWorld * 8 + 1).worldInfo);
		}
	}
}
