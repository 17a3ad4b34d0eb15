/*
 * Shows the guild battle result: the kill count, black coin and guild point gains, and a grid of
 * enemy units with their defeated state. BringIn fills the screen only on its first call. The OK
 * button releases the icons, then ends the battle and the game state.
 */
using System.Collections.Generic;
using UnityEngine;


public class Result_GuildBattle : UIBase
{
    // object
    public tk2dUIItem m_OkBtn;

    public Transform m_EnemyTeamUnitIconTr;

    public tk2dTextMesh m_KillCountTextImg;
    public TextMesh m_GetDefaultBlackCoinText;
    public TextMesh m_GetLootBlackCoinText;

    public TextMesh[] m_TitleText;
    public TextMesh[] m_InfoText;

    private List<Unit_IconObj> m_EnemyUnitIconList = new List<Unit_IconObj>();

    private float unitIconGap = 122;
    
    public override void BringIn()
    {
        base.BringIn();       

        // m_bInit stops later BringIn calls from adding the click handler again or building a
        // second set of icons.
        if (!m_bInit)
        {
            m_OkBtn.OnClick += OkBtnUI;
            m_bInit = true;

            set_Data();

            SoundManager.instance.playFxSound(SoundIndex.Gacha_result);
        }
    }

    private void set_Data()
    {
        // 텍스트
        for (int i = 0; i < m_TitleText.Length; i++)
        {
            // Title i uses guild text 74+i and info i uses 76+i, so the two groups read
            // consecutive entries.
            m_TitleText[i].text = TextData.GuildUIText[74 + i]; 
        }
        for (int i = 0; i < m_InfoText.Length; i++)
        {
            m_InfoText[i].text = TextData.GuildUIText[76 + i]; 
        }

        
        
        int guildUnitKillCount = BattleManager.instance.m_nGuildBattleKillCount;
        bool bGuageMax = false;
        if (guildUnitKillCount == GuildManager.instance.enemyGuildUnitList.Count)
        {
            bGuageMax = true;
        }
        
        // 블랙코인획득량
        int getBlackCoin = GuildManager.instance.getBlackCoin;
        
        // 길드포인트획득량
        int getGuildPoint = GuildManager.instance.getGuildPoint;

        // 킬 숫자
        m_KillCountTextImg.text = guildUnitKillCount.ToString();
        
        // 블랙코인 수
        m_GetDefaultBlackCoinText.text = getBlackCoin.ToString();
        // The second text field shows guild points, not black coins.
        m_GetLootBlackCoinText.text = getGuildPoint.ToString();
        

        // 적 보스들 아이콘
        for (int i = 0; i < GuildManager.instance.enemyGuildUnitList.Count; i++)
        {
            Unit_IconObj icon = UIManager.instance.MakeUnitIconObj(m_EnemyTeamUnitIconTr,  get_IconPos(i));
            icon.set_GuildBattleUnitData(GuildManager.instance.enemyGuildUnitList[i].unitData, GuildManager.instance.enemyGuildUnitList[i].bDie );

            m_EnemyUnitIconList.Add(icon);
        }
    }
    
    private Vector3 get_IconPos(int _index)
    {
        // Five icons per row, 122 apart, with rows going down: index 7 goes to (244, -122, 0).
        return new Vector3( (_index % 5) * unitIconGap, (_index/5) * -unitIconGap, 0 );
    }

    // UI 이벤트
    private void OkBtnUI() 
    {
        // Icons are released before the state change that ends the battle.
        Release();
        BattleManager.instance.set_BattleState(BattleState.ReleaseBattle);
        Main.instance.set_State( MainState.EndGame );
    }

    public void Release()
    {
        for (int i=0; i<m_EnemyUnitIconList.Count; i++)
        {
            m_EnemyUnitIconList[i].Release();
        }
        // Clearing the list keeps a second Release from releasing the same icons again.
        m_EnemyUnitIconList.Clear();
    }
    
    
}
