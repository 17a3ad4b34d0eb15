/*
 * Shows one encouragement history row from a JSON-decoded dictionary. It displays the sender's
 * nickname inside a message, the cost of that kind of encouragement, the sender's icon and how
 * long ago it happened. Release frees the icon's asset.
 */
using UnityEngine;
using System.Collections.Generic;

public class EncourageHisListItem : MonoBehaviour 
{
	public TextLabel m_InfoText;
	public TextMesh m_TimeText;
	public Transform m_UserIconTr;
	public tk2dTextMesh m_EncourageCountText;

	private User_IconObj m_UserIcon;
	
	//============================================================
	// Func.
	//============================================================
	/// <summary>
	/// 응원 내역 세팅.
	/// </summary>
	public void set_ListItem(Dictionary<string, object> _data)
	{
		string _userNick = JsonDecode.toString(JsonKey.NkNm, _data); //닉네임
		int _userIdx = JsonDecode.toInt(JsonKey.BdIdx, _data); //유저번호
		int _repMonIdx = JsonDecode.toInt(JsonKey.RepMonIdx, _data);//대표유닛인덱스
		int _encKind = JsonDecode.toInt(JsonKey.EncgKind, _data); //응원종류
		string _msgDate = JsonDecode.toString(JsonKey.EncgTm, _data); //응원시간
		
		// Kind 2 picks guild text 26 and the GOBELL cost; every other kind uses text 25 and the
		// GOLD cost.
		int _descTextIdx = _encKind == 2 ? 26 : 25;
		m_InfoText.text = TextData.FormatText(TextData.GuildUIText[_descTextIdx], TextData.UI_Yellow(_userNick));
		long _encCost = _encKind == 2 ?
			DefineClass.ENCOURAGE_GOBELL_WTBELL : DefineClass.ENCOURAGE_GOLD_WTBELL;
		m_EncourageCountText.text = _encCost.ToString();
		
		m_UserIcon = UIManager.instance.MakeUserIconObj(m_UserIconTr, Vector3.zero);
		m_UserIcon.transform.localScale = Vector3.one;
		m_UserIcon.set_UserIcon(_repMonIdx, _userIdx);
		
		// The stored time string is parsed and shown as time elapsed since then.
		m_TimeText.text = TimeManager.instance.getPassTimeText(TimeManager.instance.ParseExact(_msgDate));
	
	}
	
	public void Release()
	{
		// Frees only the icon's asset, through Release_Asset.
		m_UserIcon.Release_Asset();
	}
	
}
