/*
 * Shows the result screen for a failed real-time raid. The room's users are laid out as ranked
 * icons, the failure is reported through Send_CbrEnd, and the reply updates the user's level and
 * experience and shows the experience gained. OK, or Yes in the game guide dialog, releases the
 * battle and sets the main state to EndGame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Result_RealRaidFail : UIBase {
	public TextMesh m_GetTeamExpText;
	public Transform m_UnitListTr;   // 파티 유닛들이 표시될 곳
	public tk2dUIItem m_BtnOk;
	public tk2dUIItem m_GameGuideBtn;

	private List<RealRaidWinUserIcon> m_RealRaidWinUserIcon = new List<RealRaidWinUserIcon>();
	
	private float m_fListGap = 120.0f;
	
	public override void BringIn() {
		base.BringIn();
		if(m_bInit == false) {
			m_bInit = true;
			set_PartyUnitList();
			NetManager.instance.Send_CbrEnd(false, Receive_CbrEnd);
			m_BtnOk.OnClick += OkBtnUI;
			m_GameGuideBtn.OnClick += GameGuideUI;
		}
	}
	
	void Receive_CbrEnd(Dictionary<string, object> data) {
		
		int _lv = 0;
		int _exp = 0;
		
		// Both values stay 0 if the reply lacks them. getExp below is taken before
		// updatePlayerLvExp, so it is the difference from the stored experience.
		JsonDecode.Decode(ref _lv, JsonKey.UserLv, data);
		JsonDecode.Decode(ref _exp, JsonKey.UserExp, data);

		UserMain.instance.updateRealRaidResult(data);

		int getExp = _exp-UserMain.instance.playerExp;
		UserMain.instance.updatePlayerLvExp(_lv, _exp);
		
		m_GetTeamExpText.text = TextData.FormatText(TextData.StatInfoText[4],getExp);
		SoundManager.instance.playFxSound (SoundIndex.in_fail);
	}
	
	void set_PartyUnitList() {
		
		// Loaded once and instantiated for each non-null RoomUser slot; a null slot is logged and
		// skipped.
		UnityEngine.Object UIObj = Resources.Load("UI_RH/ListItem/RealRaidWinUserIcon");
		for ( int i = 0; i < RaidManager.instance.RoomUser.Length; i++ )
		{
			RaidUserData pData = RaidManager.instance.RoomUser[i];
			if ( pData == null )
			{
				Debug.LogError( "User[" +i+ "] Continue" );
				continue;
			}

			GameObject pObj = (GameObject)Instantiate( UIObj );
			RealRaidWinUserIcon iconUi = pObj.GetComponent<RealRaidWinUserIcon>();
			iconUi.transform.parent			= m_UnitListTr;
			iconUi.transform.localPosition	= Vector3.zero;
			iconUi.transform.localScale		= Vector3.one;
			
			// The flags compare the slot index i with the room master and local user indices, so
			// they must be set before sorting reorders the list.
			iconUi.set_ListItem(pData, pData.RankNum, i == RaidManager.instance.RoomMasterIdx, i == RaidManager.instance.MyUnitIndex );
			
			m_RealRaidWinUserIcon.Add(iconUi);
		}
		
		// Rank and position come from the sorted order: with 4 icons and a 120 gap, x is -180,
		// giving -180, -60, 60 and 180, ranked 1 to 4.
		m_RealRaidWinUserIcon.Sort( new RealRaidWinUserIconCompare() );
		
		float x = (((float)m_RealRaidWinUserIcon.Count) / 2.0f) * -m_fListGap + m_fListGap / 2.0f;
		for (int i = 0; i < m_RealRaidWinUserIcon.Count; i++) {

			m_RealRaidWinUserIcon[i].set_Rank( i + 1 );
			m_RealRaidWinUserIcon[i].transform.localPosition = new Vector3(x + (i*m_fListGap), 0.0f, 0.0f);
		}
	}
	
	public override void backPopUp() {
		
		Release();
		
		base.backPopUp();
	}
	
	void GameGuideUI()
	{
		PopUpManager.instance.addPopDialog(PopUpUI.GameGuidePopUp, new PopupData(string.Empty, guidePopResult));
	}
	
	void guidePopResult(PopResult _res, object _param)
	{
		if(_res == PopResult.Yes)
		{
			OkBtnUI();
		}
	}
	
	void OkBtnUI() {
		
		BattleManager.instance.set_BattleState(BattleState.ReleaseBattle);
		Main.instance.set_State(MainState.EndGame);
	}
		
	void Release() {
		for(int i=0; i<m_RealRaidWinUserIcon.Count; i++)
			m_RealRaidWinUserIcon[i].Release();
		m_RealRaidWinUserIcon.Clear();
	}
}
