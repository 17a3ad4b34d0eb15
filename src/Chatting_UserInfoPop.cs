/*
 * Popup for one chat user, filled by Initialize with that user's data and a whisper callback,
 * offering whisper, a block toggle and a friend invite. Block state is read from
 * NetSockets.instance.BlockList to pick the button sprite and to choose the request, and the reply
 * updates that same dictionary. Invite state starts from GameData.InviteBroList and is set locally
 * after a successful invite, so a second press shows the already-invited message. Each action that
 * finishes the popup runs the shrink animation, which destroys the object on completion.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chatting_UserInfoPop : MonoBehaviour
{
	private int m_nUserID;
	private string m_sUserName;
	private string m_sGuildName;
	private int m_nUserLv;
	private int m_nRepMonID;
	private int m_nBorderID;
	
	public GameObject m_Window;
	private User_IconObj m_UserIcon;
	public TextMesh m_UserName;
	public tk2dUIItem m_FriendBtn;
	public tk2dUIItem m_WhisperBtn;
	public tk2dUIItem m_BlockBtn;
	public tk2dUIItem m_OutBtn;
	public tk2dUIItem m_Mask;


	private WhisperDel m_WhisperDel;
	bool m_bInit=false;
	
	public tk2dSprite BlockText;

	private bool m_bInvite;

	public void Initialize(int _userID, int _userLv, int _borderIDX, int _monIDX, string _name, string _guildName
		, WhisperDel _WhisperDel)
	{
		// Handlers are attached only on the first call, so a repeated Initialize does not make one
		// click fire twice.
		if(!m_bInit){
			m_bInit = true;

			m_FriendBtn.OnClick += FriendBtn;
			m_WhisperBtn.OnClick += WhisperBtn;
			m_BlockBtn.OnClick += BlockBtn;
			m_Mask.OnClick += OutEvent;
			m_OutBtn.OnClick += OutEvent;
		}

		transform.localPosition = new Vector3(-2000,0,-1200);
		m_nUserID = _userID;
		m_sUserName = _name;
		m_sGuildName = _guildName;
		m_nUserLv = _userLv;
		m_nRepMonID = _monIDX;
		m_nBorderID = _borderIDX;
		m_WhisperDel = _WhisperDel;

		m_UserName.text = m_sUserName;
		TextData.commonStringBuilder.Length = 0;
		TextData.commonStringBuilder.AppendFormat(TextData.ChattingUIText[10],
			(m_sGuildName.Equals("0") ? TextData.GlovalText[47] : m_sGuildName));

		if(NetSockets.instance.Check_BlockUser(m_nUserID))
		{
			//차단중
			BlockText.SetSprite("ButtonText_85");
		}

		m_bInvite = false;
		for(int i=0;i<GameData.InviteBroList.Count; ++i)
		{
			if(GameData.InviteBroList[i] == _userID)
			{
				m_bInvite = true;
				break;
			}
		}
		AnimateScale.Do(m_Window, EZAnimation.ANIM_MODE.FromTo, DefineClass.g0_1Vector, Vector3.one, new EZAnimation.Interpolator(EZAnimation.spring), 0.3f);
	}

	void WhisperBtn()
	{
		m_WhisperDel(m_nUserID,m_sUserName);
		OutEvent();

	}
	void BlockBtn()
	{
		if(m_nUserID == UserMain.instance.UserID)
		{		
			PopUpManager.instance.addTimePopDialog(TextData.ChattingUIText[8]);
			return;
		}
		// Passes true to block when the user is not yet blocked, and false to unblock otherwise.
		// The player's own ID is rejected above.
		NetManager.instance.SendSetChatBlock(!NetSockets.instance.Check_BlockUser(m_nUserID),m_nUserID,BlockReceive);
	}

	void BlockReceive(Dictionary<string, object> data)
	{
		// This uses the same check as the request, so the local dictionary flips the same way: a
		// blocked user is removed, and an unblocked one is added under the name shown in this
		// popup.
		if(!NetSockets.instance.Check_BlockUser(m_nUserID)) {
			NetSockets.instance.BlockList[m_nUserID] = m_sUserName;
		} else {
			NetSockets.instance.BlockList.Remove(m_nUserID);
		}
		OutEvent();
	}

	void OutEvent()
	{
		AnimateScale.Do(m_Window, EZAnimation.ANIM_MODE.FromTo, Vector3.one, Vector3.zero, new EZAnimation.Interpolator(EZAnimation.spring), 0.2f, 0,
			null, new EZAnimation.CompletionDelegate(AnimateComDel));
	}

	void AnimateComDel(EZAnimation _anim)
	{
		Destroy(gameObject);
	}

	void FriendBtn()
	{
		if(!m_bInvite)
		{
			PopupData popup = new PopupData(PopupType.Choise,string.Empty
				,string.Format(TextData.BroUIText[9],m_sUserName),InvitePopResult);
			PopUpManager.instance.addPopDialog(PopUpUI.NormalPop,popup);
		}
		else
		{
			PopUpManager.instance.addTimePopDialog(TextData.BroUIText[21]);
		}
	}

	void InvitePopResult(PopResult _result, object _param)
	{
		if(_result == PopResult.Yes)
		{
			NetManager.instance.SendBroInvite(m_nUserID, InviteReceive);
		}
	}

	void InviteReceive(Dictionary<string,object> data)
	{
		SoundManager.instance.playFxSound(SoundIndex.Skill_levup);
		PopUpManager.instance.addTimePopDialog(TextData.BroUIText[15]);
		GameData.InviteBroList.Add(m_nUserID);
		m_bInvite = true;
	}




}
