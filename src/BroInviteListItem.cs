/*
 * One row of an invite list, showing a user through BroInfo with an invite button and a detail
 * button. Invite state is read from the shared GameData.InviteBroList in Initialize and added to
 * it after the server replies. A user invited once therefore starts disabled in any row built
 * later. The detail button fetches party data and then opens the detail menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class BroInviteListItem : MonoBehaviour 
{
	private BroData m_BroData;
	/// <summary>
	/// True once this user is in GameData.InviteBroList; it blocks a second invite request and
	/// shows a notice instead.
	/// </summary>
	private bool m_bInvite;

	public BroInfo m_BroInfo;
	public tk2dUIItem m_InviteBtn;
	public tk2dSlicedSprite m_InviteBtnSprite;
	public tk2dUIItem m_broInfoBtn;

	//============================================================
	// Unity Func.
	//============================================================
	// Use this for initialization
	void Start()
	{
		m_InviteBtn.OnClick += Invite;
		m_broInfoBtn.OnClick += TouchBroInfo;
	}

	//============================================================
	// Func.
	//============================================================
	/// <summary>
	/// 친구 정보 세팅.
	/// </summary>
	public void Initialize(BroData _data)
	{
		m_BroData = _data;

		m_BroInfo.set_Data(m_BroData);

		m_bInvite = false;
		// Linear scan by user ID; on a match the button is drawn disabled.
		for (int i = 0; i < GameData.InviteBroList.Count; ++i)
		{
			if (GameData.InviteBroList[i] == m_BroData.UserID)
			{
				m_bInvite = true;
				m_InviteBtnSprite.SetSprite(TextData.CommonButton_Disable);
				break;
			}
		}
	}

	//============================================================
	// UI Function.
	//============================================================
	/// <summary>
	/// 선택한 헌터를 초대.
	/// </summary>
	private void Invite()
	{
		// A request is sent only after the confirmation popup returns Yes in InvitePopResult.
		if (m_bInvite == false)
		{
			PopupData _popData = new PopupData(PopupType.Choise, string.Empty, string.Format(TextData.BroUIText[9], m_BroData.UserName), InvitePopResult);
			PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, _popData);
		}
		else
		{
			PopUpManager.instance.addTimePopDialog(TextData.BroUIText[21]);
		}
	}

	private void InvitePopResult(PopResult _result, object _param)
	{
		if (_result == PopResult.Yes)
		{
			NetManager.instance.SendBroInvite(m_BroData.UserID, InviteReceive);
		}
	}

	/// <summary>
	/// Runs only on a server reply; recording the ID in the shared list is what makes later rows
	/// for this user start as invited.
	/// </summary>
	private void InviteReceive(Dictionary<string, object> data)
	{
		SoundManager.instance.playFxSound(SoundIndex.Skill_levup);
		PopUpManager.instance.addTimePopDialog(TextData.BroUIText[15]);
		GameData.InviteBroList.Add(m_BroData.UserID);

		m_bInvite = true;
		m_InviteBtnSprite.SetSprite(TextData.CommonButton_Disable);
	}
	
	public void Release()
	{
		m_BroInfo.Release();
	}
	
	private void TouchBroInfo()
	{	//상세정보	
		NetManager.instance.GetPartyInfo(m_BroData.UserID, 2, recivePartyData);
	}
	
	private void recivePartyData(Dictionary<string, object> _pData)
	{
		// UIBroData is set to this row's BroData and then given the reply's unit data before the
		// detail menu is added.
		BroManager.instance.UIBroData = m_BroData; // 헌터리스트에서
		BroManager.instance.UIBroData.setUnitData(_pData);
		
		UIManager.instance.addUIMenu(UI_InfoType.BroDetailInfo);
	}
}
