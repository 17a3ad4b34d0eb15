/*
 * Lists the guild raid ranking rewards for a stage and marks the attendance bonus tier reached.
 * Consecutive ranks with the same gold and coin amounts are merged into one row. BringIn runs in
 * full on every call. During raid time it checks the entrant count against the 10 and 15
 * thresholds and uses OpenStgIdx; outside raid time it uses SetStgIdx with no bonus. It then loads
 * that stage's reward table and instantiates one row per merged group under m_listTr.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildRaid_RankReward : UIBase
{
    public GameObject m_RaidRewardPrefab;

    int listStartY = 149;
    int listHei = 102;

    List<GuildRaidRankReward_Obj> m_aRaidFloorList;
    Vector3 listPos;
    public Transform m_listTr;

    public tk2dUIScrollableArea m_Scroll;

    int m_nIndex;

    public TextMesh botInfoText;

    public GameObject[] m_CheckMemObjArr;
    public GameObject m_CheckJinObj;


    /// <summary>
    /// Thresholds are paired by index with m_CheckMemObjArr and m_BonusPerTextArr: index 0 goes
    /// with GUILDRAID_10BONUS and index 1 with GUILDRAID_15BONUS.
    /// </summary>
    int[] RewardCount = new int[] { 10, 15};
    public tk2dTextMesh[] m_BonusPerTextArr;

    GuildRaidData m_GuildRaid;

    public tk2dUIItem m_OutBtn;
    // Use this for initialization
    void Start()
    {
        botInfoText.text = TextData.GuildUIText[52];

        m_OutBtn.OnClick += UIManager.instance.TouchBackUIBtn;
    }

    public override void BringIn()
    {
        base.BringIn();

        m_nIndex = 0;

        m_GuildRaid = GuildManager.instance.guildRaidData;
        bool bInBoss = m_GuildRaid.check_GuildRaidTime();

        int nEnterCount = 0;
        int nClearCount = 0;

        if (bInBoss == true)
        {
            nEnterCount = m_GuildRaid.RaidEnterMemCnt;

            // The highest threshold met wins. 12 entrants give the 10 bonus and 16 give the 15
            // bonus. Fewer than 10 entrants, or any time outside raid time, leave it at 0.
            for (int i = 0; i < RewardCount.Length; i++)
            {
                if (RewardCount[i] <= nEnterCount)
                    nClearCount = (i == 0) ? DefineClass.GUILDRAID_10BONUS : DefineClass.GUILDRAID_15BONUS;
            }
        }

        bool bCheck = false;
        // The loop walks from the highest tier down, so only the highest tier reached gets its
        // check mark.
        for (int i = m_CheckMemObjArr.Length - 1; i >= 0; i--)
        {
            m_CheckMemObjArr[i].SetActive(false);
            m_BonusPerTextArr[i].text = TextData.FormatText(TextData.StatInfoText[3], (i == 0) ? DefineClass.GUILDRAID_10BONUS : DefineClass.GUILDRAID_15BONUS);

            if (bCheck == false && RewardCount[i] <= nEnterCount)
            {
                bCheck = true;
                m_CheckMemObjArr[i].SetActive(true);
            }
        }

        int nStgidx = (bInBoss == true) ? m_GuildRaid.OpenStgIdx : m_GuildRaid.SetStgIdx;

        GuildRaidTableData rankRewardData = TableDataManager.instance.get_GuildRaidTableData(nStgidx);

        List<RaidReward> nowRewardData = rankRewardData.m_RankingReward;
        
        //StgIdx를 이용하여 진보스의 여부를 판단.
        StageData tmpStgData = new StageData(nStgidx);
        bool bJinBoss = (tmpStgData.dungeonType == DungeonType.JinRaidBoss);

        m_CheckJinObj.SetActive(bJinBoss);
        
        int nStartRanking = -1;
        int nEndRanking = -1;
        int nGold = -1;
        int nBlkco = -1;
        // The loop starts at 1, so entry 0 is never read, and entries with DmgRk 0 are skipped.
        // When i reaches Count, the pending group is emitted. For example, with Count 4 and
        // entries 1 to 3 holding ranks 1, 2, 3 and gold 100, 100, 50: rank 2 extends rank 1's
        // group; rank 3 differs, so row 1–2 is built from entry 2; then i == 4 builds row 3–3 from
        // entry 3.
        for (int i = 1; i < nowRewardData.Count + 1; ++i)
        {
            if (i == nowRewardData.Count)
            {
                make_RaidRewardObj(bJinBoss, nStartRanking, nEndRanking, nowRewardData[i - 1], m_nIndex, nClearCount);
                m_nIndex++;
                break;
            }

            if (nowRewardData[i].DmgRk == 0)
                continue;

            if (nStartRanking == -1)
            {
                nStartRanking = nowRewardData[i].DmgRk;
                nEndRanking = nowRewardData[i].DmgRk;
                nGold = nowRewardData[i].Gold;
                nBlkco = nowRewardData[i].BlcCo;
            }
            else if (nGold == nowRewardData[i].Gold && nBlkco == nowRewardData[i].BlcCo)
            {
                nEndRanking = nowRewardData[i].DmgRk;
            }
            else
            {
                make_RaidRewardObj(bJinBoss, nStartRanking, nEndRanking, nowRewardData[i - 1], m_nIndex, nClearCount);
                nStartRanking = nowRewardData[i].DmgRk;
                nEndRanking = nowRewardData[i].DmgRk;
                nGold = nowRewardData[i].Gold;
                nBlkco = nowRewardData[i].BlcCo;
                m_nIndex++;
            }

        }
        // The scroll length is the number of rows built times 102.
        m_Scroll.ContentLength = m_nIndex * listHei;
        
    }

    void make_RaidRewardObj(bool _bJin, int startRanking, int endRanking, RaidReward _data, int _index, int _addPer)
    {
        GameObject Obj = Instantiate(m_RaidRewardPrefab) as GameObject;
        GuildRaidRankReward_Obj icon = Obj.GetComponent<GuildRaidRankReward_Obj>();
        icon.set_Data(_bJin, startRanking, endRanking, _data, _index % 2, _addPer);
        icon.transform.parent = m_listTr;

        // Only y is set, so rows stack downward from 149 in steps of 102, and index 2 sits at y
        // -55. x and z keep listPos's zero values.
        listPos.y = listStartY - _index * listHei;
        
        icon.transform.localPosition = listPos;
    }
}
