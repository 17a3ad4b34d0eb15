using UnityEngine;

/// <summary>
/// 목표 보스를 같은 월드·스테이지의 진 보스로 올리는 창. 대기 시간에 일반 보스가 목표일 때만 버튼이 살아 있고,
/// 누르면 init 으로 받은 델리게이트를 부른다.
/// </summary>
public class BossRaidUpgradeWindow : MonoBehaviour
{
    public tk2dUIItem m_UpgradeBtn;
    public tk2dSlicedSprite m_BtnBack;
    public TextMesh m_PriceText;                     // 진 보스 승급 다이아
    public GameObject m_PriceObj;

    private Delegate_Void m_Del;
    private bool m_bInit = false;

    public void init(Delegate_Void _del)
    {
        m_Del = _del;

        if (!m_bInit)
        {
            m_bInit = true;
            m_UpgradeBtn.OnClick += UpgradeBtnUI;
        }
    }

    public void set_Boss(GuildRaidData _raidData, GuildRaidTableData _pData)
    {
        StageData myStg = new StageData(_raidData.SetStgIdx);
        StageData jinStg = new StageData(DungeonType.JinRaidBoss, myStg.worldNum, myStg.stageNum);

        // 레이드 중이거나 이미 진 보스면 올릴 수 없다.
        bool bEnable = !_raidData.check_GuildRaidTime()
            && myStg.dungeonType != DungeonType.JinRaidBoss
            && TableDataManager.instance.get_GuildRaidTableData(jinStg.stageIndex) != null;

        m_PriceObj.SetActive(bEnable);
        if (bEnable)
        {
            m_PriceText.text = TableDataManager.instance.get_StageTableData(jinStg.stageIndex).needPoint.ToString();
        }

        m_UpgradeBtn.enabled = bEnable;
        m_BtnBack.SetSprite(bEnable ? TextData.CommonButton_eOff : TextData.CommonButton_Disable);
    }

    void UpgradeBtnUI()
    {
        if (m_Del != null)
            m_Del();
    }

    public void Release()
    {
        m_Del = null;
    }
}
