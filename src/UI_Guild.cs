/*
 * Runs the guild main screen: on every BringIn it requests the guild's info from the server and,
 * on reply, fills the guild panel, the leader-only buttons, battle points, ranking and a fixed
 * grid of 15 member slots. Update refreshes a countdown to the next guild battle once per second,
 * but only after the reply has set m_bUpdateFlag; BringIn clears the flag, so the countdown pauses
 * until new data arrives. A reply with result code 809 clears the user's guild index and leaves
 * the screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Guild : UIBase
{
	/// <summary>
	/// Seconds between countdown refreshes in Update.
	/// </summary>
	private const	float		m_fCheckTime = 1f;
	
	public	GuildTopMenu	m_GuildTopMenu;
	private GuildData		m_GuildData;

	public	GuildInfo		m_GuildInfo;
	public	tk2dUIItem		m_GuildOptionBtn;
	public	tk2dUIItem		m_GuildRecruitBtn;
	public	GameObject		m_GuildRecruitAlarm;
	public	tk2dUIItem		m_GuildBlkMakeInfoBtn;
	
	public	TextReSize		m_GuildBlkMakeInfoTitle;
	public 	TextMesh		m_GuildBattlePointTitle;	//길드 전투 포인트
	public	TextLabel		m_GuildRankingTitle;		//길드 랭킹

	public	tk2dTextMesh	m_GuildBattlePointText;		//실제로 표시되는 포인트		
	public	tk2dTextMesh	m_GuildRankingText;			//실제로 표시되는 랭킹
	
	
	//길드 멤버
	public	Transform		m_UnitList;
	/// <summary>
	/// Member grid: five columns, x = START_X + TERM_X * column and y = START_Y - TERM_Y * row.
	/// </summary>
	private	float	START_X = -300f;
	private	float	TERM_X = 145f;
	private	float	START_Y = 140f;
	private	float	TERM_Y = 172f;
	
	private List<GuildUnitIconObj>	m_MemberUnitList = new List<GuildUnitIconObj>();
	
	//남은시간
	public	TextLabel		m_WaitTimeText;

	/// <summary>
	/// Set only in GuildMainReceive from check_GuildBattleTime; while true, Update shows a fixed
	/// text instead of the countdown.
	/// </summary>
	private bool			m_bGuildBattleTime;

	private bool			bGuildBattleTime
	{
		get { return m_bGuildBattleTime;}
		set	{ m_bGuildBattleTime = value; }
	}
	
	/// <summary>
	/// Time since the last countdown refresh; GuildMainReceive sets it to m_fCheckTime, so the next
	/// Update refreshes at once.
	/// </summary>
	private float			m_fWaitRunTime	= 0f;
	private bool			m_bUpdateFlag	= false;
	
	// 체크용변수
	private DateTime		checkStartTimeData;
	private DateTime		checkEndTimeData;
	private TimeSpan		checkSpanTime;
	
	/// <summary>
	/// Parts of the countdown text, built one after another in the shared
	/// TextData.commonStringBuilder.
	/// </summary>
	private string			timeDayBuffer;
	private string			timeHourBuffer;
	private string			timeMinBuffer;

	void	Start()
	{
		m_GuildOptionBtn.OnClick	+= OpenGuildOption;
		m_GuildRecruitBtn.OnClick	+= OpenGuildRecruit;
		m_GuildBlkMakeInfoBtn.OnClick	+= GuildBlkInfoBtnUI;
	}
	
	
	void	Update()
	{
		m_fWaitRunTime += Time.deltaTime;

		if(m_fWaitRunTime >= m_fCheckTime && m_bUpdateFlag)
		{
			m_fWaitRunTime = 0f;

			if(!bGuildBattleTime)
			{
				// Time left until the next battle start, measured against TimeManager's clock.
				checkSpanTime = checkStartTimeData - TimeManager.instance.Now;
				
				// Under one day the text shows hours and minutes, otherwise days and hours; e.g. 5
				// h 42 m shows 5 and 42, while 2 d 3 h shows 2 and 3.
				if(checkSpanTime.TotalDays < 1d)
				{
					// time check
					TextData.commonStringBuilder.Length = 0;
					TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[7], checkSpanTime.Hours.ToString(TextData.TimeNumFormat), TextData.TimeText[9]);
					timeHourBuffer = TextData.commonStringBuilder.ToString();
					
					// min
					TextData.commonStringBuilder.Length = 0;
					TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[7], checkSpanTime.Minutes.ToString(TextData.TimeNumFormat), TextData.TimeText[10]);
					
					timeMinBuffer = TextData.commonStringBuilder.ToString();
					
					TextData.commonStringBuilder.Length = 0;
					TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[0], timeHourBuffer, timeMinBuffer);
				}
				else
				{
					// time check
					TextData.commonStringBuilder.Length = 0;
					TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[7], checkSpanTime.Days, TextData.TimeText[8]);
					
					timeDayBuffer = TextData.commonStringBuilder.ToString();
					
					TextData.commonStringBuilder.Length = 0;
					TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[7], checkSpanTime.Hours.ToString(TextData.TimeNumFormat), TextData.TimeText[9]);
					
					timeHourBuffer = TextData.commonStringBuilder.ToString();

					TextData.commonStringBuilder.Length = 0;
					TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[0], timeDayBuffer, timeHourBuffer);

				}
				// The builder still holds the last combined format, which becomes the argument of
				// the wait text.
				m_WaitTimeText.text = TextData.FormatText( TextData.GuildUIText[1], TextData.commonStringBuilder.ToString());
				
			}
			else
			{
				m_WaitTimeText.text = TextData.GuildUIText[7];
			}
		}
	}

	public override void	BringIn()
	{
		base.BringIn();

		// The top menu is initialised only once; later BringIns just bring it in.
		if(!m_bInit)
		{
			m_GuildTopMenu.init(GuildTabType.GuildMain);
			m_bInit = true;
		}
		
		m_GuildTopMenu.BringIn();
		UIManager.instance.hide_BotBtn(true);
		UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_WtBell);
		
		m_GuildBlkMakeInfoTitle.text 	= TextData.GuildUIText[0];
		m_GuildBattlePointTitle.text 	= TextData.GuildUIText[13];
		m_GuildRankingTitle.text 		= TextData.GuildUIText[2];
		
		
		m_bUpdateFlag = false;
		load_GuildMain();
	}

	public override void	Save_UI()
	{
		// Stores a save form holding only this UI's type in GameData.UISaveQueue, keyed by that
		// type.
		m_SaveFormData = new UISaveForm(m_uiInfoType, 0, SortType.Max, null, null, Vector3.zero, null);

		GameData.UISaveQueue.Add(m_uiInfoType, m_SaveFormData);
	}
	
	public override void	Load_UI()
	{

	}

	public void	load_GuildMain()
	{
		// GuildMainReceive handles the guild data and GuildLoadResultReceive the result code.
		NetManager.instance.SendGuildInfo(UserMain.instance.GuildIdx,GuildMainReceive,GuildLoadResultReceive);
	}
	
	void	GuildMainReceive(Dictionary<string, System.Object> data)
	{
		GuildManager.instance.GuildDataLoadReceive(data);
		
		m_GuildData = GuildManager.instance.myGuildData;
		
		bGuildBattleTime = GuildManager.instance.check_GuildBattleTime();
		checkStartTimeData = GuildManager.instance.nextGuildBattleStartTime;
		
		m_fWaitRunTime = m_fCheckTime;
		m_bUpdateFlag = true;
		
		set_GuildMain();
		set_GuildUnitList();

		//튜토리얼 체크
		if(TutoManager.instance.Get_TutoFlagCheck(TutoBitFlag.TUTO_FIRST_JOIN_GUILD))
		{
			TutoManager.instance.Set_TutoFlag(TutoBitFlag.TUTO_FIRST_JOIN_GUILD);
			TutoManager.instance.TutoStoryStartCheck("Guild_first_1");
		}
	}
	
	void	GuildLoadResultReceive(Dictionary<string, System.Object> data)
	{
		int nRes = JsonDecode.toInt(JsonKey.ResultCode, data);
		
		// Result 809 drops the stored guild index and leaves this screen.
		if(nRes == 809)
		{
			UserMain.instance.GuildIdx = 0;
			
			UIManager.instance.release_UI();
			UIManager.instance.BringIn_UI();
		}
	}

	void	set_GuildMain()
	{
		m_GuildInfo.set_Data(m_GuildData);
		// Option and recruit buttons appear only for the guild leader; the alarm shows when
		// GuildManager reports a new request.
		m_GuildOptionBtn.gameObject.SetActive(   m_GuildData.isLeader);
		m_GuildRecruitBtn.gameObject.SetActive(   m_GuildData.isLeader);
		m_GuildRecruitAlarm.SetActive(GuildManager.instance.isNewRequest);
		
		//길드 포인트
		m_GuildBattlePointText.text = m_GuildData.totalBattlePoint.ToString();

		//현재 랭킹
		m_GuildRankingText.text		= m_GuildData.rankNum.ToString();
		
	}
	
	void	set_GuildUnitList()	//길드원 셋팅
	{
		// Old slots are released and destroyed before the rebuild, so repeated loads do not stack
		// icons.
		for(int i = 0; i < m_MemberUnitList.Count; ++i)
		{
			m_MemberUnitList[i].Release();
			Destroy(m_MemberUnitList[i].gameObject);
		}
		
		m_MemberUnitList.Clear();
		
		m_GuildData.guildUserList.Sort( new GuildMemberCompare().Compare );
		
		// Always 15 slots; slots past the member count get null data, e.g. 9 members leave slots 9
		// to 14 empty.
		for(int i = 0; i < 15; ++i)
		{
			GameObject		obj		= Instantiate(Resources.Load("UI_RH/ListItem/GuildUnitIconObj")) as GameObject;
			GuildUnitIconObj	comp	= obj.GetComponent<GuildUnitIconObj>();
			
			comp.transform.parent		= m_UnitList;
			comp.transform.localScale	= Vector3.one;
			comp.transform.localPosition= get_Position(i);
			
			if( i < m_GuildData.guildUserList.Count)
			{
				//길드 유저 인덱스, 프로파일 아이콘 인덱스, 닉네임
				comp.set_UnitData(m_GuildData.guildUserList[i], i);
			}
			else
			{
				//길드 유저 인덱스, 프로파일 아이콘 인덱스, 닉네임
				comp.set_UnitData(null, i);
			}
			
			m_MemberUnitList.Add(comp);
		}
	}
	
	
	Vector3 get_Position(int _idx)
	{
		// Index to grid cell, e.g. index 7 is column 2, row 1: x = -300 + 145 * 2 = -10, y = 140 -
		// 172 = -32.
		int	nX = _idx % 5;
		int nY = _idx / 5;
		
		float	x = START_X + TERM_X * nX;
		float	y = START_Y - TERM_Y * nY;
		return new Vector3(x, y, 0.0f);
	}

	void OpenGuildOption()
	{
		
		// A new option window is created on each click as a child of this UI at z = -1000, then
		// initialised.
		GameObject obj				= Instantiate(Resources.Load("UI_RH/GuildUI/GuildOption")) as GameObject;
		GuildOption	comp			= obj.GetComponent<GuildOption>();
		
		comp.transform.parent 		= this.transform;
		comp.transform.localPosition= new Vector3(0f, 0f, -1000f);

		comp.Initialize();
	}
	
	void OpenGuildRecruit()
	{
		// Same creation pattern for the recruit window.
		GameObject obj				= Instantiate(Resources.Load("UI_RH/GuildUI/RecruitWindow")) as GameObject;
		RecruitWindow	comp		= obj.GetComponent<RecruitWindow>();
		
		comp.transform.parent 		= this.transform;
		comp.transform.localPosition= new Vector3(0f, 0f, -1000f);

		comp.Initialize();
	}

	void GuildBlkInfoBtnUI()
	{
		PopUpManager.instance.addPopDialog(PopUpUI.GuildBattleCoinInfoPopup);
	}
}
