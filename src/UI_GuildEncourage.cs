/*
 * Lists guild members who can be cheered, with today's remaining cheer count and the cheer points
 * collected. On the first BringIn it reads the guild data, takes the daily limit from the VIP
 * table, and builds one row per other member whose unit table id is nonzero. Rows for users
 * already in encourageList are disabled. Rows call EncourageCountDel to redraw the count, and
 * claiming points goes to the server only when there are points to claim.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_GuildEncourage : UIBase {
    public TextMesh m_EncourageCntText = null;
    public tk2dTextMesh m_RewardCntText = null;
    public tk2dUIScrollableArea m_Scroll = null;
    public Transform m_ListTr = null;
    public tk2dUIItem m_RewardBtn = null; //응원 포인트 수령
    public tk2dUIItem m_RewardHisBtn = null; //응원 포인트 사용 내역

    private GuildData m_GuildData = null;

    private int maxEncourageCnt = 0; //일일 응원 가능 건수
    private int currentEncourageCnt = 0; //현재 응원 가능 건수

    List<EncourageListItem> m_EncourageList = new List<EncourageListItem>();
    /// <summary>
    /// Row i sits at y = 137 - 120 * i, so row 2 is at -103.
    /// </summary>
    float START_Y = 137;
    float TERM = 120;

    void Start()
    {
        m_RewardBtn.OnClick += get_EncourageReward;
        m_RewardHisBtn.OnClick += EncourageRewardHisUI;

    }

    public override void BringIn()
    {
        base.BringIn();
        // Built once; later openings keep the existing rows and texts.
        if (m_bInit == false)
        {
            m_bInit = true;
            m_GuildData = GuildManager.instance.myGuildData;

            maxEncourageCnt = TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).worshipCnt;
            // With a limit of 5 and 2 used, the text shows 3 and 5.
            currentEncourageCnt = maxEncourageCnt - m_GuildData.encourageUseCnt; //초기값에 길드 정보에서 몇 번 응원을 했는지가 들어감.
            m_EncourageCntText.text = string.Format(TextData.StatInfoText[9],
                currentEncourageCnt, maxEncourageCnt);
            m_RewardCntText.text = m_GuildData.encouragePoint.ToString();
            set_EncourageList();
        }
 
    }

    private void set_EncourageList()
    {
        int index = 0;
        for (int i = 0; i < m_GuildData.guildUserList.Count; i++)
        {
            if (m_GuildData.guildUserList[i].guildUnitData.unitData.unitTableID != 0 && !m_GuildData.guildUserList[i].bMyUnit)
            {
                make_EncourageListItem(m_GuildData.guildUserList[i], index);
                index++;
            }
        }
        // Uses the count of rows actually added, plus 20.
        m_Scroll.ContentLength = TERM * index + 20;//Padding 조정

        // Each row whose user id appears in encourageList is set not cheerable. The inner loop
        // stops at the first match.
        for (int i = 0; i < m_EncourageList.Count; i++)
        {
            for (int j = 0; j < m_GuildData.encourageList.Count; j++)
            {
                if (m_EncourageList[i].userData.userID == m_GuildData.encourageList[j])
                {
                    //i 번째에 응원버튼 et_idle로 Change;
                    m_EncourageList[i].possible_Encourage(false);
                    break;
                }
            }
        }
    }

    private void make_EncourageListItem(GuildUserData _data, int _idx)
    {
        GameObject obj = Instantiate(Resources.Load("UI_RH/ListItem/EncourageListItem")) as GameObject;
        EncourageListItem comp = obj.GetComponent<EncourageListItem>();
        comp.transform.parent = m_ListTr;
        comp.transform.localPosition = get_Position(_idx);
        comp.set_Data(_data, EncourageCountDel);
        m_EncourageList.Add(comp);
    }

    private Vector3 get_Position(int _idx)
    {
        float _y = START_Y - TERM * _idx;
        return new Vector3(0, _y, 0);
    }

    private void EncourageCountDel()
    {
        // Recomputed from the guild data's used count, which is read again after a row changes it.
        currentEncourageCnt = maxEncourageCnt - m_GuildData.encourageUseCnt;
        m_EncourageCntText.text = string.Format(TextData.StatInfoText[9],
            currentEncourageCnt, maxEncourageCnt);
    }

    public override void backPopUp()
    {
        base.backPopUp();
        
    }

    ////응원 포인트 수령
    private void get_EncourageReward()
    {
        // With no points, only a message is shown and no request is sent.
        if (m_GuildData.encouragePoint == 0)
        {
            PopUpManager.instance.addTimePopDialog(TextData.BroUIText[23]);
        }
        else
        {
            NetManager.instance.SendGuildGetEncouragePoint(GetEncouragePointReceive);
        }

    }
    ////응원 포인트 사용 내역
    private void EncourageRewardHisUI()
    {
        UIManager.instance.addUIMenu(UI_InfoType.GuildEncourageHis);
    }

    private void GetEncouragePointReceive(Dictionary<string, object> data)
    {
        UserMain.instance.updateSeverPoint(MoneyType.WtBell, (long)JsonDecode.toLong(JsonKey.WtBell, data));
        // Updates the point count from the reply, then redraws the text from the guild data.
        GuildManager.instance.myGuildData.update_EncouragePoint(JsonDecode.toInt(JsonKey.GudWspP, data));
        m_RewardCntText.text = m_GuildData.encouragePoint.ToString();
    }
}
