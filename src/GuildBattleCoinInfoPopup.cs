/*
 * Popup showing guild battle coin counts in four rows: made, looted, lost and total. Row titles
 * come from GuildUIText 104 onward. During battle time the rows use GuildManager's counters, and
 * total is made + looted - lost, so 30 + 10 - 5 = 35. Outside battle time the guild's rankPoint
 * fills the first and last rows, and the other two show zero.
 */
using UnityEngine;

public class GuildBattleCoinInfoPopup : PopupControl {
	
	public TextLabel[] m_TitleText;
	public TextMesh[] m_BlkNumText;
	
	public tk2dUIItem m_BackBtn;
	
	/// <summary>
	/// These values index m_BlkNumText, so that array needs four entries in this order.
	/// </summary>
	enum BlkType
	{
		MakeBlk = 0,
		LootBlk,
		LostBlk,
		TotalBlk
	}
	
	public override void initPopUp ( PopupData _popupData )
	{
		base.initPopUp ( _popupData );
		
		m_BackBtn.OnClick += TouchOkButton;
		
		int i;
		for( i = 0; i < m_TitleText.Length; ++i )
		{
			m_TitleText[i].text = TextData.GuildUIText[104 + i];
		}
		
		if( GuildManager.instance.check_GuildBattleTime() == true )
		{
			m_BlkNumText[(int)BlkType.MakeBlk].text = GuildManager.instance.makeBlk.ToString();
			m_BlkNumText[(int)BlkType.LootBlk].text = GuildManager.instance.lootBlk.ToString();
			m_BlkNumText[(int)BlkType.LostBlk].text = GuildManager.instance.lostBlk.ToString();
			m_BlkNumText[(int)BlkType.TotalBlk].text = (GuildManager.instance.makeBlk + GuildManager.instance.lootBlk - GuildManager.instance.lostBlk ).ToString(); 
		}
		else
		{
			m_BlkNumText[(int)BlkType.MakeBlk].text = GuildManager.instance.myGuildData.rankPoint.ToString();
			m_BlkNumText[(int)BlkType.LootBlk].text = TextData.ZeroText;
			m_BlkNumText[(int)BlkType.LostBlk].text = TextData.ZeroText;
			m_BlkNumText[(int)BlkType.TotalBlk].text = GuildManager.instance.myGuildData.rankPoint.ToString();
		}
	}
}
