/*
 * Shows the raid boss's damage in this fight, the guild's progress toward clearing the raid, and
 * the player's damage rank with the damage still needed to pass the next player. Update polls the
 * monster list each frame until it finds the RaidBoss, and initUI then snapshots the guild raid
 * data and the player's rank entry. After that, every battle frame feeds the boss HP into
 * set_GaugeValue. Session damage is max HP minus current HP. It is added to the stored totals to
 * advance the progress bar, and it moves the player's rank upward through the rank list using
 * findNextTarget and nextTargetText.
 */
using UnityEngine;

public class InGameRaidBossInfoUI : MonoBehaviour
{

	public tk2dSprite m_bossIcon;
	public tk2dUIProgressBar m_progressbar;
	public Transform m_progressKeyTrans;
	private Vector3 m_progressKeyPos = new Vector3(0.0f, 0.0f, -2.0f);
	public GameObject m_OpenBox;
	public GameObject m_CloseBox;
	public GameObject m_progressComplete;

	public tk2dTextMesh m_bossTotalDmg;
	public tk2dTextMesh m_progressText;
	public TextMesh m_CurrentRankText;
	public TextLabel m_NextRankDmgText;

	public TextMesh m_RankUpText;
	public GameObject m_RankUpObj;

	System.Text.StringBuilder m_sb = new System.Text.StringBuilder(16);


	private bool m_bInit;

	private float m_nMaxHp;
	private float m_nCurrentHp;

	private ComponentController m_pCon;
	private string m_sImgName;

	int m_nTotalDmg;
	GuildRaidData m_pRaidData;

	int m_nMyPreRank;

	string no1Text;


	private GuildRaidRankData m_pMyRankData;
	private int m_nTmpRank;
	private int m_nTargetIndex;

	void OnDestroy()
	{
		// Release is skipped when the AssetManager instance is gone during teardown.
		if (!string.IsNullOrEmpty(m_sImgName) && AssetManager.instance != null)
		{
			AssetManager.instance.ReleaseAsset(m_sImgName);
			m_sImgName = null;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (!m_bInit)
		{
			// The icon stays hidden until the boss is found and its sprite has loaded.
			m_bossIcon.gameObject.SetActive(false);
			if (UnitManager.instance.monUnitList.Count > 0)
			{
				for (int i = 0; i < UnitManager.instance.monUnitList.Count; i++)
				{
					if (UnitManager.instance.monUnitList[i].get_UnitTable().monGroupType == MonGroupType.RaidBoss)
					{
						initUI(UnitManager.instance.monUnitList[i]);
						break;
					}
				}
			}
		}

		else
		{
			if (m_pCon != null && BattleManager.instance.isBattleState())
				set_GaugeValue(m_pCon.get_UnitData(StatType.Hp));

		}
	}

	void setClearState()
	{
		m_OpenBox.SetActive(true);
		m_CloseBox.SetActive(false);
		m_progressKeyTrans.gameObject.SetActive(false);

		EffectManager.instance.addUIOneShotEffect("UI_Jin_Boss_Box", m_OpenBox.transform, DefineClass.gUIZFrontPos);
	}

	void initUI(ComponentController _pCon)
	{
		m_bInit = true;
		m_pCon = _pCon;
		m_nTotalDmg = 0;
		m_pRaidData = GuildManager.instance.guildRaidData;

		m_progressComplete.SetActive(m_pRaidData.isRaidClear());

		if (m_pRaidData.isRaidClear())
		{
			setClearState();
		}

		// MaxHp: 테이블 Hp 값.
		m_nMaxHp = m_pCon.get_UnitData(StatType.Hp);

		// 레이드 클리어까지의 진행도
		// RaidProgressValue = RaidTotalDmg / BossHp;
		m_progressbar.Value = m_pRaidData.raidProgressValue;
		// The displayed total damage is capped at the boss HP.
		m_progressText.text = string.Format(TextData.StatInfoText[11], (m_pRaidData.TotalDmg > m_pRaidData.BossHp) ? m_pRaidData.BossHp : m_pRaidData.TotalDmg, m_pRaidData.BossHp);

		// With max HP the session damage is 0, which equals the freshly reset m_nTotalDmg, so this
		// call changes nothing yet.
		set_GaugeValue(m_nMaxHp);
		m_sImgName = AssetManager.instance.LoadBossIconSpriteCollection(imageLoadComDel);
		m_nTmpRank = 0;
		// Scans the rank list from its end for the player's entry; lower indices are treated as
		// higher ranks. Unless the player is first, the entry just above becomes the initial
		// target.
		for (int i = m_pRaidData.RaidDmgRankList.Count - 1; i >= 0; i--)
		{
			if (m_pRaidData.RaidDmgRankList[i].UserID == UserMain.instance.UserID)
			{
				m_pMyRankData = m_pRaidData.RaidDmgRankList[i];    // 나
				m_nTmpRank = m_pMyRankData.Rank;


				// 랭킹이 1이가 아니라면. (1위가아니면 자기보다 하나 높은 인덱스 걸러냄)
				// 1위가 아니면 검사 값을 딱 1개만 받으면 되니 for문 빠져
				// 내가 1위면 딱히 필요 없게 되는데
				if (m_nTmpRank > 1 && i > 0)
				{
					m_nTargetIndex = i - 1;
				}
				break;
			}

		}

		if (m_nTmpRank > 1)
		{
			findNextTarget(m_pMyRankData.Damage);
		}

		// Starting from the real rank means the rank-up animation only plays after a change during
		// this fight.
		m_nMyPreRank = m_pMyRankData.Rank;
		nextTargetText();

	}



	void findNextTarget(int nDmg)
	{
		// Walks from the current target toward the front of the list and stops at the first entry
		// with more damage than nDmg; index 0 is never examined. With list damages 900, 500, 300,
		// 100, a player at 100 and target 2, the call keeps target 2.
		for (int i = m_nTargetIndex; i > 0; i--)
		{
			if (m_pRaidData.RaidDmgRankList[i].Damage > nDmg)
			{
				m_nTargetIndex = i;
				break;
			}
		}
	}

	void set_RankUpAni(int _rank)
	{
		SoundManager.instance.playFxSound(SoundIndex.SoldOut);
		EffectManager.instance.addUIOneShotEffect("GuildBattleKillEffect", m_RankUpObj.transform, new Vector3(0f, 0f, -10f));
		m_RankUpText.text = TextData.FormatText(TextData.GuildUIText[81], _rank);
		m_RankUpObj.SetActive(true);

		m_RankUpObj.transform.localScale = Vector3.zero;
		// Pops the rank-up banner up from zero scale, and RankUpAniEndDel then shrinks it back to
		// zero.
		TransAni.Scale(m_RankUpObj).set(Vector3.one, 1f, 0f, new EasingFunction(TransType.spring), null, null, RankUpAniEndDel);
	}

	void RankUpAniEndDel(Trans _tr)
	{
		TransAni.Scale(m_RankUpObj).set(Vector3.zero, 0.2f, 1.5f, new EasingFunction(TransType.linear), null, null, null);
	}


	void nextTargetText()
	{
		if (m_nMyPreRank != m_nTmpRank)
		{
			m_nMyPreRank = m_nTmpRank;
			set_RankUpAni(m_nTmpRank);
		}

		m_CurrentRankText.text = TextData.FormatText(TextData.GuildUIText[5], m_nTmpRank);

		if (m_nTmpRank == 1)
		{
			// The first rank has no one to chase, so the next-rank text is hidden.
			m_NextRankDmgText.gameObject.SetActive(false);

		}
		else
		{
			m_sb.Length = 0;
			// Damage still needed is the target's damage minus stored plus session damage. For
			// example, 500 minus (100 + 250) shows 150.
			m_sb.AppendFormat(TextData.GuildUIText[73], m_pRaidData.RaidDmgRankList[m_nTargetIndex].Damage - (m_pMyRankData.Damage + m_nTotalDmg));
			m_NextRankDmgText.text = m_sb.ToString();
		}

	}

	void set_GaugeValue(float _nowHp)
	{
		// The work is redone only when the integer session damage changes, so frames with
		// unchanged HP cost nothing.
		if (m_bossTotalDmg != null && m_nTotalDmg != (int)(m_nMaxHp - _nowHp))
		{
			m_nTotalDmg = (int)(m_nMaxHp - _nowHp);
			m_bossTotalDmg.text = m_nTotalDmg.ToString();

			if (m_nTmpRank > 1)
			{
				// A tie does not pass the target. In the earlier list, a session damage of 250
				// gives 350, which beats 300, so the player takes that rank and findNextTarget
				// moves on to the 500 entry.
				if (m_pRaidData.RaidDmgRankList[m_nTargetIndex].Damage < (m_pMyRankData.Damage + m_nTotalDmg))
				{
					m_nTmpRank = m_pRaidData.RaidDmgRankList[m_nTargetIndex].Rank;
					m_nTargetIndex--;

					if (m_nTmpRank > 1)
					{
						findNextTarget(m_pMyRankData.Damage + m_nTotalDmg);
					}
				}
				nextTargetText();
			}

			// Progress stops updating once the bar reaches full, and reaching it switches to the
			// clear state.
			if (m_progressbar.Value < 1.0f)
			{
				m_progressbar.Value = (float)(m_pRaidData.TotalDmg + m_nTotalDmg) / (float)m_pRaidData.BossHp;
				m_progressText.text = string.Format(TextData.StatInfoText[11], (m_pRaidData.TotalDmg + m_nTotalDmg > m_pRaidData.BossHp) ? m_pRaidData.BossHp : m_pRaidData.TotalDmg + m_nTotalDmg, m_pRaidData.BossHp);

				// 넓이 360이고 시작은 45부터
				m_progressKeyPos.x = 45f + (360f * m_progressbar.Value);
				m_progressKeyTrans.localPosition = m_progressKeyPos;
				if (m_progressbar.Value >= 1.0f)
				{
					setClearState();
				}

			}
		}
	}

	void imageLoadComDel(string _imgName)
	{
		m_bossIcon.gameObject.SetActive(true);
		// Uses the same assetID / 10 sprite naming as the unit icons.
		AssetManager.instance.setAssetSprite(_imgName, m_bossIcon, (m_pCon.get_UnitTable().assetID / 10).ToString());
	}


}
