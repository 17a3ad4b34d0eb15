/*
 * One reusable row of the ranking list, filled by set_Data from a RankingData entry for either a
 * user or a guild. A user row shows the rank, a thumbnail icon, the name, level, guild name and a
 * sub value. A guild row shows the guild info and either a power figure or a formatted points
 * line. For the player's own row on the Power tab, the shown value is recomputed from local unit
 * data. The two detail buttons send network requests, and their replies open the enemy user or
 * enemy guild info screens.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingList_Obj : MonoBehaviour
{
	public int ListIndex;
	private RankingData		m_pData;

	public  tk2dTextMesh    m_Ranking;
	public  tk2dSprite      m_RankingIcon;
	public  tk2dTextMesh	m_ChangeRank;
	
	public	GameObject		m_MyRankBorder;
	public	GameObject		m_RankingDataObj;
	
	/// <summary>
	/// The RepMonIdx the current thumbnail was built for. A change in this value is what triggers a
	/// rebuild of the icon.
	/// </summary>
	private int		m_nThumbnailIDX;
	public	string	m_sAssetTexName;
	
	public	Transform		m_UserPicTrans;
	public	TextReSize		m_UserNickName;
	public	TextMesh		m_UserLevel;
	public	TextMesh		m_UserSubText;
	public	TextMesh		m_userGuildName;
	public Transform        m_userNickTrans;
	public tk2dUIItem		m_userDetailBtn;
	
	private User_IconObj	m_pUserIcon;
	
	public GuildInfo		m_GuildRankingDataObj;
	public TextLabel		m_GuildRankingPoint;
	public TextLabel		m_GuildPower;
	public	tk2dUIItem		m_DetailInfoBtn;
	
	void Start()
	{
		m_DetailInfoBtn.OnClick += GuildDetailInfo;
		m_userDetailBtn.OnClick += UserDetailInfo;
	}

	/// <summary>
	/// The call does nothing when given the same RankingData reference, or when given null. _nType
	/// is a packed tab key and is decoded by setMyRank and setSubInfo.
	/// </summary>
	public void set_Data(RankingData _pData,int _nType)
	{
		if( m_pData != _pData )
		{
			m_pData = _pData;
			if(m_pData != null)
			{
				m_RankingDataObj.SetActive(!m_pData.isGuildRank);
				m_GuildRankingDataObj.gameObject.SetActive(m_pData.isGuildRank);
				if( !m_pData.isGuildRank )
				{
					// Ranks 1 to 3 use an icon sprite (indexes 43 to 45 from 42 + rank) instead of
					// text. Rank 0 shows the minus text. Ranks of 10000 and above are drawn at 0.7
					// scale so the wider number fits.
					bool haveRankingIcon = m_pData.UserRk >= 1 && m_pData.UserRk <= 3;
					m_Ranking.gameObject.SetActive(!haveRankingIcon);
					m_RankingIcon.gameObject.SetActive(haveRankingIcon);
					if( haveRankingIcon )
					{
						m_RankingIcon.SetSprite(TextData.getSpriteName(TextData.CommonIcon,42 + m_pData.UserRk));
					}
					else
					{
						m_Ranking.text 	= m_pData.UserRk == 0 ? TextData.Minus : m_pData.UserRk.ToString();
						m_Ranking.scale = m_pData.UserRk < 10000 ? Vector3.one : Vector3.one * 0.7f;
					}
					if( m_nThumbnailIDX != m_pData.RepMonIdx)
					{
						// The user icon object is created once and then reused. Its old asset is
						// released before a new thumbnail is set on it.
						if( m_pUserIcon == null )
						{
							m_pUserIcon = UIManager.instance.MakeUserIconObj(m_UserPicTrans, Vector3.zero);
						}
						else
						{
							m_pUserIcon.Release_Asset();
						}
						
						m_pUserIcon.set_UserIcon(m_pData.RepMonIdx ,m_pData.FrmIdx);
						m_nThumbnailIDX = m_pData.RepMonIdx;
					}
					m_MyRankBorder.SetActive(m_pData.isMyRank);
					// setMyRank runs before setSubInfo so that the recomputed RkVal is the value
					// written to the sub text.
					if( m_pData.isMyRank )
					{
						setMyRank(_nType);
					}
					setSubInfo(_nType);
					
					m_UserNickName.text 	= m_pData.NkNm;
					m_UserLevel.text 	= m_pData.UserLv.ToString();
					bool activeGuildName = !string.IsNullOrEmpty(m_pData.GuildName);
					m_userGuildName.gameObject.SetActive(activeGuildName);
					if(activeGuildName)
					{
						m_userGuildName.text = string.Format(TextData.StatInfoText[22], m_pData.GuildName);
					}
				}
				else
				{
					bool haveRankingIcon = m_pData.GuildRanking >= 1 && m_pData.GuildRanking <= 3;
					m_Ranking.gameObject.SetActive(!haveRankingIcon);
					m_RankingIcon.gameObject.SetActive(haveRankingIcon);
					if( haveRankingIcon )
					{
						m_RankingIcon.SetSprite(TextData.getSpriteName(TextData.CommonIcon,42 + m_pData.GuildRanking));
					}
					else
					{
						m_Ranking.text 	= m_pData.GuildRanking == 0 ? TextData.Minus : m_pData.GuildRanking.ToString();
						m_Ranking.scale = m_pData.GuildRanking < 10000 ? Vector3.one : Vector3.one * 0.7f;
					}
					m_GuildRankingDataObj.set_GuildName(m_pData.GuildName);
					m_GuildRankingDataObj.set_RankIcon(m_pData.GuildRanking);
					// Flag 0 shows the raw point value as power. Any other flag builds a labeled
					// line instead.
					if(m_pData.GuildRankingTypeFlag == 0) // 파워.
					{
						m_GuildPower.gameObject.SetActive(true);
						m_GuildRankingPoint.gameObject.SetActive(false);
						m_GuildPower.text = m_pData.GuildRankingPoint.ToString();
					}
					else // 해결
					{
						m_GuildPower.gameObject.SetActive(false);
						m_GuildRankingPoint.gameObject.SetActive(true);
						string expression = string.Empty;
						// The shared StringBuilder is cleared before each of the three formats.
						// First the points are formatted, then wrapped by the second template and
						// colored yellow, and finally placed after the label by the last template.
						TextData.commonStringBuilder.Length = 0;
						TextData.commonStringBuilder.AppendFormat(TextData.GuildUIText[6], m_pData.GuildRankingPoint);
						expression = TextData.commonStringBuilder.ToString();
						TextData.commonStringBuilder.Length = 0;
						TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[22],expression);
						expression = TextData.commonStringBuilder.ToString();
						expression = TextData.UI_Yellow(expression);
						TextData.commonStringBuilder.Length = 0;
						TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[0],TextData.GuildUIText[12],expression);
						expression = TextData.commonStringBuilder.ToString();
						m_GuildRankingPoint.text = expression;
					}
					m_MyRankBorder.SetActive(m_pData.isMyRank);
					if( m_pData.isMyRank )
					{
						setMyRank(_nType);
					}
					setSubInfo(_nType);
				}
			}
		}
	}
	
	/// <summary>
	/// Decodes the key: the high bits (key &gt;&gt; 4) give the tab, and the low 4 bits give the
	/// small tab. For example, 33 gives tab 2 and small tab 1. Only the Power tab changes RkVal.
	/// </summary>
	private void setMyRank(int _nKey)
	{
		RankingTabType tabType = (RankingTabType)(_nKey >>4);
		RankingSmallTabType smallTabType = (RankingSmallTabType)(_nKey-((int)tabType<<4));
		if(tabType == RankingTabType.Power)
		{
			switch(smallTabType)
			{
				case RankingSmallTabType.AllPower	:	m_pData.RkVal = CalcPower();		break;
				case RankingSmallTabType.PartyPower	:	m_pData.RkVal = CalcPartyPower();	break;
			}
		}
	}
	
	/// <summary>
	/// Sums the power of all owned units whose evolutionNum is at least 1. Units below that add
	/// nothing.
	/// </summary>
	private int CalcPower()
	{
		int tCalcPower = 0;

		Dictionary<int, UnitData>.Enumerator tEnum = UserMain.instance.get_UnitDataDic.GetEnumerator();
		while(tEnum.MoveNext())
		{
			if(tEnum.Current.Value.evolutionNum >= 1)
			{
				tCalcPower += tEnum.Current.Value.power;
			}
		}
		
		return tCalcPower;
	}
	
	/// <summary>
	/// Sums the power of each unit listed in the Normal dungeon party.
	/// </summary>
	private int CalcPartyPower()
	{
		int tCalcPower = 0;
		List<int> tPartyCoordInfoList = UserMain.instance.get_PartyInfo(DungeonType.Normal);
		
		for(int j=0; j<tPartyCoordInfoList.Count; j++)
		{
			tCalcPower += UserMain.instance.get_UnitData(tPartyCoordInfoList[j]).power;
		}
		
		return tCalcPower;
	}
	
	private void setSubInfo(int _nKey)
	{
		RankingTabType tabType = (RankingTabType)(_nKey >>4);
		RankingSmallTabType smallTabType = (RankingSmallTabType)(_nKey-((int)tabType<<4));
		bool isSubTextShow = false;
		switch(tabType)
		{
			case RankingTabType.RankBattle	:
			case RankingTabType.Power		:
				isSubTextShow = true;
				m_UserSubText.text = m_pData.RkVal.ToString();
				break;
			case RankingTabType.Guild		:
				break;
		}
		m_UserSubText.gameObject.SetActive(isSubTextShow);
		// The detail button appears only on other players' rows while the RankBattle tab is
		// active.
		m_userDetailBtn.gameObject.SetActive((!m_pData.isMyRank)&&tabType==RankingTabType.RankBattle);
	}
	
	private void GuildDetailInfo()
	{
		NetManager.instance.SendGuildDetailInfo(m_pData.GuildIDX, GuildDetailInfoReceive);
	}
	
	private void UserDetailInfo()
	{
		NetManager.instance.GetPartyInfo(m_pData.UserID,0,recivePartyData);
	}
	
	private void recivePartyData(Dictionary<string,object> _pData)
	{
		
		// The user data for the enemy info screen is built from this row's RankingData plus the
		// party reply. It is stored on RankBattleManager before that UI is opened.
		RankBattleManager.instance.UIRankUIUserData = new RankUserData(m_pData);
		RankBattleManager.instance.UIRankUIUserData.setUnitData(_pData);
		UIManager.instance.addUIMenu(UI_InfoType.RankBattleEnemyInfo);
	}
	
	private void GuildDetailInfoReceive(Dictionary<string , object> _data)
	{
		List<object> LocalDataList = JsonDecode.toList(JsonKey.MatchBldAlcLst, _data);
		// Only the first entry of the returned list becomes the enemy guild data.
		Dictionary<string , object> LocalData = (Dictionary<string , object>)LocalDataList[0];
		GuildManager.instance.enemyGuildData = new GuildData(LocalData,false);
		UIManager.instance.addUIMenu(UI_InfoType.GuildBattleEnemyInfo);
	}
	
    /// <summary>
    /// Clears the icon reference after releasing its asset, so a later set_Data call with a new
    /// thumbnail index creates a fresh icon.
    /// </summary>
    public void Release()
    {
        if (m_pUserIcon != null)
        {
            m_pUserIcon.Release_Asset();
        }
        m_pUserIcon = null;
    }
}
