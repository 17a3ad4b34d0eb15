/*
 * Level selection screen for one world of a timed dungeon. BringIn reads the dungeon type and
 * world from GameData and sets the title, the info text and each level's required player level. On
 * first display it also wires each level button and scrolls to the last level that has stars. A
 * level click checks the player's level and the remaining entries before opening the stage info
 * UI. The reset button spends a reset ticket through a confirm popup and a server call, and the
 * reply updates points and enter counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dungeon_SelectLevel : UIBase {
	DungeonType m_Type;
	int m_nWorld;

	private int GAP_X = 206;
	public Transform m_LevelBtnTrans;
	public SelectLevelBtn[] m_aLevelBtn;
	private int m_nEnterCount;
	public TextMesh m_EnterCountText;

	public tk2dUIItem m_ResetBtn;
	public tk2dSprite m_RsTkIcon;
	public TextMesh m_RsTkCnt;

	public TextLabel m_InfoText;

	public TextMesh m_SelectLevelText;
	public tk2dSprite m_TimeTitleTextImg;

	public tk2dUIItem m_Btn_Out;

	public tk2dUIScrollableArea m_ScrollArea;

	void Start()
	{
		m_ResetBtn.OnClick  += ResetEnterCount;
		m_Btn_Out.OnClick += OutEvent;
	}

	public override void BringIn()
	{
		base.BringIn();

		transform.localPosition = new Vector3(0, 0, -1200);
		set_DungeonData();
		reset_EnterCountText();

		// Buttons are wired and the scroll position is set only on first display, so later visits
		// leave the scroll where it was.
		if(false==m_bInit)
		{
			reset_Scroll();
		}

		m_bInit = true;
	}

	void reset_Scroll()
	{
		int nTodayLevel = 0;
		
		for(int i=0; i<m_aLevelBtn.Length; ++i)
		{
			m_aLevelBtn[i].set_Init(i, click_Del);
			int selectLevel	= (i+1);
			// Shift binds looser than +, so this is ((world<<3)+level)<<6, plus type<<12, plus 1.
			// For world 2, level 3: 19<<6 = 1216, plus 1 gives 1217, plus type*4096.
			int level_global	= ((int)m_Type <<12) + ((m_nWorld <<3) + selectLevel <<6) + 1;

			if(UserMain.instance.get_StageStarNum(level_global) > 0)
			{
				// This ends as the last index whose first stage has stars, or 0 if none do.
				nTodayLevel = i;
			}
		}

		float fFirstPos	= GAP_X/2f;
		float fHalfSize	= m_ScrollArea.VisibleAreaLength/2;
		float fScrollSize = (m_ScrollArea.ContentLength - m_ScrollArea.VisibleAreaLength);

		// Centers the chosen button. With a visible length of 600 and a content length of 1800,
		// index 3 gives (618+103-300)/1200 ≈ 0.35.
		m_ScrollArea.Value = ((nTodayLevel*GAP_X)+fFirstPos-fHalfSize)/fScrollSize;
	}

	void click_Del(int _index)
	{
		int selectLevel	= (_index+1);
		int level_global	= ((int)m_Type <<12) + ((m_nWorld <<3) + selectLevel <<6) + 1;
		StageData stageData = new StageData(level_global);
		WorldTableData wtData = TableDataManager.instance.get_WorldTableData(stageData.worldIndex);

		// The level requirement is checked before the enter count, so a player below the required
		// level sees the level message even with no entries left.
		if(wtData.enterLevel > UserMain.instance.playerLv)
		{
			PopUpManager.instance.addTimePopDialog(string.Format(TextData.StageUIText[13], wtData.enterLevel));
			return;
		}

		// m_nEnterCount comes from the last reset_EnterCountText call, which both BringIn and
		// refreshValue make.
		if(m_nEnterCount <= 0)
		{
			PopUpManager.instance.addTimePopDialog(string.Format(TextData.StageUIText[26]));
			return;
		}
		
		UIManager.instance.hide_TopUI(true);
		UIManager.instance.Dismiss_UI();
		GameData.SelectStage = new StageData(level_global);
		
		UI_InfoType enterType = UI_InfoType.NormalStageInfoEnter;
		
		// Elite, daily, equipment and time tower stages open the elite info UI; any other type
		// keeps the normal one.
		switch(GameData.SelectStage.dungeonType)
		{
		case DungeonType.Elite:
		case DungeonType.Daily:
		case DungeonType.Equip:
		case DungeonType.TimeTower:
			enterType = UI_InfoType.EliteStageInfoEnter;
			break;
		}
		
		UIManager.instance.addUIMenu(enterType);
	}
	
	public override void refreshValue()
	{
		base.refreshValue();
		set_DungeonData();
		reset_EnterCountText();
	}

	public override void backPopUp ()
	{
		base.backPopUp ();
	}

	public override void Save_UI()
	{
		List<int> pList = new List<int>();
		pList.Add((int)GameData.SelectedDungeonType);
		pList.Add(GameData.SelectedDungeonDetailType);
		
		m_SaveFormData = new UISaveForm(m_uiInfoType, 0, SortType.Max, null, pList, Vector3.zero, null);
		GameData.UISaveQueue.Add(m_uiInfoType, m_SaveFormData);
	}
	
	public override void Load_UI()
	{
		GameData.SelectedDungeonType = (DungeonType)m_SaveFormData.IndexList[0];
		GameData.SelectedDungeonDetailType = m_SaveFormData.IndexList[1];
	}
	
	public void set_DungeonData()
	{
		m_Type = GameData.SelectedDungeonType;
		m_nWorld = GameData.SelectedDungeonDetailType;

		m_SelectLevelText.text = TextData.StageUIText[49];

		// Level 1 of the selected world supplies the info text shown for the whole world.
		int level_global = ((int)m_Type <<12) + ((m_nWorld <<3) + 1 <<6) + 1;
		
		StageData stageData = new StageData(level_global);
		m_InfoText.text = TableDataManager.instance.get_WorldTableData(stageData.worldIndex).worldInfo;

		switch(m_Type)
		{
		case DungeonType.Daily:		m_TimeTitleTextImg.SetSprite(string.Format(TextData.ImageText, 61 + m_nWorld));		break;
		case DungeonType.Equip:		m_TimeTitleTextImg.SetSprite(string.Format(TextData.ImageText, 64 + m_nWorld));		break;
		case DungeonType.TimeTower:	m_TimeTitleTextImg.SetSprite(string.Format(TextData.ImageText, 55 + m_nWorld));		break;
		}
	}
	
	void reset_EnterCountText()
	{
		int level_global = (m_nWorld *8 + 1);	// 난이도의 첫번째 스테이지 인덱스
		StageData stageData = new StageData(m_Type, level_global , 0);
		
		m_nEnterCount = UserMain.instance.get_DungeonEnterCount(stageData.worldIndex);
		m_EnterCountText.text = string.Format(TextData.EvdafenText[1], m_nEnterCount);

		MoneyType type = MoneyType.None;

		// Each dungeon type maps to its own reset ticket; for any other type the ticket stays
		// None.
		if(m_Type == DungeonType.Daily)					{ type = MoneyType.RsWkDgnCnt;		m_RsTkIcon.SetSprite(TextData.UserPointSpriteName[(int)type]); }
		else if(m_Type == DungeonType.Equip)			{ type = MoneyType.RsEquiDgnCnt;	m_RsTkIcon.SetSprite(TextData.UserPointSpriteName[(int)type]); }
		else if(m_Type == DungeonType.TimeTower)		{ type = MoneyType.RsTmTwrCnt;		m_RsTkIcon.SetSprite(TextData.getSpriteName(TextData.CommonIcon, 117));  }
		
		m_RsTkCnt.text = UserMain.instance.playerPoint(type).ToString();
		// The reset button appears only when a ticket is held, and the count text then shifts left
		// by 100 to make room.
		m_ResetBtn.gameObject.SetActive(UserMain.instance.playerPoint(type) > 0);

		Vector3 pos = m_EnterCountText.transform.localPosition;
		pos.x = (UserMain.instance.playerPoint(type) > 0) ? -100 : 0;
		m_EnterCountText.transform.localPosition = pos;

		// Each button shows the required player level of its level's first stage.
		for(int i=0; i<m_aLevelBtn.Length; ++i)
		{
			int selectLevel	= (i+1);
			int stage_global	= ((int)m_Type <<12) + ((m_nWorld <<3) + selectLevel <<6) + 1;
			stageData = new StageData(stage_global  );
			WorldTableData wtData = TableDataManager.instance.get_WorldTableData(stageData.worldIndex);

			m_aLevelBtn[i].m_LevelText.text = TextData.FormatText(TextData.StatInfoText[16], wtData.enterLevel);
		}
	}

	void ResetEnterCount()
	{
		MoneyType remove_waterType = MoneyType.None;
		
		// Other dungeon types have no reset ticket, so the click does nothing.
		if(m_Type == DungeonType.Daily)				{ remove_waterType = MoneyType.RsWkDgnCnt; }
		else if(m_Type == DungeonType.Equip)		{ remove_waterType = MoneyType.RsEquiDgnCnt; }
		else if(m_Type == DungeonType.TimeTower)	{ remove_waterType = MoneyType.RsTmTwrCnt; }
		else return;
		
		if(UserMain.instance.playerPoint(remove_waterType) <= 0)
		{
			PopUpManager.instance.addTimePopDialog(TextData.PopUpText[67], true);
		}
		else
		{
			PopupData data = new PopupData(PopupType.Choise, string.Empty, TextData.PopUpText[68], ResetPopupResult);
			PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, data);
		}
	}

	void ResetPopupResult(PopResult _result, object _param)
	{
		if(_result == PopResult.Yes)
		{
			// This uses the same layout as level_global but with the level and stage bits at zero,
			// naming the whole world. World 2 gives (2<<3)<<6 = 1024, plus type<<12.
			int world = ((int)m_Type <<12) + ((m_nWorld <<3) <<6);
			NetManager.instance.Send_ResetDungeonCnt(m_Type, world, ResetDungeonReceive);
		}
	}

	void ResetDungeonReceive(Dictionary<string, object> data)
	{
		// Each goods entry is a [money type, value] pair applied to the player's points.
		List<object> goodsList = JsonDecode.toList(JsonKey.Goods, data);
		for(int i = 0; i < goodsList.Count; ++i)
		{
			List<object> userGoodsInfo = (List<object>)goodsList[i];
			MoneyType moneyType	= (MoneyType)System.Convert.ToInt32(userGoodsInfo[0]);
			long moneyValue		= System.Convert.ToInt64(userGoodsInfo[1]);
			UserMain.instance.updateSeverPoint(moneyType, moneyValue);
		}
		
		List<object> cntList = JsonDecode.toList(JsonKey.StgCnt, data);
		for(int i = 0; i < cntList.Count; ++i)
		{
			List<object> datalist = (List<object>)cntList[i];
			int index = System.Convert.ToInt32(datalist[0]);
			int cnt = System.Convert.ToInt32(datalist[1]);
			StageData stageData = new StageData(index);

			// For equipment and daily dungeons, the count is copied to each world of that type.
			// Worlds are probed by their first stage k*8+1 until one has no table entry, and the
			// count is stored under the world index built from k*8.
			if(stageData.dungeonType == DungeonType.Equip || stageData.dungeonType == DungeonType.Daily)
			{
				for(int k=0; k<64; ++k)
				{
					int level_global = (k *8 + 1);	// 난이도의 첫번째 스테이지 인덱스
					StageData worldStage = new StageData(stageData.dungeonType, level_global, 0);

					if(TableDataManager.instance.get_WorldTableData(worldStage.worldIndex) != null)
					{
						worldStage = new StageData(stageData.dungeonType, level_global-1, 0);
						UserMain.instance.set_DungeonEnterCount(worldStage.worldIndex, cnt);
					}
					else
					{
						break;
					}
				}
			}
			else
			{
				// Other types store the count under the index the server sent.
				UserMain.instance.set_DungeonEnterCount(index, cnt);
			}
		}

		PopUpManager.instance.addTimePopDialog(TextData.PopUpText[69], true);
		reset_EnterCountText();

		UserMain.instance.reset_LobbyDungeonEnterCount( m_Type );
	}

	void OutEvent()
	{
		UIManager.instance.release_UI();
		UIManager.instance.BringIn_UI();
		UIManager.instance.refreshMenuControl();
	}
}
