/*
 * Fills one row of the previous day's raid ranking from a positional list of values, showing
 * level, nickname, damage, rank and the reward for that rank. The reward comes from the raid table
 * for the stage index. It is raised by a percentage bonus once the entry count reaches a
 * threshold. Release frees the representative unit icon that set_ListItem creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossRaidYesterdayRankListItem : MonoBehaviour
{
	public TextMesh m_NickName;
	public TextMesh m_DmgInfo;
	public TextMesh m_UserLevel;
	public TextMesh m_RewardBlkNumText;
	public TextMesh m_RewardGoldNumText;

	public Transform m_UserIconTr;
	public tk2dSprite m_RankIcon;
	public tk2dTextMesh m_RankNumText;

	private Unit_IconObj m_UnitIconObj;

	//10회, 15회 참여 시 골드/블씨 보너스 제공 기준 횟수
	private int[] RewardCount = new int[]{10, 15};

	public void Release()
	{
		if (m_UnitIconObj != null)
			m_UnitIconObj.Release();
	}

	/// <summary>
	/// Reads _data in fixed order: rank, damage, level, nickname, representative unit, equip,
	/// armor, accessory, evolution grade; a list shorter than nine entries throws on the indexer.
	/// </summary>
	public void set_ListItem(List<object> _data, int _raidEnterCount, int _raidStgIndex)
	{
		int i = 0;
		int _rank = System.Convert.ToInt32(_data[i++]);
		long _dmg = System.Convert.ToInt32(_data[i++]);
		int _level = System.Convert.ToInt32(_data[i++]);
		string _nick = System.Convert.ToString(_data[i++]);
		int _repUnit = System.Convert.ToInt32(_data[i++]);

		int _equipID = System.Convert.ToInt32(_data[i++]);
		int _amorID = System.Convert.ToInt32(_data[i++]);
		int _accID = System.Convert.ToInt32(_data[i++]);
		int _evoGrade = System.Convert.ToInt32(_data[i++]);

		int _bonusRwdPer = 0;
		// The last threshold met wins: 12 entries give the 10-entry bonus, 15 or more replace it
		// with the 15-entry bonus, and below 10 there is no bonus.
		for (int j = 0; j < RewardCount.Length; j++)
		{
			if (RewardCount[j] <= _raidEnterCount)
				_bonusRwdPer = (j == 0) ? DefineClass.GUILDRAID_10BONUS : DefineClass.GUILDRAID_15BONUS;
		}

		GuildRaidTableData _raidTbData = TableDataManager.instance.get_GuildRaidTableData(_raidStgIndex);
		RaidReward _raidReward = _raidTbData.get_RewardData(_rank);

		int _bellCnt = _raidReward.BlcCo;
		int _goldCnt = _raidReward.Gold;
		if (_bonusRwdPer > 0)
		{ // 10회, 15회 참여 제공 보상 추가
			// The bonus part is truncated to int, e.g. a base of 250 with a bonus of 10 gives 250
			// + 25 = 275.
			_bellCnt = _bellCnt + (int)(_bellCnt * _bonusRwdPer / 100.0f);
			_goldCnt = _goldCnt + (int)(_goldCnt * _bonusRwdPer / 100.0f);
		}

		m_UserLevel.text = _level.ToString();
		m_NickName.text = _nick;
		m_DmgInfo.text = TextData.FormatText(TextData.GuildUIText[98], _dmg);
		m_RewardBlkNumText.text = _bellCnt.ToString();
		m_RewardGoldNumText.text = _goldCnt.ToString();

		// Zero damage shows a dash in place of any rank, even a top-three one.
		if (_dmg == 0)
		{
			m_RankIcon.gameObject.SetActive(false);
			m_RankNumText.gameObject.SetActive(true);
			m_RankNumText.text = TextData.Minus;
		}
		else if(_rank <= 3)
		{
			m_RankIcon.gameObject.SetActive(true);
			m_RankNumText.gameObject.SetActive(false);
			// Ranks 1 to 3 map to common icon sprites 43 to 45.
			m_RankIcon.SetSprite(TextData.getSpriteName(TextData.CommonIcon, (42 + _rank)));
		}
		else
		{
			m_RankIcon.gameObject.SetActive(false);
			m_RankNumText.gameObject.SetActive(true);
			m_RankNumText.text = _rank.ToString();
		}

		// A representative unit of 0 means no unit icon is created.
		if (_repUnit != 0)
		{
			m_UnitIconObj = UIManager.instance.MakeUnitIconObj(m_UserIconTr, Vector3.zero);
			UnitData pData = new UnitData(_repUnit , _amorID , _equipID , _accID , _evoGrade);
			m_UnitIconObj.set_UnitData(pData);
		}
	}
}
