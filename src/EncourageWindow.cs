/*
 * Confirmation window for encouraging a guild member by paying either gold or GoBell. Initialize
 * moves the window to a fixed position, stores the target user ID and a callback, and fills both
 * option labels and prices from DefineClass constants. Each button first checks that the player
 * can pay, then sends the request with type 1 for gold or 2 for GoBell. The reply refreshes three
 * currency values and the guild's encourage list, shows a popup, calls the callback with false and
 * destroys the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class EncourageWindow : MonoBehaviour {
	long m_UserID;
	
	public TextLabel m_GoldEncourageText;
	public TextLabel m_GoBellEncourageText;
	public TextMesh m_GoldEncouragePrice;
	public TextMesh m_GoBellEncouragePrice;
	
	public tk2dUIItem m_GoldEncourageBtn;
	public tk2dUIItem m_GoBellEncourageBtn;
	public tk2dUIItem m_OutBtn;
	
	EncourageButtonDel m_Del;
	
	void Start()
	{
		m_GoldEncourageBtn.OnClickUIItem += EncourageBtn;
		m_GoBellEncourageBtn.OnClickUIItem += EncourageBtn;
		m_OutBtn.OnClick += OutBtn;
	}
	
	public void Initialize( long _userID, EncourageButtonDel _del )
	{
		transform.localPosition = new Vector3( -2000, 0, -1200 );
		m_UserID = _userID;
		
		m_Del = _del;
		
		TextData.commonStringBuilder.Length = 0;
		// Both labels share format string 37, each with two DefineClass values as arguments.
		TextData.commonStringBuilder.AppendFormat( TextData.GuildUIText[37], DefineClass.ENCOURAGE_GOLD_WTBELL, DefineClass.ENCOURAGE_GOLD_GET_WTBELL );
		m_GoldEncourageText.text = TextData.commonStringBuilder.ToString();
		
		TextData.commonStringBuilder.Length = 0;
		TextData.commonStringBuilder.AppendFormat( TextData.GuildUIText[37], DefineClass.ENCOURAGE_GOBELL_WTBELL, DefineClass.ENCOURAGE_GOBELL_GET_WTBELL );
		m_GoBellEncourageText.text = TextData.commonStringBuilder.ToString();
		
		m_GoldEncouragePrice.text = DefineClass.ENCOURAGE_GOLD.ToString();
		m_GoBellEncouragePrice.text = DefineClass.ENCOURAGE_GOBELL.ToString();
	}
	
	void EncourageBtn( tk2dUIItem _btn )
	{
		if( _btn == m_GoldEncourageBtn )
		{
			// If checkPlayerPoint returns false, nothing is sent and the window stays open.
			if(UserMain.instance.checkPlayerPoint( MoneyType.Gold, DefineClass.ENCOURAGE_GOLD))
				NetManager.instance.SendGuildEncourage( m_UserID, 1, EncourageReceive);
		}
		else if( _btn == m_GoBellEncourageBtn )
		{
			if( UserMain.instance.checkPlayerPoint( MoneyType.GoBell, DefineClass.ENCOURAGE_GOBELL) )
				NetManager.instance.SendGuildEncourage( m_UserID, 2, EncourageReceive);
		}
	}
	
	void EncourageReceive( Dictionary<string, object> data )
	{
		// All three currency values from the reply are passed to updateSeverPoint, whichever
		// option was used.
		long gold = JsonDecode.toLong( JsonKey.Gold, data);
		UserMain.instance.updateSeverPoint( MoneyType.Gold, gold);
		
		int gobell = JsonDecode.toInt( JsonKey.GoBell, data);
		UserMain.instance.updateSeverPoint( MoneyType.GoBell, gobell);
		
		int wtbell = JsonDecode.toInt( JsonKey.WtBell, data);
		UserMain.instance.updateSeverPoint( MoneyType.WtBell, wtbell);
		
		GuildManager.instance.myGuildData.update_EncourageList( JsonDecode.toList( JsonKey.EncgLst, data) );
		
		PopUpManager.instance.addTimePopDialog( TextData.PopUpText[77] );
		SoundManager.instance.playFxSound(SoundIndex.Skill_levup);

		// The callback runs before the window is destroyed.
		m_Del( false );
		OutBtn();
	}
	
	void OutBtn()
	{
		Destroy(gameObject);
	}
}
