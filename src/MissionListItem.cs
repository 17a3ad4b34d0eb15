/*
 * Shows one mission row: the reward icon and amount, an optional experience reward, the mission
 * text, a progress counter capped at the goal, and the cleared state. set_Mission fills the row
 * from a MissionData and stores the click delegate that TouchCmdBtn calls later. set_spMission
 * fills the same widgets from table data and an outside count, without storing any data. Both
 * methods go through makeItemIcon, which creates the reward icon once and then reuses it. Start
 * hooks the command button's OnDown to TouchCmdBtn.
 */
using UnityEngine;

public class MissionListItem : MonoBehaviour {
	public Transform		ItemIconTrans		= null;
	public TextLabel 		missionLabel 		= null;
	public TextMesh			missionProcessText	= null;
	public tk2dSlicedSprite	missionBack			= null;
	public tk2dUIItem 		btn_command			= null;
	public tk2dSprite 		btn_sprite			= null;
	public GameObject 		completeObj 		= null;

	public TextMesh			rewardExpTitle		= null;
	public GameObject 		rewardExpObj 		= null;
	public TextMesh			rewardExpText		= null;

	/// <summary>
	/// Returns the same stored data as the data property below; set_spMission does not change it.
	/// </summary>
	public MissionData missionData{
		get{return m_pData;}
	}

	void Start () {
		if(btn_command != null){
			btn_command.OnDown += TouchCmdBtn;
		}

		if(rewardExpTitle != null){
			rewardExpTitle.text = TextData.StageUIText[22];
		}
	}
	/// <summary>
	/// Releases the reward icon's contents but keeps the object, so a later set call can reuse it
	/// through makeItemIcon.
	/// </summary>
	public void Release(){
		if(m_pRewardItemIcon != null){m_pRewardItemIcon.Release();}
	}

	#region PublicFunc
	public MissionData data{
		get{return m_pData;}
	}
	#endregion

	#region PrivateFunc
	/// <summary>
	/// The first call builds the icon under ItemIconTrans; later calls release the old contents so
	/// the caller can set fresh icon data on the same object.
	/// </summary>
	private void makeItemIcon(){
		if(m_pRewardItemIcon == null){
			m_pRewardItemIcon = UIManager.instance.MakeItemIconObj(ItemIconTrans,Vector3.zero);
		}else{
			m_pRewardItemIcon.Release();
		}
	}
	#endregion
	#region PublicFunc
	public void set_spMission(MissionTableData _pData, MissionSta _sta, int nGlCount){
		makeItemIcon();
		m_pRewardItemIcon.set_IconData(_pData.moneyType, _pData.rewardIdx);
		m_pRewardItemIcon.set_HaveNum(_pData.rewardNum);
		missionLabel.text = _pData.missionText;
		missionProcessText.gameObject.SetActive(_pData.uiShow);
		if(_pData.uiShow){
			// The shown count is capped at the goal: a count of 7 with a GlCount of 5 prints as 5
			// of 5.
			missionProcessText.text = string.Format(TextData.StatInfoText[11],((nGlCount > _pData.GlCount)?_pData.GlCount:nGlCount),_pData.GlCount);
		}
		completeObj.SetActive(_sta == MissionSta.Complete);
	}
	private MissionData m_pData = null;
	private Item_IconObj m_pRewardItemIcon = null;
	private listItemClickDel m_comDel = null;
	public void set_Mission(MissionData _pData,listItemClickDel comEventDel, bool _isTotalMission){
		m_pData = _pData;
		m_comDel = comEventDel;
		
		makeItemIcon();
		m_pRewardItemIcon.set_IconData(m_pData.table.moneyType,m_pData.table.rewardIdx);

		int _nRewardNum = m_pData.table.rewardNum;
		// For this one DailyEvent mission code, the table amount is replaced by the maxClrTk value
		// for the player's current VIP level.
		if(m_pData.table.type == MissionType.DailyEvent && m_pData.table.code == 772){
			_nRewardNum = TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).maxClrTk;
		}

		m_pRewardItemIcon.set_HaveNum(_nRewardNum);
		if(m_pData.table.getExp > 0){
			rewardExpObj.SetActive(true);
			rewardExpText.text = string.Format(TextData.StatInfoText[6],m_pData.table.getExp);
		}else{
			rewardExpObj.SetActive(false);
		}

		missionLabel.text = _pData.table.missionText;
		missionProcessText.gameObject.SetActive(m_pData.table.uiShow);
		if(m_pData.table.uiShow){
			missionProcessText.text = string.Format(TextData.StatInfoText[11],((m_pData.Count > m_pData.table.GlCount)?m_pData.table.GlCount:m_pData.Count),m_pData.table.GlCount);
		}
		completeObj.SetActive(m_pData.sta == MissionSta.Clear);
		// Cleared missions get a different button sprite from missions still in progress.
		btn_sprite.SetSprite(TextData.getSpriteName(TextData.ButtonText,(m_pData.sta == MissionSta.Clear)?50:96));

		// The button shows for cleared missions and for mission types whose value is 2 or less,
		// the same two cases TouchCmdBtn acts on.
		bool _isActive = (m_pData.sta == MissionSta.Clear)?true:(int)m_pData.table.type <= 2;

		btn_command.gameObject.SetActive(_isActive);

		// The old effect is destroyed first so that reusing the row for another mission does not
		// stack effects or leave one on a mission that is no longer cleared.
		if(m_CompleteEffect != null){GameObject.Destroy(m_CompleteEffect);}
		if(m_pData.sta == MissionSta.Clear){
			m_CompleteEffect = EffectManager.instance.addUIOneShotEffect("UI_Line_1",this.transform,new Vector3(242f, 0f, -10f));
		}
	}
	#endregion

	#region PrivateFunc
	GameObject m_CompleteEffect = null;
	
	/// <summary>
	/// A cleared mission hands this row to the stored delegate; otherwise a mission type of 2 or
	/// less jumps to the mission's own UI by its code.
	/// </summary>
	private void TouchCmdBtn(){
		if(m_pData.sta == MissionSta.Clear){
			if(m_comDel != null){
				m_comDel(this);
			}
		}else if((int)m_pData.table.type <= 2){
			MissionManager.instance.moveTermMissionUI(m_pData.table.code);
		}
	}
	#endregion
}
