using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clear screen for the Evdafen mode; shows the battle party icons and returns to the end-game state
/// on OK.
/// </summary>
public class EvdafenResult_Clear : UIBase {

	public Transform 	m_UnitListTr;
	public tk2dUIItem	m_Btn_Ok;
	
	private bool m_bReceive = false;
	private List<EvdafenUnitIconObj> m_aUnitList = new List<EvdafenUnitIconObj>();
	
	public override void BringIn() 
	{
		base.BringIn();

		// The button handler and sound are set up once, but party icons are rebuilt on every
		// BringIn.
		if(!m_bInit)
		{
			m_Btn_Ok.OnClick += OkBtnUI;
			
			SoundManager.instance.playFxSound(SoundIndex.Gacha_result);
			
			m_bInit = true;
		}
		
		set_ParyUnitList();
	}
	
	private void set_ParyUnitList()
	{
		for(int i=0; i<m_aUnitList.Count; i++)
		{
			m_aUnitList[i].Release();
			Destroy(m_aUnitList[i].gameObject);
		}
		m_aUnitList.Clear();
		
		Object prefab = Resources.Load("UI_RH/EvdafenUI/EvdafenUnitIconObj");
		
		for(int i=0; i<GameData.battlePartyList.Count; i++)
		{
			GameObject itemObject = Instantiate(prefab) as GameObject;
			EvdafenUnitIconObj IconObj = itemObject.GetComponent<EvdafenUnitIconObj>();
			IconObj.set_EvdafenClickUnitIcon(UserMain.instance.get_UnitData(GameData.battlePartyList[i]),EvdafenManager.instance.get_HeroEvdafenUnitData(GameData.battlePartyList[i]),null);
			itemObject.transform.parent = m_UnitListTr;
			
			IconObj.transform.localPosition = get_PartyListItemPos(i);
			
			m_aUnitList.Add(IconObj);
		}
	}
	
	private Vector3 get_PartyListItemPos(int _index)
	{
		// Icons step 120 apart from -240, so five party members sit at -240 to 240.
		return new Vector3(-240+_index*120, 0, 0);
	}	
	
	void Update()
	{
	}
	
	private void OkBtnUI()
	{
		
		BattleManager.instance.set_BattleState(BattleState.ReleaseBattle); 
		Main.instance.set_State(MainState.EndGame);
	}
}	
